/*
 * Keeps process-wide caches of images: named images, plus file-type icons keyed by extension in
 * separate large and small dictionaries. Images come from callers, image files, embedded assembly
 * resources or the shell icon reader, and once added they are returned by key. Every dictionary
 * ignores case under the current culture. Clear disposes each cached image and empties all three
 * caches, so images handed out earlier must not be used after it.
 */
using System;
using System.Drawing;
using System.Reflection;

using System.Collections.Generic;


using SyveTia.Common.WinUI.Util;


namespace SyveTia.Common.Util
{
    public class ImageListManager
    {
        /// <summary>
        /// The comparer ignores case under the current culture, so ".TXT" and ".txt" find the same
        /// entry.
        /// </summary>
        static ImageListManager()
        {
            sImageList = new Dictionary<string, Image>(StringComparer.Create(System.Globalization.CultureInfo.CurrentCulture, true));
            sImageList = new Dictionary<string, Image>(StringComparer.Create(System.Globalization.CultureInfo.CurrentCulture, true));
            sFileIconsLarge = new Dictionary<string, Image>(StringComparer.Create(System.Globalization.CultureInfo.CurrentCulture, true));
            sFileIconsSmall = new Dictionary<string, Image>(StringComparer.Create(System.Globalization.CultureInfo.CurrentCulture, true));
        }
        public static int Count
        {
            get
            {
                return sImageList.Count;
            }
        }
        public static bool HasImage(string key)
        {
            return sImageList.ContainsKey(key);
        }
        /// <summary>
        /// Checks only the small-icon dictionary; a large icon alone does not count.
        /// </summary>
        public static bool HasFileIcon(string extension)
        {
            return sFileIconsSmall.ContainsKey(extension);
        }
        /// <summary>
        /// The key is the extension of the argument, so "a.txt" and ".txt" both look up ".txt". It
        /// returns null when nothing is cached or the size is neither Large nor Small.
        /// </summary>
        public static Image GetFileIcon(string extension, IconSize size)
        {
            Image retVal = null;
            string key = System.IO.Path.GetExtension(extension);

            System.Diagnostics.Debug.Assert(key[0] == '.');

            switch (size)
            {
                case IconSize.Large:
                    sFileIconsLarge.TryGetValue(key, out retVal);
                    break;

                case IconSize.Small:
                    sFileIconsSmall.TryGetValue(key, out retVal);
                    break;
            }

            return retVal;
        }
        public static Image GetImage(string key)
        {
            Image retVal;
            sImageList.TryGetValue(key, out retVal);
            return retVal;
        }
        /// <summary>
        /// Dictionary.Add throws ArgumentException if the key is already present.
        /// </summary>
        public static void AddImage(string key, Image image)
        {
            sImageList.Add(key, image);
        }
        /// <summary>
        /// Loads the image file into a Bitmap and caches it. An existing key makes Add throw after
        /// the bitmap has been created.
        /// </summary>
        public static Image AddImage(string key, string path)
        {
            Image retVal = null;
            retVal = new Bitmap(path);
            if (retVal != null)
            {
                sImageList.Add(key, retVal);
            }
            return retVal;
        }
        /// <summary>
        /// An existing key returns the cached image without touching the assembly. A resource that
        /// is not found returns null and caches nothing.
        /// </summary>
        public static Image AddImage(string key, string resourcePath, Assembly assembly)
        {
            if (assembly == null)
                throw new System.ArgumentNullException("Assembly");
            if (key == null || key.Trim().Length == 0)
                throw new System.ArgumentException("key can not be null or empty", "key");

            Image image = null;
            if (HasImage(key))
            {
                image = GetImage(key);
            }
            else
            {
                System.IO.Stream stream;
                stream = assembly.GetManifestResourceStream(resourcePath);
                if (stream != null)
                {
                    image = Image.FromStream(stream);
                    AddImage(key, image);
                }
            }
            return image;
        }
        /// <summary>
        /// Overwrites any existing entry. Every size other than Large goes into the small
        /// dictionary.
        /// </summary>
        public static void AddFileIcon(string extension, Image image, IconSize iconSize)
        {
            switch (iconSize)
            {
                case IconSize.Large:
                    sFileIconsLarge[extension] = image;
                    break;

                default:
                    sFileIconsSmall[extension] = image;
                    break;
            }
        }
        /// <summary>
        /// A path with no extension is cached under ".txt", but the shell icon is still read for
        /// the path itself. The cache counts as hit only when a large icon exists; on a miss both
        /// sizes are read, and the requested size is returned.
        /// </summary>
        public static Image AddFileIcon(string path, IconSize iconSize)
        {
            string extension = System.IO.Path.GetExtension(path);

            if (string.IsNullOrEmpty(extension))
            {
                extension = @".txt";
            }
            Image retVal16 = null;
            Image retVal32 = null;
            if (!string.IsNullOrEmpty(extension) && sFileIconsLarge.ContainsKey(extension))
            {
                switch (iconSize)
                {
                    case IconSize.Large:
                        retVal32 = sFileIconsLarge[extension];
                        break;
                    default:
                        // On a hit the small icon may be missing, in which case this returns null.
                        sFileIconsSmall.TryGetValue(extension, out retVal16);
                        break;
                }

            }
            else if (!string.IsNullOrEmpty(extension))
            {
                retVal16 = IconReader.GetFileIcon(path, IconSize.Small, false);
                if (retVal16 != null)
                {
                    // Replaces a small icon cached earlier without a large one.
                    sFileIconsSmall[extension] = retVal16;
                }
                retVal32 = IconReader.GetFileIcon(path, IconSize.Large, false);
                if (retVal32 != null)
                {
                    // Add, unlike the indexer above, throws if a large icon for this extension was
                    // already added by AddFileIcon.
                    sFileIconsLarge.Add(extension, retVal32);
                }
            }
            return iconSize == IconSize.Large ? retVal32 : retVal16;
        }


        /// <summary>
        /// Disposes every cached image before emptying the maps, so references handed out earlier
        /// become unusable.
        /// </summary>
        public static void Clear()
        {
            ClearHashtable(sImageList);
            ClearHashtable(sFileIconsLarge);
            ClearHashtable(sFileIconsSmall);
        }

        private static void ClearHashtable(Dictionary<string, Image> hash)
        {
            foreach (KeyValuePair<string, Image> pair in hash)
            {
                pair.Value.Dispose();
            }
            hash.Clear();

        }
        /// <summary>
        /// Named images: filled by AddImage and read by GetImage, HasImage and Count.
        /// </summary>
        private static Dictionary<string, Image> sImageList;
        private static Dictionary<string, Image> sFileIconsLarge;
        private static Dictionary<string, Image> sFileIconsSmall;


    }
}
