namespace SyveTia.Common.InfragisticsNA.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up images.
    /// </summary>
    internal class Icons {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Icons() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SyveTia.Common.InfragisticsNA.Resources.Icons", typeof(Icons).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up the image shown for a file that does not exist (stored as PNG data).
        /// </summary>
        internal static System.Drawing.Bitmap MissingFile {
            get {
                byte[] data = (byte[])ResourceManager.GetObject("MissingFile", resourceCulture);
                return new System.Drawing.Bitmap(new global::System.IO.MemoryStream(data));
            }
        }
    }
}
