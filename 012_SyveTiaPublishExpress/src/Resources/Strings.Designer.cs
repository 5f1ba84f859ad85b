namespace SyveTia.Publish.Express.Resources
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, images, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings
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
                    resourceMan = new global::System.Resources.ResourceManager("SyveTia.Publish.Express.Resources.Strings", typeof(Strings).Assembly);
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
        ///   Looks up a localized string similar to ePublisher Express is busy with a project. Try again when it has finished..
        /// </summary>
        internal static string ApplicationBusy
        {
            get { return ResourceManager.GetString("ApplicationBusy", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to SyveTia ePublisher Express.
        /// </summary>
        internal static string ApplicationName
        {
            get { return ResourceManager.GetString("ApplicationName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to At a Glance (Evaluation).
        /// </summary>
        internal static string AtAGlance_Evaluation
        {
            get { return ResourceManager.GetString("AtAGlance_Evaluation", resourceCulture); }
        }
    }
}
