/*
 * Collects a boolean expression and enables OK only while FrameBooleanExpression accepts the
 * trimmed text. The check runs in two places: ModifiedChanged re-checks on each edit, and
 * Validating re-checks when focus leaves the box and also holds focus there on failure. Designer
 * captions are replaced by resource strings, and Cancel does not cause validation, so it works
 * with bad input.
 */
using System;
using System.Windows.Forms;

using SyveTia.Tools.FrameMaker;
using SyveTia.Publish.UserInterface.Resources;


namespace SyveTia.Publish.UserInterface.Dialogs
{
    public partial class FrameMakerExpressionDialog : BaseWindow
    {
        #region constructor

        public FrameMakerExpressionDialog()
        {
            InitializeComponent();

            FormClosing += new FormClosingEventHandler(OnClosing);

            m_Expression.Validating += new System.ComponentModel.CancelEventHandler(ValidateExpression);
            m_Expression.ModifiedChanged += new EventHandler(m_Expression_ModifiedChanged);

            // Starts disabled because the empty text has not been checked yet.
            m_OK.Enabled = false;

            this.Text = Strings.AddBooleanExpression;
            m_EnterLabel.Text = Strings.EnterBooleanExpression;
            m_OK.Text = Strings.OK;
            m_Cancel.Text = Strings.Cancel;
        }

        #endregion

        #region public methods

        public string Expression
        {
            // Returns the same trimmed text that validation checked.
            get { return (m_Expression.Text.Trim()); }
        }

        #endregion

        #region private methods

        private void m_OK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void m_Cancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void OnClosing(object sender, FormClosingEventArgs args)
        {
            // Lets the form close even after a Validating handler has cancelled.
            args.Cancel = false;
        }

        private bool ValidExpression(string expression)
        {
            // Validity depends entirely on whether FrameBooleanExpression can parse the string.
            FrameBooleanExpression booleanExpression = new FrameBooleanExpression(expression);
            return booleanExpression.Valid;
        }

        private void ValidateExpression(object sender, System.ComponentModel.CancelEventArgs args)
        {

            if (ValidExpression(m_Expression.Text.Trim()))
            {
                m_ErrorProvider.SetError(m_Expression, string.Empty);
                m_OK.Enabled = true;
            }
            else	
            {
                // Cancelling keeps focus in the text box until the expression parses.
                args.Cancel = true;
                m_ErrorProvider.SetError(m_Expression, ErrorsAndAlerts.InvalidBooleanExpressionSyntax);
                m_OK.Enabled = false;
            }

        }

        private void m_Expression_ModifiedChanged(object sender, EventArgs e)
        {
            if (m_Expression.Modified)
            {
                if (ValidExpression(m_Expression.Text.Trim()))
                {
                    m_ErrorProvider.SetError(m_Expression, string.Empty);
                    m_OK.Enabled = true;
                }
                else
                {
                    m_ErrorProvider.SetError(m_Expression, ErrorsAndAlerts.InvalidBooleanExpressionSyntax);
                    m_OK.Enabled = false;
                }

                // Resetting Modified to false means the next keystroke sets it to true again and
                // raises ModifiedChanged once more; without it only the first edit would be
                // checked. The reset itself also raises the event, but then Modified is false and
                // nothing happens.
                m_Expression.Modified = false;
            }
        }

        #endregion
    }
}
