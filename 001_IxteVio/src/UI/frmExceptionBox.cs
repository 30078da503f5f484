/*
 * Shows an exception's message in a label and its full ToString text, stack trace included, in a
 * read-only box; Enter and Escape both choose Continue, so only a click on Abort returns Abort.
 */
using System;
using System.Windows.Forms;

namespace IxteVio.UI
{
	/// <summary>
	/// Shows an unexpected error with its details. Abort returns DialogResult.Abort, on which the
	/// caller ends the program; Continue returns DialogResult.Ignore.
	/// </summary>
	public class frmExceptionBox : Form
	{
		private Label lblMessage;
		private TextBox txtDetails;
		private Button btnAbort;
		private Button btnContinue;

		public frmExceptionBox(Exception exception)
		{
			InitializeComponent();
			lblMessage.Text = "An unexpected error occurred: " + exception.Message;
			txtDetails.Text = exception.ToString();
		}

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.txtDetails = new System.Windows.Forms.TextBox();
			this.btnAbort = new System.Windows.Forms.Button();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.Location = new System.Drawing.Point(12, 9);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(476, 32);
			// 
			// txtDetails
			// 
			this.txtDetails.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtDetails.Location = new System.Drawing.Point(12, 44);
			this.txtDetails.Multiline = true;
			this.txtDetails.Name = "txtDetails";
			this.txtDetails.ReadOnly = true;
			this.txtDetails.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtDetails.Size = new System.Drawing.Size(476, 200);
			this.txtDetails.WordWrap = false;
			// 
			// btnAbort
			// 
			this.btnAbort.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnAbort.DialogResult = System.Windows.Forms.DialogResult.Abort;
			this.btnAbort.Location = new System.Drawing.Point(332, 254);
			this.btnAbort.Name = "btnAbort";
			this.btnAbort.Size = new System.Drawing.Size(75, 23);
			this.btnAbort.Text = "Abort";
			// 
			// btnContinue
			// 
			this.btnContinue.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnContinue.DialogResult = System.Windows.Forms.DialogResult.Ignore;
			this.btnContinue.Location = new System.Drawing.Point(413, 254);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(75, 23);
			this.btnContinue.Text = "Continue";
			// 
			// frmExceptionBox
			// 
			this.AcceptButton = this.btnContinue;
			this.CancelButton = this.btnContinue;
			this.ClientSize = new System.Drawing.Size(500, 289);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.txtDetails);
			this.Controls.Add(this.btnAbort);
			this.Controls.Add(this.btnContinue);
			this.MinimizeBox = false;
			this.Name = "frmExceptionBox";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Application Error";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
