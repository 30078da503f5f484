using System;
using System.Collections;
using NHibernate;

namespace IxteVio.Data
{
	/// <summary>
	/// Summary description for Account.
	/// </summary>
	public class Account : DataObject
	{
		// private members
		private string name;

		// public accessors
		public string Name
		{
			get { return name; }
			set { if(value != name) {name = value; dirty = true;} }
		}

		/// <summary>
		/// Construct a new Account
		/// </summary>
		public Account() : base()
		{
			// initialize private properties
			name = "";
		}

		/// <summary>
		/// Save values to databse
		/// </summary>
		public void Save()
		{
			// dirty is cleared and updatedOn set before the write, so both hold even if the commit
			// throws.
			dirty = false;
			// update version
			this.updatedOn = System.DateTime.Now;
			// open session
			ISession session = Database.Configure().OpenSession();
			ITransaction t = session.BeginTransaction();
			// save or update this account
			session.SaveOrUpdate(this);
			// close session
			t.Commit();
			session.Close();
		}

		/// <summary>
		/// Delete this Account from the database.
		/// </summary>
		public void Delete()
		{
			// The row is kept and flagged deleted; AccountList leaves it out.
			deleted = true;
			// update version
			this.updatedOn = System.DateTime.Now;
			// open session
			ISession session = Database.Configure().OpenSession();
			ITransaction t = session.BeginTransaction();
			// save or update this account
			session.SaveOrUpdate(this);
			// close session
			t.Commit();
			session.Close();
		}

		/// <summary>
		/// Loads the values for the Account with the passed ID.
		/// </summary>
		/// <param name="accountId">The ID of the Account to load.</param>
		/// <returns>An Account object populated for the Account with the 
		/// given ID.</returns>
		public static Account Load(Guid accountId)
		{
			// open sesion
			Account account;
			ISession session = Database.Configure().OpenSession();
			// the new load style uses an actual load and 
			// generates an exception if the load fails.
			account = (Account)session.Load(typeof(Account), accountId);
			session.Close();			
			// Cleared after loading so an account just read counts as unchanged.
			account.dirty = false;
			return account;
		}

		/// <summary>
		/// Returns a list of non deleted accounts.
		/// </summary>
		/// <returns></returns>
		public static ArrayList AccountList()
		{
			// get database connection
			ISession session = Database.Configure().OpenSession();
			// get ArrayList to return
			ArrayList accounts = new ArrayList();
			// create queries
			string template = "select a.Id from Account a \r\n\t\t\t\t" + 
				"where a.Deleted = 0 order by a.Name";			
			IQuery accountQuery = session.CreateQuery(template);
			
			// get items
			IList result = accountQuery.List();
			foreach(Guid id in result)
			{
				// Each id is loaded through its own session. The list keeps the query's name
				// order.
				Account account = Account.Load(id);
				accounts.Add(account);
			}
			
			session.Close();
			return accounts;
		}
	}
}
