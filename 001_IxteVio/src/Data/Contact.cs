/*
 * Holds one address-book contact whose setters raise the inherited dirty flag only when a value
 * actually changes, and persists it through a separate NHibernate session for each call. Save and
 * Delete both stamp updatedOn and write the object with SaveOrUpdate inside a transaction. Delete
 * does not remove the row; it only sets the deleted flag. Load fetches by id and clears dirty.
 * Search counts and lists matching ids with one HQL filter, then loads each contact through Load.
 * Clone and Copy duplicate all state, bookkeeping flags included.
 */
using System;
using System.Collections;
using NHibernate;
using IxteVio.BLL;

namespace IxteVio.Data
{
    /// <summary>
    /// Address book contact who has sold/purchased with us in the past
    /// </summary>
    public class Contact: DataObject
    {
        #region Data
        /// <summary>
        /// Backing fields for the properties below; the constructor sets each to an empty string,
        /// so a new contact compares as unchanged until a setter receives different text.
        /// </summary>
        private string name;
		private string title;
        private string company;
        private string fileAs;
        private string address1;
        private string address2;
        private string city;
        private string state;
        private string zip;
        private string country;
        private string phone1;
        private string phone2;
        private string fax;
        private string email;
        private string website;
        private string notes;
        #endregion

        #region Properties
        /// <summary>
        /// String != compares contents, so assigning "Ann" when name already holds "Ann" leaves
        /// dirty untouched, while any other value, null included, sets it; every property below
        /// follows this same pattern with its own field.
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                if (value != name)
                {
                    name = value;
                    dirty = true;
                }
            }
        }
		public string Title
		{
			get { return title; }
			set
			{
				if (value != title)
				{
					title = value;
					dirty = true;
				}
			}
		}
        public string Company
        {
            get { return company; }
            set
            {
                if (value != company)
                {
                    company = value;
                    dirty = true;
                }
            }
        }
        public string FileAs
        {
            get { return fileAs; }
            set
            {
                if (value != fileAs)
                {
                    fileAs = value;
                    dirty = true;
                }
            }
        }
        public string Address1
        {
            get { return address1; }
            set
            {
                if (value != address1)
                {
                    address1 = value;
                    dirty = true;
                }
            }
        }
        public string Address2
        {
            get { return address2; }
            set
            {
                if (value != address2)
                {
                    address2 = value;
                    dirty = true;
                }
            }
        }
        public string City
        {
            get { return city; }
            set
            {
                if (value != city)
                {
                    city = value;
                    dirty = true;
                }
            }
        }
        public string State
        {
            get { return state; }
            set
            {
                if (value != state)
                {
                    state = value;
                    dirty = true;
                }
            }
        }
        public string Zip
        {
            get { return zip; }
            set
            {
                if (value != zip)
                {
                    zip = value;
                    dirty = true;
                }
            }
        }
        public string Country
        {
            get { return country; }
            set
            {
                if (value != country)
                {
                    country = value;
                    dirty = true;
                }
            }
        }
        public string Phone1
        {
            get { return phone1; }
            set
            {
                if (value != phone1)
                {
                    phone1 = value;
                    dirty = true;
                }
            }
        }
        public string Phone2
        {
            get { return phone2; }
            set
            {
                if (value != phone2)
                {
                    phone2 = value;
                    dirty = true;
                }
            }
        }
        public string Fax
        {
            get { return fax; }
            set
            {
                if (value != fax)
                {
                    fax = value;
                    dirty = true;
                }
            }
        }
        public string Email
        {
            get { return email; }
            set
            {
                if (value != email)
                {
                    email = value;
                    dirty = true;
                }
            }
        }
        public string Website
        {
            get { return website; }
            set
            {
                if (value != website)
                {
                    website = value;
                    dirty = true;
                }
            }
        }
        public string Notes
        {
            get { return notes; }
            set
            {
                if (value != notes)
                {
                    notes = value;
                    dirty = true;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Every field begins empty rather than null.
        /// </summary>
        public Contact()
        {
			name = "";
			title = "";
			company = "";
			fileAs = "";
			address1 = "";
			address2 = "";
			city = "";
			state = "";
			zip = "";
			country = "";
			phone1 = "";
			phone2 = "";
			fax = "";
			email = "";
			website = "";
			notes = "";
        }
        /// <summary>
        /// Copy fills and returns the instance it is given, here a fresh contact.
        /// </summary>
        public Contact Clone()
        {
            return Copy(new Contact());
        }
        /// <summary>
        /// Copy's the current object to another copy.  Allows us to easily cancel editing objects in a windows form without saving.
        /// </summary>
        /// <param name="contact">an instance of a Contactto save the property values into</param>
        /// <returns></returns>
        public Contact Copy(Contact contact)
        {
            // The inherited id, updatedOn, dirty and deleted values are copied along with the
            // data, so the copy refers to the same stored record and keeps any unsaved-change
            // state.
            contact.id = this.id;
			contact.updatedOn = this.updatedOn;
            contact.dirty = this.dirty;
            contact.deleted = this.deleted;
			contact.name = this.name;
			contact.title = this.title;
			contact.company = this.company;
			contact.fileAs = this.fileAs;
			contact.address1 = this.address1;
            contact.address2 = this.address2;
			contact.city = this.city;
			contact.state = this.state;
			contact.zip = this.zip;
			contact.country = this.country;
			contact.phone1 = this.phone1;
			contact.phone2 = this.phone2;
			contact.fax = this.fax;
			contact.email = this.email;
			contact.website = this.website;
			contact.notes = this.notes;

            return contact;
        }
        public void Save()
        {
            // Clearing dirty and setting the timestamp come before SaveOrUpdate so the written
            // object carries the new updatedOn and is no longer marked as changed.
            dirty = false;
            updatedOn = DateTime.Now;

            ISession session = Database.Configure().OpenSession();
            ITransaction trans = session.BeginTransaction();
            session.SaveOrUpdate(this);
            trans.Commit();
            session.Close();
        }
        public void Delete()
        {
            // This is a soft delete: the row stays stored with its deleted flag set, and Search
            // excludes it through its Deleted = 0 condition.
            deleted = true;
            updatedOn = DateTime.Now;

            ISession session = Database.Configure().OpenSession();
            ITransaction trans = session.BeginTransaction();
            session.SaveOrUpdate(this);
            trans.Commit();
            session.Close();
        }
        public static Contact Load(Guid contactId)
        {
            ISession session = Database.Configure().OpenSession();
            // The session is closed right after Load, and dirty is then cleared so a freshly
            // loaded contact reports no pending changes.
            Contact contact = (Contact)session.Load(typeof(Contact), contactId);
            session.Close();
            contact.dirty = false;
            return contact;
        }
        public static ArrayList Search(string searchText, out int count)
        {
            ISession session = Database.Configure().OpenSession();
            // The count query uses the same filter as the list query below, so count reports every
            // match even though the returned list is capped.
            IQuery queryCount = session.CreateQuery("select count(*) from Contact c \r\n\t\t\t\twhere (c.Name like :text or c.Company like :text or c.FileAs like :text) \r\n\t\t\t\tand c.Deleted = 0");
            // A '*' typed by the user becomes the SQL wildcard; "smi*" turns into "smi%" and
            // matches only names that start with smi. Text with no wildcard is wrapped instead, so
            // "smith" becomes "%smith%" and matches anywhere in Name, Company or FileAs.
            string formattedString = searchText.Replace('*', '%');
            // Add % onto the end to return wildcard searches
            if (formattedString.IndexOf('%') < 0)
            {
                formattedString = "%" + formattedString + "%";
            }
            queryCount.SetParameter("text", formattedString);
            // count(*) comes back boxed as a long, so it is unboxed to long first and then
            // narrowed to int.
            count = (int)(long)queryCount.UniqueResult();
            // Load Contacts
            ArrayList contacts = new ArrayList();
            // Only ids are selected, ordered by FileAs, and each id is then loaded through Load,
            // which opens and closes a session of its own for every result.
            IQuery query = session.CreateQuery("select c.Id from Contact c \r\n\t\t\t\twhere (c.Name like :text or c.Company like :text or c.FileAs like :text) \r\n\t\t\t\tand c.Deleted = 0 \r\n\t\t\t\torder by c.FileAs");
            query.SetParameter("text", formattedString);
            // At most 100 ids are returned, so the out count can exceed the list length; for
            // example, count may be 250 while the list holds 100 contacts.
            query.SetMaxResults(100);
            IList results = query.List();
            foreach (Guid id in results)
            {
                Contact contact = Contact.Load(id);
                contacts.Add(contact);
            }
            session.Close();
            return contacts;
        }
		public string FormatCityState()
		{
			// Separators are added whenever the text built so far is non-empty. City "Austin",
			// state "TX" and zip "78701" give "Austin, TX  78701". An empty city with state "TX"
			// and an empty zip gives "TX  ", since the trailing spaces are still appended.
			string s = city == null ? "" : city;
			if (s.Length > 0)
				s += ", ";
			s += state;
			if (s.Length > 0)
				s += "  ";
			s += zip;
			return s;
		}
        #endregion
    }
}
