/*
 * Drives a scripted screenshot run of the project window. Once the application first goes idle and
 * a settle timer fires, it pins the window's size and position, then a background thread captures
 * the window, each main-menu popup, a context menu, each settings-dialog group, submenus, a docked
 * pane, an editor view and several dialogs, writing each to a PNG with a JSON sidecar. All UI work
 * is marshalled to the window's thread with Invoke or BeginInvoke, while the capture thread polls,
 * sleeps and grabs the screen between those calls. Results collect in shared lists of shots,
 * errors, failures, skipped items and group coverage, which are written at the end as coverage
 * reports, a manifest and an error log. A watchdog thread bounds the whole run, and the process is
 * exited once capture finishes or time runs out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinDock;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common;
using SyveTia.Publish.Core;
using SyveTia.Publish.Core.FormatTraitInfo;
using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;
using SyveTia.Publish.UserInterface.Resources;

namespace SyveTia.Publish.UserInterface.Services
{
    /// <summary>
    /// Produces the Designer documentation screenshots.
    /// </summary>
    public sealed class DocCaptureService
    {
        /// <summary>
        /// Written into every JSON file as the product value, and its lowercased form starts every
        /// image and sidecar file name.
        /// </summary>
        private const string ProductName = "Designer";

        // Capture starts once the window is idle, then waits for the layout
        // and menu rendering to settle.
        private const int StartupSettleMilliseconds = 3000;
        /// <summary>
        /// Opening is polled for up to 2000 ms. If the menu tool reports open but no new top-level
        /// window has appeared, waiting stops 400 ms after the tool opened. Each popup then gets
        /// 150 ms to paint before the screen is grabbed.
        /// </summary>
        private const int PopupOpenTimeoutMilliseconds = 2000;
        private const int PopupWindowGraceMilliseconds = 400;
        private const int PopupPaintMilliseconds = 150;
        /// <summary>
        /// Closing is polled for up to 2000 ms, and again for the same time after Escape has been
        /// posted to the popup windows.
        /// </summary>
        private const int PopupCloseTimeoutMilliseconds = 2000;
        /// <summary>
        /// Every wait loop sleeps this long between checks, so a 2000 ms timeout allows at most 80
        /// checks. Elapsed time is counted in these steps, not measured against a clock.
        /// </summary>
        private const int PollIntervalMilliseconds = 25;
        /// <summary>
        /// The watchdog ends the process with exit code 2 if the capture thread has not signalled
        /// completion within two minutes of the watchdog starting.
        /// </summary>
        private const int WatchdogMilliseconds = 120000;
        /// <summary>
        /// After completion the watchdog waits this long for Application.Exit to end the process
        /// before it forces exit code 0.
        /// </summary>
        private const int ShutdownGraceMilliseconds = 8000;

        // Used when a popup window cannot be located: the captured region
        // reaches this far below the window.
        private const int FallbackMenuDropPixels = 500;

        // The window is pinned to the top left and given a fixed size so the
        // same frame is produced on every run.
        private const int WindowLeft = 20;
        private const int WindowTop = 20;
        private const int WindowWidth = 1620;
        private const int WindowHeight = 1000;

        /// <summary>
        /// Dialogs are moved to this screen position after Show, so each dialog capture starts from
        /// the same frame.
        /// </summary>
        private const int DialogLeft = 200;
        private const int DialogTop = 120;
        /// <summary>
        /// OpenDialog throws a TimeoutException if the UI thread has not finished building and
        /// showing the dialog in this time. DialogPaintMilliseconds is the pause before each dialog
        /// or settings-group capture.
        /// </summary>
        private const int DialogOpenTimeoutMilliseconds = 8000;
        private const int DialogPaintMilliseconds = 400;
        /// <summary>
        /// Slept once by SettleLayout on the capture thread before the first capture.
        /// </summary>
        private const int LayoutSettleMilliseconds = 2000;

        // The Target Settings dialog ("Format Settings..."). Each group of
        // its settings grid is read and captured in turn.
        private const string SettingsGridName = "mFormatSettingsGrid";
        /// <summary>
        /// Column key of the cell whose editor style is recorded as a setting's control type.
        /// </summary>
        private const string ValueColumnKey = "Value";

        /// <summary>
        /// One menu to open and capture. MenuBarTool is the instance on the menu bar, or inside a
        /// parent menu, and is what DropDown acts on. RootTool is the tool with the same key in the
        /// manager's root Tools collection. Either can be null: context-menu entries have no
        /// MenuBarTool, which is why IsOpen and ClosePopup check both.
        /// </summary>
        private sealed class MenuEntry
        {
            public string Key;
            public string Caption;
            public PopupMenuTool RootTool;
            public PopupMenuTool MenuBarTool;
        }

        /// <summary>
        /// One written image, kept in mShots for the manifest. FileName is relative to the output
        /// directory, Bounds is the rectangle SaveRegion reports as saved, and Sha256 is the
        /// lowercase hex digest of the PNG on disk.
        /// </summary>
        private sealed class ShotRecord
        {
            public string Surface;
            public string Key;
            public string Caption;
            public string FileName;
            public Rectangle Bounds;
            public string Sha256;
        }

        // A group in the Target Settings dialog, with the settings it holds.
        private sealed class GroupCoverage
        {
            /// <summary>
            /// Taken from the first captured setting's group name, or from the display name when
            /// the group yielded no settings or an empty name.
            /// </summary>
            public string GroupKey;
            public string GroupDisplayName;
            /// <summary>
            /// File name of the group's screenshot. It stays null when nothing was written, and the
            /// markdown report then shows "(none)".
            /// </summary>
            public string Image;
            public readonly List<SettingRecord> Settings = new List<SettingRecord>();
        }

        /// <summary>
        /// A setting read either from a grid row or from the target's defined settings.
        /// ValueListKind holds the value cell's style name for grid rows and is empty for defined
        /// settings.
        /// </summary>
        private sealed class SettingRecord
        {
            public string Name;
            public string DisplayLabel;
            public string GroupKey;
            public string ValueListKind;
        }

        // Builds a dialog to be captured.
        private delegate Form DialogFactory();

        // The open dialog, on the UI thread.
        private sealed class DialogSession
        {
            /// <summary>
            /// Filled on the UI thread inside OpenDialog. Handle and Caption let the capture thread
            /// use the dialog without touching the form.
            /// </summary>
            public Form Form;
            public IntPtr Handle;
            public string Caption;
        }

        /// <summary>
        /// Set by the first accepted Schedule call and never cleared, so later calls in the same
        /// process are ignored.
        /// </summary>
        private static DocCaptureService sInstance;

        private readonly ProjectWindow mProjectWindow;
        private readonly string mOutputDirectory;
        /// <summary>
        /// Free-text error entries written to the error log. Only their count goes into the
        /// manifest.
        /// </summary>
        private readonly List<string> mErrors = new List<string>();
        /// <summary>
        /// Surface names whose capture failed, listed in the manifest. Each also has an entry in
        /// mErrors with its exception.
        /// </summary>
        private readonly List<string> mFailures = new List<string>();
        /// <summary>
        /// Surfaces deliberately left out, each with its reason, listed in the manifest.
        /// </summary>
        private readonly List<string> mSkipped = new List<string>();
        private readonly List<ShotRecord> mShots = new List<ShotRecord>();
        /// <summary>
        /// Top-level menus found on the main menu bar by Prepare, in bar order. The capture thread
        /// walks this list twice: once for the menus and once for their submenus.
        /// </summary>
        private readonly List<MenuEntry> mMenus = new List<MenuEntry>();
        /// <summary>
        /// One entry per captured settings group, in grid order, read by both coverage reports.
        /// </summary>
        private readonly List<GroupCoverage> mGroupCoverage = new List<GroupCoverage>();
        /// <summary>
        /// Set in RunCapture's finally block. The watchdog waits on it to tell a finished run from
        /// a stuck one.
        /// </summary>
        private readonly ManualResetEvent mCompleted = new ManualResetEvent(false);

        /// <summary>
        /// Read in Prepare on the UI thread, so the capture thread can pass the handle to the
        /// screen helpers without touching the form.
        /// </summary>
        private IntPtr mWindowHandle;
        /// <summary>
        /// Path, format and target default to empty strings, so the JSON files carry empty values
        /// when no project or target is active.
        /// </summary>
        private string mProjectPath = string.Empty;
        private string mFormatName = string.Empty;
        private string mTargetName = string.Empty;
        /// <summary>
        /// A Windows Forms timer, so its tick, and Prepare with it, runs on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer mSettleTimer;

        /// <summary>
        /// UTF-8 without a byte-order mark, used for the JSON and markdown files. The error log
        /// instead uses Encoding.UTF8, which writes one.
        /// </summary>
        private static readonly UTF8Encoding sFileEncoding = new UTF8Encoding(false);

        private DocCaptureService(ProjectWindow projectWindow, string outputDirectory)
        {
            mProjectWindow = projectWindow;
            mOutputDirectory = outputDirectory;
        }

        /// <summary>
        /// Entry point. It does nothing if a run was already scheduled in this process, if the
        /// window is null, or if the output directory is null or empty. Otherwise the run begins at
        /// the next idle point of the UI thread.
        /// </summary>
        public static void Schedule(ProjectWindow projectWindow, string outputDirectory)
        {
            if (sInstance != null || projectWindow == null || string.IsNullOrEmpty(outputDirectory))
            {
                return;
            }

            sInstance = new DocCaptureService(projectWindow, outputDirectory);
            sInstance.Start();
        }

        private void Start()
        {
            // Application.Idle fires on the UI thread once pending messages are processed, which
            // defers the run until the window has finished starting up.
            Application.Idle += OnApplicationIdle;
        }

        private void OnApplicationIdle(object sender, EventArgs e)
        {
            // Idle fires repeatedly, so the handler is removed first; without this each idle would
            // start another timer.
            Application.Idle -= OnApplicationIdle;
            mSettleTimer = new System.Windows.Forms.Timer();
            mSettleTimer.Interval = StartupSettleMilliseconds;
            mSettleTimer.Tick += OnSettleTimerTick;
            mSettleTimer.Start();
        }

        private void OnSettleTimerTick(object sender, EventArgs e)
        {
            // The timer is used once: it is stopped, detached and disposed before any work, so the
            // tick cannot recur while Prepare runs.
            mSettleTimer.Stop();
            mSettleTimer.Tick -= OnSettleTimerTick;
            mSettleTimer.Dispose();
            mSettleTimer = null;

            try
            {
                // A failure in Prepare is recorded but does not stop the run. With no menus
                // collected, the capture thread still takes the window, dialog and pane captures.
                Prepare();
            }
            catch (Exception exception)
            {
                RecordError("Prepare", exception);
            }

            // The watchdog starts before the capture thread so its limit covers the whole capture.
            // Both are background threads, so neither keeps the process alive by itself.
            new Thread(RunWatchdog) { IsBackground = true, Name = "DocCaptureWatchdog" }.Start();
            new Thread(RunCapture) { IsBackground = true, Name = "DocCapture" }.Start();
        }

        /// <summary>
        /// Runs on the UI thread. It records identifying values for the JSON files, fixes the
        /// window's position, size, z-order and dock layout, closes document tabs, parks the
        /// cursor, sets menu display options, and builds mMenus from the popup tools on the main
        /// menu bar.
        /// </summary>
        private void Prepare()
        {
            mWindowHandle = mProjectWindow.Handle;

            if (mProjectWindow.Project != null)
            {
                mProjectPath = mProjectWindow.Project.Path;
            }

            FormatTarget target = mProjectWindow.ActiveTarget;
            if (target != null)
            {
                mTargetName = target.Name;
                if (target.Format != null && target.Format.Info != null)
                {
                    mFormatName = target.Format.Info.Name;
                }
            }

            // TopMost keeps other windows from covering the frame. Normal state is set before
            // Bounds so the pinned 1620 by 1000 rectangle at (20, 20) is not left under a
            // maximized window.
            mProjectWindow.TopMost = true;
            mProjectWindow.WindowState = FormWindowState.Normal;
            mProjectWindow.Bounds = new Rectangle(WindowLeft, WindowTop, WindowWidth, WindowHeight);

            // Restore the docked panes so the window frame carries them.
            mProjectWindow.ResetDockState();

            mProjectWindow.Activate();

            // A document tab that still holds focus keeps a caret blinking in
            // the captured frames.
            CloseDocumentTabs();

            // The pointer is left in a corner so it neither appears in the frames nor highlights a
            // menu item.
            DocCaptureScreen.ParkCursor();

            UltraToolbarsManager toolbarManager = mProjectWindow.ToolbarManager;
            // Menus open without animation and fully expanded, so a grab taken 150 ms after
            // opening sees the finished menu.
            toolbarManager.MenuAnimationStyle = MenuAnimationStyle.None;
            toolbarManager.AlwaysShowMenusExpanded = Infragistics.Win.DefaultableBoolean.True;

            UltraToolbar menuBar = FindMenuBar(toolbarManager);

            // Without a main menu bar mMenus stays empty. The menu and submenu loops then do
            // nothing, but every other capture still runs.
            if (menuBar == null)
            {
                mErrors.Add("No main menu bar was found on the project window; no menus captured.");
                return;
            }

            foreach (ToolBase tool in menuBar.Tools)
            {
                // Only popup menus are captured; buttons and other tools placed directly on the
                // bar are skipped.
                PopupMenuTool menu = tool as PopupMenuTool;
                if (menu == null)
                {
                    continue;
                }

                MenuEntry entry = new MenuEntry();
                entry.Key = menu.Key;
                entry.Caption = menu.CaptionResolved;
                entry.MenuBarTool = menu;
                // The root tool with the same key is kept alongside the bar instance. The cast
                // leaves it null when that root tool is not a popup menu.
                entry.RootTool = toolbarManager.Tools[menu.Key] as PopupMenuTool;
                mMenus.Add(entry);
            }
        }

        /// <summary>
        /// Closes every MDI child of the project window and must run on the UI thread. It is called
        /// from Prepare and, through Invoke, after the editor capture. A child that throws is
        /// recorded, and the remaining children are still closed.
        /// </summary>
        private void CloseDocumentTabs()
        {
            // Walk a snapshot: closing a window mutates the collection.
            foreach (Form child in mProjectWindow.MdiChildren)
            {
                try
                {
                    child.Close();
                }
                catch (Exception exception)
                {
                    RecordError("Close document tab", exception);
                }
            }
        }

        /// <summary>
        /// Returns the first toolbar flagged as the main menu bar, or null when there is none.
        /// </summary>
        private static UltraToolbar FindMenuBar(UltraToolbarsManager toolbarManager)
        {
            foreach (UltraToolbar toolbar in toolbarManager.Toolbars)
            {
                if (toolbar.IsMainMenuBar)
                {
                    return toolbar;
                }
            }

            return null;
        }

        /// <summary>
        /// Body of the capture thread. The order is fixed: the main window, each top-level menu,
        /// the context menu, the settings groups, then the best-effort surfaces. Only after those
        /// come the reports, which depend on the shots and coverage gathered earlier. Whatever
        /// fails, the finally block writes the error log, signals the watchdog and asks the
        /// application to exit.
        /// </summary>
        private void RunCapture()
        {
            try
            {
                // The output directory is created through LongPathIO, while the later file writes
                // use System.IO directly.
                if (!LongPathIO.DirectoryExists(mOutputDirectory))
                {
                    LongPathIO.CreateDirectory(mOutputDirectory);
                }

                SettleLayout();
                CaptureWindow();

                // Each menu is captured inside its own try, so one failing menu does not stop the
                // rest.
                foreach (MenuEntry entry in mMenus)
                {
                    try
                    {
                        CaptureMenu(entry);
                    }
                    catch (Exception exception)
                    {
                        RecordError("Menu " + entry.Key, exception);
                    }
                }

                // The Document Manager's right-click menu is not on the menu bar.
                try
                {
                    // The key is looked up among the manager's root tools. If it is absent, an
                    // error is logged and nothing is captured, without a failure entry.
                    CaptureContextMenu("DocumentManagerContextMenu");
                }
                catch (Exception exception)
                {
                    RecordFailure("Context menu DocumentManagerContextMenu", exception);
                }

                // Handles its own exceptions and always closes its dialog, so it needs no
                // BestEffort wrapper.
                CaptureTargetSettings();

                // Each attempt is independent, and one that fails must not
                // stop the ones after it.
                BestEffort("submenus", CaptureSubMenus);
                BestEffort("document-manager", CaptureDocumentManagerPane);
                BestEffort("style-designer", CaptureStyleDesigner);
                BestEffort("editor-dialogs", CaptureEditorDialogs);

                // Coverage runs after all captures, so mGroupCoverage is complete. The manifest
                // comes last so it lists every shot and failure, including a coverage failure.
                WriteCoverage();
                WriteManifest();
            }
            catch (Exception exception)
            {
                RecordError("Capture", exception);
            }
            finally
            {
                // The log is written before completion is signalled, so the watchdog's forced exit
                // after its grace period comes after the log is on disk.
                WriteErrorLog();
                mCompleted.Set();
                Shutdown();
            }
        }

        private void SettleLayout()
        {
            // Give the docked panes and menu rendering time to finish after the
            // idle point, so the first capture is not taken against empty chrome.
            Thread.Sleep(LayoutSettleMilliseconds);

            // Invoke blocks the capture thread until the UI thread has laid out and repainted the
            // window, so the grab that follows sees the result.
            mProjectWindow.Invoke(new MethodInvoker(delegate
            {
                mProjectWindow.PerformLayout();
                mProjectWindow.Refresh();
            }));

            DocCaptureScreen.ParkCursor();
            Thread.Sleep(PopupPaintMilliseconds);
        }

        /// <summary>
        /// Grabs the whole virtual screen and writes only the project window's visible frame. The
        /// surface "window" makes the file name leave out the key.
        /// </summary>
        private void CaptureWindow()
        {
            Rectangle virtualBounds;
            using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
            {
                Write(
                    screen,
                    virtualBounds,
                    DocCaptureScreen.GetVisibleFrameBounds(mWindowHandle),
                    "window",
                    "ProjectWindow",
                    mProjectWindow.Text);
            }
        }

        /// <summary>
        /// Snapshots the visible top-level windows, opens the menu on the UI thread, and polls
        /// until it opens, so the windows that are new since the snapshot can be taken as its
        /// popups. Opaque popups widen the region when they reach beyond the window. The menu is
        /// closed whether or not it reported open.
        /// </summary>
        private void CaptureMenu(MenuEntry entry)
        {
            List<IntPtr> before = DocCaptureScreen.GetVisibleTopLevelWindows();

            // BeginInvoke returns at once, so the capture thread can poll for the popup while the
            // UI thread opens it.
            mProjectWindow.BeginInvoke(new MethodInvoker(delegate { OpenMenu(entry); }));

            List<IntPtr> popupWindows;
            // popupWindows receives the windows that are new since the snapshot, and it can be
            // empty even when the tool reports open.
            bool open = WaitForOpen(entry, before, out popupWindows);

            if (!open)
            {
                mErrors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    "Menu '{0}' never reported open.",
                    entry.Key));
                // Closing is still attempted here, because the menu can open after the wait has
                // given up and would then cover later captures.
                CloseMenu(entry, popupWindows);
                return;
            }

            Thread.Sleep(PopupPaintMilliseconds);

            Rectangle windowBounds = DocCaptureScreen.GetVisibleFrameBounds(mWindowHandle);
            // The same filtered list sizes the region and forms the owned areas, so a window that
            // FilterOpaque drops affects neither.
            List<IntPtr> opaquePopups = DocCaptureScreen.FilterOpaque(popupWindows);
            Rectangle region = UnionWithPopups(windowBounds, opaquePopups);

            Rectangle virtualBounds;
            using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
            {
                // The owned areas are the window frame and each opaque popup, which SaveRegion
                // uses to keep the image to this window and its popups.
                Write(
                    screen,
                    virtualBounds,
                    region,
                    CollectOwnedAreas(windowBounds, opaquePopups),
                    "menu",
                    entry.Key,
                    entry.Caption);
            }

            CloseMenu(entry, popupWindows);
        }

        /// <summary>
        /// Works like CaptureMenu, except that the menu is a root popup tool opened with ShowPopup
        /// at a fixed client point. Its entry has no menu-bar tool, so open and close state come
        /// from the root tool alone.
        /// </summary>
        private void CaptureContextMenu(string key)
        {
            MenuEntry entry = FindRootMenu(key);
            if (entry == null)
            {
                mErrors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    "Context menu '{0}' was not found.",
                    key));
                return;
            }

            List<IntPtr> before = DocCaptureScreen.GetVisibleTopLevelWindows();

            // Anchored near its owner rather than under the cursor, which
            // ParkCursor has left in the corner.
            mProjectWindow.BeginInvoke(new MethodInvoker(delegate
            {
                // Client point (60, 110) is converted to screen coordinates on the UI thread,
                // after the window has been pinned in Prepare.
                mProjectWindow.ToolbarManager.ShowPopup(key, mProjectWindow.PointToScreen(new Point(60, 110)));
            }));

            List<IntPtr> popupWindows;
            bool open = WaitForOpen(entry, before, out popupWindows);

            if (!open)
            {
                mErrors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    "Context menu '{0}' never reported open.",
                    key));
                CloseMenu(entry, popupWindows);
                return;
            }

            Thread.Sleep(PopupPaintMilliseconds);

            Rectangle windowBounds = DocCaptureScreen.GetVisibleFrameBounds(mWindowHandle);
            List<IntPtr> opaquePopups = DocCaptureScreen.FilterOpaque(popupWindows);
            Rectangle region = UnionWithPopups(windowBounds, opaquePopups);

            Rectangle virtualBounds;
            using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
            {
                Write(
                    screen,
                    virtualBounds,
                    region,
                    CollectOwnedAreas(windowBounds, opaquePopups),
                    "contextmenu",
                    key,
                    entry.Caption);
            }

            CloseMenu(entry, popupWindows);
        }

        /// <summary>
        /// Checks IndexOf before using the keyed indexer, so a missing key returns null. A tool of
        /// another type also gives null through the cast.
        /// </summary>
        private MenuEntry FindRootMenu(string key)
        {
            PopupMenuTool root = null;

            UltraToolbarsManager toolbarManager = mProjectWindow.ToolbarManager;
            if (toolbarManager.Tools.IndexOf(key) >= 0)
            {
                root = toolbarManager.Tools[key] as PopupMenuTool;
            }

            if (root == null)
            {
                return null;
            }

            return new MenuEntry { Key = key, Caption = root.CaptionResolved, RootTool = root };
        }

        /// <summary>
        /// Runs on the UI thread. Any exception from DropDown, including a null MenuBarTool, falls
        /// through to ShowPopup at client point (8, 8). If that also throws, the error is recorded
        /// and WaitForOpen then times out.
        /// </summary>
        private void OpenMenu(MenuEntry entry)
        {
            // DropDown() can throw when the tool has no control; ShowPopup
            // then opens the menu by key.
            try
            {
                entry.MenuBarTool.DropDown();
            }
            catch (Exception)
            {
                try
                {
                    mProjectWindow.ToolbarManager.ShowPopup(
                        entry.Key,
                        mProjectWindow.PointToScreen(new Point(8, 8)));
                }
                catch (Exception exception)
                {
                    RecordError("Open menu " + entry.Key, exception);
                }
            }
        }

        /// <summary>
        /// Polls every 25 ms for up to 2000 ms. Each step checks the tool state until it first
        /// reports open, and looks for new top-level windows until some are found; after that the
        /// list is kept, not refreshed. For example, if the tool opens at step 100 with no new
        /// window, polling stops at step 500, and if a window appears at step 150, polling stops
        /// there. True means either signal was seen.
        /// </summary>
        private bool WaitForOpen(MenuEntry entry, ICollection<IntPtr> before, out List<IntPtr> popupWindows)
        {
            popupWindows = new List<IntPtr>();
            bool toolOpen = false;
            // -1 means the tool has not yet been seen open; otherwise it holds the elapsed step at
            // which it was.
            int sinceToolOpen = -1;

            for (int elapsed = 0; elapsed < PopupOpenTimeoutMilliseconds; elapsed += PollIntervalMilliseconds)
            {
                if (!toolOpen)
                {
                    toolOpen = IsOpen(entry);
                    if (toolOpen)
                    {
                        sinceToolOpen = elapsed;
                    }
                }

                if (popupWindows.Count == 0)
                {
                    popupWindows = DocCaptureScreen.GetNewWindows(before);
                }

                // Stop once the tool reports open and its window has appeared,
                // or once the tool has been open for the grace period without
                // a window being found.
                if (toolOpen && popupWindows.Count > 0
                    || toolOpen && sinceToolOpen >= 0
                        && elapsed - sinceToolOpen >= PopupWindowGraceMilliseconds)
                {
                    break;
                }

                Thread.Sleep(PollIntervalMilliseconds);
            }

            // A new window without an open tool still counts as open, so a popup that is on screen
            // is captured even when the tool state lags.
            return toolOpen || popupWindows.Count > 0;
        }

        /// <summary>
        /// Reports open if either the root tool or the menu-bar instance reports open; a null tool
        /// counts as closed.
        /// </summary>
        private static bool IsOpen(MenuEntry entry)
        {
            if (entry.RootTool != null && entry.RootTool.IsOpen)
            {
                return true;
            }

            return entry.MenuBarTool != null && entry.MenuBarTool.IsOpen;
        }

        /// <summary>
        /// Asks the UI thread to close the menu, then waits. If the menu is still open after 2000
        /// ms, Escape is posted to each popup window found when it opened, and the wait is
        /// repeated. Only a second timeout is logged, as an error rather than a failure, so a shot
        /// already taken stays in the manifest.
        /// </summary>
        private void CloseMenu(MenuEntry entry, ICollection<IntPtr> popupWindows)
        {
            mProjectWindow.BeginInvoke(new MethodInvoker(delegate { ClosePopup(entry); }));

            if (WaitForClosed(entry))
            {
                return;
            }

            // Escape the popup windows as a fallback.
            foreach (IntPtr handle in popupWindows)
            {
                DocCaptureScreen.PostEscape(handle);
            }

            if (!WaitForClosed(entry))
            {
                mErrors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    "Menu '{0}' would not close.",
                    entry.Key));
            }
        }

        /// <summary>
        /// Runs on the UI thread and closes both tool instances, since either may be the one
        /// showing the popup. An exception is recorded here instead of reaching the message loop.
        /// </summary>
        private void ClosePopup(MenuEntry entry)
        {
            try
            {
                if (entry.RootTool != null)
                {
                    entry.RootTool.ClosePopup();
                }

                if (entry.MenuBarTool != null)
                {
                    entry.MenuBarTool.ClosePopup();
                }
            }
            catch (Exception exception)
            {
                RecordError("Close menu " + entry.Key, exception);
            }
        }

        /// <summary>
        /// Returns true as soon as neither tool reports open, checking at most 80 times at 25 ms
        /// intervals.
        /// </summary>
        private static bool WaitForClosed(MenuEntry entry)
        {
            for (int elapsed = 0; elapsed < PopupCloseTimeoutMilliseconds; elapsed += PollIntervalMilliseconds)
            {
                if (!IsOpen(entry))
                {
                    return true;
                }

                Thread.Sleep(PollIntervalMilliseconds);
            }

            return false;
        }

        /// <summary>
        /// Chooses the capture region. With no popups it returns the window frame extended 500 px
        /// downward, so a frame whose bottom is at 1020 yields a region reaching 1520. When every
        /// popup lies inside the frame, the frame alone is returned. Otherwise it returns the union
        /// of the frame with every popup rectangle that has a non-zero size.
        /// </summary>
        private static Rectangle UnionWithPopups(Rectangle windowBounds, ICollection<IntPtr> popupWindows)
        {
            if (popupWindows == null || popupWindows.Count == 0)
            {
                return Rectangle.FromLTRB(
                    windowBounds.Left,
                    windowBounds.Top,
                    windowBounds.Right,
                    windowBounds.Bottom + FallbackMenuDropPixels);
            }

            Rectangle region = windowBounds;
            bool allInside = true;

            foreach (IntPtr handle in popupWindows)
            {
                Rectangle bounds = DocCaptureScreen.GetWindowBounds(handle);
                if (bounds.Width <= 0 || bounds.Height <= 0)
                {
                    continue;
                }

                region = Rectangle.Union(region, bounds);
                if (!windowBounds.Contains(bounds))
                {
                    allInside = false;
                }
            }

            // One popup partly outside the frame is enough to select the full union, which then
            // also covers the popups inside it.
            return allInside ? windowBounds : region;
        }

        /// <summary>
        /// Returns the window frame followed by each popup rectangle with a non-zero size. A null
        /// list gives the frame alone.
        /// </summary>
        private static List<Rectangle> CollectOwnedAreas(Rectangle windowBounds, ICollection<IntPtr> popupWindows)
        {
            List<Rectangle> areas = new List<Rectangle>();
            areas.Add(windowBounds);

            if (popupWindows != null)
            {
                foreach (IntPtr handle in popupWindows)
                {
                    Rectangle bounds = DocCaptureScreen.GetWindowBounds(handle);
                    if (bounds.Width > 0 && bounds.Height > 0)
                    {
                        areas.Add(bounds);
                    }
                }
            }

            return areas;
        }

        /// <summary>
        /// Opens the settings dialog once, reads the group rows of its grid, and captures each
        /// group in turn, recording a failure per group separately. Without an active target it
        /// records a failure and opens nothing. The finally block closes the dialog on every path,
        /// and CloseDialog accepts the null session left when OpenDialog throws.
        /// </summary>
        private void CaptureTargetSettings()
        {
            DialogSession session = null;

            try
            {
                if (mProjectWindow.ActiveTarget == null)
                {
                    RecordFailure(
                        "target-settings",
                        new InvalidOperationException("The project window has no active output target."));
                    return;
                }

                session = OpenDialog(CreateFormatSettingsForm);

                UltraGrid grid = FindGrid(session.Form);
                if (grid == null)
                {
                    RecordFailure(
                        "target-settings",
                        new InvalidOperationException("The Target Settings dialog has no settings grid."));
                    return;
                }

                // The group names are read once up front. Each capture then finds its row again by
                // name, because every capture collapses and re-expands the grid.
                List<string> groups = ReadGroupNames(grid);
                foreach (string group in groups)
                {
                    try
                    {
                        CaptureSettingsGroup(session, grid, group);
                    }
                    catch (Exception exception)
                    {
                        RecordFailure("target-settings group " + group, exception);
                    }
                }
            }
            catch (Exception exception)
            {
                RecordFailure("target-settings", exception);
            }
            finally
            {
                CloseDialog(session);
            }
        }

        /// <summary>
        /// Factory handed to OpenDialog, so the form is constructed on the UI thread.
        /// </summary>
        private Form CreateFormatSettingsForm()
        {
            return new FormatSettingsForm(mProjectWindow);
        }

        /// <summary>
        /// Runs inside Invoke because the grid belongs to the UI thread. Only top-level rows are
        /// inspected, so the list holds the display text of each outermost group-by row, in grid
        /// order.
        /// </summary>
        private List<string> ReadGroupNames(UltraGrid grid)
        {
            List<string> names = new List<string>();

            mProjectWindow.Invoke(new MethodInvoker(delegate
            {
                foreach (UltraGridRow row in grid.Rows)
                {
                    if (row.IsGroupByRow)
                    {
                        names.Add(((UltraGridGroupByRow)row).ValueAsDisplayText);
                    }
                }
            }));

            return names;
        }

        /// <summary>
        /// Runs on the capture thread but does all grid work in one Invoke: it collapses every row,
        /// expands the named group, scrolls it to the top, records its settings, then moves focus
        /// and repaints. After a 400 ms pause it writes the dialog frame with a sidecar listing the
        /// group's settings. The coverage entry is added even when no image was written.
        /// </summary>
        private void CaptureSettingsGroup(DialogSession dialog, UltraGrid grid, string groupDisplayName)
        {
            GroupCoverage coverage = new GroupCoverage();
            coverage.GroupDisplayName = groupDisplayName;

            mProjectWindow.Invoke(new MethodInvoker(delegate
            {
                // Collapse everything, then open only the group being
                // captured: one image per group is wanted.
                grid.Rows.CollapseAll(true);

                UltraGridGroupByRow group = FindGroupRow(grid, groupDisplayName);
                if (group == null)
                {
                    // If the row is not found, the capture still goes ahead with every group
                    // collapsed. The entry then has no settings and takes the display name as its
                    // key.
                    return;
                }

                group.Expanded = true;

                // Scroll the group to the top so its rows are on screen.
                grid.ActiveRowScrollRegion.FirstRow = group;

                foreach (UltraGridRow row in group.Rows)
                {
                    // Rows whose data object is not a trait-tagged data row are left out of the
                    // coverage.
                    SettingRecord setting = ReadSetting(row);
                    if (setting != null)
                    {
                        coverage.Settings.Add(setting);
                    }
                }

                SuppressCaret(dialog.Form);
                dialog.Form.Refresh();
            }));

            if (coverage.Settings.Count > 0)
            {
                // The key comes from the trait's group name, so it can differ from the text shown
                // in the grid. An empty group name falls back to the display name below.
                coverage.GroupKey = coverage.Settings[0].GroupKey;
            }

            if (string.IsNullOrEmpty(coverage.GroupKey))
            {
                coverage.GroupKey = groupDisplayName;
            }

            Thread.Sleep(DialogPaintMilliseconds);

            Rectangle virtualBounds;
            using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
            {
                // The anchor callback adds format, target, group and per-setting fields to this
                // shot's sidecar JSON.
                ShotRecord shot = Write(
                    screen,
                    virtualBounds,
                    DocCaptureScreen.GetVisibleFrameBounds(dialog.Handle),
                    "target-settings",
                    coverage.GroupKey,
                    groupDisplayName,
                    delegate(DocCaptureJson json) { WriteGroupAnchor(json, coverage); });

                if (shot != null)
                {
                    coverage.Image = shot.FileName;
                }
            }

            mGroupCoverage.Add(coverage);
        }

        /// <summary>
        /// Appends to a sidecar that already holds the common shot fields. Each setting becomes an
        /// object whose controlType is the value cell's style name.
        /// </summary>
        private void WriteGroupAnchor(DocCaptureJson json, GroupCoverage coverage)
        {
            json.Value("format", mFormatName);
            json.Value("target", mTargetName);
            json.Value("groupKey", coverage.GroupKey);
            json.Value("groupDisplayName", coverage.GroupDisplayName);

            json.StartArray("settings");
            foreach (SettingRecord setting in coverage.Settings)
            {
                json.StartObject();
                json.Value("name", setting.Name);
                json.Value("displayLabel", setting.DisplayLabel);
                json.Value("controlType", setting.ValueListKind);
                json.EndObject();
            }
            json.EndArray();
        }

        /// <summary>
        /// Must run on the UI thread because it reads grid cells. It returns null unless the row's
        /// ListObject is an UltraDataRow whose Tag is an IRuleTrait. The group key is empty when
        /// the trait has no group.
        /// </summary>
        private static SettingRecord ReadSetting(UltraGridRow row)
        {
            UltraDataRow dataRow = row.ListObject as UltraDataRow;
            if (dataRow == null)
            {
                return null;
            }

            IRuleTrait trait = dataRow.Tag as IRuleTrait;
            if (trait == null)
            {
                return null;
            }

            SettingRecord setting = new SettingRecord();
            setting.Name = trait.Name;
            setting.DisplayLabel = trait.DisplayName;
            setting.GroupKey = trait.Group != null ? trait.Group.Name : string.Empty;

            // The value cell's style records the kind of editor the grid chose.
            UltraGridCell valueCell = row.Cells[ValueColumnKey];
            // A null value cell gives an empty kind; otherwise the cell's Style is stored as text.
            setting.ValueListKind = valueCell != null ? valueCell.Style.ToString() : string.Empty;

            return setting;
        }

        /// <summary>
        /// Matches the display text exactly and case-sensitively among top-level rows only. When
        /// two groups share a display name, the first match wins.
        /// </summary>
        private static UltraGridGroupByRow FindGroupRow(UltraGrid grid, string groupDisplayName)
        {
            foreach (UltraGridRow row in grid.Rows)
            {
                if (!row.IsGroupByRow)
                {
                    continue;
                }

                UltraGridGroupByRow groupRow = (UltraGridGroupByRow)row;
                if (string.Equals(groupRow.ValueAsDisplayText, groupDisplayName, StringComparison.Ordinal))
                {
                    return groupRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches all nested controls for the settings grid by name and returns the first match
        /// that is an UltraGrid, or null.
        /// </summary>
        private static UltraGrid FindGrid(Form form)
        {
            Control[] found = form.Controls.Find(SettingsGridName, true);
            foreach (Control control in found)
            {
                UltraGrid grid = control as UltraGrid;
                if (grid != null)
                {
                    return grid;
                }
            }

            return null;
        }

        /// <summary>
        /// Compares the settings the target defines with those read from captured groups, matching
        /// names while ignoring case. Example: defined A, B, C and captured a, C, D give missing B
        /// and extra D. A name captured in two groups counts once when finding missing settings,
        /// but the extra list walks every group, so such a name can appear there twice. Any
        /// exception is recorded as a coverage failure.
        /// </summary>
        private void WriteCoverage()
        {
            try
            {
                List<SettingRecord> defined = ReadDefinedSettings();

                Dictionary<string, SettingRecord> captured = new Dictionary<string, SettingRecord>(StringComparer.OrdinalIgnoreCase);
                foreach (GroupCoverage group in mGroupCoverage)
                {
                    foreach (SettingRecord setting in group.Settings)
                    {
                        // A later group overwrites an earlier one for the same name; only the key
                        // matters here.
                        captured[setting.Name] = setting;
                    }
                }

                Dictionary<string, SettingRecord> definedByName = new Dictionary<string, SettingRecord>(StringComparer.OrdinalIgnoreCase);
                foreach (SettingRecord setting in defined)
                {
                    definedByName[setting.Name] = setting;
                }

                List<SettingRecord> missing = new List<SettingRecord>();
                foreach (SettingRecord setting in defined)
                {
                    if (!captured.ContainsKey(setting.Name))
                    {
                        missing.Add(setting);
                    }
                }

                List<SettingRecord> extra = new List<SettingRecord>();
                foreach (GroupCoverage group in mGroupCoverage)
                {
                    foreach (SettingRecord setting in group.Settings)
                    {
                        if (!definedByName.ContainsKey(setting.Name))
                        {
                            extra.Add(setting);
                        }
                    }
                }

                WriteCoverageJson(defined, missing, extra);
                WriteCoverageMarkdown(defined, missing, extra);
            }
            catch (Exception exception)
            {
                RecordFailure("coverage", exception);
            }
        }

        /// <summary>
        /// Reads the defined settings from the active target's trait info, skipping null entries,
        /// then sorts them by group and then by name, ignoring case. A missing target or trait info
        /// gives an empty list, which makes every captured setting count as extra.
        /// </summary>
        private List<SettingRecord> ReadDefinedSettings()
        {
            List<SettingRecord> settings = new List<SettingRecord>();

            FormatTarget target = mProjectWindow.ActiveTarget;
            if (target == null || target.FormatTraitInfo == null)
            {
                return settings;
            }

            // The target already carries the settings the format defines.
            IRuleTraitEnumerator enumerator = target.FormatTraitInfo.Settings.Values.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RuleTrait trait = enumerator.Current;
                if (trait == null)
                {
                    continue;
                }

                SettingRecord setting = new SettingRecord();
                setting.Name = trait.Name;
                setting.DisplayLabel = trait.DisplayName;
                setting.GroupKey = trait.Group != null ? trait.Group.Name : string.Empty;
                setting.ValueListKind = string.Empty;
                settings.Add(setting);
            }

            settings.Sort(new SettingComparer());
            return settings;
        }

        /// <summary>
        /// Orders by group key and then by name, both ordinal and case-insensitive. Example: group
        /// "Layout" sorts before group "page", and within one group "margin" sorts before "Width".
        /// </summary>
        private sealed class SettingComparer : IComparer<SettingRecord>
        {
            public int Compare(SettingRecord left, SettingRecord right)
            {
                int byGroup = string.Compare(left.GroupKey, right.GroupKey, StringComparison.OrdinalIgnoreCase);
                if (byGroup != 0)
                {
                    return byGroup;
                }

                return string.Compare(left.Name, right.Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Writes coverage.json: summary counts, then one object per captured group with its image
        /// and setting count, then the missing and extra names with their group keys.
        /// </summary>
        private void WriteCoverageJson(List<SettingRecord> defined, List<SettingRecord> missing, List<SettingRecord> extra)
        {
            DocCaptureJson json = new DocCaptureJson();
            json.Value("product", ProductName);
            json.Value("format", mFormatName);
            json.Value("target", mTargetName);
            json.Value("definedSettingCount", defined.Count);
            // capturedGroupCount counts groups, while definedSettingCount counts settings.
            json.Value("capturedGroupCount", mGroupCoverage.Count);
            json.Value("definedNotCapturedCount", missing.Count);
            json.Value("capturedNotDefinedCount", extra.Count);

            json.StartArray("groups");
            foreach (GroupCoverage group in mGroupCoverage)
            {
                json.StartObject();
                json.Value("groupKey", group.GroupKey);
                json.Value("groupDisplayName", group.GroupDisplayName);
                json.Value("image", group.Image);
                json.Value("settingCount", group.Settings.Count);
                json.EndObject();
            }
            json.EndArray();

            json.StartArray("definedNotCaptured");
            foreach (SettingRecord setting in missing)
            {
                json.StartObject();
                json.Value("name", setting.Name);
                json.Value("groupKey", setting.GroupKey);
                json.EndObject();
            }
            json.EndArray();

            json.StartArray("capturedNotDefined");
            foreach (SettingRecord setting in extra)
            {
                json.StartObject();
                json.Value("name", setting.Name);
                json.Value("groupKey", setting.GroupKey);
                json.EndObject();
            }
            json.EndArray();

            json.EndObject();
            WriteTextFile(Path.Combine(mOutputDirectory, "coverage.json"), json.ToString());
        }

        /// <summary>
        /// Writes coverage.md with the same counts and lists as the JSON report, laid out as
        /// tables. An empty list becomes a one-line note instead of an empty table.
        /// </summary>
        private void WriteCoverageMarkdown(List<SettingRecord> defined, List<SettingRecord> missing, List<SettingRecord> extra)
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("# Capture coverage");
            text.AppendLine();
            text.AppendLine("| | |");
            text.AppendLine("| --- | --- |");
            text.AppendLine("| Product | Designer |");
            text.AppendLine("| Format | " + mFormatName + " |");
            text.AppendLine("| Output target | " + mTargetName + " |");
            text.AppendLine("| Settings defined by the format | " + defined.Count.ToString(CultureInfo.InvariantCulture) + " |");
            text.AppendLine("| Groups captured | " + mGroupCoverage.Count.ToString(CultureInfo.InvariantCulture) + " |");
            text.AppendLine("| Defined but not captured | " + missing.Count.ToString(CultureInfo.InvariantCulture) + " |");
            text.AppendLine("| Captured but not defined | " + extra.Count.ToString(CultureInfo.InvariantCulture) + " |");
            text.AppendLine();

            text.AppendLine("## Settings per group");
            text.AppendLine();
            text.AppendLine("| Group | Display name | Settings | Screenshot |");
            text.AppendLine("| --- | --- | ---: | --- |");
            foreach (GroupCoverage group in mGroupCoverage)
            {
                // A group with no written image shows "(none)" in the screenshot column.
                text.AppendLine(
                    "| " + group.GroupKey
                    + " | " + group.GroupDisplayName
                    + " | " + group.Settings.Count.ToString(CultureInfo.InvariantCulture)
                    + " | " + (group.Image ?? "(none)")
                    + " |");
            }
            text.AppendLine();

            text.AppendLine("## Defined but not captured");
            text.AppendLine();
            if (missing.Count == 0)
            {
                text.AppendLine("None. Every setting the format defines appears in a captured group.");
            }
            else
            {
                text.AppendLine("| Setting | Group |");
                text.AppendLine("| --- | --- |");
                foreach (SettingRecord setting in missing)
                {
                    text.AppendLine("| " + setting.Name + " | " + setting.GroupKey + " |");
                }
            }
            text.AppendLine();

            text.AppendLine("## Captured but not defined");
            text.AppendLine();
            if (extra.Count == 0)
            {
                text.AppendLine("None.");
            }
            else
            {
                text.AppendLine("| Setting | Group |");
                text.AppendLine("| --- | --- |");
                foreach (SettingRecord setting in extra)
                {
                    text.AppendLine("| " + setting.Name + " | " + setting.GroupKey + " |");
                }
            }

            WriteTextFile(Path.Combine(mOutputDirectory, "coverage.md"), text.ToString());
        }

        private void CaptureSubMenus()
        {
            // Each submenu is opened through its parent menu, captured, and
            // both are closed again.
            foreach (MenuEntry parent in mMenus)
            {
                // Children are the popup menu tools directly inside each top-level menu; a menu
                // without any is skipped.
                List<MenuEntry> children = FindChildMenus(parent);
                if (children.Count == 0)
                {
                    continue;
                }

                foreach (MenuEntry child in children)
                {
                    // Skip an item whose contents are environment specific:
                    // 'Recent Projects' lists whatever was opened on this
                    // machine.
                    if (string.Equals(child.Key, "Recent Projects", StringComparison.Ordinal))
                    {
                        // The skip is listed in the manifest. The key is matched exactly and
                        // case-sensitively.
                        mSkipped.Add("submenu " + parent.Key + "/" + child.Key + ": lists machine specific recent projects");
                        continue;
                    }

                    try
                    {
                        // Each child is captured inside its own try, so one failing submenu does
                        // not stop its siblings or later menus.
                        CaptureSubMenu(parent, child);
                    }
                    catch (Exception exception)
                    {
                        RecordFailure("submenu " + parent.Key + "/" + child.Key, exception);
                    }
                }
            }
        }

        /// <summary>
        /// Built on the UI thread from the parent's menu-bar tool, one level deep only. As in
        /// Prepare, each child keeps both its instance in the parent and the root tool with the
        /// same key.
        /// </summary>
        private List<MenuEntry> FindChildMenus(MenuEntry parent)
        {
            List<MenuEntry> children = new List<MenuEntry>();

            mProjectWindow.Invoke(new MethodInvoker(delegate
            {
                foreach (ToolBase tool in parent.MenuBarTool.Tools)
                {
                    PopupMenuTool child = tool as PopupMenuTool;
                    if (child == null)
                    {
                        continue;
                    }

                    MenuEntry entry = new MenuEntry();
                    entry.Key = child.Key;
                    entry.Caption = child.CaptionResolved;
                    entry.MenuBarTool = child;
                    entry.RootTool = mProjectWindow.ToolbarManager.Tools[child.Key] as PopupMenuTool;
                    children.Add(entry);
                }
            }));

            return children;
        }

        /// <summary>
        /// Opens the parent and then the child, capturing both popups in one image whose key joins
        /// both keys; parent "File" and child "Export" give "File-Export". The child is closed
        /// before the parent. If the parent never opens, it is closed and nothing is logged here.
        /// </summary>
        private void CaptureSubMenu(MenuEntry parent, MenuEntry child)
        {
            List<IntPtr> before = DocCaptureScreen.GetVisibleTopLevelWindows();
            mProjectWindow.BeginInvoke(new MethodInvoker(delegate { OpenMenu(parent); }));

            List<IntPtr> parentWindows;
            if (!WaitForOpen(parent, before, out parentWindows))
            {
                CloseMenu(parent, parentWindows);
                return;
            }

            Thread.Sleep(PopupPaintMilliseconds);

            // A second snapshot is taken once the parent is open, so only the child's windows
            // count as new.
            List<IntPtr> afterParent = DocCaptureScreen.GetVisibleTopLevelWindows();
            mProjectWindow.BeginInvoke(new MethodInvoker(delegate { OpenMenu(child); }));

            List<IntPtr> childWindows;
            bool childOpen = WaitForOpen(child, afterParent, out childWindows);
            if (childOpen)
            {
                Thread.Sleep(PopupPaintMilliseconds);

                // Parent and child popups together decide the region and the owned areas, so the
                // image shows the whole cascade.
                List<IntPtr> owned = new List<IntPtr>(parentWindows);
                owned.AddRange(childWindows);

                Rectangle windowBounds = DocCaptureScreen.GetVisibleFrameBounds(mWindowHandle);
                List<IntPtr> opaquePopups = DocCaptureScreen.FilterOpaque(owned);
                Rectangle region = UnionWithPopups(windowBounds, opaquePopups);

                Rectangle virtualBounds;
                using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
                {
                    Write(
                        screen,
                        virtualBounds,
                        region,
                        CollectOwnedAreas(windowBounds, opaquePopups),
                        "submenu",
                        parent.Key + "-" + child.Key,
                        child.Caption);
                }
            }
            else
            {
                mErrors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    "Sub menu '{0}' under '{1}' never reported open.",
                    child.Key,
                    parent.Key));
            }

            CloseMenu(child, childWindows ?? new List<IntPtr>());
            CloseMenu(parent, parentWindows);
        }

        /// <summary>
        /// Finds the docked pane whose caption matches the resource string and captures the screen
        /// rectangle of its parent, or of the control itself when it has no parent. The bounds are
        /// computed on the UI thread and stay empty when the pane is missing, which is recorded as
        /// a failure. No popup is involved, so no owned areas are passed.
        /// </summary>
        private void CaptureDocumentManagerPane()
        {
            Rectangle paneBounds = Rectangle.Empty;

            mProjectWindow.Invoke(new MethodInvoker(delegate
            {
                Control pane = FindDockedControl(Strings.DocumentManager);
                if (pane != null)
                {
                    // Capture the containing area where there is one.
                    Control area = pane.Parent != null ? pane.Parent : pane;
                    paneBounds = DocCaptureScreen.FromControlBounds(
                        area.RectangleToScreen(new Rectangle(Point.Empty, area.Size)));
                }
            }));

            if (paneBounds.Width <= 0 || paneBounds.Height <= 0)
            {
                RecordFailure(
                    "document-manager",
                    new InvalidOperationException("The Document Manager pane was not found."));
                return;
            }

            Rectangle virtualBounds;
            using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
            {
                Write(screen, virtualBounds, paneBounds, "pane", "DocumentManager", Strings.DocumentManager);
            }
        }

        // Searches the panes of every dock area for the control pane with
        // the given caption.
        private Control FindDockedControl(string caption)
        {
            // Must be called on the UI thread. Only the panes directly under each dock area are
            // examined, and the first exact caption match wins.
            foreach (DockAreaPane area in mProjectWindow.DockManager.DockAreas)
            {
                foreach (DockablePaneBase pane in area.Panes)
                {
                    DockableControlPane control = pane as DockableControlPane;
                    if (control != null && string.Equals(control.Text, caption, StringComparison.Ordinal))
                    {
                        return control.Control;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Runs the command named "Style Designer" synchronously on the UI thread, waits 1.2 s for
        /// it to open, refreshes, and waits another 400 ms. It then captures the main window frame
        /// and closes all document tabs so later captures do not include the editor. A missing
        /// command throws, BestEffort records it, and the tabs are then left open.
        /// </summary>
        private void CaptureStyleDesigner()
        {
            mProjectWindow.Invoke(new MethodInvoker(delegate
            {
                mProjectWindow.CommandManager.Commands["Style Designer"].Execute();
            }));

            Thread.Sleep(1200);

            mProjectWindow.Invoke(new MethodInvoker(delegate { mProjectWindow.Refresh(); }));
            Thread.Sleep(DialogPaintMilliseconds);

            Rectangle virtualBounds;
            using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
            {
                Write(
                    screen,
                    virtualBounds,
                    DocCaptureScreen.GetVisibleFrameBounds(mWindowHandle),
                    "editor",
                    "StyleDesigner",
                    "Style Designer");
            }

            mProjectWindow.Invoke(new MethodInvoker(CloseDocumentTabs));
        }

        /// <summary>
        /// Each call catches its own exceptions and closes its own dialog, so the four captures do
        /// not depend on one another. The keys become part of the file names.
        /// </summary>
        private void CaptureEditorDialogs()
        {
            CaptureEditorDialog("Conditions", CreateConditionsEditor);
            CaptureEditorDialog("Variables", CreateVariablesEditor);
            CaptureEditorDialog("CrossReferences", CreateXRefEditor);
            CaptureEditorDialog("Deploy", CreateDeployEditor);
        }

        /// <summary>
        /// Factories run by OpenDialog on the UI thread. All of them except the deploy editor
        /// receive the project window.
        /// </summary>
        private Form CreateConditionsEditor()
        {
            return new ConditionsEditorForm(mProjectWindow);
        }

        private Form CreateVariablesEditor()
        {
            return new VariablesEditorForm(mProjectWindow);
        }

        private Form CreateXRefEditor()
        {
            return new XRefFormatEditorForm(mProjectWindow);
        }

        private Form CreateDeployEditor()
        {
            return new DeployEditorForm();
        }

        // Opens the dialog the command would open, waits for it to paint,
        // captures it, then closes it unconditionally.
        //
        // The command is not invoked: the real command path runs the dialog
        // modally, which would block this capture thread. The factory
        // builds the same form the command would.
        private void CaptureEditorDialog(string key, DialogFactory factory)
        {
            DialogSession session = null;

            try
            {
                session = OpenDialog(factory);
                Thread.Sleep(DialogPaintMilliseconds);

                Rectangle virtualBounds;
                using (Bitmap screen = DocCaptureScreen.CaptureVirtualScreen(out virtualBounds))
                {
                    // The frame comes from the handle read on the UI thread, and the dialog's
                    // title becomes the caption.
                    Write(
                        screen,
                        virtualBounds,
                        DocCaptureScreen.GetVisibleFrameBounds(session.Handle),
                        "dialog",
                        key,
                        session.Caption);
                }
            }
            catch (Exception exception)
            {
                RecordFailure("dialog " + key, exception);
            }
            finally
            {
                CloseDialog(session);
            }
        }

        // Shared by every dialog capture. Builds and shows the dialog on the
        // UI thread and waits until it is up.
        private DialogSession OpenDialog(DialogFactory factory)
        {
            DialogSession session = new DialogSession();
            // Signalled in the finally block whether the factory succeeded or threw, so the
            // capture thread waits for either outcome instead of the full timeout.
            ManualResetEvent shown = new ManualResetEvent(false);
            // An exception on the UI thread is handed back through this variable and rethrown on
            // the capture thread after the wait.
            Exception failure = null;

            mProjectWindow.BeginInvoke(new MethodInvoker(delegate
            {
                try
                {
                    Form form = factory();
                    form.StartPosition = FormStartPosition.Manual;

                    // Shown modeless and owned by the project window, so
                    // the capture thread is not blocked.
                    form.Show(mProjectWindow);

                    // Pin the position again after Show.
                    form.Location = new Point(DialogLeft, DialogTop);
                    form.TopMost = true;

                    // Focus is moved before the first repaint, so no caret is showing when the
                    // frame is grabbed.
                    SuppressCaret(form);
                    form.Refresh();

                    // These values are read here, on the UI thread, for later use by the capture
                    // thread.
                    session.Form = form;
                    session.Handle = form.Handle;
                    session.Caption = form.Text;
                }
                catch (Exception exception)
                {
                    failure = exception;
                }
                finally
                {
                    shown.Set();
                }
            }));

            // Waits up to 8000 ms for the UI thread to finish showing the dialog.
            if (!shown.WaitOne(DialogOpenTimeoutMilliseconds))
            {
                throw new TimeoutException("The dialog did not appear within the allowed time.");
            }

            if (failure != null)
            {
                throw failure;
            }

            // Show() can hand the pointer back or stray into the frame.
            DocCaptureScreen.ParkCursor();
            return session;
        }

        // Moves focus to the cancel button, or else the first button, so no
        // caret blinks in an edit field of the captured frame.
        private static void SuppressCaret(Form form)
        {
            Control target = form.CancelButton as Control ?? FindFirstButton(form);
            // When the form has neither a cancel button nor any button, ActiveControl is set to
            // null.
            form.ActiveControl = target;
        }

        /// <summary>
        /// Searches depth-first in Controls order: a child's descendants are searched before its
        /// later siblings. Returns the first ButtonBase found, or null.
        /// </summary>
        private static Control FindFirstButton(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is ButtonBase)
                {
                    return child;
                }

                Control nested = FindFirstButton(child);
                if (nested != null)
                {
                    return nested;
                }
            }

            return null;
        }

        // Closes a captured dialog the way a user does, without saving.
        private void CloseDialog(DialogSession session)
        {
            // There is nothing to close when OpenDialog threw before returning a session.
            if (session == null || session.Form == null)
            {
                return;
            }

            try
            {
                mProjectWindow.Invoke(new MethodInvoker(delegate
                {
                    // Invoke waits for Close to return on the UI thread before the next capture
                    // begins.
                    session.Form.DialogResult = DialogResult.Cancel;
                    session.Form.Close();
                }));
            }
            catch (Exception exception)
            {
                // Recorded as an error only, so the finally blocks that call this do not throw
                // from here.
                RecordError("Close dialog", exception);
            }
        }

        // Anything that throws here must not stop the attempts that follow.
        private void BestEffort(string surface, MethodInvoker action)
        {
            // The surface name given here is what appears in the manifest's failure list.
            try
            {
                action();
            }
            catch (Exception exception)
            {
                RecordFailure(surface, exception);
            }
        }

        /// <summary>
        /// Adds the surface to the manifest's failure list, and its message and stack trace to the
        /// error log.
        /// </summary>
        private void RecordFailure(string surface, Exception exception)
        {
            mFailures.Add(surface);
            RecordError(surface, exception);
        }

        /// <summary>
        /// Overload for a plain region with no owned areas and no extra sidecar fields.
        /// </summary>
        private ShotRecord Write(
            Bitmap screen,
            Rectangle virtualBounds,
            Rectangle region,
            string surface,
            string key,
            string caption)
        {
            return Write(screen, virtualBounds, region, null, surface, key, caption, null);
        }

        /// <summary>
        /// Overload for popup captures, which pass owned areas.
        /// </summary>
        private ShotRecord Write(
            Bitmap screen,
            Rectangle virtualBounds,
            Rectangle region,
            ICollection<Rectangle> ownedAreas,
            string surface,
            string key,
            string caption)
        {
            return Write(screen, virtualBounds, region, ownedAreas, surface, key, caption, null);
        }

        /// <summary>
        /// Overload for captures that add fields to the sidecar.
        /// </summary>
        private ShotRecord Write(
            Bitmap screen,
            Rectangle virtualBounds,
            Rectangle region,
            string surface,
            string key,
            string caption,
            AnchorWriter extra)
        {
            return Write(screen, virtualBounds, region, null, surface, key, caption, extra);
        }

        /// <summary>
        /// Callback that writes extra fields into a shot's sidecar after the common ones.
        /// </summary>
        private delegate void AnchorWriter(DocCaptureJson json);

        /// <summary>
        /// Crops the virtual-screen bitmap to the region, saves it as a PNG, hashes the file,
        /// records the shot, and writes a sidecar JSON with the same base name. The base name is
        /// the lowercased product name plus the surface, and for every surface except "window" the
        /// sanitized key; surface "menu" with key "File" ends in "-menu-file". If SaveRegion
        /// reports an empty region, an error is logged and null returned. A repeated surface and
        /// key overwrites the earlier files.
        /// </summary>
        private ShotRecord Write(
            Bitmap screen,
            Rectangle virtualBounds,
            Rectangle region,
            ICollection<Rectangle> ownedAreas,
            string surface,
            string key,
            string caption,
            AnchorWriter extra)
        {
            string baseName = string.Format(
                CultureInfo.InvariantCulture,
                "{0}-{1}",
                ProductName.ToLowerInvariant(),
                surface);

            if (!string.Equals(surface, "window", StringComparison.Ordinal))
            {
                baseName += "-" + Sanitize(key);
            }

            string imagePath = Path.Combine(mOutputDirectory, baseName + ".png");

            // Each captured frame carries only its own window and its own
            // popups.
            Rectangle saved = DocCaptureScreen.SaveRegion(screen, virtualBounds, region, ownedAreas, imagePath);
            if (saved.Width <= 0 || saved.Height <= 0)
            {
                mErrors.Add(string.Format(
                    CultureInfo.InvariantCulture,
                    "Nothing to write for '{0}': the region was off screen.",
                    key));
                return null;
            }

            ShotRecord shot = new ShotRecord();
            shot.Surface = surface;
            shot.Key = key;
            shot.Caption = caption;
            shot.FileName = baseName + ".png";
            shot.Bounds = saved;
            // The digest is computed from the file on disk, so it matches the saved PNG.
            shot.Sha256 = ComputeSha256(imagePath);
            mShots.Add(shot);

            DocCaptureJson json = new DocCaptureJson();
            json.Value("product", ProductName);
            json.Value("surface", shot.Surface);
            json.Value("key", shot.Key);
            json.Value("captionText", shot.Caption);
            json.Value("image", shot.FileName);
            json.Bounds("boundsPx", shot.Bounds);
            json.Value("projectPath", mProjectPath);

            // The extra fields go after the common fields, inside the same object.
            if (extra != null)
            {
                extra(json);
            }

            WriteTextFile(Path.Combine(mOutputDirectory, baseName + ".json"), json.ToString());
            return shot;
        }

        /// <summary>
        /// Writes capture-manifest.json: project, format and target, a UTC timestamp in round-trip
        /// format, each shot with its bounds and hash in capture order, then the failures and
        /// skipped surfaces. errorCount is the count at this moment; errors recorded later appear
        /// only in the log.
        /// </summary>
        private void WriteManifest()
        {
            DocCaptureJson json = new DocCaptureJson();
            json.Value("product", ProductName);
            json.Value("projectPath", mProjectPath);
            json.Value("formatName", mFormatName);
            json.Value("targetName", mTargetName);
            json.Value("capturedUtc", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            json.Value("shotCount", mShots.Count);

            json.StartArray("shots");
            foreach (ShotRecord shot in mShots)
            {
                json.StartObject();
                json.Value("surface", shot.Surface);
                json.Value("key", shot.Key);
                json.Value("captionText", shot.Caption);
                json.Value("image", shot.FileName);
                json.Bounds("boundsPx", shot.Bounds);
                json.Value("sha256", shot.Sha256);
                json.EndObject();
            }
            json.EndArray();

            json.StartArray("failures");
            foreach (string failure in mFailures)
            {
                json.StartObject();
                json.Value("surface", failure);
                json.EndObject();
            }
            json.EndArray();

            json.StartArray("skipped");
            foreach (string skipped in mSkipped)
            {
                json.StartObject();
                json.Value("surface", skipped);
                json.EndObject();
            }
            json.EndArray();

            json.Value("errorCount", mErrors.Count);
            json.EndObject();

            WriteTextFile(Path.Combine(mOutputDirectory, "capture-manifest.json"), json.ToString());
        }

        /// <summary>
        /// Returns the file's SHA-256 digest as 64 lowercase hex characters, two per byte.
        /// </summary>
        private static string ComputeSha256(string path)
        {
            using (SHA256 sha256 = SHA256.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                byte[] hash = sha256.ComputeHash(stream);
                StringBuilder text = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    text.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }

                return text.ToString();
            }
        }

        /// <summary>
        /// Replaces any existing file at the path.
        /// </summary>
        private static void WriteTextFile(string path, string content)
        {
            File.WriteAllText(path, content, sFileEncoding);
        }

        /// <summary>
        /// Writes all error entries separated by newlines, replacing any earlier log; nothing is
        /// written when there are no errors. It can run from both the capture thread and the
        /// watchdog. A failure to write is ignored because no log remains to report it to.
        /// </summary>
        private void WriteErrorLog()
        {
            if (mErrors.Count == 0)
            {
                return;
            }

            try
            {
                File.WriteAllText(
                    Path.Combine(mOutputDirectory, "capture-errors.log"),
                    string.Join(Environment.NewLine, mErrors.ToArray()),
                    Encoding.UTF8);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entries take the form: context, a colon, the message, then the stack trace on the
        /// following lines.
        /// </summary>
        private void RecordError(string context, Exception exception)
        {
            mErrors.Add(string.Format(
                CultureInfo.InvariantCulture,
                "{0}: {1}{2}{3}",
                context,
                exception.Message,
                Environment.NewLine,
                exception.StackTrace));
        }

        /// <summary>
        /// Keeps letters and digits, lowercased, and turns each run of other characters into a
        /// single dash, then trims dashes from both ends. Example: "Recent Projects..." becomes
        /// "recent-projects". Only null or empty input yields "unnamed"; a key with no letter or
        /// digit gives an empty string.
        /// </summary>
        private static string Sanitize(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "unnamed";
            }

            StringBuilder text = new StringBuilder();
            foreach (char c in value)
            {
                if (char.IsLetterOrDigit(c))
                {
                    text.Append(char.ToLowerInvariant(c));
                }
                else if (text.Length > 0 && text[text.Length - 1] != '-')
                {
                    text.Append('-');
                }
            }

            return text.ToString().Trim('-');
        }

        private static string Quote(string value)
        {
            if (value == null)
            {
                return "null";
            }

            StringBuilder text = new StringBuilder("\"");
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': text.Append("\\\""); break;
                    case '\\': text.Append("\\\\"); break;
                    case '\n': text.Append("\\n"); break;
                    case '\r': text.Append("\\r"); break;
                    case '\t': text.Append("\\t"); break;
                    case '\b': text.Append("\\b"); break;
                    case '\f': text.Append("\\f"); break;
                    default:
                        if (c < 0x20)
                        {
                            text.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            text.Append(c);
                        }

                        break;
                }
            }

            return text.Append("\"").ToString();
        }

        /// <summary>
        /// Posts Application.Exit to the UI thread. If posting throws, for instance because the
        /// window handle no longer exists, the process exits at once with code 0.
        /// </summary>
        private void Shutdown()
        {
            try
            {
                mProjectWindow.BeginInvoke(new MethodInvoker(delegate { Application.Exit(); }));
            }
            catch (Exception)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Waits up to two minutes for mCompleted. On timeout it logs an error, rewrites the error
        /// log, and exits with code 2 while capture may still be running. Otherwise it gives the
        /// normal shutdown 8 s, then forces exit code 0 in case the message loop has not ended.
        /// </summary>
        private void RunWatchdog()
        {
            if (!mCompleted.WaitOne(WatchdogMilliseconds))
            {
                mErrors.Add("Capture did not finish within the watchdog interval.");
                WriteErrorLog();
                Environment.Exit(2);
            }

            Thread.Sleep(ShutdownGraceMilliseconds);
            Environment.Exit(0);
        }
    }
}
