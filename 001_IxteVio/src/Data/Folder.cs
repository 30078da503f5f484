using System;
using System.Collections;
using NHibernate;

namespace IxteVio.Data
{
	/// <summary>
	/// A saved search ("shortcut"): the list it shows and the criteria its view searches with.
	/// Each view reads and writes only the Search* criteria it has.
	/// </summary>
	public class Folder : DataObject
	{
		private string name;
		private FolderContentType contentType;
		private bool showCriteria;
		// contacts
		private string searchText;
		// inventory items
		private string searchNumber;
		private string searchName;
		private QuantityCriteria searchQuantity;
		// sales and transactions
		private DateTime searchBeginning;
		private DateTime searchEnding;
		private ReportPeriod searchPeriod;
		private SaleStatus searchStatus;
		private string searchAuction;
		private Guid searchAccount;

		public string Name
		{
			get { return name; }
			set { if(value != name) {name = value; dirty = true;} }
		}

		public FolderContentType ContentType
		{
			get { return contentType; }
			set { if(value != contentType) {contentType = value; dirty = true;} }
		}

		public bool ShowCriteria
		{
			get { return showCriteria; }
			set { if(value != showCriteria) {showCriteria = value; dirty = true;} }
		}

		/// <summary>
		/// Contact search text (Contact.Search).
		/// </summary>
		public string SearchText
		{
			get { return searchText; }
			set { if(value != searchText) {searchText = value; dirty = true;} }
		}

		/// <summary>
		/// Item number searched for (InventoryItem.Search).
		/// </summary>
		public string SearchNumber
		{
			get { return searchNumber; }
			set { if(value != searchNumber) {searchNumber = value; dirty = true;} }
		}

		/// <summary>
		/// Item name searched for (InventoryItem.Search).
		/// </summary>
		public string SearchName
		{
			get { return searchName; }
			set { if(value != searchName) {searchName = value; dirty = true;} }
		}

		public QuantityCriteria SearchQuantity
		{
			get { return searchQuantity; }
			set { if(value != searchQuantity) {searchQuantity = value; dirty = true;} }
		}

		public DateTime SearchBeginning
		{
			get { return searchBeginning; }
			set { if(value != searchBeginning) {searchBeginning = value; dirty = true;} }
		}

		public DateTime SearchEnding
		{
			get { return searchEnding; }
			set { if(value != searchEnding) {searchEnding = value; dirty = true;} }
		}

		public ReportPeriod SearchPeriod
		{
			get { return searchPeriod; }
			set { if(value != searchPeriod) {searchPeriod = value; dirty = true;} }
		}

		public SaleStatus SearchStatus
		{
			get { return searchStatus; }
			set { if(value != searchStatus) {searchStatus = value; dirty = true;} }
		}

		/// <summary>
		/// Auction number searched for in sales and transactions.
		/// </summary>
		public string SearchAuction
		{
			get { return searchAuction; }
			set { if(value != searchAuction) {searchAuction = value; dirty = true;} }
		}

		/// <summary>
		/// Account of the transactions searched for; Guid.Empty means any.
		/// </summary>
		public Guid SearchAccount
		{
			get { return searchAccount; }
			set { if(value != searchAccount) {searchAccount = value; dirty = true;} }
		}

		public Folder()
		{
			name = "";
			searchText = "";
			searchNumber = "";
			searchName = "";
			searchAuction = "";
			searchBeginning = DateTime.Today;
			searchEnding = DateTime.Today;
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
		/// Removes the row, so Database.AddShortcuts makes the defaults again once none is left.
		/// </summary>
		public void Delete()
		{
			ISession session = Database.Configure().OpenSession();
			ITransaction t = session.BeginTransaction();
			session.Delete(this);
			t.Commit();
			session.Close();
		}

		/// <summary>
		/// The saved folders of one content type, by name.
		/// </summary>
		public static ArrayList Search(FolderContentType type)
		{
			ISession session = Database.Configure().OpenSession();
			IQuery q = session.CreateQuery("from Folder f where f.ContentType = :type order by f.Name");
			q.SetParameter("type", type);
			ArrayList folders = new ArrayList(q.List());
			session.Close();
			// Loading goes through the setters, so the folders start clean here.
			foreach(Folder folder in folders)
			{
				folder.dirty = false;
			}
			return folders;
		}
	}
}
