/*
 * Fills the About labels once, during construction: the assembly version, a wording of the licence
 * state from License.Load, and the licensed user's name and e-mail when the licence has them.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using IxteVio.BLL;
using License = IxteVio.BLL.License;

namespace IxteVio.UI
{
	/// <summary>
	/// The program's version, the licence state and the licensed user.
	/// </summary>
	public class frmAbout : Form
	{
		private Label lblProduct;
		private Label lblLicense;
		private Label lblUser;
		private Button btnOK;

		public frmAbout()
		{
			InitializeComponent();
			lblProduct.Text = "IxteVio " + Assembly.GetExecutingAssembly().GetName().Version;
			License license = License.Load();
			switch (license.LicenseState)
			{
				case LicenseState.Full:
					lblLicense.Text = "Registered";
					break;
				case LicenseState.Demo:
					lblLicense.Text = "Evaluation, " + license.DaysLeft + " days left";
					break;
				// Invalid and Expired are shown by their enum names.
				default:
					lblLicense.Text = "Licence " + license.LicenseState;
					break;
			}
			if (license.LicenseInfo != null)
			{
				lblUser.Text = license.LicenseInfo.UserName + " " + license.LicenseInfo.UserEmail;
			}
		}

		private void InitializeComponent()
		{
			this.lblProduct = new System.Windows.Forms.Label();
			this.lblLicense = new System.Windows.Forms.Label();
			this.lblUser = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblProduct
			// 
			this.lblProduct.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
			this.lblProduct.Location = new System.Drawing.Point(12, 12);
			this.lblProduct.Name = "lblProduct";
			this.lblProduct.Size = new System.Drawing.Size(276, 18);
			// 
			// lblLicense
			// 
			this.lblLicense.Location = new System.Drawing.Point(12, 36);
			this.lblLicense.Name = "lblLicense";
			this.lblLicense.Size = new System.Drawing.Size(276, 18);
			// 
			// lblUser
			// 
			this.lblUser.Location = new System.Drawing.Point(12, 58);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(276, 18);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(213, 86);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.Text = "OK";
			// 
			// frmAbout
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(300, 121);
			this.Controls.Add(this.lblProduct);
			this.Controls.Add(this.lblLicense);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmAbout";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "About IxteVio";
			this.ResumeLayout(false);
		}
	}
}
