namespace SyveTia.Publisher.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, images, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class SpecialStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SyveTia.Publisher.Resources.SpecialStrings", typeof(SpecialStrings).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to New Project.
        /// </summary>
        internal static string DefaultProjectName
        {
            get { return ResourceManager.GetString("DefaultProjectName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target 1.
        /// </summary>
        internal static string DefaultTargetName
        {
            get { return ResourceManager.GetString("DefaultTargetName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to ePublisher Projects.
        /// </summary>
        internal static string ProjectsFolder
        {
            get { return ResourceManager.GetString("ProjectsFolder", resourceCulture); }
        }
    }
}
