/*
 * Drives the item, contact and transaction editors, the transaction import and the CSV/QIF export
 * the way a user would: by setting control text, validating and clicking buttons. Private export
 * methods are reached by reflection. Message boxes are closed by a timer, so the modal loops
 * return. Results are checked both on the edited objects and in the database.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IxteVio.BLL;
using IxteVio.Data;
using IxteVio.UI;
using NHibernate;
using Xunit;

namespace IxteVio.Tests.UI
{
	/// <summary>
	/// The editors, the import and the transactions export, driven as a user would through their
	/// buttons. Names are unique to these tests, as the database is shared with the others.
	/// </summary>
	[Collection("db")]
	public class EditorTests
	{
		/// <summary>
		/// A fixed day, so imported and exported lines fall in one known search period and their
		/// date text is predictable.
		/// </summary>
		private static readonly DateTime Day = new DateTime(2020, 3, 4);

		/// <summary>
		/// Searches nested controls as well. It takes the first match and throws if there is none.
		/// </summary>
		private static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Runs the action, closing each message box it shows; returns their captions.
		/// </summary>
		private static List<string> Dismissing(Action action)
		{
			List<string> captions = new List<string>();
			// A Forms timer ticks on the UI thread, which keeps running inside the modal loop of a
			// message box. This lets it close boxes that the action is still waiting on.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				// Matches message boxes by form type name. The list is copied first because
				// closing a form changes OpenForms.
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					captions.Add(f.Text);
					f.Close();
				}
			};
			timer.Start();
			// The timer is disposed even when the action throws, so it cannot close boxes in later
			// tests.
			try { action(); } finally { timer.Dispose(); }
			return captions;
		}

		private static Account NewAccount(string name)
		{
			Account account = new Account { Name = name };
			account.Save();
			return account;
		}

		private static ArrayList Import(string csv, Account account, out int imported, out int skipped)
		{
			// Returns the error lines and reports, through the out parameters, how many lines were
			// stored and how many were skipped as already stored.
			return frmImport.Import(new StringReader(csv), account, out imported, out skipped);
		}

		[Fact]
		public void ImportSkipsStoredLinesReportsBadOnesTiesSalesAndMapsCategories()
		{
			// Each test uses its own account, so searches by account see only that test's
			// transactions.
			Account account = NewAccount("UiImport");
			InventoryItem item = new InventoryItem { ItemNumber = "UI-IMP", Name = "Lamp", Quantity = 1 };
			item.Save();
			Sale sale = new Sale { InventoryItemId = item.Id, AuctionNumber = "A-IMP-1", Status = SaleStatus.Paid };
			sale.Save();
			ISession session = Database.Configure().OpenSession();
			// Maps the imported category "Final Value Fee" to "Fees". It is stored through a raw
			// session and flushed before the import reads it.
			session.Save(new CategoryMapping { OriginalName = "Final Value Fee", TranslatedName = "Fees" });
			session.Flush();
			session.Close();
			// One second of slack, so the LastDownload check tolerates clock rounding.
			DateTime before = DateTime.Now.AddSeconds(-1);
			string d = Day.ToShortDateString();

			ArrayList errors = Import("Date,Payee,Auction Number,Category,Amount\n"
				+ d + ",Buyer Pays,A-IMP-1,Sales,25.50\n"
				+ d + ",\"Market, Inc.\",A-IMP-2,Final Value Fee,-2.10\n"
				+ "not a date,x,,y,1\n"
				+ d + ",Buyer Pays,A-IMP-1,Sales,25.50\n", account, out int imported, out int skipped);

			Assert.Equal(2, imported);
			Assert.Equal(1, skipped);
			Assert.StartsWith("Line 4:", Assert.Single(errors).ToString());
			ArrayList stored = AccountTransaction.Search(Day, Day.AddDays(1), account.Id, "", 0, out int count);
			AccountTransaction[] trans = stored.Cast<AccountTransaction>().OrderBy(t => t.Amount).ToArray();
			// Ordered by amount, -2.10 comes before 25.50. The quoted payee keeps its comma, and
			// the mapped category comes out as Fees.
			Assert.Equal(new[] { "Market, Inc.", "Buyer Pays" }, trans.Select(t => t.Description));
			Assert.Equal(new[] { "Fees", "Sales" }, trans.Select(t => t.Type));
			// Only the auction number that matches an existing sale links the transaction; A-IMP-2
			// leaves an empty Guid.
			Assert.Equal(new[] { Guid.Empty, sale.Id }, trans.Select(t => t.SaleId));
			Assert.True(Settings.Load().LastDownload >= before);
			// The payee is memorized under its lower-case name with the last imported amount.
			Assert.Equal(25.50m, ((Memorized)Settings.Payees["buyer pays"]).Amount);
		}

		[Fact]
		public void TransactionsExportAsCsvAndQifAndTheCsvImportsBackAsAlreadyStored()
		{
			Account account = NewAccount("UiExport");
			string d = Day.ToShortDateString();
			// There is no header here, and both lines are still imported. The second payee carries
			// doubled quotes.
			Import(d + ",Post Office,A-EXP-1,Postage,-4.60\n" + d + ",\"Say \"\"hi\"\"\",A-EXP-2,Misc,3\n", account, out int imported, out _);
			Assert.Equal(2, imported);
			// The view needs a shown host so its controls are created before the criteria load.
			using (Form host = new Form())
			{
				ucMainTransactions view = new ucMainTransactions();
				host.Controls.Add(view);
				host.Show();
				view.LoadCriteria(new Folder { ContentType = FolderContentType.Transactions, SearchBeginning = Day, SearchEnding = Day, SearchAccount = account.Id });
				string Write(string method)
				{
					MemoryStream stream = new MemoryStream();
					// ExportCSV and ExportQIF are private and write into the stream they are
					// given.
					typeof(ucMainTransactions).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { stream });
					// CRs are removed, so the checks hold whichever line ending the writer uses.
					return System.Text.Encoding.UTF8.GetString(stream.ToArray()).Replace("\r", "");
				}
				string csv = Write("ExportCSV");
				string qif = Write("ExportQIF");

				// A leading byte-order mark, if there is one, is trimmed along with blank edges
				// before splitting.
				string[] lines = csv.Trim('\n', '\uFEFF').Split('\n');
				Assert.Equal("Date,Payee,Auction Number,Category,Amount", lines[0]);
				// The amount is checked only by prefix, so trailing zeros after -4.6 are allowed.
				Assert.Contains(lines, l => l.StartsWith(d + ",Post Office,A-EXP-1,Postage,-4.6"));
				Assert.Contains(lines, l => l.StartsWith(d + ",\"Say \"\"hi\"\"\",A-EXP-2,Misc,3"));
				// QIF starts with the bank type line. Each record has D for date, U for amount, P
				// for payee, M for the auction number and L for the category, and ends with ^.
				Assert.StartsWith("!Type:Bank\nD" + d + "\n", qif.TrimStart('\uFEFF'));
				Assert.Contains("\nU-4.6", qif);
				Assert.Contains("PPost Office\nMA-EXP-1\nLPostage\n^\n", qif);
				// In QIF the payee's quotes are written plainly, without CSV doubling.
				Assert.Contains("PSay \"hi\"\nMA-EXP-2\nLMisc\n^\n", qif);

				// Importing the exported CSV must skip both lines as already stored and report no
				// errors; this shows the export format is readable by the import.
				ArrayList errors = Import(csv.TrimStart('\uFEFF'), account, out imported, out int skipped);
				Assert.Empty(errors);
				Assert.Equal(0, imported);
				Assert.Equal(2, skipped);
			}
		}

		[Fact]
		public void TransactionDialogRefusesAnEmptyPayeeOrABadAmountAndFillsAMemorizedOne()
		{
			Account account = NewAccount("UiDialog");
			// A stored transaction with this payee supplies the values the dialog fills in for a
			// known payee.
			new AccountTransaction { AccountId = account.Id, Description = "Shipper Co", AuctionNumber = "A-DLG", Type = "Shipping", Amount = -7.25m }.Save();
			AccountTransaction tran = new AccountTransaction();
			using (frmTransaction f = new frmTransaction(tran))
			{
				f.Show();
				Find<ComboBox>(f, "cbAccount").SelectedValue = account.Id;
				// Only the account is chosen, so OK must refuse with one box captioned
				// "Transaction".
				Assert.Equal(new[] { "Transaction" }, Dismissing(() => Find<Button>(f, "btnOK").PerformClick()));
				Assert.NotEqual(DialogResult.OK, f.DialogResult);
				// A refused OK leaves the transaction untouched.
				Assert.True(tran.IsNew && tran.Description == "" && tran.AccountId == Guid.Empty);

				Find<ComboBox>(f, "cbPayee").Text = "UiNobody";
				Find<TextBox>(f, "txtAmount").Text = "lots";
				Assert.Equal(new[] { "Transaction" }, Dismissing(() => Find<Button>(f, "btnOK").PerformClick()));
				Assert.NotEqual(DialogResult.OK, f.DialogResult);

				// The lower-case text still finds the stored payee. Its type and amount replace
				// the "lots" typed before, so OK now succeeds.
				Find<ComboBox>(f, "cbPayee").Text = "shipper co";
				Find<Button>(f, "btnOK").PerformClick();
				Assert.Equal(DialogResult.OK, f.DialogResult);
			}
			Assert.Equal(account.Id, tran.AccountId);
			Assert.Equal("Shipping", tran.Type);
			Assert.Equal(-7.25m, tran.Amount);
			// The dialog fills in the object but does not save it.
			Assert.True(tran.IsNew);
		}

		[Fact]
		public void ContactCancelLeavesTheContactAsItWasAndSaveStoresIt()
		{
			Contact contact = new Contact { Name = "Ann UiTest", City = "Austin" };
			contact.Save();
			using (frmContact f = new frmContact(contact))
			{
				f.Show();
				Find<TextBox>(f, "txtName").Text = "Changed";
				Find<TextBox>(f, "txtCity").Text = "Boston";
				// Validation writes the typed text into the contact right away.
				f.ValidateChildren();
				Assert.Equal("Changed", contact.Name);
				// Cancel must put back the name and city in memory. The stored row was never
				// changed.
				Find<Button>(f, "btnCancel").PerformClick();
			}
			Assert.Equal(("Ann UiTest", "Austin"), (contact.Name, contact.City));
			Assert.Equal("Ann UiTest", Contact.Load(contact.Id).Name);

			bool called = false;
			// The callback shows that Save notifies its caller.
			using (frmContact f = new frmContact(contact) { Callback = () => called = true })
			{
				f.Show();
				Find<TextBox>(f, "txtName").Text = "Ann Saved";
				Find<Button>(f, "btnSave").PerformClick();
			}
			Contact stored = Contact.Load(contact.Id);
			Assert.True(called);
			// FileAs was never set, and after Save it equals the new name.
			Assert.Equal(("Ann Saved", "Ann Saved", "Austin"), (stored.Name, stored.FileAs, stored.City));
		}

		[Fact]
		public void NewItemGetsTheNextNumberItsPicturesAreFoundByExportItMakesASaleAndBadMoneyTextKeepsItsCost()
		{
			InventoryItem item = new InventoryItem();
			string png = Path.Combine(Path.GetTempPath(), "ui-test-picture.png");
			// An 800 × 600 picture, larger than the stored size, so the scaling can be checked.
			using (Bitmap bitmap = new Bitmap(800, 600))
			using (FileStream file = new FileStream(png, FileMode.Create))
			{
				bitmap.Save(file, ImageFormat.Png);
			}
			using (frmInventoryItem f = new frmInventoryItem(item))
			{
				f.Show();
				// A new item receives the next item number when its form opens.
				string number = InventoryItem.NextNumber().ToString();
				Assert.Equal(number, item.ItemNumber);
				f.AddPicture(png);
				// Adding the same file twice keeps both copies under different names. The returned
				// path is the second stored file.
				string second = f.AddPicture(png);
				Assert.Equal(2, Find<ListBox>(f, "lbPictures").Items.Count);
				using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(second))))
				{
					// Stored pictures are scaled down, here from 800 to 500 pixels wide.
					Assert.Equal(500, image.Width);
				}
				Export export = new Export();
				export.LoadItem(item);
				// The export finds both pictures: the first as <number>.jpg and the second with an
				// _2 suffix, under a subfolder named by the number's last character.
				string url = Settings.Load().PictureURL + "/" + number[number.Length - 1] + "/";
				Assert.Equal(new[] { url + number + ".jpg", url + number + "_2.jpg" }, export.ExportItems[0].Pictures);

				Find<TextBox>(f, "txtQuantity").Text = "3";
				// Tab index 3 holds the New Sale button.
				Find<TabControl>(f, "tabControl1").SelectedIndex = 3;
				Find<Button>(f, "btnNewSale").PerformClick();
				// The sale editor opens without blocking, so exactly one must now be open.
				frmSale sale = Application.OpenForms.OfType<frmSale>().Single();
				Find<TextBox>(sale, "txtAuction").Text = "A-ITEM-1";
				Find<Button>(sale, "btnSave").PerformClick();

				TextBox cost = Find<TextBox>(f, "txtCost");
				cost.Text = "12.50";
				f.ValidateChildren();
				cost.Text = "twelve";
				f.ValidateChildren();
				// Text that is not money fails validation and leaves the last good cost, 12.50, in
				// place.
				Assert.Equal(12.50m, item.Cost);
			}
			Sale stored = (Sale)Assert.Single(Sale.InventorySales(item));
			// The new sale is Open, for one unit, with the auction number typed into it.
			Assert.Equal(("A-ITEM-1", SaleStatus.Open, 1), (stored.AuctionNumber, stored.Status, stored.Quantity));
			InventoryItem counted = InventoryItem.Load(item.Id);
			// Three on hand with one committed to the open sale leaves 3 - 1 = 2 available.
			Assert.Equal((3, 1, 2), (counted.Qoh, counted.Committed, counted.Available));
		}
	}
}
