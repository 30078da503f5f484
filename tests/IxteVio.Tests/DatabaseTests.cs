/*
 * Tests the database layer on the shared test database. The first Database.Configure is expected
 * to seed the shortcut folders and one settings row, and a second start to add none. Folders,
 * named settings and contacts are saved, searched and deleted; the settings and contact tests
 * build their names from a fresh Guid so their searches find only their own rows.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using IxteVio.Data;
using Xunit;

namespace IxteVio.Tests
{
	/// <summary>
	/// xUnit never runs tests of one collection in parallel, so this class and the others marked db
	/// take turns on the one database.
	/// </summary>
	[Collection("db")]
	public class DatabaseTests
	{
		private static string[] Names(FolderContentType type)
		{
			// The equality checks below expect the names in the order Folder.Search returns them,
			// alphabetical, so First further down picks Active.
			return Folder.Search(type).Cast<Folder>().Select(f => f.Name).ToArray();
		}

		[Fact]
		public void TheProgramLogsThroughItsConfiguredRepositoryAfterNHibernateStarts()
		{
			Database.Configure();
			BLL.Utility.LogMessage(typeof(Database), BLL.LogMessageSeverity.Info, null, "started");
			Assert.True(log4net.LogManager.GetRepository(typeof(Database).Assembly).Configured);
		}

		[Fact]
		public void FirstConfigureMakesSchemaShortcutsOnceAndSettingsRow()
		{
			Database.Configure();
			Assert.Equal(new[] { "Active", "All", "Draft" }, Names(FolderContentType.Inventory_Items));
			Assert.Equal(new[] { "Last 4 Weeks", "Not Sold", "Open", "Paid", "Sold" }, Names(FolderContentType.Sales));
			Assert.Equal(new[] { "Last 4 Weeks" }, Names(FolderContentType.Transactions));
			Folder active = Folder.Search(FolderContentType.Inventory_Items).Cast<Folder>().First();
			Assert.Equal(QuantityCriteria.QOH_and_not_Available, active.SearchQuantity);
			Folder paid = Folder.Search(FolderContentType.Sales).Cast<Folder>().Single(f => f.Name == "Paid");
			Assert.Equal(SaleStatus.Paid, paid.SearchStatus);
			Assert.Equal(ReportPeriod.Last_4_Weeks, paid.SearchPeriod);
			Assert.False(paid.IsDirty);

			// A later start finds the shortcuts and makes none.
			typeof(Database).GetField("database", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			Database.Configure();
			Assert.Equal(3, Names(FolderContentType.Inventory_Items).Length);
			Assert.Equal(5, Names(FolderContentType.Sales).Length);

			Settings settings = Settings.Load();
			Assert.Equal(1, settings.DbMajorVersion);
			Assert.Equal(3, settings.DbMinorVersion);
			Assert.True(settings.Splash && settings.CheckForUpdates && settings.DownloadWarning);
			Assert.Equal(settings.Id, Settings.Load().Id);
		}

		[Fact]
		public void FolderKeepsItsCriteriaAndDeleteRemovesIt()
		{
			Guid account = Guid.NewGuid();
			Folder folder = new Folder { Name = "Mine", ContentType = FolderContentType.Contacts, SearchText = "smi*", SearchAccount = account };
			Assert.True(folder.IsDirty);
			folder.Save();
			// Single also shows that Configure makes no Contacts shortcut, so the one folder found
			// is the one just saved.
			Folder found = (Folder)Assert.Single(Folder.Search(FolderContentType.Contacts));
			Assert.Equal("smi*", found.SearchText);
			Assert.Equal(account, found.SearchAccount);
			found.Delete();
			Assert.Empty(Folder.Search(FolderContentType.Contacts));
		}

		[Fact]
		public void GetSettingIsEmptyUntilSavedAndSaveSettingReplacesTheValue()
		{
			string name = "test." + Guid.NewGuid().ToString("N");
			Assert.Equal("", Settings.GetSetting(name));
			Settings.SaveSetting(name, "1");
			Settings.SaveSetting(name, "2");
			Assert.Equal("2", Settings.GetSetting(name));
			var session = Database.Configure().OpenSession();
			var q = session.CreateQuery("select count(*) from SettingsNameValue v where v.SettingName = :n");
			q.SetParameter("n", name);
			// Exactly one row for the name proves the second SaveSetting replaced the value
			// instead of adding a row.
			Assert.Equal(1L, q.UniqueResult());
			session.Close();

			Settings settings = Settings.Load();
			settings.Terms = "Payment within 7 days";
			settings.Save();
			Assert.Equal("Payment within 7 days", Settings.Load().Terms);
		}

		[Fact]
		public void ContactsSearchCapsAtHundredStarIsAPrefixAndDeleteIsSoft()
		{
			string tag = "Cz" + Guid.NewGuid().ToString("N").Substring(0, 8);
			// 101 rows is one more than the search returns; FileAs counts down, so the last row
			// saved, i = 100, has FileAs ending in 000 and sorts first.
			for (int i = 0; i < 101; i++)
			{
				new Contact { Name = tag + i.ToString("000"), FileAs = "F" + tag + (100 - i).ToString("000") }.Save();
			}
			// Dropping the leading C leaves text found inside each name, so without a star this is
			// a contains match.
			ArrayList list = Contact.Search(tag.Substring(1), out int count);
			Assert.Equal(101, count);
			Assert.Equal(100, list.Count);
			Assert.Equal("F" + tag + "000", ((Contact)list[0]).FileAs);

			// With a '*' the text is used as given: a prefix match, not a contains match.
			Contact.Search(tag.Substring(1) + "*", out count);
			// The same text with a star finds nothing, since every name starts with C; tag + "05*"
			// matches i from 50 to 59, ten rows.
			Assert.Equal(0, count);
			Contact.Search(tag + "05*", out count);
			Assert.Equal(10, count);

			Contact gone = (Contact)list[0];
			gone.Delete();
			Contact.Search(tag, out count);
			// After Delete the search counts 100, yet Load still returns the row, now flagged
			// IsDeleted.
			Assert.Equal(100, count);
			Assert.True(Contact.Load(gone.Id).IsDeleted);
		}
	}
}
