/*
 * A command option built from a single name string: a one-character name becomes the short switch
 * with no long name, and any other name becomes the long name with '\0' as the switch.
 */
using System;


namespace SyveTia.Common.Command
{
    public class PosixCommandOption : CommandOption
    {
        private readonly string _name;
        private readonly Char _switch;

        public PosixCommandOption(
            string name, 
            bool hasArg, 
            string argHelp,
            string argDesc)
            :base(null, '\0', hasArg, argHelp, argDesc, true, null)
        {
            // The base gets null and '\0', so LongName and ShortName are overridden to return
            // these fields instead; an empty name falls into the long-name branch.
            if (name.Length == 1)
            {
                _switch = name[0];
                _name = null;
            }
            else
            {
                _switch = '\0';
                _name = name;
            }
        }

        public override string LongName
        {
            get
            {
                return _name;
            }
        }

        public override char ShortName
        {
            get
            {
                return _switch;
            }
        }
    }
}
