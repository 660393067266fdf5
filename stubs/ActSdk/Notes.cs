// Stand-in for the CRM SDK: notes on a contact, kept as Note elements of the XML database.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Act.Framework.Contacts;

namespace Act.Framework.Notes
{
	public enum SystemNoteType
	{
		User
	}

	public class NoteType
	{
		internal readonly SystemNoteType m_nType;

		public NoteType(SystemNoteType nType)
		{
			m_nType = nType;
		}
	}

	public class NoteList : ReadOnlyCollection<Note>
	{
		internal NoteList(IEnumerable<Note> pItems) : base(pItems.ToList())
		{
		}
	}

	public class NoteManager
	{
		private ActFramework m_pFramework;

		internal NoteManager(ActFramework pFramework)
		{
			m_pFramework = pFramework;
		}

		// The contact's notes, oldest first
		public NoteList GetNotes(object pSort, Contact pContact)
		{
			return new NoteList(m_pFramework.Rows("Note").Where(r => r.Get<string>("ContactID") == pContact.ID.ToString()).Select(r => new Note(r)).OrderBy(n => n.CreateDate));
		}

		// The note is stored by its Update
		public Note CreateNote(NoteType pType, string sText, DateTime dtDate, bool bIsPrivate, Contact pContact)
		{
			DbRow pRow = new DbRow(m_pFramework, "Note");
			pRow.Set("Type", pType.m_nType);
			pRow.Set("ContactID", pContact.ID);
			pRow.Set("NoteText", sText);
			pRow.Set("CreateDate", dtDate);
			pRow.Set("IsPrivate", bIsPrivate);
			return new Note(pRow);
		}
	}

	public class Note
	{
		private DbRow m_pRow;

		internal Note(DbRow pRow)
		{
			m_pRow = pRow;
		}

		public Guid ID { get { return m_pRow.ID; } }
		public string CreateUserName { get { return m_pRow.Get<string>("CreateUserName"); } }
		public string EditUserName { get { return m_pRow.Get<string>("EditUserName"); } }
		public string ManageUserName { get { return m_pRow.Get<string>("ManageUserName"); } }
		public string NoteText { get { return m_pRow.Get<string>("NoteText"); } set { m_pRow.Set("NoteText", value); } }
		public DateTime CreateDate { get { return m_pRow.Get<DateTime>("CreateDate"); } }
		public DateTime EditDate { get { return m_pRow.Get<DateTime>("EditDate"); } }
		public bool IsPrivate { get { return m_pRow.Get<bool>("IsPrivate"); } }

		public void Update()
		{
			string sUser = m_pRow.Framework.User;
			if (m_pRow.IsNew)
			{
				m_pRow.Set("CreateUserName", sUser);
				m_pRow.Set("ManageUserName", sUser);
			}
			m_pRow.Set("EditUserName", sUser);
			m_pRow.Set("EditDate", DateTime.Now);
			m_pRow.Store();
		}
	}
}
