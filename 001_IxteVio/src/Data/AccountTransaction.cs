/*
 * Persists bookkeeping entries through NHibernate, each with a date, auction number, payee
 * description, category type, amount, account and sale link. Setters flag the object dirty only on
 * real changes. Save and Delete open a session, write the object inside a transaction and close
 * it, and Save also passes the payee, type and amount to Settings. The static queries select
 * matching ids, skip rows flagged deleted, and turn each id into a full object through Load, which
 * fills in the account name from the Account record. PayeeList builds a lookup of remembered
 * payees from recent entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NHibernate;
namespace IxteVio.Data {
	public class AccountTransaction : DataObject {
		private DateTime transactionDate;
		public DateTime TransactionDate {
			get { return transactionDate; }
			set {
				// Assigning an equal value leaves the dirty flag untouched, so only a real change
				// marks the entry as needing a save; every property below follows the same
				// pattern.
				if (value != transactionDate) {
					transactionDate = value;
					dirty = true;
				}
			}
		}
		private string auctionNumber;
		public string AuctionNumber {
			get { return auctionNumber; }
			set {
				if (value != auctionNumber) {
					auctionNumber = value;
					dirty = true;
				}
			}
		}
		private string description;
		public string Description {
			get { return description; }
			set {
				if (value != description) {
					description = value;
					dirty = true;
				}
			}
		}
		private string type;
		public string Type {
			get { return type; }
			set {
				if (value != type) {
					type = value;
					dirty = true;
				}
			}
		}
		private decimal amount;
		public decimal Amount {
			get { return amount; }
			set {
				if (value != amount) {
					amount = value;
					dirty = true;
				}
			}
		}
		private Guid accountId;
		public Guid AccountId {
			get { return accountId; }
			set {
				if (value != accountId) {
					accountId = value;
					dirty = true;
				}
			}
		}
		private string accountName;
		public string AccountName {
			get { return accountName; }
			set {
				if (value != accountName) {
					accountName = value;
					dirty = true;
				}
			}
		}
		private Guid saleId;
		public Guid SaleId {
			get { return saleId; }
			set {
				if (value != saleId) {
					saleId = value;
					dirty = true;
				}
			}
		}

		public AccountTransaction() {
			// New entries default to the current time, and their strings start empty rather than
			// null.
			transactionDate = DateTime.Now;
			auctionNumber = "";
			description = "";
			type = "";
			accountName = "";
		}
		
		public void Save() {
			// save auction transaction
			dirty = false;
			// The dirty flag is cleared and the update time stamped before SaveOrUpdate, so the
			// stored row carries both.
			updatedOn = DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction tx = session.BeginTransaction();
			session.SaveOrUpdate(this);
			tx.Commit();
			session.Close();
			
			// save payee and amount
			Settings settings = Settings.Load();
			// This runs only after the commit has finished, handing the payee description with its
			// type and amount to the settings.
			settings.UpdatePayee(description, type, amount);
		}

		public void Delete() {
			// delete transaction
			deleted = true;
			// Deletion is soft: the row stays in the table with its flag set, and every search
			// query below filters on Deleted = 0.
			updatedOn = DateTime.Now;
			ISession session = Database.Configure().OpenSession();
			ITransaction tx = session.BeginTransaction();
			session.SaveOrUpdate(this);
			tx.Commit();
			session.Close();
		}

		public static AccountTransaction Load(Guid transactionId) {
			AccountTransaction transaction;
			ISession session = Database.Configure().OpenSession();
			transaction = (AccountTransaction)session.Load(typeof(AccountTransaction), transactionId);
			session.Close();
			// The flag is cleared after loading, and Refresh writes the account name straight to
			// the field rather than through the setter, so a freshly loaded entry is not dirty.
			transaction.dirty = false;
			transaction.Refresh();
			return transaction;
		}
		
		public void Refresh() {			
			// Entries with no account keep whatever account name they already have.
			if (accountId == Guid.Empty) return;
			ISession session = Database.Configure().OpenSession();

			// get the account
			Account account = Account.Load(accountId);
			this.accountName = account.Name;
			
			session.Close();
		}

		public void GetId() {
			ISession session = Database.Configure().OpenSession();
			// Recovers the id of a saved entry by matching every stored field except SaleId; when
			// there are duplicates the first row wins, and when nothing matches the id stays
			// unchanged.
			IQuery q = session.CreateQuery(@"select t.Id from AccountTransaction t 
				where t.TransactionDate = :date and 
                    t.AuctionNumber = :auction and 
                    t.Description = :description and
                    t.Type = :type and
                    t.Amount = :amount and
                    t.AccountId = :account and
				    t.Deleted = 0");
			q.SetParameter("date", transactionDate);
			q.SetParameter("auction", auctionNumber);
			q.SetParameter("description", description);
			q.SetParameter("type", type);
			q.SetParameter("amount", amount);
			q.SetParameter("account", accountId);
			IList list = q.List();
			if (list.Count > 0) id = (Guid) list[0];			
			session.Close();
		}
		
		public static ArrayList SaleTransactions(Sale sale)
		{
			ArrayList list = new ArrayList();			
			// A missing or unsaved sale yields an empty list without querying.
			if (sale == null || sale.IsNew) return list;

			ISession session = Database.Configure().OpenSession();
			// AND binds tighter than OR, so this matches entries linked to the sale by id, plus
			// entries with no sale (SaleId empty) that carry the sale's auction number; for
			// example, an unlinked entry with auction number 42 appears under the sale whose
			// auction number is 42.
			IQuery q = session.CreateQuery(@"select t.Id from AccountTransaction t 
				where (t.SaleId = :text or t.SaleId = :text2 and t.AuctionNumber = :text3 )and
				t.Deleted = 0 order by t.TransactionDate");
			q.SetParameter("text", sale.Id);
			q.SetParameter("text2", Guid.Empty);
			q.SetParameter("text3", sale.AuctionNumber);
			IList ids = q.List();
			foreach(Guid id in ids) {
				AccountTransaction transaction = Load(id);
				list.Add(transaction);
			}
			session.Close();			
			return list;
		}

		public static ArrayList Search(DateTime beginning, DateTime ending, 
			Guid account, string number, int limit, out int count)
		{
			ArrayList list = new ArrayList();			
			ISession session = Database.Configure().OpenSession();
			string query = @"from AccountTransaction t 
                where t.TransactionDate >= :beginning and 
                t.TransactionDate < :ending and
				t.Deleted = 0";
			// Account and number filters are added only when given, and their parameters below
			// must be set under exactly the same conditions or the query has unbound names.
			if (!account.Equals(Guid.Empty)) query += " and t.AccountId = :account ";
			if (number.Length > 0) query += " and t.AuctionNumber = :number ";

			// get the count
			IQuery q = session.CreateQuery("select count(*) " + query);
			q.SetParameter("beginning", beginning);
			q.SetParameter("ending", ending);
			if (!account.Equals(Guid.Empty)) q.SetParameter("account", account);
			if (number.Length > 0) q.SetParameter("number", number);
			// The HQL count comes back as a long, which is unboxed before narrowing. The count
			// ignores limit: with 120 matches and limit 50, count is 120 while the list holds 50.
			count = (int)(long) q.UniqueResult();			

			// get the transactions
			q = session.CreateQuery("select t.Id " + query + " order by t.TransactionDate");
			q.SetParameter("beginning", beginning);
			q.SetParameter("ending", ending);
			if (!account.Equals(Guid.Empty)) q.SetParameter("account", account);
			if (number.Length > 0) q.SetParameter("number", number);
			// A limit of zero or less returns every match.
			if (limit > 0) q.SetMaxResults(limit);
			IList ids = q.List();
			foreach(Guid id in ids) {
				AccountTransaction transaction = Load(id);
				list.Add(transaction);
			}
			
			session.Close();			
			return list;
		}
		
		public static ArrayList SearchByCategory(DateTime beginning, DateTime ending)
		{
			ArrayList list = new ArrayList();			
			ISession session = Database.Configure().OpenSession();
			// Ordering by Type first groups the entries by category, with each group in date
			// order.
			IQuery q = session.CreateQuery(@"select t.Id
                    from AccountTransaction t 
                    where t.TransactionDate >= :beginning and 
                    t.TransactionDate < :ending and
				    t.Deleted = 0
                    order by t.Type, t.TransactionDate");
			q.SetParameter("beginning", beginning);
			q.SetParameter("ending", ending);
			IList ids = q.List();
			foreach(Guid id in ids) {
				AccountTransaction transaction = Load(id);
				list.Add(transaction);
			}
			
			session.Close();			
			return list;
		}

		//********************************************************
		// List of Payees requires case-insensitivity on key-values
		// Only the description is used as a key, so we don't have to 
		// worry about values being updated
		//********************************************************

		public static Hashtable PayeeList()
		{
			Hashtable list = new Hashtable();
			ISession session = Database.Configure().OpenSession();
			IQuery q = session.CreateQuery(@"select t.Description, t.Type, t.Amount 
                        from AccountTransaction t
                        where t.Deleted = 0 order by t.TransactionDate desc");
			// Only the 500 most recent entries are scanned.
			q.SetMaxResults(500);
			IList rows = q.List();
			foreach(object[] row in rows) {
				string key = ((string)row[0]).ToLower();
				// Rows arrive newest first, so the first row for each lower-cased description
				// wins: a newer "Feed Store" at 30.00 and an older "feed store" at 25.00 both map
				// to the key "feed store", which keeps 30.00 and the newer spelling.
				if (!list.ContainsKey(key)) {
					Memorized memorized = new Memorized((string)row[0], (string)row[1], (decimal)row[2]);
					list.Add(key, memorized);
				}
			}
			session.Close();
			return list;
		}		
	}
}
