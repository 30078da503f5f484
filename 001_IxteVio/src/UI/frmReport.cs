/*
 * Keeps one report window, reached through Initialize. Each public method builds a criteria
 * control, either a number box or a date range, fills it and hands it to ShowCriteria.
 * ShowCriteria replaces any earlier control in the top panel, titles the window and passes
 * ShowReport to the control through Setup. ShowReport loads the control's ReportFileName into the
 * browser, and Create Report asks the current control to build its report.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxteVio.UI
{
	/// <summary>
	/// Report window of the Reports menu: the criteria control of the report on top, the button
	/// that makes the report, and the report's HTML below.
	/// </summary>
	public class frmReport : System.Windows.Forms.Form
	{
		private static frmReport instance;

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnCreate;
		private System.Windows.Forms.WebBrowser webBrowser1;
		private ucReport criteria;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Returns the open report window, or a new one when there is none.
		/// </summary>
		public static frmReport Initialize()
		{
			// A closed window is disposed but still referenced here, so IsDisposed forces a new
			// one.
			if(instance == null || instance.IsDisposed)
				instance = new frmReport();
			return instance;
		}

		public frmReport()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void PackingSheet(string auctionNumber)
		{
			ShowNumber(ReportType.PackingSheet, "Packing Sheet", "Auction Number", auctionNumber);
		}

		public void ProfitLoss(DateTime beginning, DateTime ending)
		{
			// Only Profit/Loss shows the item number field next to its date range.
			ShowDates(ReportType.ProfitLoss, "Profit/Loss", beginning, ending, true);
		}

		public void Transaction(DateTime beginning, DateTime ending)
		{
			ShowDates(ReportType.Transaction, "Transaction", beginning, ending, false);
		}

		public void Transaction2(DateTime beginning, DateTime ending)
		{
			ShowDates(ReportType.Transaction2, "Transaction by Category", beginning, ending, false);
		}

		public void SaleDetail(string auctionNumber)
		{
			ShowNumber(ReportType.SaleDetail, "Sale Detail", "Auction Number", auctionNumber);
		}

		public void Listing(string itemNumber)
		{
			ShowNumber(ReportType.Listing, "Listing Preview", "Item Number", itemNumber);
		}

		private void ShowNumber(ReportType type, string title, string caption, string number)
		{
			ucReportNumber uc = new ucReportNumber();
			uc.Caption = caption;
			uc.Number = number;
			ShowCriteria(uc, type, title);
		}

		private void ShowDates(ReportType type, string title, DateTime beginning, DateTime ending, bool itemNumber)
		{
			ucReportDates uc = new ucReportDates();
			uc.BeginningDate = beginning;
			uc.EndingDate = ending;
			uc.ShowItemNumber(itemNumber);
			ShowCriteria(uc, type, title);
		}

		private void ShowCriteria(ucReport uc, ReportType type, string title)
		{
			if(criteria != null)
			{
				// The old control is removed before being disposed, so the panel holds one
				// criteria control at a time; on the first call there is none.
				panel1.Controls.Remove(criteria);
				criteria.Dispose();
			}
			criteria = uc;
			criteria.Setup(type, new MethodInvoker(ShowReport));
			// Top-left of the panel; the Create Report button is anchored to the panel's right
			// edge.
			criteria.Location = new Point(0, 0);
			panel1.Controls.Add(criteria);
			this.Text = title;
		}

		private void ShowReport()
		{
			// Loads whatever file the current criteria control names.
			webBrowser1.Navigate(criteria.ReportFileName);
		}

		private void btnCreate_Click(object sender, System.EventArgs e)
		{
			criteria.CreateReport();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnCreate = new System.Windows.Forms.Button();
			this.webBrowser1 = new System.Windows.Forms.WebBrowser();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.btnCreate);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(900, 40);
			this.panel1.TabIndex = 0;
			// 
			// btnCreate
			// 
			this.btnCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreate.Location = new System.Drawing.Point(800, 4);
			this.btnCreate.Name = "btnCreate";
			this.btnCreate.Size = new System.Drawing.Size(90, 23);
			this.btnCreate.TabIndex = 1;
			this.btnCreate.Text = "Create Report";
			this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
			// 
			// webBrowser1
			// 
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.Location = new System.Drawing.Point(0, 40);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.Size = new System.Drawing.Size(900, 560);
			this.webBrowser1.TabIndex = 2;
			// 
			// frmReport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(900, 600);
			this.Controls.Add(this.webBrowser1);
			this.Controls.Add(this.panel1);
			this.Name = "frmReport";
			this.Text = "Report";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
