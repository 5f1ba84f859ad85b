/*
 * Represents the single Global target, whose GlobalConfiguration is built in the constructor and
 * exposed both as the base Configuration and under its own type. DocumentConfigurations forwards
 * to that same configuration object.
 */
using SyveTia.Publish.Core.Project.Xml;

namespace SyveTia.Publish.Core.Project
{
    /// <summary>
    ///  Represents the Global pseudo target.
    /// </summary>
    public class GlobalTarget : Target
    {
        private GlobalConfiguration mConfiguration;

        /// <inheritdoc/>
        public override Configuration Configuration
        {
            get { return mConfiguration; }
        }

        /// <inheritdoc/>
        public GlobalConfiguration GlobalConfiguration
        {
            get { return mConfiguration; }
        }

        /// <inheritdoc/>
        public DocumentConfigurationCollection DocumentConfigurations
        {
            get
            {
                return mConfiguration.DocumentConfigurations;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create it; name and ID are both "Global".
        /// The field is set only after the base constructor returns, so Configuration is null until
        /// then.
        /// </summary>
        internal GlobalTarget(TargetManager manager)
            : base("Global", new TargetID("Global"), manager)
        {
            // create the configuration first.
            mConfiguration = new GlobalConfiguration(this);
        }
    }
}
