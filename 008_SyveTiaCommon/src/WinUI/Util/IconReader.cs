/*
 * Converts shell icons for a file type or a generic folder into Bitmaps. GetFileIcon and
 * GetFolderIcon build SHGetFileInfo flags from the requested size and options, wrap the returned
 * icon handle in an Icon, pass it to IconToAlphaBitmap, and then destroy the handle.
 * IconToAlphaBitmap keeps the icon's per-pixel alpha only when some pixel is partly transparent,
 * and otherwise uses Icon.ToBitmap. Any exception in the public methods is caught, and the result
 * is then null.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using SyveTia.Common.Windows;

namespace SyveTia.Common.WinUI.Util
{
    /// <summary>
    /// Provides static methods to read system icons for both folders and files.
    /// </summary>
    public sealed class IconReader
    {
        private static Bitmap IconToAlphaBitmap(Icon ico)
        {
            User32.ICONINFO icon_info = new User32.ICONINFO();
            // GetIconInfo yields separate colour and mask bitmaps. A managed Bitmap is built from
            // the colour one, after which both GDI handles are deleted.
            User32.GetIconInfo(ico.Handle, out icon_info);

            Bitmap return_value = Bitmap.FromHbitmap(icon_info.hbmColor);
            Gdi32.DeleteObject(icon_info.hbmColor);
            Gdi32.DeleteObject(icon_info.hbmMask);

            // Below 32 bits per pixel there is no alpha byte to inspect, so the icon is converted
            // directly.
            if (Bitmap.GetPixelFormatSize(return_value.PixelFormat) < 32)
            {
                return ico.ToBitmap();
            }

            BitmapData bmd_src = return_value.LockBits(new Rectangle(0, 0, return_value.Width, return_value.Height), ImageLockMode.ReadOnly, return_value.PixelFormat);
            // The locked pixels are viewed as 32bpp ARGB over the same memory (same Scan0 and
            // Stride), so the alpha byte of each pixel is kept.
            Bitmap bitmap_temp = new Bitmap(bmd_src.Width, bmd_src.Height, bmd_src.Stride, PixelFormat.Format32bppArgb, bmd_src.Scan0);

            // The scan stops at the first pixel whose alpha is strictly between 0 and 255. For
            // example, alphas 0, 255, 128 set the flag at the third pixel, while an icon using
            // only 0 and 255 leaves it false.
            bool is_alpha_channel_used = false;
            for (int y = 0; y <= bmd_src.Height - 1; y++)
            {
                for (int x = 0; x <= bmd_src.Width - 1; x++)
                {
                    // Each pixel is 4 bytes, so pixel (x, y) starts at Stride*y + 4*x. For
                    // example, stride 64, x=3, y=2 gives offset 140.
                    Color pixel_color = Color.FromArgb(Marshal.ReadInt32(bmd_src.Scan0, (bmd_src.Stride * y) + (4 * x)));
                    if (pixel_color.A > 0 & pixel_color.A < 255)
                    {
                        is_alpha_channel_used = true;
                        break;
                    }
                }
                if (is_alpha_channel_used)
                {
                    break;
                }
            }

            // The copy is taken before UnlockBits because bitmap_temp reads straight from the
            // locked memory.
            Bitmap alpha_copy = is_alpha_channel_used ? new Bitmap(bitmap_temp) : null;
            return_value.UnlockBits(bmd_src);

            if (is_alpha_channel_used)
            {
                return alpha_copy;
            }
            else
            {
                // Icons with only fully opaque or fully transparent pixels are converted by
                // Icon.ToBitmap.
                return new Bitmap(ico.ToBitmap());
            }
        }

        /// <summary>
        /// Returns the current system icon for the specified file path.
        /// </summary>
        /// <param name="path">Must contain valid file extension.</param>
        /// <param name="size">Small or Large icon</param>
        /// <returns>May return null.</returns>
        public static Bitmap GetFileIcon(string path, IconSize size, bool linkOverlay)
        {
            Shell32.SHFILEINFO shinfo = new Shell32.SHFILEINFO();
            // SHGFI_USEFILEATTRIBUTES makes the shell go by the extension and the given
            // attributes, so the path need not exist.
            var flags = Shell32.FileInfoFlags.SHGFI_ICON | Shell32.FileInfoFlags.SHGFI_USEFILEATTRIBUTES;

            if (linkOverlay)
            {
                flags |= Shell32.FileInfoFlags.SHGFI_LINKOVERLAY;
            }

            if (IconSize.Small == size)
            {
                flags |= Shell32.FileInfoFlags.SHGFI_SMALLICON;
            }
            else
            {
                flags |= Shell32.FileInfoFlags.SHGFI_LARGEICON;
            }

            // Call the SHGetFileInfo API
            Bitmap ret_val = null;
            try
            {
                const Shell32.FileAttributeFlags file_attr = Shell32.FileAttributeFlags.FILE_ATTRIBUTE_NORMAL;
                // The API's return value is not checked. A non-zero hIcon is what signals a usable
                // icon.
                Shell32.SHGetFileInfo(path, (uint)file_attr, ref shinfo, (uint)Marshal.SizeOf(shinfo), (uint)flags);
                if (shinfo.hIcon != IntPtr.Zero)
                {
                    using (Icon icon = Icon.FromHandle(shinfo.hIcon))
                    {
                        ret_val = IconToAlphaBitmap(icon);
                        // Icon.FromHandle does not own the shell's handle, so it is destroyed here
                        // once converted.
                        User32.DestroyIcon(shinfo.hIcon);
                    }
                }
            }
            catch
            {
                // ignored
            }
            return ret_val;
        }

        /// <summary>
        /// Returns the system icon for a generic folder.
        /// </summary>
        /// <param name="size">Small or Large icon</param>
        /// <returns>May return null.</returns>
        public static Bitmap GetFolderIcon(IconSize size, FolderType folderType)
        {
            var flags = Shell32.FileInfoFlags.SHGFI_ICON | Shell32.FileInfoFlags.SHGFI_USEFILEATTRIBUTES;

            if (FolderType.Open == folderType)
            {
                flags |= Shell32.FileInfoFlags.SHGFI_OPENICON;
            }

            if (IconSize.Small == size)
            {
                flags |= Shell32.FileInfoFlags.SHGFI_SMALLICON;
            }
            else
            {
                flags |= Shell32.FileInfoFlags.SHGFI_LARGEICON;
            }

            // Call the SHGetFileInfo API
            Bitmap ret_val = null;
            try
            {
                Shell32.SHFILEINFO shinfo = new Shell32.SHFILEINFO();
                const Shell32.FileAttributeFlags dir_attr = Shell32.FileAttributeFlags.FILE_ATTRIBUTE_DIRECTORY;
                // A null path with the directory attribute asks the shell for the generic folder
                // icon.
                Shell32.SHGetFileInfo(null, (uint)dir_attr, ref shinfo, (uint)Marshal.SizeOf(shinfo), (uint)flags);

                Icon.FromHandle(shinfo.hIcon);
                using (Icon icon = Icon.FromHandle(shinfo.hIcon))
                {
                    ret_val = IconToAlphaBitmap(icon);
                    User32.DestroyIcon(shinfo.hIcon);
                }
            }
            catch
            {
                // ignored
            }
            return ret_val;
        }
    }
}
