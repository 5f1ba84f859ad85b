namespace SyveTia.Common.WinUI
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;

    /// <summary>
    /// Drop-down editor for choosing which corners of a panel are rounded.
    /// </summary>
    public class PanelCornerEditor : UITypeEditor
    {
        private IWindowsFormsEditorService mEditorService;
        private CheckedListBox mListBox;

        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the <see cref="M:System.Drawing.Design.UITypeEditor.GetEditStyle"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <param name="provider">An <see cref="T:System.IServiceProvider"></see> that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>
        /// The new value of the object. If the value of the object has not changed, this should return the same object it was passed.
        /// </returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // If there is no context, instance or provider, the value comes back as None and not
            // as the one passed in.
            Corners lCorners = Corners.None;
            if (context != null &&
                context.Instance != null &&
                provider != null)
            {
                mListBox = new CheckedListBox();

                Type lType = typeof(Corners);
                // Each flag is checked when it shares bits with the current value.
                Corners lEnum = (Corners)Enum.ToObject(typeof(Corners), value);
                foreach (Corners lCenum in Enum.GetValues(lType))
                {
                    mListBox.Items.Add(lCenum, (lCenum & lEnum) != 0);
                }

                // None is 0 and can never pass the bitwise test, so it has to be checked by hand
                // here.
                if (lEnum == Corners.None)
                {
                    mListBox.SetItemCheckState(mListBox.Items.IndexOf(Corners.None), CheckState.Checked);
                }

                mListBox.ItemCheck += new ItemCheckEventHandler(ListBox_ItemCheck);
                mListBox.CheckOnClick = true;
                mListBox.BorderStyle = BorderStyle.None;
                mEditorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                // Blocks until the drop-down closes; the checked items are read only after that.
                mEditorService.DropDownControl(mListBox);

                foreach (Corners lItem in mListBox.CheckedItems)
                {
                    // The chosen flags are ORed together; with only None checked the result stays
                    // None.
                    lCorners |= lItem;
                }
            }
            return lCorners;
        }
        
        /// <summary>
        /// Gets the editor style used by the <see cref="M:System.Drawing.Design.UITypeEditor.EditValue(System.IServiceProvider,System.Object)"></see> method.
        /// </summary>
        /// <param name="context">An <see cref="T:System.ComponentModel.ITypeDescriptorContext"></see> that can be used to gain additional context information.</param>
        /// <returns>The GetEditStyle member.</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null &&
                context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

        private void ListBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Keeps None exclusive of the other items: checking None clears the rest, and checking
            // any corner clears None.
            Corners lCorners = (Corners)Enum.ToObject(typeof(Corners), mListBox.Items[e.Index]);
            if (e.NewValue == CheckState.Checked)
            {
                if (lCorners == Corners.None)
                {
                    for (int i = 0; i < mListBox.Items.Count; i++)
                    {
                        Corners lItem = (Corners)Enum.ToObject(typeof(Corners), mListBox.Items[i]);
                        if (lItem != Corners.None)
                        {
                            mListBox.SetItemCheckState(i, CheckState.Unchecked);
                        }
                    }
                }
                else
                {
                    // Calling SetItemCheckState raises ItemCheck again, but with Unchecked, so the
                    // handler does not loop.
                    mListBox.SetItemCheckState(mListBox.Items.IndexOf(Corners.None), CheckState.Unchecked);
                }
            }
        }
    }
}
