using System;
using System.Collections;
using NHibernate;

namespace IxteVio.Data
{
	/// <summary>
	/// The program's settings: one stored row, made on the first Load, plus named values kept in
	/// SettingsNameValue rows.
	/// </summary>
	public class Settings : DataObject
	{
		// The schema version a new database is made with; Database.Upgrade brings older ones here.
		private const int CurrentMajorVersion = 1;
		private const int CurrentMinorVersion = 3;

		// Memorized payees by lowercased description, shared by every Settings instance.
		private static Hashtable payees;

		private int dbMajorVersion;
		private int dbMinorVersion;
		private bool splash;
		private bool checkForUpdates;
		private bool downloadWarning;
		private DateTime lastDownload;
		private string terms;
		private Guid sellerId;
		private string pictureURL;

		public int DbMajorVersion
		{
			get { return dbMajorVersion; }
			set { if(value != dbMajorVersion) {dbMajorVersion = value; dirty = true;} }
		}

		public int DbMinorVersion
		{
			get { return dbMinorVersion; }
			set { if(value != dbMinorVersion) {dbMinorVersion = value; dirty = true;} }
		}

		public bool Splash
		{
			get { return splash; }
			set { if(value != splash) {splash = value; dirty = true;} }
		}

		public bool CheckForUpdates
		{
			get { return checkForUpdates; }
			set { if(value != checkForUpdates) {checkForUpdates = value; dirty = true;} }
		}

		public bool DownloadWarning
		{
			get { return downloadWarning; }
			set { if(value != downloadWarning) {downloadWarning = value; dirty = true;} }
		}

		/// <summary>
		/// MinValue until the first download.
		/// </summary>
		public DateTime LastDownload
		{
			get { return lastDownload; }
			set { if(value != lastDownload) {lastDownload = value; dirty = true;} }
		}

		public string Terms
		{
			get { return terms; }
			set { if(value != terms) {terms = value; dirty = true;} }
		}

		/// <summary>
		/// The contact who is the seller; Guid.Empty when none is chosen.
		/// </summary>
		public Guid SellerId
		{
			get { return sellerId; }
			set { if(value != sellerId) {sellerId = value; dirty = true;} }
		}

		public string PictureURL
		{
			get { return pictureURL; }
			set { if(value != pictureURL) {pictureURL = value; dirty = true;} }
		}

		/// <summary>
		/// Memorized payees keyed by lowercased description, read from the recent transactions on
		/// first use and kept current by UpdatePayee.
		/// </summary>
		public static Hashtable Payees
		{
			get
			{
				if(payees == null) payees = AccountTransaction.PayeeList();
				return payees;
			}
		}

		public Settings()
		{
			dbMajorVersion = CurrentMajorVersion;
			dbMinorVersion = CurrentMinorVersion;
			splash = true;
			checkForUpdates = true;
			downloadWarning = true;
			lastDownload = DateTime.MinValue;
			terms = "";
			pictureURL = "";
		}

		public void Save()
		{
			dirty = false;
			updatedOn = DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction t = session.BeginTransaction();
			session.SaveOrUpdate(this);
			t.Commit();
			session.Close();
		}

		/// <summary>
		/// Loads the settings row; the first call on a new database makes and saves it.
		/// </summary>
		public static Settings Load()
		{
			ISession session = Database.Configure().OpenSession();
			IList list = session.CreateQuery("from Settings s").List();
			session.Close();
			Settings settings;
			if(list.Count > 0)
			{
				settings = (Settings)list[0];
				settings.dirty = false;
			}
			else
			{
				settings = new Settings();
				settings.Save();
			}
			return settings;
		}

		/// <summary>
		/// Remembers the type and amount last used with this payee.
		/// </summary>
		public void UpdatePayee(string description, string type, decimal amount)
		{
			Payees[description.ToLower()] = new Memorized(description, type, amount);
		}

		/// <summary>
		/// The value saved under name, or "" when there is none.
		/// </summary>
		public static string GetSetting(string name)
		{
			SettingsNameValue setting = FindSetting(name);
			if(setting == null) return "";
			return setting.SettingValue;
		}

		public static void SaveSetting(string name, string value)
		{
			SettingsNameValue setting = FindSetting(name);
			if(setting == null)
			{
				setting = new SettingsNameValue();
				setting.SettingName = name;
			}
			setting.SettingValue = value;
			setting.UpdatedOn = DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction t = session.BeginTransaction();
			session.SaveOrUpdate(setting);
			t.Commit();
			session.Close();
		}

		private static SettingsNameValue FindSetting(string name)
		{
			ISession session = Database.Configure().OpenSession();
			IQuery q = session.CreateQuery("from SettingsNameValue v where v.SettingName = :name");
			q.SetParameter("name", name);
			q.SetMaxResults(1);
			IList list = q.List();
			session.Close();
			if(list.Count == 0) return null;
			return (SettingsNameValue)list[0];
		}
	}
}
