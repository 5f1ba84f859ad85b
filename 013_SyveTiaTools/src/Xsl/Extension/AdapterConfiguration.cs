/*
 * Wraps a caller-supplied string map for read-only lookups. A missing name yields either an empty
 * string or a caller-given default.
 */
using System;
using System.Collections.Generic;

namespace SyveTia.Tools.Xsl.Extension
{
    public class AdapterConfiguration
    {
        public static readonly String NameSpace = "urn:SyveTia-Adapter-Configuration-Extension";

        public AdapterConfiguration(Dictionary<String, String> configuration)
        {
            // The map is kept by reference, not copied, so later changes the caller makes to it
            // are visible to lookups.
            this.mConfiguration = configuration;
        }

        public String GetValue(String name)
        {
            String value = String.Empty;
            if (this.mConfiguration.ContainsKey(name))
            {
                value = this.mConfiguration[name];
            }
            return value;
        }

        public String GetValue(String name, String defaultValue)
        {
            // The default is returned only when the key is absent. A stored empty string is still
            // returned as stored.
            String value = defaultValue;
            if (this.mConfiguration.ContainsKey(name))
            {
                value = this.mConfiguration[name];
            }
            return value;
        }

        private Dictionary<String, String> mConfiguration;
    }
}
