/*
 * Stores inventory items through NHibernate. Each property setter marks the object dirty only when
 * the value actually changes. Save recounts stock from the item's sales before writing, and Delete
 * only flags the row as deleted. Load, SearchByNumber and Search each open their own session, and
 * the search methods fetch ids and then call Load once per id. Qoh, Committed and Available are
 * recomputed on every Save, so a value assigned to them directly lasts only until the next Save.
 * NextNumber and Count read every item row, including rows flagged deleted.
 */
using System;
using System.Collections;
using NHibernate;

namespace IxteVio.Data
{
	/// <summary>
	/// Summary description for InventoryItem.
	/// </summary>
	public class InventoryItem : DataObject
	{
		private string itemNumber;
		private string name;
		private string description;
		private int pounds;
		private int ounces;
		private string title;
		private decimal starting;
		private decimal bin;
		private decimal reserve;
		private decimal shippingFee;
		private Guid supplierId;
		private AcquisitionTerms terms;
		private int quantity;
		private DateTime acquisitionDate;
		private decimal percentage;
		private decimal cost;
		private string notes;
		// these are counted from the item's sales by Save, which Sale.Save and Sale.Delete call
		private int qoh;
		private int committed;
		private int available;

		/// <summary>
		/// Each setter compares with the current value first, so assigning an equal value leaves
		/// dirty as it was; Copy bypasses the setters.
		/// </summary>
		public string ItemNumber
		{
			get { return itemNumber; }
			set { if(value != itemNumber) {itemNumber = value; dirty = true;} }
		}

		public string Name
		{
			get { return name; }
			set { if(value != name) {name = value; dirty = true;} }
		}

		public string Description
		{
			get { return description; }
			set { if(value != description) {description = value; dirty = true;} }
		}

		public int Pounds
		{
			get { return pounds; }
			set { if(value != pounds) {pounds = value; dirty = true;} }
		}

		public int Ounces
		{
			get { return ounces; }
			set { if(value != ounces) {ounces = value; dirty = true;} }
		}

		public string Title
		{
			get { return title; }
			set
			{
				if(value != title)
				{
					title = value;
					dirty = true;
				}
			}
		}
		
		public decimal Starting
		{
			get { return starting; }
			set
			{
				if(value != starting)
				{
					starting = value;
					dirty = true;
				}
			}
		}
		
		public decimal Bin
		{
			get { return bin; }
			set
			{
				if(value != bin)
				{
					bin = value;
					dirty = true;
				}
			}
		}
		
		public decimal Reserve
		{
			get { return reserve; }
			set
			{
				if(value != reserve)
				{
					reserve = value;
					dirty = true;
				}
			}
		}
		
		public decimal ShippingFee
		{
			get { return shippingFee; }
			set
			{
				if(value != shippingFee)
				{
					shippingFee = value;
					dirty = true;
				}
			}
		}
		
		public Guid SupplierId
		{
			get { return supplierId; }
			set
			{
				if(value != supplierId)
				{
					supplierId = value;
					dirty = true;
				}
			}
		}
		
		public AcquisitionTerms Terms
		{
			get { return terms; }
			set
			{
				if(value != terms)
				{
					terms = value;
					dirty = true;
				}
			}
		}
		
		public int Quantity
		{
			get { return quantity; }
			set
			{
				if(value != quantity)
				{
					quantity = value;
					dirty = true;
				}
			}
		}
		
		public DateTime AcquisitionDate
		{
			get { return acquisitionDate; }
			set
			{
				if(value != acquisitionDate)
				{
					acquisitionDate = value;
					dirty = true;
				}
			}
		}
		
		public decimal Percentage
		{
			get { return percentage; }
			set
			{
				if(value != percentage)
				{
					percentage = value;
					dirty = true;
				}
			}
		}
		
		public decimal Cost
		{
			get { return cost; }
			set
			{
				if(value != cost)
				{
					cost = value;
					dirty = true;
				}
			}
		}
		
		public string Notes
		{
			get { return notes; }
			set
			{
				if(value != notes)
				{
					notes = value;
					dirty = true;
				}
			}
		}
		
		/// <summary>
		/// CountStock overwrites this, Committed and Available on every Save, so a value set
		/// through these setters is not kept past the next Save.
		/// </summary>
		public int Qoh
		{
			get { return qoh; }
			set
			{
				if(value != qoh)
				{
					qoh = value;
					dirty = true;
				}
			}
		}
		
		public int Committed
		{
			get { return committed; }
			set
			{
				if(value != committed)
				{
					committed = value;
					dirty = true;
				}
			}
		}
		
		public int Available
		{
			get { return available; }
			set
			{
				if(value != available)
				{
					available = value;
					dirty = true;
				}
			}
		}

		/// <summary>
		/// Construct a new InventoryItem obecjt.
		/// </summary>
		public InventoryItem()
		{
			name = "";
			description = "";
			title = "";
			notes = "";
			acquisitionDate = DateTime.Now;
			itemNumber = "";
		}

		/// <summary>
		/// The clone carries the original's id and dirty flag, so it stands for the same record,
		/// not a new item.
		/// </summary>
		public InventoryItem Clone()
		{
			return Copy(new InventoryItem());
		}

		public InventoryItem Copy(InventoryItem item)
		{
			// Fields are assigned directly rather than through the setters, so the target's dirty
			// flag ends up equal to this item's instead of being raised by each change.
			item.id = this.id;
			item.updatedOn = this.updatedOn;
			item.dirty = this.dirty;
			item.deleted = this.deleted;
			item.itemNumber = this.itemNumber;
			item.name = this.name;
			item.description = this.description;
			item.pounds = this.pounds;
			item.ounces = this.ounces;
			item.title = this.title;
			item.starting = this.starting;
			item.bin = this.bin;
			item.reserve = this.reserve;
			item.shippingFee = this.shippingFee;
			item.supplierId = this.supplierId;
			item.terms = this.terms;
			item.quantity = this.quantity;
			item.acquisitionDate = this.acquisitionDate;
			item.percentage = this.percentage;
			item.cost = this.cost;
			item.notes = this.notes;
			item.qoh = this.qoh;
			item.committed = this.committed;
			item.available = this.available;
			return item;
		}

		/// <summary>
		/// Save this InventoryItem object
		/// </summary>
		public void Save()
		{
			// Dirty is cleared before anything is written, so it already reads false while the
			// save runs, or if it throws.
			dirty = false;
			updatedOn = System.DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			// Stock is recounted in the same session before the transaction begins, so the saved
			// Qoh, Committed and Available match the sale rows as they stand at this moment.
			CountStock(session);
			ITransaction t = session.BeginTransaction();
			session.SaveOrUpdate(this);
			t.Commit();
			session.Close();
		}

		/// <summary>
		/// Paid and Sold sales have taken their units out of stock; Open ones hold units committed
		/// to a buyer. Cancelled, refunded and unsold lots leave the stock as it was.
		/// </summary>
		private void CountStock(ISession session)
		{
			// For example, quantity 10 with sale sums Paid 3, Sold 2 and Open 4 gives qoh 10 - 3 -
			// 2 = 5, committed 4 and available 5 - 4 = 1; any other status adds nothing.
			qoh = quantity;
			committed = 0;
			IQuery q = session.CreateQuery(@"select s.Status, sum(s.Quantity) from Sale s 
				where s.InventoryItemId = :item and s.Deleted = 0 group by s.Status");
			// Sales flagged Deleted are excluded, and an item with no sales ends with qoh and
			// available both equal to quantity.
			q.SetParameter("item", id);
			foreach(object[] row in q.List())
			{
				SaleStatus status = (SaleStatus)row[0];
				// Convert.ToInt32 accepts whatever numeric type the sum comes back as, where a
				// direct cast to int would throw on a boxed long.
				int units = Convert.ToInt32(row[1]);
				if(status == SaleStatus.Paid || status == SaleStatus.Sold) qoh -= units;
				else if(status == SaleStatus.Open) committed += units;
			}
			available = qoh - committed;
		}

		/// <summary>
		/// Load an InventoryItem with the given ID value.
		/// </summary>
		/// <param name="inventoryItemId"></param>
		/// <returns></returns>
		public static InventoryItem Load(Guid inventoryItemId)
		{
			InventoryItem item;
			ISession session = Database.Configure().OpenSession();
			// the new load style uses an actual load and 
			// generates an exception if the load fails.
			item = (InventoryItem)session.Load(typeof(InventoryItem), inventoryItemId);
			session.Close();			
			// Cleared after loading, so a freshly loaded item starts out unmodified and later
			// setter calls show the caller's own edits.
			item.dirty = false;
			return item;
		}

		/// <summary>
		/// Delete the InventoryItem from the database.
		/// </summary>
		public void Delete()
		{
			// Any sale returned by Sale.InventorySales blocks the delete with an exception before
			// anything is changed.
			ArrayList sales = Sale.InventorySales(this);
			if(sales.Count > 0) throw new Exception("Can not delete inventory item with sales");
			// The row is kept and only flagged deleted, which the search queries filter out; stock
			// is not recounted here.
			deleted = true;
			updatedOn = System.DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction t = session.BeginTransaction();
			session.SaveOrUpdate(this);
			t.Commit();
			session.Close();			
		}

		/// <summary>
		/// Given 1042 return 1043
		/// </summary>
		public static long NextNumber()
		{
			// first load all item numbers
			ISession session = Database.Configure().OpenSession();
			// There is no Deleted filter, so numbers of deleted items still count toward the
			// largest and are not handed out again.
			IQuery itemNumberQuery = session.CreateQuery("select i.ItemNumber from InventoryItem i");
			IList result = itemNumberQuery.List();
			// select the largest number
			long largest = 0;
			long temp;
			foreach (string s in result)
			{
				try
				{
					// Text that is not a plain integer, such as "A7", or a null number parses as
					// 0; "1042", "A7" and "15" give 1043, and an empty table gives 1.
					temp = long.Parse(s);
				}
				catch
				{
					temp = 0;
				}
				if(temp > largest) largest = temp;
			}
			session.Close();			
			return largest + 1;
		}

		public static int Count()
		{
			ISession session = Database.Configure().OpenSession();
			IQuery countQuery = session.CreateQuery("select count(*) from InventoryItem i");
			// HQL count(*) comes back as a boxed long, so it is unboxed to long before narrowing
			// to int; deleted items are counted too.
			int count = (int)(long)countQuery.UniqueResult();
			session.Close();
			return count;
		}

		public static ArrayList SearchByNumber(string number)
		{
			ISession session = Database.Configure().OpenSession();
			ArrayList items = new ArrayList();
			// An exact match on ItemNumber, with no wildcard handling as in Search; deleted items
			// are left out.
			IQuery itemQuery = session.CreateQuery(@"select i.Id from InventoryItem i 
				where i.Deleted = 0 and i.ItemNumber = :text");
			itemQuery.SetParameter("text", number);
			IList result = itemQuery.List();
			foreach(Guid id in result)
			{
				// Each id is loaded by Load in a session of its own, so this costs one extra query
				// per match.
				InventoryItem item = InventoryItem.Load(id);
				items.Add(item);
			}
			session.Close();
			return items;
		}

		public static ArrayList Search(string number, string name, QuantityCriteria quantity, out int count)
		{
			ISession session = Database.Configure().OpenSession();
			// get ArrayList to return
			ArrayList items = new ArrayList();
			// create queries
			string countTemplate = @"select count(*) from InventoryItem i 
				where i.ItemNumber like :number
                and i.Deleted = 0 and i.Name like :name";
			string itemTemplate = @"select i.Id from InventoryItem i 
				where i.ItemNumber like :number
                and i.Deleted = 0 and i.Name like :name";
			// Only these two criteria add a filter, and any other QuantityCriteria value leaves
			// quantity unfiltered. Both templates get the same clause so the count agrees with the
			// rows.
			switch(quantity)
			{
				case QuantityCriteria.QOH_and_Available:
					countTemplate += " and i.Qoh > 0 and i.Available > 0";
					itemTemplate += " and i.Qoh > 0 and i.Available > 0";
					break;
				case QuantityCriteria.QOH_and_not_Available:
					countTemplate += " and i.Qoh > 0 and i.Available <= 0";
					itemTemplate += " and i.Qoh > 0 and i.Available <= 0";
					break;
			}
			// Ordering goes only on the item query, because the count needs none.
			itemTemplate += " order by i.ItemNumber";

			// check and sanitize parameters
			string n = number.Replace('*', '%');
			// '*' becomes the SQL wildcard, and text with no wildcard is wrapped to match
			// anywhere. "10*" becomes the prefix match "10%", "10" becomes "%10%", and an empty
			// string becomes "%%", which matches every non-null value.
			if(n.IndexOf('%') < 0) n = "%" + n + "%";
			string nm = name.Replace('*', '%');
			if(nm.IndexOf('%') < 0) nm = "%" + nm + "%";

			// get count
			IQuery countQuery = session.CreateQuery(countTemplate);
			countQuery.SetParameter("number", n);
			countQuery.SetParameter("name", nm);
			// Count is the full number of matches, while the item query below stops at 100, so
			// count can exceed the number of items returned.
			count = (int)(long)countQuery.UniqueResult();

			// get items
			IQuery itemQuery = session.CreateQuery(itemTemplate);
			itemQuery.SetParameter("number", n);
			itemQuery.SetParameter("name", nm);
			itemQuery.SetMaxResults(100);
			IList result = itemQuery.List();
			foreach(Guid id in result)
			{
				InventoryItem item = InventoryItem.Load(id);
				items.Add(item);
			}

			// close session and return
			session.Close();
			return items;
		}
	}
}
