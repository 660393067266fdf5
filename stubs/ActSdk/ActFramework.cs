// Stand-in for the CRM SDK: the framework that logs on to a database kept in one XML file.
// It holds only the members that the project calls; it is not the vendor's SDK.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.Activities;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Lookups;
using Act.Framework.Notes;
using Act.Framework.Opportunities;

namespace Act.Framework
{
	/// <summary>
	/// Logs on to the database file that the pad names and hands out its managers. Every change
	/// writes the whole file back, so the next program that logs on reads it.
	/// </summary>
	public class ActFramework
	{
		private string m_sFile;
		private XDocument m_pDoc;

		public ActivityManager Activities { get; private set; }
		public ContactManager Contacts { get; private set; }
		public CompanyManager Companies { get; private set; }
		public NoteManager Notes { get; private set; }
		public LookupManager Lookups { get; private set; }
		public OpportunityManager Opportunities { get; private set; }

		// The user name given at logon; there is no password check
		internal string User { get; private set; }

		public void LogOn(string sPad, string sUser, string sPassword)
		{
			if (!File.Exists(sPad))
			{
				throw new FileNotFoundException("The database file does not exist: " + sPad, sPad);
			}
			m_pDoc = XDocument.Load(sPad);
			m_sFile = sPad;
			User = sUser;

			Activities = new ActivityManager(this);
			Contacts = new ContactManager(this);
			Companies = new CompanyManager(this);
			Notes = new NoteManager(this);
			Lookups = new LookupManager(this);
			Opportunities = new OpportunityManager(this);
		}

		// The stored rows of one kind, in file order
		internal IEnumerable<DbRow> Rows(string sKind)
		{
			return m_pDoc.Root.Elements(sKind).Select(e => new DbRow(this, e));
		}

		internal void Add(XElement pElem)
		{
			m_pDoc.Root.Add(pElem);
		}

		internal void Save()
		{
			m_pDoc.Save(m_sFile);
		}
	}

	/// <summary>
	/// One stored record: an XML element whose attributes hold its values.
	/// </summary>
	internal class DbRow
	{
		internal readonly ActFramework Framework;
		internal readonly XElement Element;

		internal DbRow(ActFramework pFramework, XElement pElem)
		{
			Framework = pFramework;
			Element = pElem;
		}

		// A new record, stored by its first Store
		internal DbRow(ActFramework pFramework, string sKind)
			: this(pFramework, new XElement(sKind, new XAttribute("ID", Guid.NewGuid())))
		{
		}

		internal Guid ID
		{
			get { return new Guid((string)Element.Attribute("ID")); }
		}

		internal bool IsNew
		{
			get { return Element.Parent == null; }
		}

		// A missing value reads as the type's default, and text as empty
		internal T Get<T>(string sName)
		{
			XAttribute pAttr = Element.Attribute(sName);
			if (pAttr == null)
			{
				return (typeof(T) == typeof(string)) ? (T)(object)string.Empty : default(T);
			}
			return (T)Parse(pAttr.Value, typeof(T));
		}

		internal void Set(string sName, object pValue)
		{
			Element.SetAttributeValue(sName, Format(pValue));
		}

		internal void Store()
		{
			if (IsNew)
			{
				Framework.Add(Element);
			}
			Framework.Save();
		}

		internal void Remove()
		{
			Element.Remove();
			Framework.Save();
		}

		internal static object Parse(string sValue, Type pType)
		{
			return Convert.ChangeType(sValue, pType, CultureInfo.InvariantCulture);
		}

		internal static string Format(object pValue)
		{
			if (pValue is DateTime)
			{
				return ((DateTime)pValue).ToString("s", CultureInfo.InvariantCulture);
			}
			return Convert.ToString(pValue, CultureInfo.InvariantCulture);
		}
	}
}
