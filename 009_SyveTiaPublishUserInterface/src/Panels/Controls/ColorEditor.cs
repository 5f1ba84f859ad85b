/*
 * Edits a color property through one color picker that fills the control, reading and writing the
 * value as an HTML color string. Initialize loads the stored value into the picker, and later
 * picker changes are reported and saved unless InInitialize is set.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace SyveTia.Publish.UserInterface.Panels.Controls
{
    public class ColorEditor : InheritedPropertyControl
    {
        private Infragistics.Win.UltraWinEditors.UltraColorPicker mColorPicker;

        private System.ComponentModel.Container components = null;

        public override string PropertyValue
        {
            get
            {
                return this.mColorPicker.ColorHtml;
            }
            set
            {
                this.mColorPicker.ColorHtml = value;
            }
        }

        public ColorEditor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            mInnerControls.Add(this.mColorPicker);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mColorPicker = new Infragistics.Win.UltraWinEditors.UltraColorPicker();
            ((System.ComponentModel.ISupportInitialize)(this.mColorPicker)).BeginInit();
            this.SuspendLayout();
            // 
            // mColorPicker
            // 
            this.mColorPicker.Color = System.Drawing.Color.Empty;
            this.mColorPicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mColorPicker.Location = new System.Drawing.Point(0, 0);
            this.mColorPicker.Name = "mColorPicker";
            this.mColorPicker.Size = new System.Drawing.Size(184, 22);
            this.mColorPicker.TabIndex = 2;
            this.mColorPicker.ValueChanged += new System.EventHandler(this.ColorPicker_ValueChanged);
            // 
            // ColorEditor
            // 
            this.Controls.Add(this.mColorPicker);
            this.Name = "ColorEditor";
            this.Size = new System.Drawing.Size(184, 22);
            ((System.ComponentModel.ISupportInitialize)(this.mColorPicker)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        public override bool Initialize(System.Collections.IDictionary values)
        {
            base.Initialize(values);

            string propVal = string.Empty;
            // When the dictionary has no Value key, propVal stays empty, so the picker gets an
            // empty HTML color.
            if (values.Contains(PropertyKeys.Value)) propVal = values[PropertyKeys.Value].ToString();
            this.mColorPicker.ColorHtml = propVal;

            return true;
        }

        public override void Reset()
        {
            this.mColorPicker.ColorHtml = string.Empty; //reset the value
            base.Reset();
        }

        private void ColorPicker_ValueChanged(object sender, System.EventArgs e)
        {
            // Changes raised while InInitialize is true are neither reported nor saved.
            if (!this.InInitialize)
            {
                //Notify the forms that a value has changed
                NotifyValueChanged();
                Save();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The control's height follows the picker's height. Setting Height raises this handler
            // again, and the inequality check stops that second call from assigning once the two
            // heights match.
            if (this.mColorPicker != null &&
                this.Height != this.mColorPicker.Height)
            {
                this.Height = this.mColorPicker.Height;
            }

            base.OnSizeChanged (e);
        }
    }
}
