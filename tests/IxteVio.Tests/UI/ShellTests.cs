/*
 * Drives the main window, its side pane, the search views, the shortcut and exception dialogs, the
 * period boxes, the splash screen and the stored window place. Private handlers are called by
 * reflection. Message boxes are answered from a timer so that modal loops return. Modal dialogs
 * are worked from their Shown event. Folder names carry a Ui prefix so that checks against the
 * shared database see only these records.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraNavBar;
using IxteVio.Data;
using IxteVio.UI;
using Xunit;

namespace IxteVio.Tests.UI
{
	/// <summary>
	/// The main window, its side pane and views, shortcuts, the saved window place and the error
	/// box, driven through the code the program runs. Names are unique to these tests.
	/// </summary>
	[Collection("db")]
	public class ShellTests
	{
		public ShellTests()
		{
			TestData.EnsurePrepared();
		}

		private static T Find<T>(Control root, string name) where T : Control
		{
			return (T)root.Controls.Find(name, true)[0];
		}

		/// <summary>
		/// Runs the action, answering each message box it shows with the given button (or closing
		/// it); returns their captions.
		/// </summary>
		private static List<string> Answering(string answer, Action action)
		{
			List<string> captions = new List<string>();
			// A Forms timer ticks on the UI thread, which keeps running inside a message box's
			// modal loop, so boxes the action is waiting on can be answered.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
				{
					captions.Add(f.Text);
					// Clicks the button whose text matches the answer. A box without that button
					// is just closed.
					Button b = f.Controls.OfType<Button>().FirstOrDefault(x => x.Text == answer);
					if (b != null) b.PerformClick(); else f.Close();
				}
			};
			timer.Start();
			try { action(); } finally { timer.Dispose(); }
			return captions;
		}

		private static DialogResult ShowDialog(Form form, Action<Form> whenShown)
		{
			// Shown fires inside the modal loop, so the callback runs while the dialog is up and
			// must end it, or ShowDialog does not return.
			form.Shown += delegate { whenShown(form); };
			return form.ShowDialog();
		}

		private static object Call(object target, string method, params object[] args)
		{
			// Finds a non-public instance method by name and invokes it.
			return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
		}

		private static List<string> Names(FolderContentType type)
		{
			return Folder.Search(type).Cast<Folder>().Select(f => f.Name).ToList();
		}

		[Fact]
		public void PositionRoundTripsAndRejectsEmptyOrOffScreen()
		{
			// Survives a round trip through its XML form.
			Position p = Position.FromXML(new Position(10, 20, 300, 200).ToXML());
			Assert.Equal(new[] { 10, 20, 300, 200 }, new[] { p.x, p.y, p.w, p.h });
			Assert.True(p.IsValid());
			Assert.False(new Position(10, 20, 0, 200).IsValid());
			// A window this far off-screen is rejected, as is the zero width above.
			Assert.False(new Position(-32000, -32000, 300, 200).IsValid());
			// Text that is not a position's XML throws instead of returning a default.
			Assert.ThrowsAny<Exception>(() => Position.FromXML("not a position"));
		}

		[Fact]
		public void ShortcutNeedsANameChoosesItsKindOnlyWhenNewAndIsSaved()
		{
			Folder folder = new Folder { ShowCriteria = true };
			DialogResult result = DialogResult.None;
			// The first OK has no name and raises the "Shortcut Name" box. The name is then given
			// with spaces around it.
			List<string> messages = Answering("OK", () => result = ShowDialog(new frmShortcut(folder), f =>
			{
				Find<Button>(f, "btnOK").PerformClick();
				Find<TextBox>(f, "txtName").Text = " UiShort ";
				Find<ComboBox>(f, "cbContentType").SelectedValue = FolderContentType.Contacts;
				Find<Button>(f, "btnOK").PerformClick();
			}));
			Assert.Equal(new[] { "Shortcut Name" }, messages);
			Assert.Equal(DialogResult.OK, result);
			// The name is stored trimmed, under the kind that was chosen.
			Assert.Contains("UiShort", Names(FolderContentType.Contacts));

			bool kindEnabled = true;
			result = ShowDialog(new frmShortcut(folder), f =>
			{
				// Reopening the same folder, which is now saved, disables the kind box.
				kindEnabled = Find<ComboBox>(f, "cbContentType").Enabled;
				Find<TextBox>(f, "txtName").Text = "UiRenamed";
				Find<Button>(f, "btnOK").PerformClick();
			});
			Assert.False(kindEnabled);
			Assert.Equal(DialogResult.OK, result);
			List<string> names = Names(FolderContentType.Contacts);
			Assert.Contains("UiRenamed", names);
			// Renaming replaces the stored name rather than adding a second folder.
			Assert.DoesNotContain("UiShort", names);
			folder.Delete();
		}

		[Fact]
		public void MainWindowShowsThePaneRunsSearchesDeletesShortcutsAndKeepsItsPlace()
		{
			frmMain form = new frmMain();
			form.Show();
			NavBarControl nav = Find<NavBarControl>(form, "navBarControl1");
			// One pane group for each kind of content, in this order.
			Assert.Equal(new[] { "Inventory Items", "Contacts", "Sales", "Transactions" }, nav.Groups.Select(g => g.Caption));
			List<string> items = nav.Groups[0].ItemLinks.Select(l => l.Item.Caption).ToList();
			Assert.Equal(new[] { "New Inventory Item", "Export Item Listing", "Search Inventory Items" }, items.Take(3));
			Assert.Contains("Active", items);
			// The inventory view is the one shown at start.
			Assert.True(Find<ucMain>(form, "ucMainItems").Visible);

			NavBarItemLink search = nav.Groups[1].ItemLinks.Single(l => l.Item.Caption == "Search Contact");
			// Calls the click handler directly with the clicked link, as the pane would.
			Call(form, "nbiSearch_LinkClicked", search.Item, new NavBarLinkEventArgs(search));
			Assert.True(Find<ucMain>(form, "ucMainContacts").Visible);
			Assert.Equal("Contacts", Find<Label>(form, "lblHeading").Text);

			Folder folder = new Folder { Name = "UiPane", ContentType = FolderContentType.Sales, ShowCriteria = true };
			folder.Save();
			// A new folder gets a link in its group's pane and is opened at once. The heading
			// joins the group name and the folder name.
			form.NewFolder(folder);
			Assert.Equal("Sales / UiPane", Find<Label>(form, "lblHeading").Text);
			Assert.True(Find<ucMain>(form, "ucMainSales").Visible);
			// Deletion asks for confirmation, and Yes removes the link, the stored folder and the
			// folder part of the heading.
			List<string> messages = Answering("Yes", () => Call(form, "DeleteFolder"));
			Assert.Equal(new[] { "Confirm Delete" }, messages);
			Assert.DoesNotContain(nav.Groups[2].ItemLinks, l => l.Item.Caption == "UiPane");
			Assert.DoesNotContain("UiPane", Names(FolderContentType.Sales));
			Assert.Equal("Sales", Find<Label>(form, "lblHeading").Text);

			// The place set here is stored when the form closes and applied by the next main
			// window.
			form.Location = new Point(40, 30);
			form.Size = new Size(800, 600);
			form.Close();
			form = new frmMain();
			form.Show();
			Assert.Equal(new Point(40, 30), form.Location);
			Assert.Equal(new Size(800, 600), form.Size);
			form.Close();
		}

		[Fact]
		public void ViewsSearchIntoTheirListAndTheSearchButtonKeepsTheCriteria()
		{
			new Contact { Name = "Uiview Person", FileAs = "Person, Uiview" }.Save();
			Builders.Item("UI-V1", "Vase", 1);
			Form host = new Form();
			ucMainContacts contacts = new ucMainContacts { Dock = DockStyle.Fill };
			ucMainItems items = new ucMainItems { Dock = DockStyle.Fill };
			host.Controls.Add(contacts);
			host.Controls.Add(items);
			host.Show();

			Folder folder = new Folder { ContentType = FolderContentType.Contacts };
			// The view writes its search boxes into this folder object.
			contacts.LoadCriteria(folder);
			Find<TextBox>(contacts, "txtSearch").Text = "Uiview";
			// The search button lists matches by FileAs and copies the search text back into the
			// folder, marking it dirty.
			Find<Button>(contacts, "btnSearch").PerformClick();
			Assert.Equal(new[] { "Person, Uiview" }, Find<ListView>(contacts, "listView1").Items.Cast<ListViewItem>().Select(i => i.Text));
			Assert.Equal("Uiview", folder.SearchText);
			Assert.True(folder.IsDirty);
			// The status line counts the listed rows.
			Assert.Equal("1 found", contacts.Status());

			items.LoadCriteria(new Folder { ContentType = FolderContentType.Inventory_Items, SearchNumber = "UI-V1" });
			items.Search();
			Assert.Equal(new[] { "UI-V1" }, Find<ListView>(items, "listView1").Items.Cast<ListViewItem>().Select(i => i.Text));
			// Exporting with no row selected shows only a prompt.
			Assert.Equal(new[] { "Select Item to Export" }, Answering("OK", items.ExportItems));
			host.Close();
		}

		[Fact]
		public void PeriodBoxesFillPresetsAndTypedDatesMakeThemCustom()
		{
			Form host = new Form();
			ucMainSales sales = new ucMainSales();
			// The three controls share the period boxes, and each is checked in turn with the same
			// steps.
			host.Controls.AddRange(new Control[] { new ucReportDates(), new ucMainTransactions(), sales });
			host.Show();
			// The expected Last Month range runs from the first day of the previous month to the
			// day before the first of this month. For example, any day in a 31-day month gives a
			// range that ends on the 30th or 31st of the month before.
			DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), typed = new DateTime(2001, 2, 3);
			foreach (Control view in host.Controls)
			{
				ComboBox period = Find<ComboBox>(view, "cbPeriod");
				DateTimePicker beginning = Find<DateTimePicker>(view, "dpBeginning");
				period.SelectedValue = ReportPeriod.Last_Month;
				Assert.Equal((ReportPeriod.Last_Month, month.AddMonths(-1), month.AddDays(-1)),
					((ReportPeriod)period.SelectedValue, beginning.Value, Find<DateTimePicker>(view, "dpEnding").Value));
				period.SelectedValue = ReportPeriod.Month_to_Date;
				Assert.Equal(ReportPeriod.Month_to_Date, period.SelectedValue);
				// Typing a date into a box switches the period to Custom_Dates.
				beginning.Value = typed;
				Assert.Equal(ReportPeriod.Custom_Dates, period.SelectedValue);
			}
			Folder Saved(ReportPeriod preset) => new Folder
			{
				ContentType = FolderContentType.Sales, SearchPeriod = preset, SearchBeginning = month, SearchEnding = month
			};
			Folder folder = Saved(ReportPeriod.Last_Month);
			sales.LoadCriteria(folder);
			// SaveCriteria stores the typed date and the Custom_Dates period into the folder.
			Find<DateTimePicker>(sales, "dpBeginning").Value = typed;
			sales.SaveCriteria();
			sales.LoadCriteria(Saved(ReportPeriod.Last_Year));
			// Reloading the folder after another one shows the stored custom date, not dates
			// recomputed from the Last Month preset.
			sales.LoadCriteria(folder);
			Assert.Equal((ReportPeriod.Custom_Dates, typed), (folder.SearchPeriod, Find<DateTimePicker>(sales, "dpBeginning").Value));
			host.Close();
		}

		[Fact]
		public void SplashClosedRightAfterItOpensFadesOutAndCloses()
		{
			frmSplash.ShowSplashScreen();
			frmSplash splash = frmSplash.SplashForm;
			frmSplash.CloseForm();
			Assert.NotNull(splash);
			// Closing right after opening must still lead to disposal within five seconds.
			Assert.True(SpinWait.SpinUntil(() => splash.IsDisposed, 5000));
		}

		[Fact]
		public void TheHelpFileShipsBesideTheProgram()
		{
			string help = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", "ixtevio.chm");
			// The first four bytes of the help file must read ITSF, the header that compiled help
			// files begin with.
			Assert.Equal("ITSF", Encoding.ASCII.GetString(File.ReadAllBytes(help), 0, 4));
		}

		[Fact]
		public void ExceptionBoxShowsTheDetailsAndAbortAnswersAbort()
		{
			Exception ex = new InvalidOperationException("boom");
			string details = "";
			// The callback reads the details and then presses Abort, which ends the modal dialog.
			DialogResult result = ShowDialog(new frmExceptionBox(ex), f =>
			{
				details = Find<TextBox>(f, "txtDetails").Text;
				Find<Button>(f, "btnAbort").PerformClick();
			});
			Assert.Contains("InvalidOperationException: boom", details);
			// Abort is passed back as the dialog result.
			Assert.Equal(DialogResult.Abort, result);
		}
	}
}
