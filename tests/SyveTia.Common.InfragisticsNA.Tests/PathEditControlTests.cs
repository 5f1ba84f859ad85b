/*
 * Tests PathEditControl by raising drag and key events straight on its inner text editor.
 * Control's protected On... methods are invoked through reflection, so no mouse or keyboard input
 * is needed. A nested subclass exposes the protected editor field. The constructor makes a
 * temporary folder holding one file to drag, and Dispose deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using SyveTia.Common.InfragisticsNA.Controls;
using Xunit;

namespace SyveTia.Common.InfragisticsNA.Tests
{
    public class PathEditControlTests : IDisposable
    {
        /// <summary>
        /// The subclass exists only to reach the protected mPathTextEdit, the editor the drag and
        /// key events are raised on.
        /// </summary>
        private class PathEdit : PathEditControl
        {
            public UltraTextEditor Editor { get { return mPathTextEdit; } }
        }

        private readonly string mFolder;
        private readonly string mFile;

        public PathEditControlTests()
        {
            mFolder = Path.Combine(Path.GetTempPath(), "pec-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mFolder);
            mFile = Path.Combine(mFolder, "doc.txt");
            File.WriteAllText(mFile, "x");
        }

        public void Dispose()
        {
            Directory.Delete(mFolder, true);
        }

        // Raises the editor's own drag events, as a drop from the desktop does.
        private static DragEventArgs Drag(Control target, string method, string path)
        {
            // FileDrop data holding one path, the form a drag from the desktop carries. The effect
            // starts at None, so whatever the handler picks shows in Effect.
            DataObject data = new DataObject(DataFormats.FileDrop, new[] { path });
            DragEventArgs e = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.None);
            // OnDragEnter and OnDragDrop are protected virtual members of Control, so they are
            // looked up as non-public instance methods. Invoke dispatches to any override and
            // raises the event to the handlers attached.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { e });
            return e;
        }

        private static bool KeyRefused(Control target, char c)
        {
            KeyPressEventArgs e = new KeyPressEventArgs(c);
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { e });
            // Handled set to true means the editor refused the character.
            return e.Handled;
        }

        [Fact]
        public void DroppedFolderBecomesThePathAndFileIsRefused()
        {
            using (PathEdit edit = new PathEdit())
            {
                int changes = 0;
                edit.PathChanged += (s, e) => changes++;

                // By default a file is refused: DragEnter leaves the effect at None, and dropping
                // it anyway leaves Path empty and raises no PathChanged.
                Assert.Equal(DragDropEffects.None, Drag(edit.Editor, "OnDragEnter", mFile).Effect);
                Drag(edit.Editor, "OnDragDrop", mFile);
                Assert.Equal(string.Empty, edit.Path);
                Assert.Equal(0, changes);

                // A folder is offered as Link, and dropping it sets Path and raises PathChanged
                // once.
                Assert.Equal(DragDropEffects.Link, Drag(edit.Editor, "OnDragEnter", mFolder).Effect);
                Drag(edit.Editor, "OnDragDrop", mFolder);
                Assert.Equal(mFolder, edit.Path);
                Assert.Equal(1, changes);
            }
        }

        [Fact]
        public void FilesAreAcceptedWhenAllowed()
        {
            using (PathEdit edit = new PathEdit())
            {
                // With AllowFiles set, a file is treated like a folder on both enter and drop.
                edit.AllowFiles = true;
                Assert.Equal(DragDropEffects.Link, Drag(edit.Editor, "OnDragEnter", mFile).Effect);
                Drag(edit.Editor, "OnDragDrop", mFile);
                Assert.Equal(mFile, edit.Path);
            }
        }

        [Fact]
        public void SettingPathUpdatesTheTextOnceAndTypingRefusesInvalidCharacters()
        {
            using (PathEdit edit = new PathEdit())
            {
                int changes = 0;
                edit.PathChanged += (s, e) => changes++;

                edit.Path = mFolder;
                // The second assignment of the same path raises no PathChanged, so the count stays
                // at 1.
                edit.Path = mFolder;
                Assert.Equal(mFolder, edit.Editor.Text);
                Assert.Equal(1, changes);

                // '*' and '?' are refused as path characters. A letter and Backspace pass, so
                // normal typing and deleting still work.
                Assert.True(KeyRefused(edit.Editor, '*'));
                Assert.True(KeyRefused(edit.Editor, '?'));
                Assert.False(KeyRefused(edit.Editor, 'a'));
                Assert.False(KeyRefused(edit.Editor, (char)Keys.Back));
            }
        }
    }
}
