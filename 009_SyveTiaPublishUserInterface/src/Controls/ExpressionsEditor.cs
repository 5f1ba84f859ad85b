/*
 * Edits a ConditionCollection with two check boxes that choose between classic conditions, the
 * document's own expression, or one expression picked from a list, and writes each change straight
 * back to the collection. SetData loads the collection and the candidate expressions. After that,
 * the CheckedChanged and SelectedIndexChanged handlers copy the user's choices into the
 * collection, while the two UpdateControls helpers enable only the controls that matter in the
 * current mode. The Add button gets a new expression from a FrameMakerExpressionDialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using SyveTia.Publish.Core.Project;
using SyveTia.Publish.UserInterface.Dialogs;

namespace SyveTia.Publish.UserInterface.Controls
{
    public class ExpressionsEditor : UserControl, IConditionsView
    {
        /// <summary>
        /// Set only by SetData. Every event handler writes through this field, so SetData must run
        /// before the user can change the controls.
        /// </summary>
        private ConditionCollection m_Conditions;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ListBox m_ListBoxExpressions;
        private System.Windows.Forms.CheckBox m_UseDocumentValue;
        private System.Windows.Forms.CheckBox m_UseClassicConditions;
        private System.Windows.Forms.Button m_AddExpression;
        private System.Windows.Forms.Button m_DeleteExpression;

        public ExpressionsEditor()
        {
            InitializeComponent();
        }

        public SyveTia.Publish.Core.Project.ConditionCollection Collection
        {
            get { return m_Conditions; }
        }

        /// <summary>
        /// The collection's current expression is listed first, and each extra expression is added
        /// only once, so duplicates are skipped: Expression "A" with expressions ["B", "A"] gives
        /// the list A, B. m_Conditions is assigned before the check boxes so that any
        /// CheckedChanged events raised here already have a target. The final update selects the
        /// first item if nothing is selected and writes it back as the expression.
        /// </summary>
        public void SetData(ConditionCollection conditions, System.Collections.Generic.List<string> expressions)
        {
            m_Conditions = conditions;

            m_ListBoxExpressions.Items.Clear();
            if (!string.IsNullOrEmpty(m_Conditions.Expression))
            {
                m_ListBoxExpressions.Items.Add(m_Conditions.Expression);
            }
            if (expressions != null)
            {
                foreach (string expr in expressions)
                {
                    if (!m_ListBoxExpressions.Items.Contains(expr))
                    {
                        m_ListBoxExpressions.Items.Add(expr);
                    }
                }
            }
            m_UseClassicConditions.Checked = m_Conditions.UseClassicConditions;
            m_UseDocumentValue.Checked = m_Conditions.UseDocumentExpression;
            m_UseClassicConditions_UpdateControls();
        }
        
        /// <summary>
        /// Classic conditions override everything else: when that box is checked, even the
        /// document-value box is disabled. Otherwise the document-value box's own state decides the
        /// rest.
        /// </summary>
        private void m_UseClassicConditions_UpdateControls()
        {
            bool useClassicConditions = m_UseClassicConditions.Checked;
            if (useClassicConditions)
            {
                m_UseDocumentValue.Enabled = false;
                m_ListBoxExpressions.Enabled = false;
                m_AddExpression.Enabled = false;
                m_DeleteExpression.Enabled = false;
            }
            else
            {
                m_UseDocumentValue.Enabled = true;
                useDocumentValue_UpdateControls();
            }

        }

        private void m_UseClassicConditions_CheckedChanged(Object sender, EventArgs e)
        {
            m_Conditions.UseClassicConditions = m_UseClassicConditions.Checked;
            m_UseClassicConditions_UpdateControls();
        }

        /// <summary>
        /// Whenever the list is usable and not empty, a selection is forced and copied into the
        /// collection, so switching away from the document value leaves Expression matching a
        /// visible item.
        /// </summary>
        private void useDocumentValue_UpdateControls()
        {
            bool useExpression = m_UseDocumentValue.Checked;
            if (useExpression)
            {
                m_ListBoxExpressions.Enabled = false;
                m_AddExpression.Enabled = false;
                m_DeleteExpression.Enabled = false;
            }
            else
            {
                m_ListBoxExpressions.Enabled = true;
                m_AddExpression.Enabled = true;
                m_DeleteExpression.Enabled = true;
            }
            if (m_ListBoxExpressions.Enabled && m_ListBoxExpressions.Items.Count > 0)
            {
                if (m_ListBoxExpressions.SelectedIndex < 0)
                {
                    m_ListBoxExpressions.SelectedIndex = 0;
                }
                m_Conditions.Expression = m_ListBoxExpressions.SelectedItem.ToString();
            }
        }

        private void useDocumentValue_CheckedChanged(Object sender, EventArgs e)
        {
            m_Conditions.UseDocumentExpression = m_UseDocumentValue.Checked;
            useDocumentValue_UpdateControls();
        }

        private void listBoxExpressions_SelectedIndexChanged(Object sender, EventArgs e)
        {
            if (m_ListBoxExpressions.SelectedItem != null)
            {
                m_Conditions.Expression = m_ListBoxExpressions.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// A new expression is appended and selected, which raises SelectedIndexChanged and makes
        /// it the collection's expression. An expression already in the list, or a cancelled
        /// dialog, changes nothing.
        /// </summary>
        private void m_AddExpression_Click(Object sender, EventArgs e)
        {
            using (FrameMakerExpressionDialog dlg = new FrameMakerExpressionDialog())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    string txt = dlg.Expression;
                    if (!m_ListBoxExpressions.Items.Contains(txt))
                    {
                        m_ListBoxExpressions.Items.Add(txt);
                        m_ListBoxExpressions.SelectedIndex = m_ListBoxExpressions.Items.Count - 1;
                    }
                }
            }
        }

        /// <summary>
        /// After removal the same index is reselected so the next item moves into place. If the
        /// last item was removed, the new last item is chosen instead: deleting index 2 of three
        /// items selects index 1.
        /// </summary>
        private void m_DeleteExpression_Click(Object sender, EventArgs e)
        {
            if (m_ListBoxExpressions.Items.Count > 0)
            {
                int selectedIndex = m_ListBoxExpressions.SelectedIndex;
                if (selectedIndex >= 0)
                {
                    m_ListBoxExpressions.Items.RemoveAt(selectedIndex);
                    if (m_ListBoxExpressions.Items.Count > 0)
                    {
                        if (selectedIndex < m_ListBoxExpressions.Items.Count)
                        {
                            m_ListBoxExpressions.SelectedIndex = selectedIndex;
                        }
                        else
                        {
                            m_ListBoxExpressions.SelectedIndex = m_ListBoxExpressions.Items.Count - 1;
                        }
                    }
                }
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpressionsEditor));
            this.m_ListBoxExpressions = new System.Windows.Forms.ListBox();
            this.m_UseDocumentValue = new System.Windows.Forms.CheckBox();
            this.m_UseClassicConditions = new System.Windows.Forms.CheckBox();
            this.m_AddExpression = new System.Windows.Forms.Button();
            this.m_DeleteExpression = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_ListBoxExpressions
            // 
            resources.ApplyResources(this.m_ListBoxExpressions, "m_ListBoxExpressions");
            this.m_ListBoxExpressions.FormattingEnabled = true;
            this.m_ListBoxExpressions.Name = "m_ListBoxExpressions";
            this.m_ListBoxExpressions.SelectedIndexChanged += new System.EventHandler(this.listBoxExpressions_SelectedIndexChanged);
            // 
            // m_UseDocumentValue
            // 
            resources.ApplyResources(this.m_UseDocumentValue, "m_UseDocumentValue");
            this.m_UseDocumentValue.Name = "m_UseDocumentValue";
            this.m_UseDocumentValue.UseVisualStyleBackColor = true;
            this.m_UseDocumentValue.CheckedChanged += new System.EventHandler(this.useDocumentValue_CheckedChanged);
            // 
            // m_UseClassicConditions
            // 
            resources.ApplyResources(this.m_UseClassicConditions, "m_UseClassicConditions");
            this.m_UseClassicConditions.Name = "m_UseClassicConditions";
            this.m_UseClassicConditions.UseVisualStyleBackColor = true;
            this.m_UseClassicConditions.CheckedChanged += new System.EventHandler(this.m_UseClassicConditions_CheckedChanged);
            // 
            // m_AddExpression
            // 
            resources.ApplyResources(this.m_AddExpression, "m_AddExpression");
            this.m_AddExpression.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.AddSmall;
            this.m_AddExpression.Name = "m_AddExpression";
            this.m_AddExpression.UseVisualStyleBackColor = true;
            this.m_AddExpression.Click += new System.EventHandler(this.m_AddExpression_Click);
            // 
            // m_DeleteExpression
            // 
            resources.ApplyResources(this.m_DeleteExpression, "m_DeleteExpression");
            this.m_DeleteExpression.Image = global::SyveTia.Publish.UserInterface.Properties.Resources.DeleteSmall;
            this.m_DeleteExpression.Name = "m_DeleteExpression";
            this.m_DeleteExpression.UseVisualStyleBackColor = true;
            this.m_DeleteExpression.Click += new System.EventHandler(this.m_DeleteExpression_Click);
            // 
            // ExpressionsEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_DeleteExpression);
            this.Controls.Add(this.m_AddExpression);
            this.Controls.Add(this.m_UseClassicConditions);
            this.Controls.Add(this.m_UseDocumentValue);
            this.Controls.Add(this.m_ListBoxExpressions);
            this.Name = "ExpressionsEditor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
