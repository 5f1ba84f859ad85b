namespace SyveTia.Publisher.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, images, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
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
                    resourceMan = new global::System.Resources.ResourceManager("SyveTia.Publisher.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wep16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wep16", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wep32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wep32", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wrp16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wrp16", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wrp32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wrp32", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wsp16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wsp16", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wsp32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wsp32", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wxsp16
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wxsp16", resourceCulture))); }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static global::System.Drawing.Bitmap wxsp32
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("wxsp32", resourceCulture))); }
        }
    }
}
