/*
 * Tests that UltraToolbarCommandManager links toolbar tools to command invokers by tool key.
 * UpdateCommands asks each invoker for the status of its commands and writes enabled, visible and
 * caption onto the tool's SharedProps and onto the item shown. Clicking a shown item runs Execute
 * on the invoker whose Commands list that key. The toolbar is docked on a Form, and ShownItem
 * finds the shown items as ToolStrip items in the form's child controls whose Tag is the tool.
 */
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using SyveTia.Common.CommandManager;
using SyveTia.Common.InfragisticsNA.Components;
using Xunit;

namespace SyveTia.Common.InfragisticsNA.Tests
{
    public class UltraToolbarCommandManagerTests
    {
        /// <summary>
        /// The invoker claims only "Save". The public fields set the status that GetCommandStatus
        /// reports, and Executed counts Execute calls so the click tests can check them.
        /// </summary>
        private class SaveInvoker : ICommandInvoker
        {
            public bool Enabled = true;
            public bool Visible = true;
            public string Caption;
            public int Executed;

            public string[] Commands { get { return new[] { "Save" }; } }

            public void GetCommandStatus(CommandStatusEventArgs eventArgs)
            {
                eventArgs.Enabled = Enabled;
                eventArgs.Visible = Visible;
                // A null Caption is passed through as it is. The second test shows that the tool
                // then keeps the caption it already had.
                eventArgs.Caption = Caption;
            }

            public void Execute(ICommand command)
            {
                Executed++;
            }
        }

        // A window with a toolbar holding the tools "Save" and "Other", as the windows build them.
        private static UltraToolbarsManager CreateToolbar(Form form)
        {
            UltraToolbarsManager manager = new UltraToolbarsManager();
            // Docking within the form gives the tools items on screen that ShownItem can find and
            // click.
            manager.DockWithinContainer = form;
            ButtonTool save = new ButtonTool("Save");
            save.SharedProps.Caption = "Save";
            ButtonTool other = new ButtonTool("Other");
            other.SharedProps.Caption = "Other";
            // Tools are first added to the manager's Tools collection. toolbar.Tools.AddTool then
            // places them by key.
            manager.Tools.AddRange(new ToolBase[] { save, other });
            UltraToolbar toolbar = new UltraToolbar("Standard");
            manager.Toolbars.AddRange(new[] { toolbar });
            toolbar.Tools.AddTool("Save");
            toolbar.Tools.AddTool("Other");
            return manager;
        }

        private static ToolStripItem ShownItem(Form form, string key)
        {
            // Single throws when no shown item, or more than one, carries the key, so a missing or
            // duplicated tool fails the test here.
            return form.Controls.Cast<Control>()
                .SelectMany(c => c.Controls.OfType<ToolStrip>())
                .SelectMany(s => s.Items.Cast<ToolStripItem>())
                .Single(i => i.Tag is ToolBase && ((ToolBase)i.Tag).Key == key);
        }

        [Fact]
        public void ClickingToolRunsCommandOfItsKeyAndStatusShowsOnTool()
        {
            using (Form form = new Form())
            {
                UltraToolbarsManager manager = CreateToolbar(form);
                UltraToolbarCommandManager commands = new UltraToolbarCommandManager(manager);
                SaveInvoker invoker = new SaveInvoker { Caption = "Save Project" };
                commands.AddInvoker(invoker);

                // No status reaches the tool until UpdateCommands runs. The invoker's caption then
                // appears on both the SharedProps and the shown item.
                commands.UpdateCommands();
                ToolStripItem item = ShownItem(form, "Save");
                Assert.True(manager.Tools["Save"].SharedProps.Enabled);
                Assert.Equal("Save Project", manager.Tools["Save"].SharedProps.Caption);
                Assert.Equal("Save Project", item.Text);

                // Clicking the shown item, not the tool object, checks the route from the screen
                // to Execute.
                item.PerformClick();
                Assert.Equal(1, invoker.Executed);

                // A tool without a command does nothing.
                ShownItem(form, "Other").PerformClick();
                Assert.Equal(1, invoker.Executed);
            }
        }

        [Fact]
        public void DisabledHiddenStatusIsWrittenAndEmptyCaptionKeepsTheCaption()
        {
            using (Form form = new Form())
            {
                UltraToolbarsManager manager = CreateToolbar(form);
                UltraToolbarCommandManager commands = new UltraToolbarCommandManager(manager);
                // Everything is off and Caption is null, to check each status value is written and
                // that an empty caption is skipped.
                SaveInvoker invoker = new SaveInvoker { Enabled = false, Visible = false, Caption = null };
                commands.AddInvoker(invoker);

                commands.UpdateCommands();

                SharedProps props = manager.Tools["Save"].SharedProps;
                Assert.False(props.Enabled);
                Assert.False(props.Visible);
                // The null caption did not replace the tool's own "Save".
                Assert.Equal("Save", props.Caption);
                // The disabled status reaches the shown item too, not only the SharedProps.
                Assert.False(ShownItem(form, "Save").Enabled);
            }
        }
    }
}
