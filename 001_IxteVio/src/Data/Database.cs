using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections;
using NHibernate;
using NHibernate.Cfg;

using IxteVio.BLL;

namespace IxteVio.Data
{
	/// <summary>
	/// Builds one shared NHibernate session factory for the process and prepares the data file,
	/// schema version and default folders on first use.
	/// </summary>
	public class Database
	{
		private static ISessionFactory factory;

		// public for testing
		public static Configuration cfg;

		private static Database database = null;

		private Database()
		{
		}

		public static ISessionFactory Configure()
		{
			return Configure(null);
		}

		/// <summary>
		/// The override applies only until a call has built the factory; later calls return it
		/// whatever path they pass.
		/// </summary>
		public static ISessionFactory Configure(string dataPathOverride)
		{
			if (factory == null)
			{
				string dataPath = Utility.GetDataPath();
				if (dataPathOverride != null) 
				{
					dataPath = dataPathOverride;
				}

				database = new Database();
				cfg = new Configuration();
				ArrayList dataPathProperties = new ArrayList();
				// Make a list of the properties whose values need data.path substituted.
				foreach (string key in cfg.Properties.Keys)
				{
					// Every configuration value containing ${data.path} gets the data folder
					// substituted, not only the connection string.
					if (((string)cfg.Properties[key]).IndexOf("${data.path}") > -1)
					{
						dataPathProperties.Add(key);
					}
				}
				// Can't change a collection while enumerating, so do it after.
				foreach (string key in dataPathProperties)
				{
					string st = (string)cfg.Properties[key];
					cfg.Properties[key] = st.Replace("${data.path}", dataPath);
				}

				// Check that the data file exists; if not, copy it from an earlier version or the application folder.
				CheckDataBaseExists((string)cfg.Properties["connection.connection_string"]);
				
				cfg.AddAssembly("IxteVio");
				factory = cfg.BuildSessionFactory();

				// Upgrade runs before AddShortcuts so folders are saved against the current
				// schema.
				Upgrade();
				AddShortcuts();
			}
			return factory;
		}

		private static void CheckDataBaseExists(string connectionString)
		{
			string filename;
			// If the data file does not exist, try to find the 1.3, 1.2 or 1.1 data,
			// otherwise use the copy in the application folder.
			Match m  = Regex.Match(connectionString, @"Data Source=(.+)\\IxteVio.mdb;");
			if (m.Success)
			{
				filename = m.Groups[1].Value + @"\IxteVio.mdb";
			}
			else
			{
				return;
				// Possibly MySQL or QXL. Don't care. If data is hosed, the user will know.
			}

			if (File.Exists(filename))
			{
				return;
			}

			// Data from the newest earlier version found wins: 1.3, then 1.2, then 1.1, and
			// finally the copy shipped with the application.
			string source;
			source = Utility.GetProductPath() + @"\1.3\IxteVio.mdb";
			if (File.Exists(source))
			{
				File.Copy(source, filename);
				return;
			}
			
			source = Utility.GetProductPath() + @"\1.2\IxteVio.mdb";
			if (File.Exists(source))
			{
				File.Copy(source, filename);
				return;
			}
			
			source = Utility.GetProductPath() + @"\1.1\IxteVio.mdb";
			if (File.Exists(source))
			{
				File.Copy(source, filename);
				return;
			}

			
			source = System.Windows.Forms.Application.StartupPath + @"\IxteVio.mdb";
			File.Copy(source, filename);
		}

		private static void Upgrade()
		{			
			ISession s = factory.OpenSession();
			IQuery q = s.CreateQuery("select s.DbMajorVersion, s.DbMinorVersion from Settings s");
			IList list = q.List();
			s.Close();

			// No settings row means the database has never been initialized, so there is nothing
			// to upgrade.
			if (list.Count == 0) 
			{  // Newly created, nothing to do.
				return;
			}
						
			string version = String.Format("{0}.{1}", ((IList)list[0])[0], ((IList)list[0])[1]);
			// Versions fall through step by step, so a 1.1 database runs both upgrades in order;
			// any other version is left alone.
			switch (version)
			{
				case "1.1":
					Upgrade1();
					Upgrade2();
					break;
				case "1.2":
					Upgrade2();
					break;
			}
		}
		
		/// <summary>
		/// Upgrade from 1.1 to 1.2
		/// </summary>
		private static void Upgrade1()
		{
			ISession s = factory.OpenSession();
			IQuery q;
			
			// Not sure why this fails, but works from Query Analyzer.
			try
			{
				// The drop is allowed to fail so the upgrade also runs when the table does not
				// exist yet.
				q = s.CreateSQLQuery("drop table SettingsNameValue").AddEntity(
					"InventoryItem", typeof(InventoryItem));
				q.UniqueResult();
			}
			catch {}
			
			string sql = @"
                create table SettingsNameValue (
                    NameValueId UNIQUEIDENTIFIER not null,
                    SettingName NVARCHAR(255) null,
                    SettingValue NVARCHAR(255) null,
                    UpdatedOn DATETIME null,
                    primary key (NameValueId)
                )";
			q = s.CreateSQLQuery(sql).AddEntity("InventoryItem", typeof(InventoryItem));
			q.UniqueResult();

			
			// Version must be last, in case there's an error, it will retry the next time through.
			sql = @"update Settings s
                set s.DbMajorVersion = 1, s.DbMinorVersion = 2
                ";
			q = s.CreateSQLQuery(sql).AddEntity("InventoryItem", typeof(InventoryItem));
			q.UniqueResult();
			s.Close();
		}

		/// <summary>
		/// Upgrade from 1.2 to 1.3
		/// </summary>
		private static void Upgrade2()
		{
			ISession s = factory.OpenSession();
			IQuery q;
			
			// The alter is allowed to fail, so a retry after a later step failed gets past the
			// columns it added.
			string sql = @"alter table Settings add 
                Splash bit, CheckForUpdates bit, DownloadWarning bit
                ";
			try
			{
				q = s.CreateSQLQuery(sql).AddEntity("InventoryItem", typeof(InventoryItem));
				q.UniqueResult();
			}
			catch {}
			
			sql = @"update Settings s
                set s.Splash = 1, s.CheckForUpdates = 1, s.DownloadWarning = 1
                ";
			q = s.CreateSQLQuery(sql).AddEntity("InventoryItem", typeof(InventoryItem));
			q.UniqueResult();
			

			// Not sure why this fails, but works from Query Analyzer.
			try
			{
				q = s.CreateSQLQuery("drop table CategoryMapping").AddEntity(
					"InventoryItem", typeof(InventoryItem));
				q.UniqueResult();
			}
			catch {}
			
			sql = @"
                create table CategoryMapping (
                    CategoryMappingId UNIQUEIDENTIFIER not null,
                    OriginalName NVARCHAR(255) null,
                    TranslatedName NVARCHAR(255) null,
                    UpdatedOn DATETIME null,
                    Deleted bit null,
                    primary key (CategoryMappingId)
                )";
			q = s.CreateSQLQuery(sql).AddEntity("InventoryItem", typeof(InventoryItem));
			q.UniqueResult();

			// Version must be last, in case there's an error, it will retry the next time through.
			sql = @"update Settings s
                set s.DbMajorVersion = 1, s.DbMinorVersion = 3
                ";
			q = s.CreateSQLQuery(sql).AddEntity("InventoryItem", typeof(InventoryItem));
			q.UniqueResult();

			s.Close();
		}

		private static void AddShortcuts()
		{
			ISession s = factory.OpenSession();
			IQuery q = s.CreateQuery("select f.Id from Folder f");			
			IList list = q.List();
			s.Close();
			
			// Default folders are created only when there are none, so user-deleted defaults come
			// back only if every folder is gone.
			if (list.Count > 0) 
			{  // Already initialized, nothing to do.
				return;
			}

			Folder folder = new Folder();
			folder.ContentType = FolderContentType.Inventory_Items;
			folder.Name = "Active";
			folder.SearchQuantity = QuantityCriteria.QOH_and_not_Available;
			folder.Save();
			
			folder = new Folder();
			folder.ContentType = FolderContentType.Inventory_Items;
			folder.Name = "Draft";
			folder.SearchQuantity = QuantityCriteria.QOH_and_Available;
			folder.Save();
			
			folder = new Folder();
			folder.ContentType = FolderContentType.Inventory_Items;
			folder.Name = "All";
			folder.SearchQuantity = QuantityCriteria.Any;
			folder.Save();

			folder = new Folder();
			folder.ContentType = FolderContentType.Sales;
			folder.Name = "Not Sold";
			folder.SearchPeriod = ReportPeriod.Last_4_Weeks;
			folder.SearchStatus = SaleStatus.No_Sale;
			folder.Save();
			
			folder = new Folder();
			folder.ContentType = FolderContentType.Sales;
			folder.Name = "Open";
			folder.SearchPeriod = ReportPeriod.Last_4_Weeks;
			folder.SearchStatus = SaleStatus.Open;
			folder.Save();
			
			folder = new Folder();
			folder.ContentType = FolderContentType.Sales;
			folder.Name = "Paid";
			folder.SearchPeriod = ReportPeriod.Last_4_Weeks;
			folder.SearchStatus = SaleStatus.Paid;
			folder.Save();
			
			folder = new Folder();
			folder.ContentType = FolderContentType.Sales;
			folder.Name = "Sold";
			folder.SearchPeriod = ReportPeriod.Last_4_Weeks;
			folder.SearchStatus = SaleStatus.Sold;
			folder.Save();
			
			folder = new Folder();
			folder.ContentType = FolderContentType.Sales;
			folder.Name = "Last 4 Weeks";
			folder.SearchPeriod = ReportPeriod.Last_4_Weeks;
			folder.SearchStatus = SaleStatus._Any_Status;
			folder.Save();

			folder = new Folder();
			folder.ContentType = FolderContentType.Transactions;
			folder.Name = "Last 4 Weeks";
			folder.SearchPeriod = ReportPeriod.Last_4_Weeks;
			folder.Save();
		}
	}
}
