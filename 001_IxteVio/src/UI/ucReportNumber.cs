using System;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;
using IxteVio.BLL;

namespace IxteVio.UI
{
	/// <summary>
	/// Criteria for the reports of one auction number (Packing Sheet, Sale Detail) or one item
	/// number (Listing Preview).
	/// </summary>
	public class ucReportNumber : IxteVio.UI.ucReport
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtNumber;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public string Caption
		{
			get { return label1.Text; }
			set { label1.Text = value; }
		}

		public string Number
		{
			get { return txtNumber.Text; }
			set { txtNumber.Text = value; }
		}

		public ucReportNumber() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public override void CreateReport()
		{
			Cursor.Current = Cursors.WaitCursor;

			string number = txtNumber.Text.Trim();
			string file = Utility.GetTempPath() + @"\" + "number.xml";

			try
			{
				if(this.reportType == ReportType.Listing)
				{
					// the listing is the item's Export XML, as in the listing export
					Export x = new Export();
					x.LoadItems(InventoryItem.SearchByNumber(number));
					x.SaveXML(file);
					x.Transform(file, templateFileName, reportFileName);
				}
				else
				{
					Report r = new Report();
					r.LoadSales(Sale.Search(number));
					r.SaveXML(file);
					r.Transform(file, templateFileName, reportFileName);
				}
			}
			catch(Exception e)
			{
				Utility.LogMessage(this.GetType(), 
					LogMessageSeverity.ErrorWithNotify, e, 
					"There was a problem generating the report.");
			}

			if(callback != null)
				callback();

			Cursor.Current = Cursors.Default;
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtNumber = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(44, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Number";
			// 
			// txtNumber
			// 
			this.txtNumber.Location = new System.Drawing.Point(100, 5);
			this.txtNumber.Name = "txtNumber";
			this.txtNumber.Size = new System.Drawing.Size(120, 20);
			this.txtNumber.TabIndex = 2;
			// 
			// ucReportNumber
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtNumber);
			this.Controls.Add(this.label1);
			this.Name = "ucReportNumber";
			this.Size = new System.Drawing.Size(785, 60);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
