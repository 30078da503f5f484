/*
 * Keeps sale records in the database through NHibernate, with a shared base class that tracks
 * identity, update time and change and delete flags. Sale's setters raise the dirty flag only when
 * a value really changes. Each public operation opens its own session from Database.Configure()
 * and closes it before returning. Save and Delete write the sale, then load and save its inventory
 * item in a separate call. The queries select only ids, drop rows whose Deleted flag is set, and
 * pass each id to Load, which also copies the item's number and name onto the sale.
 */
using System;
using System.Collections;
using log4net;
using NHibernate;
using NHibernate.Cfg;

namespace IxteVio.Data
{
	public class DataObject {

		/// <summary>
		/// Guid.Empty means the object has not been stored yet; IsNew tests exactly that.
		/// </summary>
		protected Guid id;
		protected DateTime updatedOn;
		/// <summary>
		/// Set by Sale's setters on a real change; cleared by ResetDirty, Save and Load.
		/// </summary>
		protected bool dirty;
		/// <summary>
		/// Deletion is soft: the row stays, and every query here filters on Deleted = 0.
		/// </summary>
		protected bool deleted;

		public Guid Id {
			get { return id; }
			set { id = value; }
		}

		public DateTime UpdatedOn {
			get { return updatedOn; }
			set { updatedOn = value; }
		}

		public DataObject() {
			id = Guid.Empty;
			updatedOn = DateTime.Now;
			dirty = false;
			deleted = false;
		}

		public bool IsDirty {
			get { return dirty; }
		}

		public void ResetDirty() {
			dirty = false;
		}

		public bool IsDeleted {
			get { return deleted; }
		}

		// The mapped name of the deleted flag, as the queries' x.Deleted names it.
		protected bool Deleted {
			get { return deleted; }
			set { deleted = value; }
		}

		public bool IsNew {
			get { return id.Equals(Guid.Empty); }
		}
	}

	public class Sale : DataObject {

		SaleStatus status;
		Guid customerId;
		Guid inventoryItemId;
		int quantity;
		DateTime dateSold;
		string auctionNumber;
		string itemNumber;
		string itemName;

		public SaleStatus Status {
			get { return status; }
			set {
				// The inequality test keeps an assignment of the current value from marking the
				// sale dirty; for AuctionNumber, string != compares contents, not references.
				if (value != this.status) {
					this.status = value;
					dirty = true;
				}
			}
		}

		public Guid CustomerId {
			get { return customerId; }
			set {
				if (value != this.customerId) {
					this.customerId = value;
					dirty = true;
				}
			}
		}

		public Guid InventoryItemId {
			get { return inventoryItemId; }
			set {
				if (value != this.inventoryItemId) {
					this.inventoryItemId = value;
					dirty = true;
				}
			}
		}

		public int Quantity {
			get { return quantity; }
			set {
				if (value != this.quantity)
				{
					this.quantity = value;
					dirty = true;
				}
			}
		}

		public DateTime DateSold {
			get { return dateSold; }
			set {
				if (value != this.dateSold)
				{
					this.dateSold = value;
					dirty = true;
				}
			}
		}

		public string AuctionNumber {
			get { return auctionNumber; }
			set { 
				if (value != this.auctionNumber)
				{
					this.auctionNumber = value;
					dirty = true;
				}
			}
		}

		/// <summary>
		/// ItemNumber and ItemName have no setter; Load fills them from the inventory item, so on a
		/// sale that was never loaded they stay "".
		/// </summary>
		public string ItemNumber {
			get { return itemNumber; }
		}

		public string ItemName {
			get { return itemName; }
		}

		/// <summary>
		/// Strings start as "" rather than null, and Quantity starts at 1.
		/// </summary>
		public Sale()
		{
			auctionNumber = "";
			dateSold = DateTime.Now;
			quantity = 1;
			itemName = "";
			itemNumber = "";
		}

		public Sale Clone() {
			return Copy(new Sale());
		}

		/// <summary>
		/// Writes the protected base fields directly and returns the target for chaining; the
		/// target also takes on the dirty and deleted flags, id and timestamp.
		/// </summary>
		public Sale Copy(Sale sale) {
			sale.id = this.id;
			sale.updatedOn = this.updatedOn;
			sale.dirty = this.dirty;
			sale.deleted = this.deleted;

			sale.status = this.status;
			sale.customerId = this.customerId;
			sale.inventoryItemId = this.InventoryItemId;
			sale.quantity = this.quantity;
			sale.dateSold = this.dateSold;
			sale.auctionNumber = this.auctionNumber;

			return sale;
		}

		/// <summary>
		/// Dirty is cleared and the timestamp set before SaveOrUpdate so that the written row
		/// carries them. The inventory item is loaded and saved only after this sale's transaction
		/// has committed and its session is closed.
		/// </summary>
		public void Save() {
			dirty = false;
			updatedOn = DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction transaction = session.BeginTransaction();
			session.SaveOrUpdate(this);
			transaction.Commit();
			session.Close();
			InventoryItem.Load(inventoryItemId).Save();
		}

		/// <summary>
		/// Writes the row with the deleted flag set instead of removing it, then saves the
		/// inventory item in the same way as Save does.
		/// </summary>
		public void Delete() {
			deleted = true;
			updatedOn = DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction transaction = session.BeginTransaction();
			session.SaveOrUpdate(this);
			transaction.Commit();
			session.Close();
			InventoryItem.Load(inventoryItemId).Save();
		}

		/// <summary>
		/// Load uses its own session, and the inventory item is read through InventoryItem.Load.
		/// Dirty is cleared last, so a freshly loaded sale reports no changes.
		/// </summary>
		public static Sale Load(Guid saleId)
		{
			Sale sale;
			ISession session = Database.Configure().OpenSession();
			sale = (Sale)session.Load(typeof(Sale), saleId);
			InventoryItem item = InventoryItem.Load(sale.InventoryItemId);
			sale.itemNumber = item.ItemNumber;
			sale.itemName = item.Name;
			session.Close();
			sale.dirty = false;
			return sale;
		}

		/// <summary>
		/// One criteria string serves both the count query and the id query. Each optional clause
		/// is added only when its filter is given, and each SetParameter block repeats the same
		/// test, so a clause and its parameter must change together. The date range is half-open:
		/// DateSold &gt;= beginning and &lt; ending.
		/// </summary>
		public static ArrayList Search(DateTime beginning, DateTime ending, SaleStatus status,
			string auctionNumber, out int count) {

			ArrayList list = new ArrayList();
			ISession session = Database.Configure().OpenSession();

			string criteria = @"from Sale s 
                where s.DateSold >= :beginning and 
                s.DateSold < :ending and
				s.Deleted = 0 ";
			if (status != SaleStatus._Any_Status) {
				criteria += "and s.Status = :status ";
			}
			if (auctionNumber.Length > 0) {
				criteria += "and s.AuctionNumber = :auction ";
			}

			IQuery countq = session.CreateQuery("select count(*) " + criteria);
			countq.SetParameter("beginning", beginning);
			countq.SetParameter("ending", ending);
			if (status != SaleStatus._Any_Status) {
				countq.SetParameter("status", status);
			}
			if (auctionNumber.Length > 0) {
				countq.SetParameter("auction", auctionNumber);
			}
			// HQL count(*) comes back boxed as a long, so it must be unboxed as long before
			// narrowing; a direct (int) cast of the object would throw InvalidCastException.
			count = (int)(long)countq.UniqueResult();

			// Ids come back ordered by sale date, and each one is loaded by a separate Load call
			// with its own session.
			IQuery sales = session.CreateQuery("select s.Id " + criteria + " order by s.DateSold");
			sales.SetParameter("beginning", beginning);
			sales.SetParameter("ending", ending);
			if (status != SaleStatus._Any_Status) {
				sales.SetParameter("status", status);
			}
			if (auctionNumber.Length > 0) {
				sales.SetParameter("auction", auctionNumber);
			}

			IList ids = sales.List();
			Sale sale;
			foreach (Guid id in ids) {
				sale = Load(id);
				list.Add(sale);
			}

			session.Close();
			return list;
		}

		/// <summary>
		/// Matches the auction number exactly and leaves out deleted sales.
		/// </summary>
		public static ArrayList Search(string auctionNumber) {

			ISession session = Database.Configure().OpenSession();
			ArrayList list = new ArrayList();

			IQuery sales = session.CreateQuery(@"select s.Id from Sale s 
				where s.AuctionNumber = :text and
				s.Deleted = 0 order by s.DateSold");
			sales.SetParameter("text", auctionNumber);
			IList ids = sales.List();

			Sale sale;
			foreach (Guid id in ids) {
				sale = Load(id);
				list.Add(sale);
			}

			session.Close();
			return list;
		}

		public static ArrayList InventorySales(InventoryItem item) {

			ISession session = Database.Configure().OpenSession();
			ArrayList list = new ArrayList();

			IQuery sales = session.CreateQuery(@"select s.Id from Sale s 
				where s.InventoryItemId = :text and
				s.Deleted = 0 order by s.DateSold");
			sales.SetParameter("text", item.Id);
			IList ids = sales.List();

			Sale sale;
			foreach (Guid id in ids) {
				sale = Load(id);
				list.Add(sale);
			}

			session.Close();
			return list;
		}

		/// <summary>
		/// A non-empty itemNumber restricts results to the first item that SearchByNumber returns.
		/// If no item matches, an empty list comes back without querying sales. An empty itemNumber
		/// means sales of any item.
		/// </summary>
		public static ArrayList SalesByDate(DateTime beginning, DateTime ending, string itemNumber) {

			ISession session = Database.Configure().OpenSession();
			ArrayList list = new ArrayList();
			InventoryItem item = null;
			if (itemNumber.Length > 0) {
				ArrayList items = InventoryItem.SearchByNumber(itemNumber);
				if (items.Count > 0) {
					item = (InventoryItem)items[0];
				} else {
					session.Close();
					return list;
				}
			}

			string criteria = @"select s.Id from Sale s 
				where s.DateSold >= :beginning and 
                s.DateSold < :ending and
				s.Deleted = 0";
			if (item != null) {
				criteria += " and s.InventoryItemId = :itemId";
			}
			criteria += " order by s.DateSold";
			IQuery sales = session.CreateQuery(criteria);
			sales.SetParameter("beginning", beginning);
			sales.SetParameter("ending", ending);
			if (item != null) {
				sales.SetParameter("itemId", item.Id);
			}

			IList ids = sales.List();

			Sale sale;
			foreach (Guid id in ids) {
				sale = Load(id);
				list.Add(sale);
			}

			session.Close();
			return list;
		}

		/// <summary>
		/// Returns "" when there is no customer id or Contact.Load gives null; otherwise returns
		/// the contact's FileAs.
		/// </summary>
		public string CustomerName() {
			string str = "";
			if (customerId != Guid.Empty) {
				Contact c = Contact.Load(customerId);
				if (c != null) {
					str = c.FileAs;
				}
			}
			return str;
		}
	}
}
