// Stand-in for the CRM SDK: contacts with their fields kept by name, field descriptors, sort
// criteria, lookups and companies, kept as elements of the XML database.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Shared.Collections;

namespace Act.Framework.ComponentModel
{
	/// <summary>
	/// Names one field as TABLE.COLUMN; a contact's value is kept under that name.
	/// </summary>
	public class DBFieldDescriptor
	{
		// Kept by the database itself on Update
		private static readonly string[] s_aReadOnly = { "CREATEDATE", "EDITDATE", "CREATEUSERID_NAME", "EDITUSERID_NAME" };

		internal readonly string m_sName;

		internal DBFieldDescriptor(string sName)
		{
			m_sName = sName;
		}

		internal string Column
		{
			get { return m_sName.Substring(m_sName.IndexOf('.') + 1); }
		}

		public bool IsReadOnly
		{
			get { return s_aReadOnly.Contains(Column); }
		}

		// Null when the contact has no value for the field
		public object GetValue(Contact pContact)
		{
			object pValue;
			pContact.Fields.TryGetValue(m_sName, out pValue);
			return pValue;
		}

		public void SetValue(Contact pContact, object pValue)
		{
			if (IsReadOnly)
			{
				throw new InvalidOperationException("The field " + m_sName + " is read-only.");
			}
			pContact.Fields[m_sName] = pValue;
		}
	}
}

namespace Act.Shared.Collections
{
	public class SortCriteria
	{
		private DBFieldDescriptor m_pField;
		private ListSortDirection m_nDirection;

		public SortCriteria(DBFieldDescriptor pField, ListSortDirection nDirection)
		{
			m_pField = pField;
			m_nDirection = nDirection;
		}

		// Sorts by each criteria in turn, the first the most significant; values of one field
		// compare as their type does, null first
		internal static IEnumerable<T> Sort<T>(IEnumerable<T> pItems, SortCriteria[] aSort, Func<T, DBFieldDescriptor, object> fnValue)
		{
			for (int i = aSort.Length - 1; i >= 0; i--)
			{
				SortCriteria pSort = aSort[i];
				if (pSort != null && pSort.m_pField != null)
				{
					Func<T, object> fnKey = x => fnValue(x, pSort.m_pField);
					pItems = (pSort.m_nDirection == ListSortDirection.Ascending) ? pItems.OrderBy(fnKey, Comparer<object>.Default) : pItems.OrderByDescending(fnKey, Comparer<object>.Default);
				}
			}
			return pItems;
		}
	}
}

namespace Act.Framework.Contacts
{
	public class ContactFieldDescriptor : DBFieldDescriptor
	{
		internal ContactFieldDescriptor(string sName) : base(sName)
		{
		}
	}

	public class ContactList : ReadOnlyCollection<Contact>
	{
		internal ContactList(IEnumerable<Contact> pItems) : base(pItems.ToList())
		{
		}
	}

	public class ContactManager
	{
		private ActFramework m_pFramework;

		internal ContactManager(ActFramework pFramework)
		{
			m_pFramework = pFramework;
		}

		internal IEnumerable<Contact> All()
		{
			return m_pFramework.Rows("Contact").Select(r => new Contact(r));
		}

		public DBFieldDescriptor GetFieldDescriptor(string sName)
		{
			return GetFieldDescriptor(sName, false);
		}

		// Null for a field of a table that the database does not hold
		public DBFieldDescriptor GetFieldDescriptor(string sName, bool bRealName)
		{
			switch (sName.Split('.')[0])
			{
				case "TBL_CONTACT":
				case "VWT_SECONDARY_CONTACT":
					return new ContactFieldDescriptor(sName);
				case "TBL_OPPORTUNITY":
					return new DBFieldDescriptor(sName);
			}
			return null;
		}

		// The user's own contact: the one whose full name is the logon user name
		public Contact GetMyRecord()
		{
			DBFieldDescriptor pField = GetFieldDescriptor("TBL_CONTACT.FULLNAME");
			Contact pContact = All().FirstOrDefault(c => Equals(pField.GetValue(c), m_pFramework.User));
			if (pContact == null)
			{
				throw new InvalidOperationException("No contact has the full name of the user " + m_pFramework.User + ".");
			}
			return pContact;
		}

		public ContactList GetContacts(SortCriteria[] aSort)
		{
			return new ContactList(SortCriteria.Sort(All(), aSort, (c, f) => f.GetValue(c)));
		}

		public ContactList GetContactsByID(object pSort, Guid[] pIds)
		{
			return new ContactList(All().Where(c => pIds.Contains(c.ID)));
		}

		public Contact CreateContact()
		{
			return new Contact(new DbRow(m_pFramework, "Contact"));
		}

		public void DeleteContact(Contact pContact)
		{
			pContact.m_pRow.Remove();
		}
	}

	/// <summary>
	/// A contact keeps its fields by name as Field elements, each with its value's type.
	/// </summary>
	public class Contact
	{
		internal readonly DbRow m_pRow;
		private Dictionary<string, object> m_Fields = new Dictionary<string, object>();

		internal Contact(DbRow pRow)
		{
			m_pRow = pRow;
			foreach (XElement pField in pRow.Element.Elements("Field"))
			{
				m_Fields[(string)pField.Attribute("Name")] = DbRow.Parse(pField.Value, Type.GetType((string)pField.Attribute("Type")));
			}
		}

		public Guid ID { get { return m_pRow.ID; } }

		public IDictionary<string, object> Fields { get { return m_Fields; } }

		public void Update()
		{
			string sUser = m_pRow.Framework.User;
			if (m_pRow.IsNew)
			{
				m_Fields["TBL_CONTACT.CREATEDATE"] = DateTime.Now;
				m_Fields["TBL_CONTACT.CREATEUSERID_NAME"] = sUser;
			}
			m_Fields["TBL_CONTACT.EDITDATE"] = DateTime.Now;
			m_Fields["TBL_CONTACT.EDITUSERID_NAME"] = sUser;

			m_pRow.Element.Elements("Field").Remove();
			foreach (KeyValuePair<string, object> pField in m_Fields.Where(p => p.Value != null))
			{
				m_pRow.Element.Add(new XElement("Field", new XAttribute("Name", pField.Key), new XAttribute("Type", pField.Value.GetType().FullName), DbRow.Format(pField.Value)));
			}
			m_pRow.Store();
		}
	}
}

namespace Act.Framework.Lookups
{
	public enum OperatorEnum
	{
		OpIs
	}

	public class LookupManager
	{
		private ActFramework m_pFramework;

		internal LookupManager(ActFramework pFramework)
		{
			m_pFramework = pFramework;
		}

		// OpIs, the one operator, finds the contacts whose field equals the value
		public ContactLookup LookupContactsReplace(string sValue, OperatorEnum nOperator, ContactFieldDescriptor pField, bool bReplace, bool bSkipCheck)
		{
			return new ContactLookup(m_pFramework.Contacts.All().Where(c => Equals(pField.GetValue(c), sValue)));
		}
	}

	public class ContactLookup
	{
		private ContactList m_pContacts;

		internal ContactLookup(IEnumerable<Contact> pContacts)
		{
			m_pContacts = new ContactList(pContacts);
		}

		public ContactList GetContacts(object pSort)
		{
			return m_pContacts;
		}
	}
}

namespace Act.Framework.Companies
{
	public class CompanyList : ReadOnlyCollection<Company>
	{
		internal CompanyList(IEnumerable<Company> pItems) : base(pItems.ToList())
		{
		}
	}

	public class CompanyManager
	{
		private ActFramework m_pFramework;

		internal CompanyManager(ActFramework pFramework)
		{
			m_pFramework = pFramework;
		}

		public CompanyList GetCompanies(object pSort)
		{
			return new CompanyList(m_pFramework.Rows("Company").Select(r => new Company(r)));
		}

		public Company CreateCompany()
		{
			return new Company(new DbRow(m_pFramework, "Company"));
		}
	}

	public class Company
	{
		private DbRow m_pRow;

		internal Company(DbRow pRow)
		{
			m_pRow = pRow;
		}

		public string Name { get { return m_pRow.Get<string>("Name"); } set { m_pRow.Set("Name", value); } }

		public void Update()
		{
			m_pRow.Store();
		}
	}
}
