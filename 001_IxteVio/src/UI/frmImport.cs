/*
 * btnImport_Click checks the chosen account and file, then passes a reader to the static Import.
 * Import gathers each CSV record across physical lines, splits it with Split, parses and maps its
 * fields, skips records already stored, links a sale by auction number and saves the rest. The
 * counts and error lines it returns fill the result box.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using NHibernate;
using IxteVio.Data;

namespace IxteVio.UI
{
	/// <summary>
	/// Imports a transactions file of the kind the transactions export writes (CSV with the
	/// columns Date,Payee,Auction Number,Category,Amount) into a chosen account.
	/// </summary>
	public class frmImport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.ComboBox cbAccount;
		private System.Windows.Forms.TextBox txtResult;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnClose;

		public frmImport()
		{
			InitializeComponent();
			// The items must be Account objects, since btnImport_Click casts SelectedItem to
			// Account.
			cbAccount.DataSource = Account.AccountList();
			cbAccount.DisplayMember = "Name";
			cbAccount.ValueMember = "Id";
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.cbAccount = new System.Windows.Forms.ComboBox();
			this.txtResult = new System.Windows.Forms.TextBox();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 13);
			this.label1.Name = "label1";
			this.label1.AutoSize = true;
			this.label1.Text = "File";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(70, 10);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(300, 20);
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(376, 8);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(75, 23);
			this.btnBrowse.Text = "Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 39);
			this.label2.Name = "label2";
			this.label2.AutoSize = true;
			this.label2.Text = "Account";
			// 
			// cbAccount
			// 
			this.cbAccount.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAccount.Location = new System.Drawing.Point(70, 36);
			this.cbAccount.Name = "cbAccount";
			this.cbAccount.Size = new System.Drawing.Size(180, 21);
			// 
			// txtResult
			// 
			this.txtResult.Location = new System.Drawing.Point(8, 66);
			this.txtResult.Multiline = true;
			this.txtResult.Name = "txtResult";
			this.txtResult.ReadOnly = true;
			this.txtResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtResult.Size = new System.Drawing.Size(443, 150);
			// 
			// btnImport
			// 
			this.btnImport.Location = new System.Drawing.Point(295, 224);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(75, 23);
			this.btnImport.Text = "Import";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(376, 224);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmImport
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(459, 256);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.txtFile, this.btnBrowse, this.label2, this.cbAccount,
				this.txtResult, this.btnImport, this.btnClose});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmImport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Import Transactions";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Reads the lines into the account and returns the problems found, one line each. A
		/// transaction already stored is skipped; one whose auction number matches a sale is tied
		/// to it. The header line is passed over.
		/// </summary>
		public static ArrayList Import(TextReader reader, Account account, out int imported, out int skipped)
		{
			// Each entry reads "Line n: record", where n is the first physical line of the record
			// even when the record spans several lines.
			ArrayList errors = new ArrayList();
			imported = 0;
			skipped = 0;
			int lineNumber = 0;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				lineNumber++;
				int first = lineNumber;
				// A quoted field may hold line breaks, so a record runs on while a quote is open.
				while (Quotes(line) % 2 == 1)
				{
					string next = reader.ReadLine();
					// At end of file with a quote still open, the partial record is used as it
					// stands.
					if (next == null) break;
					line += "\n" + next;
					lineNumber++;
				}
				if (line.Trim().Length == 0) continue;
				string[] fields = Split(line);
				// Only a first line whose first field is exactly Date counts as the header;
				// anywhere else such a line fails DateTime.Parse and is listed as an error.
				if (first == 1 && fields[0] == "Date") continue;

				AccountTransaction tran = new AccountTransaction();
				try
				{
					// A wrong field count takes the same error path as a bad date or amount; both
					// parse with the current culture, so under en-US "($1,234.50)" gives -1234.50.
					if (fields.Length != 5) throw new FormatException();
					tran.TransactionDate = DateTime.Parse(fields[0]);
					tran.Amount = decimal.Parse(fields[4], NumberStyles.Currency);
				}
				catch (FormatException)
				{
					errors.Add(String.Format("Line {0}: {1}", first, line));
					continue;
				}
				tran.Description = fields[1];
				tran.AuctionNumber = fields[2];
				tran.Type = TranslateCategory(fields[3]);
				tran.AccountId = account.Id;
				tran.AccountName = account.Name;

				// After GetId, a transaction that is no longer IsNew is taken as already stored
				// and counted as skipped rather than saved again.
				tran.GetId();
				if (!tran.IsNew)
				{
					skipped++;
					continue;
				}
				if (tran.AuctionNumber.Length > 0)
				{
					ArrayList sales = Sale.Search(tran.AuctionNumber);
					if (sales.Count > 0) tran.SaleId = ((Sale)sales[0]).Id;
				}
				tran.Save();
				imported++;
			}
			// The timestamp is written after every run that reads through the file, even when
			// nothing was imported.
			Settings settings = Settings.Load();
			settings.LastDownload = DateTime.Now;
			settings.Save();
			return errors;
		}

		/// <summary>
		/// Counts double quotes; an escaped "" adds two, so only an unmatched quote makes the count
		/// odd, as in "a ""b"" c, which has five.
		/// </summary>
		private static int Quotes(string line)
		{
			int count = 0;
			foreach (char c in line)
			{
				if (c == '"') count++;
			}
			return count;
		}

		/// <summary>
		/// Splits a CSV record; a quoted field may hold commas, and "" inside it is one quote.
		/// </summary>
		private static string[] Split(string line)
		{
			// Example: 1/2/2005,"Smith, J",,"He said ""hi""" gives 1/2/2005, Smith, J, an empty
			// field and He said "hi"; the last field is added after the loop, so the result always
			// has at least one element.
			ArrayList fields = new ArrayList();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; ++i)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); ++i; }
					else if (c == '"') quoted = false;
					else field.Append(c);
				}
				else if (c == '"') quoted = true;
				else if (c == ',') { fields.Add(field.ToString()); field.Length = 0; }
				else field.Append(c);
			}
			fields.Add(field.ToString());
			return (string[])fields.ToArray(typeof(string));
		}

		/// <summary>
		/// The category's translated name from CategoryMapping, or the category itself.
		/// </summary>
		private static string TranslateCategory(string category)
		{
			// A session is opened and closed per call, so every imported record runs its own
			// query; rows with Deleted set are ignored.
			ISession session = Database.Configure().OpenSession();
			IQuery q = session.CreateQuery(@"select m.TranslatedName from CategoryMapping m
				where m.OriginalName = :name and m.Deleted = 0");
			q.SetParameter("name", category);
			q.SetMaxResults(1);
			IList list = q.List();
			session.Close();
			return list.Count > 0 ? (string)list[0] : category;
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = "csv files (*.csv)|*.csv|All files (*.*)|*.*";
			if (dialog.ShowDialog(this) == DialogResult.OK)
			{
				txtFile.Text = dialog.FileName;
			}
		}

		private void btnImport_Click(object sender, EventArgs e)
		{
			Account account = (Account)cbAccount.SelectedItem;
			// SelectedItem is null when the account list is empty.
			if (account == null)
			{
				MessageBox.Show(this, "Please choose an account. Accounts are added under Edit > Settings.", "Import Transactions");
				return;
			}
			if (!File.Exists(txtFile.Text))
			{
				MessageBox.Show(this, "Please choose the file to import.", "Import Transactions");
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			int imported, skipped;
			ArrayList errors;
			using (StreamReader reader = new StreamReader(txtFile.Text))
			{
				errors = Import(reader, account, out imported, out skipped);
			}
			Cursor.Current = Cursors.Default;
			StringBuilder result = new StringBuilder();
			result.AppendFormat("{0} imported, {1} skipped as already stored, {2} not read.", imported, skipped, errors.Count);
			foreach (string error in errors)
			{
				// Gives, for example, "3 imported, 1 skipped as already stored, 2 not read."
				// followed by one error per line; "\r\n" is used because a multiline TextBox
				// breaks lines only on CR LF.
				result.Append("\r\n" + error);
			}
			txtResult.Text = result.ToString();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}
	}
}
