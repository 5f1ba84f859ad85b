/*
 * Supports capturing the application's own windows as PNG crops, alongside a small indented-JSON
 * writer. DocCaptureJson builds its text through chained calls and keeps a stack with one flag per
 * open object or array that records whether it has no members yet; this flag decides where commas
 * and line breaks go. DocCaptureScreen lists this process's visible top-level windows and measures
 * them in physical pixels. It grabs the whole virtual desktop into one bitmap and crops regions
 * from it, optionally masking everything outside given owned areas. On Unix the Win32 calls are
 * replaced by Windows Forms lookups, so only windows backed by this process's forms or controls
 * are seen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.XPath;

namespace SyveTia.Publish.UserInterface.Services
{
    /// <summary>
    /// mPending holds one flag per open container that is true while the container still has no
    /// member. mIndent is the nesting depth, written as two spaces per level.
    /// </summary>
    internal sealed class DocCaptureJson
    {
        private readonly StringBuilder mBuilder = new StringBuilder();
        private readonly Stack<bool> mPending = new Stack<bool>();
        private int mIndent;

        /// <summary>
        /// The root object is opened here without a name; ToString adds the closing braces for it
        /// and for any other level left open.
        /// </summary>
        public DocCaptureJson()
        {
            mBuilder.Append("{");
            mPending.Push(true);
            mIndent = 1;
        }

        /// <summary>
        /// Must be balanced by EndObject. A null or empty name writes an unnamed object, as array
        /// elements need.
        /// </summary>
        public DocCaptureJson StartObject(string name)
        {
            Separate();
            WriteName(name);
            mBuilder.Append("{");
            mPending.Push(true);
            mIndent++;
            return this;
        }

        /// <summary>
        /// Indentation drops before the newline so the closing brace lines up with the member that
        /// opened it. A container that never received a member closes as "{}" on one line.
        /// </summary>
        public DocCaptureJson EndObject()
        {
            mIndent--;
            if (mPending.Pop() == false)
            {
                NewLine();
            }
            mBuilder.Append("}");
            return this;
        }

        /// <summary>
        /// Follows the same pattern as StartObject but writes "[" and must be closed with EndArray.
        /// </summary>
        public DocCaptureJson StartArray(string name)
        {
            Separate();
            WriteName(name);
            mBuilder.Append("[");
            mPending.Push(true);
            mIndent++;
            return this;
        }

        public DocCaptureJson EndArray()
        {
            mIndent--;
            if (mPending.Pop() == false)
            {
                NewLine();
            }
            mBuilder.Append("]");
            return this;
        }

        public DocCaptureJson StartObject()
        {
            return this.StartObject(null);
        }

        /// <summary>
        /// A null value comes out as the bare literal null through Quote.
        /// </summary>
        public DocCaptureJson Value(string name, string value)
        {
            Separate();
            WriteName(name);
            mBuilder.Append(Quote(value));
            return this;
        }

        public DocCaptureJson Value(string name, int value)
        {
            Separate();
            WriteName(name);
            // Invariant culture keeps the number in plain digits whatever the current culture is.
            mBuilder.Append(value.ToString(CultureInfo.InvariantCulture));
            return this;
        }

        public DocCaptureJson Value(string name, bool value)
        {
            Separate();
            WriteName(name);
            mBuilder.Append(value ? "true" : "false");
            return this;
        }

        /// <summary>
        /// Writes a nested object with x, y, width and height in that order, for example "x": 10,
        /// "y": 20, "width": 300, "height": 200, each on its own indented line.
        /// </summary>
        public DocCaptureJson Bounds(string name, Rectangle bounds)
        {
            this.StartObject(name);
            this.Value("x", bounds.X);
            this.Value("y", bounds.Y);
            this.Value("width", bounds.Width);
            this.Value("height", bounds.Height);
            this.EndObject();
            return this;
        }

        /// <summary>
        /// Works on a copy of the text but pops mPending and lowers mIndent. After the first call
        /// no open levels remain, so a second call returns the text without its closing braces.
        /// Call it once, at the end.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(mBuilder.ToString());
            while (mPending.Count > 0)
            {
                bool empty = mPending.Pop();
                mIndent--;
                if (empty == false)
                {
                    builder.Append(Environment.NewLine).Append(new string(' ', Math.Max(mIndent, 0) * 2));
                }
                builder.Append("}");
            }
            return builder.ToString();
        }

        /// <summary>
        /// Every member passes through here. If the current container already has a member, a comma
        /// is written. The container is then marked non-empty, and the member starts on a new
        /// indented line. For example, the first Value after the constructor writes no comma and
        /// the second writes ",".
        /// </summary>
        private void Separate()
        {
            if (mPending.Pop() == false)
            {
                mBuilder.Append(",");
            }
            mPending.Push(false);
            NewLine();
        }

        private void NewLine()
        {
            mBuilder.Append(Environment.NewLine).Append(new string(' ', Math.Max(mIndent, 0) * 2));
        }

        /// <summary>
        /// Empty names are skipped so array elements are written without a key.
        /// </summary>
        private void WriteName(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                mBuilder.Append(Quote(name)).Append(": ");
            }
        }

        public static string Quote(string value)
        {
            if (value == null)
            {
                return "null";
            }

            StringBuilder builder = new StringBuilder("\"");
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < 32)
                        {
                            builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            builder.Append(c);
                        }
                        break;
                }
            }
            return builder.Append("\"").ToString();
        }
    }

    /// <summary>
    /// Each public method branches on sUnix between the Win32 calls declared below and a Windows
    /// Forms equivalent. Rectangles are returned in physical pixels so window bounds and the
    /// captured bitmap line up.
    /// </summary>
    internal static class DocCaptureScreen
    {
        private const int DwmwaExtendedFrameBounds = 9;
        private const int GwlExStyle = -20;
        private const int WsExLayered = 0x80000;
        private const int WmKeyDown = 0x0100;
        private const int WmKeyUp = 0x0101;
        private const int VkEscape = 0x1B;
        private const int SrcCopy = 0x00CC0020;
        private const int CaptureBlt = 0x40000000;
        private const int HorzRes = 8;
        private const int DesktopHorzRes = 118;
        private const int FrameEdgeInset = 2;
        /// <summary>
        /// Opaque fill that SaveRegion uses for every pixel outside the owned areas.
        /// </summary>
        private static readonly Color MaskColor = Color.FromArgb(255, 240, 240, 240);
        /// <summary>
        /// Zero means the ratio has not been computed yet. It is cached after the first read and
        /// never refreshed.
        /// </summary>
        private static double sScale;
        // Linux has no user32/gdi32/dwmapi: windows are found and measured through Windows Forms
        // and the screen is read with Graphics.CopyFromScreen.
        private static readonly bool sUnix = Environment.OSVersion.Platform == PlatformID.Unix;

        /// <summary>
        /// Field order must match the Win32 RECT layout for marshalling. Right and Bottom are
        /// exclusive edges and are turned into a Rectangle with FromLTRB.
        /// </summary>
        private struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        private delegate bool EnumWindowsProc(IntPtr windowHandle, IntPtr parameter);

        /// <summary>
        /// Ratio of the desktop's physical horizontal resolution to the logical one reported to
        /// this process. For example, 1920 physical over 1536 logical gives 1.25. A zero from
        /// either query falls back to 1.
        /// </summary>
        private static double Scale
        {
            get
            {
                if (sScale == 0 && sUnix)
                {
                    sScale = 1;
                }
                if (sScale == 0)
                {
                    IntPtr context = GetDC(IntPtr.Zero);
                    try
                    {
                        int logical = GetDeviceCaps(context, HorzRes);
                        int physical = GetDeviceCaps(context, DesktopHorzRes);
                        sScale = logical > 0 && physical > 0 ? (double)physical / logical : 1;
                    }
                    finally
                    {
                        ReleaseDC(IntPtr.Zero, context);
                    }
                }
                return sScale;
            }
        }

        /// <summary>
        /// Each edge is scaled and rounded on its own. At 1.25, Left 100 and Right 900 become 125
        /// and 1125, a width of 1000. Ratios within 0.0001 of 1 return the input unchanged.
        /// </summary>
        private static Rectangle ToRealPixels(Rectangle reported)
        {
            double scale = Scale;
            if (Math.Abs(scale - 1) < 0.0001)
            {
                return reported;
            }
            return Rectangle.FromLTRB(
                (int)Math.Round(reported.Left * scale),
                (int)Math.Round(reported.Top * scale),
                (int)Math.Round(reported.Right * scale),
                (int)Math.Round(reported.Bottom * scale));
        }

        /// <summary>
        /// A zero handle or a failed GetWindowRect gives Rectangle.Empty. On Unix only handles that
        /// map to a Windows Forms control are found.
        /// </summary>
        public static Rectangle GetWindowBounds(IntPtr windowHandle)
        {
            if (sUnix)
            {
                Control window = windowHandle == IntPtr.Zero ? null : Control.FromHandle(windowHandle);
                return window != null ? window.Bounds : Rectangle.Empty;
            }
            NativeRect rect;
            if (windowHandle == IntPtr.Zero || !GetWindowRect(windowHandle, out rect))
            {
                return Rectangle.Empty;
            }
            return ToRealPixels(Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom));
        }

        /// <summary>Gets the window's visible frame within its outer bounds.</summary>
        /// <remarks>The outer bounds include the invisible resize border, which otherwise shows
        /// up as a dark band around the captured image.</remarks>
        public static Rectangle GetVisibleFrameBounds(IntPtr windowHandle)
        {
            Rectangle outer = GetWindowBounds(windowHandle);
            NativeRect frame;
            // A nonzero HRESULT from DWM means the attribute is unavailable, so the plain outer
            // bounds are used.
            if (sUnix || windowHandle == IntPtr.Zero ||
                DwmGetWindowAttribute(windowHandle, DwmwaExtendedFrameBounds, out frame, Marshal.SizeOf(typeof(NativeRect))) != 0)
            {
                return outer;
            }

            Rectangle rawFrame = Rectangle.FromLTRB(frame.Left, frame.Top, frame.Right, frame.Bottom);
            if (rawFrame.Width <= 0 || rawFrame.Height <= 0)
            {
                return outer;
            }

            // DWM normally reports physical pixels, but may follow GetWindowRect on some systems.
            // Compare both candidates against the reported outer bounds and keep the closest one.
            Rectangle realFrame = ToRealPixels(rawFrame);
            // Example at scale 1.25: outer width 1000, raw frame width 984 and scaled width 1230
            // give errors of 16 and 230, so the raw frame is kept. A tie also keeps the raw frame.
            int rawError = Math.Abs(rawFrame.Width - outer.Width);
            int realError = Math.Abs(realFrame.Width - outer.Width);
            Rectangle result = rawError <= realError ? rawFrame : realFrame;

            // Trim the frame's dark edge lines so only true window colors remain.
            result.Inflate(-FrameEdgeInset, -FrameEdgeInset);
            return result;
        }

        /// <summary>
        /// Brings bounds read from a Windows Forms control into the same physical-pixel space as
        /// GetWindowBounds.
        /// </summary>
        public static Rectangle FromControlBounds(Rectangle reported)
        {
            return ToRealPixels(reported);
        }

        /// <summary>Moves the mouse as far down-right as possible so the window under the pointer
        /// is not the one being captured.</summary>
        public static void ParkCursor()
        {
            Rectangle virtualScreen = SystemInformation.VirtualScreen;
            if (sUnix)
            {
                // Right and Bottom are exclusive, so subtracting 1 gives the last pixel inside the
                // virtual screen.
                Cursor.Position = new Point(virtualScreen.Right - 1, virtualScreen.Bottom - 1);
                return;
            }
            SetCursorPos(virtualScreen.Right - 1, virtualScreen.Bottom - 1);
        }

        public static List<IntPtr> GetVisibleTopLevelWindows()
        {
            List<IntPtr> handles = new List<IntPtr>();
            if (sUnix)
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.Visible)
                    {
                        handles.Add(form.Handle);
                    }
                }
                return handles;
            }
            // EnumWindows visits top-level windows only. Windows of other processes and hidden
            // ones are dropped, and the callback returns true to keep the enumeration going.
            uint ownProcessId = (uint)Process.GetCurrentProcess().Id;
            EnumWindows(
                delegate (IntPtr windowHandle, IntPtr parameter)
                {
                    uint processId;
                    GetWindowThreadProcessId(windowHandle, out processId);
                    if (processId == ownProcessId && IsWindowVisible(windowHandle))
                    {
                        handles.Add(windowHandle);
                    }
                    return true;
                },
                IntPtr.Zero);
            return handles;
        }

        /// <summary>
        /// Compares by handle against before, so a window that was already visible is not returned
        /// even if it has moved. Windows one pixel or less wide or high are skipped, as are windows
        /// at least as large as the whole virtual screen in both directions.
        /// </summary>
        public static List<IntPtr> GetNewWindows(ICollection<IntPtr> before)
        {
            List<IntPtr> windows = new List<IntPtr>();

            Rectangle virtualScreen = GetVirtualScreenBounds();
            foreach (IntPtr windowHandle in GetVisibleTopLevelWindows())
            {
                if (before.Contains(windowHandle))
                {
                    continue;
                }
                Rectangle bounds = GetWindowBounds(windowHandle);
                if (bounds.Width <= 1 || bounds.Height <= 1)
                {
                    continue;
                }
                if (bounds.Width >= virtualScreen.Width && bounds.Height >= virtualScreen.Height)
                {
                    continue;
                }

                windows.Add(windowHandle);
            }
            return windows;
        }

        /// <summary>Filters windows down to those that composite none of the windows behind them,
        /// so every pixel of a window's capture is genuine content rather than another window.</summary>
        public static List<IntPtr> FilterOpaque(ICollection<IntPtr> windowHandles)
        {
            // A null input gives an empty list rather than an exception.
            List<IntPtr> result = new List<IntPtr>();
            if (windowHandles == null)
            {
                return result;
            }

            foreach (IntPtr windowHandle in windowHandles)
            {
                if (!IsLayered(windowHandle))
                {
                    result.Add(windowHandle);
                }
            }
            return result;
        }

        /// <summary>
        /// On Windows a window counts as layered when the WsExLayered bit is set in its extended
        /// style. A 64-bit process reads the style with GetWindowLongPtrW and a 32-bit process with
        /// GetWindowLongW. On Unix a Form with Opacity below 1 counts as layered.
        /// </summary>
        private static bool IsLayered(IntPtr windowHandle)
        {
            if (sUnix)
            {
                Form form = Control.FromHandle(windowHandle) as Form;
                return form != null && form.Opacity < 1;
            }
            long style = IntPtr.Size == 8
                ? GetWindowLong64(windowHandle, GwlExStyle).ToInt64()
                : GetWindowLong32(windowHandle, GwlExStyle);
            return (style & WsExLayered) != 0;
        }

        public static Rectangle GetVirtualScreenBounds()
        {
            // SystemInformation reports logical coordinates beside GetWindowRect's physical
            // pixels, so alignment onto a downscaled virtual desktop needs the same scaling.
            return ToRealPixels(SystemInformation.VirtualScreen);
        }

        /// <summary>
        /// The caller owns and must dispose the returned bitmap. virtualBounds receives the
        /// captured area in physical pixels; its Left and Top can be negative when a monitor sits
        /// left of or above the primary one.
        /// </summary>
        public static Bitmap CaptureVirtualScreen(out Rectangle virtualBounds)
        {
            virtualBounds = GetVirtualScreenBounds();
            if (sUnix)
            {
                Bitmap screen = new Bitmap(virtualBounds.Width, virtualBounds.Height);
                using (Graphics graphics = Graphics.FromImage(screen))
                {
                    graphics.CopyFromScreen(virtualBounds.Location, Point.Empty, virtualBounds.Size);
                }
                return screen;
            }

            IntPtr screenContext = IntPtr.Zero;
            IntPtr memoryContext = IntPtr.Zero;
            IntPtr bitmapHandle = IntPtr.Zero;
            IntPtr previousBitmap = IntPtr.Zero;
            try
            {
                screenContext = GetDC(IntPtr.Zero);
                memoryContext = CreateCompatibleDC(screenContext);
                bitmapHandle = CreateCompatibleBitmap(screenContext, virtualBounds.Width, virtualBounds.Height);
                previousBitmap = SelectObject(memoryContext, bitmapHandle);
                // CaptureBlt makes the copy include layered windows. The source origin is the
                // virtual screen's top-left corner, so bitmap pixel (0,0) is that corner.
                BitBlt(
                    memoryContext, 0, 0, virtualBounds.Width, virtualBounds.Height,
                    screenContext, virtualBounds.Left, virtualBounds.Top, SrcCopy | CaptureBlt);
                // The original bitmap is selected back before the handle is copied into a managed
                // Bitmap. Clearing previousBitmap keeps the finally block from selecting it a
                // second time.
                SelectObject(memoryContext, previousBitmap);
                previousBitmap = IntPtr.Zero;
                return Image.FromHbitmap(bitmapHandle);
            }
            finally
            {
                // Every GDI handle is released whether or not the copy succeeded.
                // Image.FromHbitmap makes its own copy, so deleting bitmapHandle leaves the
                // returned Bitmap intact.
                if (previousBitmap != IntPtr.Zero)
                {
                    SelectObject(memoryContext, previousBitmap);
                }
                if (bitmapHandle != IntPtr.Zero)
                {
                    DeleteObject(bitmapHandle);
                }
                if (memoryContext != IntPtr.Zero)
                {
                    DeleteDC(memoryContext);
                }
                if (screenContext != IntPtr.Zero)
                {
                    ReleaseDC(IntPtr.Zero, screenContext);
                }
            }
        }

        /// <summary>
        /// Saves the region without masking.
        /// </summary>
        public static Rectangle SaveRegion(Bitmap screen, Rectangle virtualBounds, Rectangle region, string path)
        {
            return SaveRegion(screen, virtualBounds, region, null, path);
        }

        /// <summary>Crops <paramref name="region"/> from the virtual-screen capture and saves it.
        /// When <paramref name="ownedAreas"/> is supplied, only those areas are kept (on an
        /// opaque background) and the rest of the region is masked, so nothing drawn over the
        /// genuine window is written into the output.</summary>
        public static Rectangle SaveRegion(Bitmap screen, Rectangle virtualBounds, Rectangle region, ICollection<Rectangle> ownedAreas, string path)
        {
            // The region is first clipped to the captured area. If nothing remains, no file is
            // written and Rectangle.Empty is returned; otherwise the clipped rectangle, in screen
            // coordinates, is returned.
            Rectangle clipped = Rectangle.Intersect(region, virtualBounds);
            if (clipped.Width <= 0 || clipped.Height <= 0)
            {
                return Rectangle.Empty;
            }

            // Subtracting the virtual-screen origin turns screen coordinates into bitmap ones.
            // With virtualBounds.X at -1920, a region at X 100 starts at bitmap column 2020.
            if (ownedAreas == null || ownedAreas.Count == 0)
            {
                // No ownership information: trust the region.
                Rectangle source = new Rectangle(
                    clipped.X - virtualBounds.X,
                    clipped.Y - virtualBounds.Y,
                    clipped.Width,
                    clipped.Height);
                using (Bitmap cropped = screen.Clone(source, PixelFormat.Format32bppArgb))
                {
                    cropped.Save(path, ImageFormat.Png);
                }
                return clipped;
            }

            using (Bitmap cropped = new Bitmap(clipped.Width, clipped.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics graphics = Graphics.FromImage(cropped))
                {
                    // SourceCopy, nearest-neighbour interpolation and a half-pixel offset make
                    // each drawn pixel a one-to-one copy. Nothing is blended with the mask or
                    // smoothed at the edges.
                    graphics.CompositingMode = CompositingMode.SourceCopy;
                    graphics.InterpolationMode = InterpolationMode.NearestNeighbor;
                    graphics.PixelOffsetMode = PixelOffsetMode.Half;
                    using (SolidBrush mask = new SolidBrush(MaskColor))
                    {
                        graphics.FillRectangle(mask, 0, 0, cropped.Width, cropped.Height);
                    }
                    // Each owned area is cut to the clipped region and copied to the same relative
                    // spot. Overlapping areas simply copy the same screen pixels twice.
                    foreach (Rectangle owned in ownedAreas)
                    {
                        Rectangle intersection = Rectangle.Intersect(owned, clipped);
                        if (intersection.Width <= 0 || intersection.Height <= 0)
                        {
                            continue;
                        }
                        Rectangle source = new Rectangle(
                            intersection.X - virtualBounds.X,
                            intersection.Y - virtualBounds.Y,
                            intersection.Width,
                            intersection.Height);
                        Rectangle destination = new Rectangle(
                            intersection.X - clipped.X,
                            intersection.Y - clipped.Y,
                            intersection.Width,
                            intersection.Height);
                        graphics.DrawImage(screen, destination, source, GraphicsUnit.Pixel);
                    }
                }
                cropped.Save(path, ImageFormat.Png);
            }
            return clipped;
        }

        /// <summary>
        /// A zero handle is ignored. On Windows, Escape key-down and key-up messages are posted
        /// without waiting for the window to handle them. On Unix only a ToolStripDropDown is
        /// closed; other controls are left alone.
        /// </summary>
        public static void PostEscape(IntPtr windowHandle)
        {
            if (windowHandle == IntPtr.Zero)
            {
                return;
            }
            if (sUnix)
            {
                ToolStripDropDown dropDown = Control.FromHandle(windowHandle) as ToolStripDropDown;
                if (dropDown != null)
                {
                    dropDown.Close();
                }
                return;
            }
            PostMessage(windowHandle, WmKeyDown, new IntPtr(VkEscape), IntPtr.Zero);
            PostMessage(windowHandle, WmKeyUp, new IntPtr(VkEscape), IntPtr.Zero);
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        private static extern bool GetWindowRect(IntPtr windowHandle, out NativeRect rect);

        [DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
        private static extern bool IsWindowVisible(IntPtr windowHandle);

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        private static extern bool EnumWindows(EnumWindowsProc callback, IntPtr parameter);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        private static extern uint GetWindowThreadProcessId(IntPtr windowHandle, out uint processId);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        private static extern IntPtr PostMessage(IntPtr windowHandle, int message, IntPtr wordParameter, IntPtr longParameter);

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr windowHandle);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr windowHandle, IntPtr deviceContext);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        private static extern IntPtr CreateCompatibleDC(IntPtr deviceContext);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap")]
        private static extern IntPtr CreateCompatibleBitmap(IntPtr deviceContext, int width, int height);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        private static extern IntPtr SelectObject(IntPtr deviceContext, IntPtr gdiObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        private static extern bool DeleteObject(IntPtr gdiObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        private static extern bool DeleteDC(IntPtr deviceContext);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr deviceContext, int index);

        [DllImport("user32.dll", EntryPoint = "SetCursorPos")]
        private static extern bool SetCursorPos(int x, int y);

        /// <summary>
        /// Returns an HRESULT that is zero on success; GetVisibleFrameBounds treats any other value
        /// as failure.
        /// </summary>
        [DllImport("dwmapi.dll", EntryPoint = "DwmGetWindowAttribute")]
        private static extern int DwmGetWindowAttribute(IntPtr windowHandle, int attribute, out NativeRect value, int size);

        /// <summary>
        /// Both entry points read the same extended style; IsLayered chooses between them by
        /// pointer size.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
        private static extern int GetWindowLong32(IntPtr windowHandle, int index);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtrW")]
        private static extern IntPtr GetWindowLong64(IntPtr windowHandle, int index);

        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        private static extern bool BitBlt(
            IntPtr destinationContext, int destinationX, int destinationY, int width, int height,
            IntPtr sourceContext, int sourceX, int sourceY, int rasterOperation);
    }
}
