/*
 * Extends a rich text box so that scrolling can be mirrored between two boxes and key presses can
 * be intercepted. After each vertical-scroll or mouse-wheel message is handled, ScrollChanged
 * passes the raw message out. Another box can replay that message with SetScrollPosition, or align
 * by line with GetFirstVisibleLine and ScrollToLine. Key presses reach CmdKeyPressed from
 * ProcessCmdKey and from WndProc, and a flag keeps one key-down from being raised twice.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace SyveTia.Publish.UserInterface.Controls
{
    // Control that syncs to its opposite control upon scroll
    public class SyncRichTextBox : RichTextBox
    {
        #region DLL Imports
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        #endregion

        #region Constants
        private const Int32 WM_KEYDOWN = 0x100;
        private const Int32 WM_VSCROLL = 0x115;
        private const Int32 WM_MOUSEWHEEL = 0x020A;

        private const Int32 EM_GETFIRSTVISIBLELINE = 0xce;
        private const Int32 EM_LINESCROLL = 0xb6;
        #endregion

        #region Events
        public class ScrollEventArgs : EventArgs
        {
            public Message Message { get; }

            public ScrollEventArgs(Message message) : base()
            {
                Message = message;
            }
        }

        public event EventHandler<ScrollEventArgs> ScrollChanged;

        public event KeyEventHandler CmdKeyPressed;
        /// <summary>
        /// Set when ProcessCmdKey raised the event for a key-down that no handler handled, so
        /// WndProc skips raising it again for the matching WM_KEYDOWN, once.
        /// </summary>
        private bool cmdKeyRaised;
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            if (CmdKeyPressed != null)
            {
                var args = new KeyEventArgs(keyData);
                CmdKeyPressed(this, args);

                // A handled key returns true, which stops the base command-key processing for that
                // key.
                if (args.Handled)
                    return true;

                cmdKeyRaised = m.Msg == WM_KEYDOWN;
            }

            return base.ProcessCmdKey(ref m, keyData);
        }
        #endregion

        #region Overrides
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_KEYDOWN && cmdKeyRaised)
            {
                // This key press was already raised through the command-key path.
                cmdKeyRaised = false;
            }
            else if (m.Msg == WM_KEYDOWN && CmdKeyPressed != null)
            {
                // The virtual-key code in WParam is combined with the current modifier keys, so
                // handlers get the same Keys form that ProcessCmdKey passes.
                KeyEventArgs e = new KeyEventArgs((Keys)m.WParam | ModifierKeys);
                CmdKeyPressed(this, e);

                if (e.Handled)
                    return;
            }

            base.WndProc(ref m);

            // The event is raised after the base handler runs, so the box has already scrolled
            // when listeners read its position.
            if (m.Msg == WM_VSCROLL || m.Msg == WM_MOUSEWHEEL)
            {
                ScrollChanged?.Invoke(this, new ScrollEventArgs(m));
            }
        }
        #endregion

        #region Functions
        public int GetFirstVisibleLine()
        {
            return (int)SendMessage(Handle, EM_GETFIRSTVISIBLELINE, IntPtr.Zero, IntPtr.Zero);
        }

        public void ScrollToLine(int line)
        {
            int offset = line - GetFirstVisibleLine();
            if (offset != 0)
            {
                SendMessage(Handle, EM_LINESCROLL, IntPtr.Zero, (IntPtr)offset);
            }
        }

        public void SetScrollPosition(Message m)
        {
            SendMessage(Handle, m.Msg, m.WParam, m.LParam);
        }
        #endregion
    }
}
