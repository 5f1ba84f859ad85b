/*
 * Works as a Windows Forms extender provider that places a small drop-down button beside each
 * IInheritedPropertyControl, letting the user choose where that property's value comes from.
 * SetExtendPropertyControl creates the button, records it in mControls and hooks the control's
 * location, size, enabled, disposed and value-source events so the button follows it. Setting the
 * property back to false unhooks and disposes the button. All buttons share one popup menu owned
 * by mToolbarManager. DroppingDown records the open button in mCurrentControl and relabels the
 * inherit entry, and the later ToolClick writes the choice back to that button's control. Between
 * BeginInit and EndInit buttons stay unparented, and EndInit places them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinToolbars;
using System.ComponentModel;
using SyveTia.Publish.Core.Project;
using System.Windows.Forms;
using SyveTia.Publish.UserInterface.Resources;
using System.Drawing;
using SyveTia.Publish.UserInterface.Controls;

namespace SyveTia.Publish.UserInterface
{
    [ProvideProperty("ExtendPropertyControl", typeof(Control))]
    [ToolboxItem(true)]
    public class InheritControlProvider : Component, IExtenderProvider, ISupportInitialize
    {
        /// <summary>
        /// Key of the popup menu shared by every button; it is used both as the context menu and as
        /// PopupItemKey.
        /// </summary>
        private const string InheritMenuKey = "Inherit Menu";
        
        /// <summary>
        /// True between BeginInit and EndInit. While it is set, CreatePopup leaves buttons
        /// unparented for EndInit to place.
        /// </summary>
        private bool mInInitialize = false;

        private UltraToolbarsManager mToolbarManager;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Maps each extended Control to its UltraDropDownButton.
        /// </summary>
        private Hashtable mControls = new Hashtable();
        /// <summary>
        /// These handler delegates are created once in the constructor and reused for every
        /// control's subscriptions and unsubscriptions.
        /// </summary>
        private EventHandler mLocationChangedEvent;
        /// <summary>
        /// The button whose menu is open. DroppingDown sets it, and ToolClick reads and then clears
        /// it.
        /// </summary>
        private UltraDropDownButton mCurrentControl;
        private EventHandler mClosedUpEvent;
        private CancelEventHandler mDroppingDownEvent;
        private EventHandler mValueSourceChanged;
        private EventHandler mSizeChangedEvent;
        private EventHandler mControlDisposedEvent;
        private EventHandler mControlEnableChangedEvent;

        public InheritControlProvider(IContainer container)
        :this()
        {
            // Registering with the container lets the container dispose this component.
            container.Add(this);
        }

        public InheritControlProvider()
        {
            // Must run first, because it creates mToolbarManager, which the lines below use.
            InitializeComponent();

            mLocationChangedEvent = new EventHandler(Extendee_LocationChanged);
            mDroppingDownEvent = new CancelEventHandler(DropDown_DroppingDown);
            mClosedUpEvent = new EventHandler(DropDown_ClosedUp);
            mSizeChangedEvent = new EventHandler(Extendee_SizeChanged);
            mControlDisposedEvent = new EventHandler(Extendee_Disposed);
            mControlEnableChangedEvent = new EventHandler(Extendee_EnableChanged);


            // One handler serves every button, since all of them share this manager's menu.
            mToolbarManager.ToolClick += new ToolClickEventHandler(ToolClick);
            mValueSourceChanged = new EventHandler(Control_ValueSourceChanged);

            // Captions are looked up by the tool key of each ValueSource; missing keys are ignored
            // by SetToolCaption.
            SetToolCaption(ValueSource.Parent, Strings.InheritParent);
            // Each caption goes to the button tool whose key GetToolKey returns. Explicit falls to
            // the enum name, which matches the "Explicit" tool.
            SetToolCaption(ValueSource.Document, Strings.InheritDocument);
            SetToolCaption(ValueSource.DocParagraph, Strings.InheritParagraph);
            SetToolCaption(ValueSource.Explicit, Strings.Explicit);
            SetToolCaption(ValueSource.NoEmit, Strings.NoEmit);
        }

        #region Component Override
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Disposing components also disposes mToolbarManager, which was created inside
                    // that container.
                    components.Dispose();
                }

                // Only the map is cleared; the buttons remain children of the extendees' parents.
                mControls.Clear();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Designer generated code


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.UltraWinToolbars.PopupMenuTool popupMenuTool1 = new Infragistics.Win.UltraWinToolbars.PopupMenuTool(InheritMenuKey);
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool7 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Explicit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool8 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DoNotEmit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool9 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Inherit");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool10 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paragraph");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool11 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Catalog");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool12 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Inherit");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(InheritControlProvider));
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool13 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Catalog");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool14 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Paragraph");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool15 = new Infragistics.Win.UltraWinToolbars.ButtonTool("DoNotEmit");
            Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool16 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Explicit");
            Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
            this.mToolbarManager = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarManager)).BeginInit();
            // 
            // mToolbarManager
            // 
            this.mToolbarManager.DesignerFlags = 1;
            this.mToolbarManager.ShowFullMenusDelay = 500;
            // 
            // popupMenuTool1
            // 
            popupMenuTool1.DropDownArrowStyle = Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.None;
            popupMenuTool1.SharedProps.Caption = "Inherit Menu";
            popupMenuTool1.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            buttonTool7,
            buttonTool8,
            buttonTool9,
            buttonTool10,
            buttonTool11});
            // 
            // buttonTool12
            // 
            appearance13.Image = ((object)(resources.GetObject("appearance1.Image")));
            buttonTool12.SharedProps.AppearancesSmall.Appearance = appearance13;
            buttonTool12.SharedProps.Caption = "Inherit from parent rule";
            // 
            // buttonTool13
            // 
            appearance14.Image = ((object)(resources.GetObject("appearance2.Image")));
            buttonTool13.SharedProps.AppearancesSmall.Appearance = appearance14;
            buttonTool13.SharedProps.Caption = "Document style catalog";
            // 
            // buttonTool14
            // 
            appearance15.Image = ((object)(resources.GetObject("appearance3.Image")));
            buttonTool14.SharedProps.AppearancesSmall.Appearance = appearance15;
            buttonTool14.SharedProps.Caption = "Document paragraph style";
            // 
            // buttonTool15
            // 
            appearance16.Image = ((object)(resources.GetObject("appearance4.Image")));
            buttonTool15.SharedProps.AppearancesSmall.Appearance = appearance16;
            buttonTool15.SharedProps.Caption = "Do not emit";
            // 
            // buttonTool16
            // 
            appearance17.Image = ((object)(resources.GetObject("appearance5.Image")));
            buttonTool16.SharedProps.AppearancesSmall.Appearance = appearance17;
            buttonTool16.SharedProps.Caption = "Explicit";
            // 
            // mToolbarManager
            // 
            this.mToolbarManager.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
            popupMenuTool1,
            buttonTool12,
            buttonTool13,
            buttonTool14,
            buttonTool15,
            buttonTool16});
            ((System.ComponentModel.ISupportInitialize)(this.mToolbarManager)).EndInit();
        }
        #endregion

        #region IExtenderProvider Members

        public bool CanExtend(object extendee)
        {
            // Only controls implementing IInheritedPropertyControl get the ExtendPropertyControl
            // property.
            return (extendee is IInheritedPropertyControl);
        }

        #endregion

        public bool GetExtendPropertyControl(Control extendee)
        {
            // True only when a button was actually created, so a control whose
            // DisplayInheritedControl is false still reports false after being set to true.
            return mControls.Contains(extendee);
        }

        public void SetExtendPropertyControl(Control extendee, bool extend)
        {
            // Setting true on a control that is already managed does nothing, and so does setting
            // false on an unmanaged one.
            if (extend && !mControls.Contains(extendee))
            {
                IInheritedPropertyControl inherit = extendee as IInheritedPropertyControl;
                if ((inherit != null) && (inherit.DisplayInheritedControl))
                {
                    // The button is created only if the control asks to show it through
                    // DisplayInheritedControl.
                    mControls.Add(extendee, CreatePopup(extendee));                   
                }
            }
            else if (!extend && mControls.Contains(extendee))
            {
                // Only IInheritedPropertyControl instances are ever added, so the cast further
                // down holds for managed controls.
                UltraDropDownButton dropDown = mControls[extendee] as UltraDropDownButton;
                
                // We're no longer managing this control so remove all our events
                dropDown.DroppingDown -= mDroppingDownEvent;
                dropDown.ClosedUp -= mClosedUpEvent;
                dropDown.Dispose();
                extendee.LocationChanged -= mLocationChangedEvent;
                extendee.SizeChanged -= mSizeChangedEvent;
                extendee.EnabledChanged -= mControlEnableChangedEvent;
                ((IInheritedPropertyControl)extendee).ValueSourceChanged -= mValueSourceChanged;

                // Removed last, after every subscription made in CreatePopup has been undone.
                mControls.Remove(extendee);
            }
        }

        private ButtonTool GetTool(ValueSource source)
        {
            // The lookup uses the tool key for the ValueSource; if no tool has that key, null is
            // returned.
            return (mToolbarManager.Tools[GetToolKey(source)] as ButtonTool);
        }

        /// <summary>
        /// Maps a source to the tool keys used in InitializeComponent. Any other value yields its
        /// enum name, which may not match any tool.
        /// </summary>
        private static string GetToolKey(ValueSource source)
        {
            switch (source)
            {
                case ValueSource.Parent: return "Inherit";
                case ValueSource.Document: return "Catalog";
                case ValueSource.DocParagraph: return "Paragraph";
                case ValueSource.NoEmit: return "DoNotEmit";
                default: return source.ToString();
            }
        }

        private PopupMenuTool GetPopUp()
        {
            // Returns null if the manager holds no popup under InheritMenuKey.
            return mToolbarManager.Tools[InheritMenuKey] as PopupMenuTool;
        }

        private void SetToolCaption(ValueSource value, string caption)
        {
            // GetTool returns null when no tool has the key, so unknown sources are skipped
            // silently.
            ButtonTool tool = GetTool(value);
            if (tool != null)
            {
                tool.SharedProps.Caption = caption;
            }
        }

        private void Control_ValueSourceChanged(object sender, EventArgs e)
        {
            // Ignores senders that are not managed, for example a control whose button was already
            // removed.
            if ((sender is IInheritedPropertyControl) && (mControls.Contains(sender)))
            {
                IInheritedPropertyControl control = sender as IInheritedPropertyControl;
                UpdatePopup((UltraDropDownButton)mControls[sender], control.PropertySource);
            }
        }

        private void UpdatePopup(UltraDropDownButton dropDown, ValueSource source)
        {
            // NotSet shows a blank button.
            if (source == ValueSource.NotSet)
            {
                dropDown.Appearance.Image = null;
            }
            else
            {
                // For any other source, the button copies the small image of the matching menu
                // tool; a source with no tool leaves the current image in place.
                ButtonTool tool = GetTool(source);
                if (tool != null)
                {
                    dropDown.Appearance.Image = tool.SharedProps.AppearancesSmall.Appearance.Image;
                }
            }
        }

        private UltraDropDownButton CreatePopup(Control extendee)
        {         
            UltraDropDownButton dropDown = new UltraDropDownButton();       
            // Right-clicking the button opens the same menu as its drop-down arrow.
            mToolbarManager.SetContextMenuUltra(dropDown, InheritMenuKey);
            dropDown.Location = GetLocationForDropDown(extendee);
            // The suffix is the number of buttons already managed; with two registered, the new
            // name is "mInheritDropDown2".
            dropDown.Name = "mInheritDropDown" + mControls.Count.ToString();
            UpdatePopup(dropDown, ((IInheritedPropertyControl)extendee).PropertySource);
            dropDown.Appearance.ImageVAlign = Infragistics.Win.VAlign.Middle;
            dropDown.Appearance.ImageHAlign = Infragistics.Win.HAlign.Center;
            dropDown.PopupItemKey = InheritMenuKey;
            dropDown.PopupItemProvider = mToolbarManager;
            // Fixed 36 by 22 size; only the position follows the extendee.
            dropDown.Size = new Size(36, 22);
            dropDown.Style = SplitButtonDisplayStyle.DropDownButtonOnly;
            dropDown.ButtonStyle = Infragistics.Win.UIElementButtonStyle.Borderless;
            dropDown.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            // Sharing the extendee's TabIndex keeps the button beside it in the tab order.
            dropDown.TabIndex = extendee.TabIndex;
            dropDown.DroppingDown += mDroppingDownEvent;
            dropDown.ClosedUp += mClosedUpEvent;  
            extendee.Disposed += mControlDisposedEvent;
            // The Tag links the button back to its control, which DroppingDown and ToolClick read.
            dropDown.Tag = extendee;

            // A control with no parent yet gets its button placed later by EndInit's
            // AddControlsToParent, if it has a parent by then.
            if ((!mInInitialize) && (extendee.Parent != null))
                extendee.Parent.Controls.Add(dropDown);

            extendee.LocationChanged += mLocationChangedEvent; 
            extendee.SizeChanged += mSizeChangedEvent;
            extendee.EnabledChanged += mControlEnableChangedEvent;

            ((IInheritedPropertyControl)extendee).ValueSourceChanged += mValueSourceChanged;

            return dropDown;
        }

        private void AddControlsToParent()
        {
            // Handles only buttons that are not yet parented and whose extendee now has a parent.
            // The location is recomputed because the extendee may have moved during
            // initialization.
            foreach (DictionaryEntry entry in mControls)
            {
                UltraDropDownButton buttonDown = (UltraDropDownButton)entry.Value;
                if (buttonDown.Parent == null)
                {
                    Control extendee = (Control)entry.Key;
                    if (extendee.Parent != null)
                    {
                        buttonDown.Location = GetLocationForDropDown(extendee);
                        extendee.Parent.Controls.Add(buttonDown);
                    }
                }
            }
        }

        private Point GetLocationForDropDown(Control extendee)
        {
            // One pixel right of the extendee, top-aligned; for example Left 10 and Width 100 give
            // Right 110, so the button sits at x 111.
            return new Point(extendee.Right + 1, extendee.Top);
        }

        private void UpdateDropDownLocation(Control control)
        {
            // The location and size handlers both use this, because Right depends on the width.
            if(mControls.ContainsKey(control))
                ((UltraDropDownButton)mControls[control]).Location = GetLocationForDropDown(control);
        }

        private void Extendee_LocationChanged(object sender, EventArgs e)
        {
            Control c = (Control) sender;
            UpdateDropDownLocation(c);
        }

        private void Extendee_EnableChanged(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            // The button's enabled state mirrors the extendee's.
            if (mControls.ContainsKey(c))
            {
                ((UltraDropDownButton)mControls[c]).Enabled = c.Enabled;
            }
        }

        private void Extendee_SizeChanged(object sender, EventArgs e)
        {
            Control c = (Control)sender;
            UpdateDropDownLocation(c);
        }

        private void Extendee_Disposed(object sender, EventArgs e)
        {
            // Drops the map entry for a disposed control.
            mControls.Remove(sender);
        }

        private void ToolClick(object sender, ToolClickEventArgs e)
        {
            // Clicks are ignored unless a button's drop-down has recorded itself first.
            if (mCurrentControl == null)
                return;

            ValueSource source = ValueSource.NotSet;
            try
            {
                // The tool key is parsed case-insensitively into ValueSource. A key that names no
                // member throws, becomes NotSet, and then nothing is written.
                source = (ValueSource)Enum.Parse(typeof(ValueSource), e.Tool.Key, true);
            }
            catch
            {
                source = ValueSource.NotSet;
            }

            if (source != ValueSource.NotSet)
            {
                IInheritedPropertyControl control = mCurrentControl.Tag as IInheritedPropertyControl;
                if (control != null)
                {
                    // We need to get the inherited value of this property
                    string inheritValue = string.Empty;

                    // When we clear out the property value we need to set 
                    // it to the "inherited" value so the GridPanel knows not to update the project
                    // because there is no real value change
                    if (source == ValueSource.Parent)
                    {
                        // If any link in this chain is null, the value stays the empty string.
                        if ((control.Panel != null) && (control.Panel.Rule != null) &&
                            (control.Panel.ProjectWindow != null) && (control.Panel.ProjectWindow.ActiveTarget != null))
                        {
                            inheritValue = control.Panel.Rule.ResolveInheritedPropertyValue(control.PropertyName,
                                control.Panel.ProjectWindow.ActiveTarget);
                            if (inheritValue == null)
                                inheritValue = string.Empty;
                        }
                    }

                    // Every source other than Parent writes the empty string; the value is
                    // assigned before the source.
                    control.PropertyValue = inheritValue;
                    control.PropertySource = source;
                }
            }
            // Cleared even when nothing was applied, so a later click without a fresh drop-down
            // does nothing.
            mCurrentControl = null;
        }

        private void DropDown_DroppingDown(object sender, CancelEventArgs e)
        {
            mCurrentControl = (UltraDropDownButton)sender;
            IPropertyControl control = mCurrentControl.Tag as IPropertyControl;

            if ((control != null) && (control.Panel != null) && (control.Panel.Rule != null))
            {
                // The inherit entry is hidden when the panel's rule is the default rule.
                ToolBase inheritTool = GetPopUp().Tools[GetToolKey(ValueSource.Parent)];
                inheritTool.InstanceProps.Visible = control.Panel.Rule.IsDefault ?
                    Infragistics.Win.DefaultableBoolean.False : Infragistics.Win.DefaultableBoolean.True;

                string inheritCaption = null;
                // Walks up the inheritance chain for the active target until it reaches a rule
                // that defines this property, or runs out of rules.
                Rule matchingRule = control.Panel.Rule.ResolveInheritedRule(control.Panel.ProjectWindow.ActiveTarget);
                while (matchingRule != null)
                {
                    if (matchingRule.Properties.ContainsKey(control.PropertyName))
                        break;
        
                    matchingRule = matchingRule.ResolveInheritedRule(control.Panel.ProjectWindow.ActiveTarget);
                }
            
                if (matchingRule == null)
                {
                    // With no defining ancestor, the value comes from the defaults.
                    inheritCaption = Strings.InheritDefault;
                }
                else
                {
                    // The default rule is shown with its localized display name rather than its
                    // key.
                    string rulename = (matchingRule.Name == Rule.DefaultRuleKey) ? 
                        Strings.DefaultRule : matchingRule.Name;

                    // Rules for all output types use the target-style format with two empty
                    // arguments; other rules use the plain format with just the rule name.
                    if (matchingRule.Configuration.ConfigurationType == ConfigurationType.AllOutputTypes)
                    {
                        inheritCaption = string.Format(Strings.InheritRuleTargetProperty, rulename, string.Empty, string.Empty);
                    }
                    else
                    {
                        inheritCaption = string.Format(Strings.InheritRuleProperty, rulename);
                    }
                }

                // InstanceProps changes only this menu's instance of the tool, leaving the shared
                // caption set in the constructor untouched.
                inheritTool.InstanceProps.Caption = inheritCaption;
            }
        }

        /// <summary>
        /// Does nothing on close, so mCurrentControl stays set until the next ToolClick clears it.
        /// </summary>
        private void DropDown_ClosedUp(object sender, EventArgs e)
        {
        }

        #region ISupportInitialize Members

        public void BeginInit()
        {
            mInInitialize = true;
        }

        public void EndInit()
        {
            // The flag is cleared before buttons are placed, so controls extended after this point
            // are parented immediately in CreatePopup.
            mInInitialize = false;
            AddControlsToParent();
        }

        #endregion



    }
}
