/*
 * Lets the user set a report's date range, either with two date pickers or by choosing a preset
 * period, plus an optional item number. Picking a preset fills both pickers, and editing either
 * picker moves the period list back to its first entry. CreateReport chooses transactions or sales
 * by the inherited reportType and writes them as XML to a temp file. It then transforms that file
 * with the template into the report file and runs the callback.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxteVio.Data;
using IxteVio.BLL;

namespace IxteVio.UI
{
	/// <summary>
	/// Summary description for ucReportDates.
	/// </summary>
	public class ucReportDates : IxteVio.UI.ucReport
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DateTimePicker dpBeginning;
		private System.Windows.Forms.DateTimePicker dpEnding;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbPeriod;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtItem;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DateTime BeginningDate
		{
			get { return dpBeginning.Value; }
			set { dpBeginning.Value = value; }
		}

		public DateTime EndingDate
		{
			get { return dpEnding.Value; }
			set { dpEnding.Value = value; }
		}

		public ReportPeriod Period
		{
			get { return (ReportPeriod)cbPeriod.SelectedValue; }
			set { cbPeriod.SelectedValue = value; }
		}

		public ucReportDates() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// populate period list
			cbPeriod.DataSource = NameValue.EnumToList(typeof(ReportPeriod));
			cbPeriod.DisplayMember = "Name";
			cbPeriod.ValueMember = "Id";
			// Index 0 is also what the picker handlers fall back to. UpdatePeriod is called
			// explicitly so the pickers match the selected entry even if setting the index raised
			// no change event.
			cbPeriod.SelectedIndex = 0;
			this.UpdatePeriod();
		}

		public void ShowItemNumber(bool flag)
		{
			txtItem.Visible = flag;
			label3.Visible = flag;
		}

		public override void CreateReport()
		{
			Cursor.Current = Cursors.WaitCursor;
			
			// create the report object
			Report r = new Report();

			// load the data
			DateTime beginning = dpBeginning.Value.Date;
			// The end moves to midnight after the chosen day, so a range ending on the 31st passes
			// the 1st of the next month and covers the whole last day.
			DateTime ending = dpEnding.Value.Date.AddDays(1);

			if(this.reportType == ReportType.Transaction)
			{
				int count = -1;
				System.Collections.ArrayList list = 
					AccountTransaction.Search(beginning, ending, Guid.Empty,"", 0, out count);
				r.LoadTransactions(list);
			}
			else if(this.reportType == ReportType.Transaction2)
			{
				System.Collections.ArrayList list = 
					AccountTransaction.SearchByCategory(beginning, ending);
				r.LoadTransactions(list, true);
			}
			else
			{
				// Any report type other than the two transaction kinds gets sales, filtered by the
				// trimmed item number, which may be empty.
				System.Collections.ArrayList list = Sale.SalesByDate(beginning, ending, txtItem.Text.Trim());
				r.LoadSales(list);
			}

			// create the data XML
			string file = Utility.GetTempPath() + @"\" + "dates.xml";
			// The same temp file name is used on every run, so each report overwrites the previous
			// data file.
			r.SaveXML(file);

			// do the transformation
			try
			{
				r.Transform(file, templateFileName, reportFileName);
			}
			catch(Exception e)
			{
				// A failed transform is logged with notification instead of thrown, and the
				// callback below still runs.
				Utility.LogMessage(this.GetType(), 
					LogMessageSeverity.ErrorWithNotify, e, 
					"There was a problem generating the report.");
			}
			
			if(callback != null)
				callback();

			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Custom_Dates leaves the pickers as the user set them. The presets derive both dates from
		/// today: on 15 March, Last_Month gives 1 to 28 February (29 in a leap year), and
		/// Last_4_Weeks starts 28 days earlier. The dates are whole days: a picker set again to the
		/// date it holds raises no ValueChanged, so applying a preset ends instead of resetting the
		/// combo and applying itself again.
		/// </summary>
		private void UpdatePeriod()
		{
			if(cbPeriod.SelectedValue == null) return;
			if(cbPeriod.SelectedValue.Equals(ReportPeriod.Custom_Dates))
				return;
			DateTime now = DateTime.Today;
			int m = now.Month;
			int y = now.Year;
			DateTime begin = new DateTime(y, m, 1);
			if(cbPeriod.SelectedValue.Equals(ReportPeriod.Month_to_Date))
			{
				dpBeginning.Value = begin;
				dpEnding.Value = now;
				// Setting the pickers raised ValueChanged, which moved the combo to index 0. This
				// line puts the preset back, and the nested UpdatePeriod it triggers sets the same
				// dates, so no further events follow.
				cbPeriod.SelectedValue = ReportPeriod.Month_to_Date;
			}
			else if(cbPeriod.SelectedValue.Equals(ReportPeriod.Last_Month))
			{
				// AddMonths(-1) from the first of January gives the first of December of the
				// previous year.
				dpBeginning.Value = begin.AddMonths(-1);
				dpEnding.Value = begin.AddDays(-1);
				cbPeriod.SelectedValue = ReportPeriod.Last_Month;
			}
			else if(cbPeriod.SelectedValue.Equals(ReportPeriod.Year_to_Date))
			{
				dpBeginning.Value = new DateTime(y, 1, 1);
				dpEnding.Value = now;
				cbPeriod.SelectedValue = ReportPeriod.Year_to_Date;
			}
			else if(cbPeriod.SelectedValue.Equals(ReportPeriod.Last_Year))
			{
				dpBeginning.Value = new DateTime(y-1, 1, 1);
				dpEnding.Value = new DateTime(y-1, 12, 31);
				cbPeriod.SelectedValue = ReportPeriod.Last_Year;
			}
			else if(cbPeriod.SelectedValue.Equals(ReportPeriod.Last_4_Weeks))
			{
				dpBeginning.Value = now.Subtract(new TimeSpan(28,0,0,0));
				dpEnding.Value = now;
				cbPeriod.SelectedValue = ReportPeriod.Last_4_Weeks;
			}
		}

		private void cbPeriod_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdatePeriod();
		}

		private void dpBeginning_ValueChanged(object sender, System.EventArgs e)
		{
			// Any picker change, including one made by UpdatePeriod, moves the combo to its first
			// entry.
			cbPeriod.SelectedIndex = 0;
		}

		private void dpEnding_ValueChanged(object sender, System.EventArgs e)
		{
			cbPeriod.SelectedIndex = 0;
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
			this.dpBeginning = new System.Windows.Forms.DateTimePicker();
			this.dpEnding = new System.Windows.Forms.DateTimePicker();
			this.label2 = new System.Windows.Forms.Label();
			this.cbPeriod = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.txtItem = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Beginning Date";
			// 
			// dpBeginning
			// 
			this.dpBeginning.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dpBeginning.Location = new System.Drawing.Point(89, 5);
			this.dpBeginning.Name = "dpBeginning";
			this.dpBeginning.Size = new System.Drawing.Size(94, 20);
			this.dpBeginning.TabIndex = 3;
			this.dpBeginning.ValueChanged += new System.EventHandler(this.dpBeginning_ValueChanged);
			// 
			// dpEnding
			// 
			this.dpEnding.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dpEnding.Location = new System.Drawing.Point(267, 5);
			this.dpEnding.Name = "dpEnding";
			this.dpEnding.Size = new System.Drawing.Size(94, 20);
			this.dpEnding.TabIndex = 5;
			this.dpEnding.ValueChanged += new System.EventHandler(this.dpEnding_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(197, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(66, 13);
			this.label2.TabIndex = 4;
			this.label2.Text = "Ending Date";
			// 
			// cbPeriod
			// 
			this.cbPeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPeriod.FormattingEnabled = true;
			this.cbPeriod.Location = new System.Drawing.Point(373, 5);
			this.cbPeriod.Name = "cbPeriod";
			this.cbPeriod.Size = new System.Drawing.Size(121, 21);
			this.cbPeriod.TabIndex = 6;
			this.cbPeriod.SelectedIndexChanged += new System.EventHandler(this.cbPeriod_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(515, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(67, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Item Number";
			// 
			// txtItem
			// 
			this.txtItem.Location = new System.Drawing.Point(585, 5);
			this.txtItem.Name = "txtItem";
			this.txtItem.Size = new System.Drawing.Size(100, 20);
			this.txtItem.TabIndex = 8;
			// 
			// ucReportDates
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtItem);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.cbPeriod);
			this.Controls.Add(this.dpEnding);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.dpBeginning);
			this.Controls.Add(this.label1);
			this.Name = "ucReportDates";
			this.Size = new System.Drawing.Size(785, 60);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.dpBeginning, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.dpEnding, 0);
			this.Controls.SetChildIndex(this.cbPeriod, 0);
			this.Controls.SetChildIndex(this.label3, 0);
			this.Controls.SetChildIndex(this.txtItem, 0);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
