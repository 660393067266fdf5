/*
 * Moves the notes of one contact between an ACT! database and a binary file. The contact is the
 * one whose full name equals the logon user name. ACTNoteRec holds one note's fields and reads or
 * writes them in a fixed order through CsBinFile, while ACTNoteMgr keeps the records in the
 * inherited list m_alData. UpdateParams must run first to fill the logon, mode, path and debug
 * settings that Run uses. In read mode Run loads notes from the database and saves them to the
 * file; in write mode it loads the file and creates or changes notes in the database.
 */
using System;
using System.Windows.Forms;


using Act.Framework;
using Act.Framework.Notes;
using Act.Framework.ComponentModel;
using Act.Framework.Activities;
using Act.Framework.Lookups;
using Act.Framework.Contacts;


using PriteTia.Common;

namespace PriteTia.ACTCommon
{
	/// <summary>
	/// One note as stored in the binary file; Type is compared with ACTCommData.ACT_RECTYPE_WRITE
	/// and Status with ACT_STATUS_NEW or ACT_STATUS_MODIFIED in SaveToDB.
	/// </summary>
	public class ACTNoteRec
	{
		private int m_nType;						// type: reading or writing
		private int m_nStatus;					// the original status: new, updated, or deleted
		private string m_sID;						// The unique id
		private string m_sCreateUserName;
        private string m_sEditUserName;
        private string m_sManageUserName;
        private string m_sNoteText;
        private bool m_bIsPrivate;
        /// <summary>
        /// Dates are OLE Automation values as made by DateTime.ToOADate in CreateRecByNote: whole
        /// days from the OA base date plus the fraction of a day, so six in the morning one day
        /// after the base is 1.25.
        /// </summary>
        private double m_dblCreateDate;
        private double m_dblEditDate;
        
		public int Type
		{
			get
			{
				return(m_nType);
			}

			set 
			{
				m_nType=value;
			}
		}

		public int Status
		{
			get
			{
				return(m_nStatus);
			}

			set 
			{
				m_nStatus=value;
			}
		}

		public string ID
		{
			get
			{
				return(m_sID);
			}

			set 
			{
				m_sID=value;
			}
		}

		public string CreateUserName
		{
			get
			{
				return(m_sCreateUserName);
			}

			set 
			{
				m_sCreateUserName=value;
			}
		}

        public string EditUserName
        {
            get
            {
                return (m_sEditUserName);
            }

            set
            {
                m_sEditUserName = value;
            }
        }

        public string ManageUserName
        {
            get
            {
                return (m_sManageUserName);
            }

            set
            {
                m_sManageUserName = value;
            }
        }

        public string NoteText
        {
            get
            {
                return (m_sNoteText);
            }

            set
            {
                m_sNoteText = value;
            }
        }

        public bool IsPrivate
        {
            get
            {
                return (m_bIsPrivate);
            }

            set
            {
                m_bIsPrivate = value;
            }
        }

        public double CreateDate
        {
            get
            {
                return (m_dblCreateDate);
            }

            set
            {
                m_dblCreateDate = value;
            }
        }

        public double EditDate
        {
            get
            {
                return (m_dblEditDate);
            }

            set
            {
                m_dblEditDate = value;
            }
        }

		/// <summary>
		/// Reads fields in exactly the order SaveToFile writes them: two Int32 values, five
		/// strings, a bool, then two doubles. Changing either method without the other breaks every
		/// file. Returns false on a null file, an exception or a failed last read; the results of
		/// the earlier reads are not checked.
		/// </summary>
		public bool ReadFromFile(CsBinFile pFile)
		{
			if(pFile==null)
			{
				return false;
			}

			try
			{
				pFile.ReadInt32(ref m_nType);
				pFile.ReadInt32(ref m_nStatus);
				
				pFile.ReadString(ref m_sID);
				pFile.ReadString(ref m_sCreateUserName);
                pFile.ReadString(ref m_sEditUserName);
                pFile.ReadString(ref m_sManageUserName);
                pFile.ReadString(ref m_sNoteText);

                pFile.ReadBool(ref m_bIsPrivate);
                pFile.ReadDouble(ref m_dblCreateDate);
                // A failed read leaves the file at its end, so a record that fails part way
                // fails its last read too.
                if (pFile.ReadDouble(ref m_dblEditDate) == false)
                {
                    return false;
                }
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Aborted", "ACTNoteRec.ReadFromFile");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes the field order ReadFromFile expects. The return values of the writes are not
		/// checked, so only a null file or a thrown exception gives false.
		/// </summary>
		public bool SaveToFile(CsBinFile pFile)
		{
			if(pFile==null)
			{
				return false;
			}

			try
			{
				pFile.WriteInt32(m_nType);
				pFile.WriteInt32(m_nStatus);
				
				pFile.WriteString(m_sID);
				pFile.WriteString(m_sCreateUserName);
                pFile.WriteString(m_sEditUserName);
                pFile.WriteString(m_sManageUserName);
                pFile.WriteString(m_sNoteText);

                pFile.WriteBool(m_bIsPrivate);
                pFile.WriteDouble(m_dblCreateDate);
                pFile.WriteDouble(m_dblEditDate);
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Aborted", "ACTNoteRec.SaveToFile");
				return false;
			}

			return true;
		}
	}


    /// <summary>
    /// Works on the inherited record list, binary file, parameter file and ACT! framework objects;
    /// the list holds ACTNoteRec entries, which are cast back on each read.
    /// </summary>
    public class ACTNoteMgr : ACTCommonMgr
    {
        /// <summary>
        /// Returns false without changing any setting when the parameter file cannot be loaded.
        /// Convert.ToInt32 turns a null string into 0 and throws on text that is not a number, and
        /// nothing here catches that.
        /// </summary>
        public bool UpdateParams(string sParamFile)
        {
            if (m_pParamFile.LoadFromFile(sParamFile))
            {
                m_sPad = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PAD);
                m_sUser = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_USER);
                m_sPassword = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PASSWORD);
                m_nCurrMode = Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_MODE));
                m_sOutputFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUPTUTFILE);
                m_sOutputPath = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUTPUTPATH);
                m_sErrorFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_ERRORFILE);
                m_sStatusFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_STATUSFILE);
                m_sDebugPath = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGPATH);
                m_sDebugFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGFILE);
                m_nDebugLevel = Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGLEVEL));
                // Any nonzero value enables logging, so "2" counts the same as "1".
                m_bEnableDebug = (Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGENABLE)) == 0) ? false : true;

                CsDebug.SetDebugFPath(m_sDebugPath);
                CsDebug.SetDebugFName(m_sDebugFile);
                CsDebug.SetDebugLogLevel(m_nDebugLevel);
                CsDebug.EnableDebugLog(m_bEnableDebug);

                return true;
            }

            return false;
        }
        
        public void ClearAll()
        {
            m_alData.Clear();
        }

		/// <summary>
		/// Clears the list first, then reads an Int32 count followed by that many records. When a
		/// record fails, the file is closed and false is returned, and the records read before it
		/// stay in the list. If the file cannot be opened, the list is left empty.
		/// </summary>
		public bool LoadFromFile(string sFile)
		{
			m_alData.Clear();

			if(m_pFile.Open(sFile, CsBinFile.OPEN_MODE_READ))
			{
                int i;
				int nCount=0;
				m_pFile.ReadInt32(ref nCount);
				for(i=0; i<nCount; i++)
				{
					ACTNoteRec pRec = new ACTNoteRec();
					// A record that fails part way fails the whole load, so nothing is saved
					if (pRec.ReadFromFile(m_pFile) == false)
					{
						m_pFile.Close();
						return false;
					}

					AddRecord(pRec);
				}
				m_pFile.Close();

				return true;
			}
			return false;
		}

		/// <summary>
		/// The file holds an Int32 count followed by the records. Each record's SaveToFile result
		/// is not checked, so the return value reflects only opening and closing the file.
		/// </summary>
		public bool SaveToFile(string sFile)
		{
			if(m_pFile.Open(sFile, CsBinFile.OPEN_MODE_WRITE))
			{
				int i;
				int nCount=m_alData.Count;
				// The count is taken before the loop, and null entries are skipped without being
				// written. The header count is therefore only exact when the list holds no nulls,
				// which LoadFromDB never adds.
				m_pFile.WriteInt32(nCount);
				for(i=0; i<nCount; i++)
				{
					ACTNoteRec pRec=GetRecord(i);
					if(pRec!=null)
					{
						pRec.SaveToFile(m_pFile);
					}
				}
				return m_pFile.Close();
			}
			return false;
		}

		/// <summary>
		/// Returns the element at the last index, which is the record just added.
		/// </summary>
		public ACTNoteRec AddRecord(ACTNoteRec rec)
		{
			m_alData.Add(rec);
			return (ACTNoteRec)m_alData[m_alData.Count-1];
		}

		/// <summary>
		/// An out-of-range index, negative ones included, returns false and leaves the list
		/// unchanged; on removal the later records shift down by one.
		/// </summary>
		public bool DelRecord(int nIndex)
		{
			if(nIndex >=0 && nIndex < m_alData.Count)
			{
				m_alData.RemoveAt(nIndex);
				return true;
			}
			return false;
		}

		public int Count
		{
			get
			{
				return m_alData.Count;
			}
		}

		/// <summary>
		/// Gives null instead of throwing for an out-of-range index, for example index 3 in a list
		/// of 3.
		/// </summary>
		public ACTNoteRec GetRecord(int nIndex)
		{
			if(nIndex >=0 && nIndex < m_alData.Count)
			{
				return (ACTNoteRec)m_alData[nIndex];
			}
			return null;
		}

        /// <summary>
        /// The output path and file name are joined as plain strings, so the path must end with a
        /// separator: "out\" + "notes.dat" gives "out\notes.dat", while "out" gives "outnotes.dat".
        /// Any mode other than read or write does nothing between InitErrorReport and
        /// FiniErrorReport and returns false. FiniErrorReport runs on every path because neither
        /// branch returns early.
        /// </summary>
        public bool Run()
        {
            bool bRet = false;
            
            InitErrorReport();
            
            if (m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_READ)
            {
                if (LoadFromDB())
                {
                    if (SaveToFile(m_sOutputPath + m_sOutputFile))
                    {
                        bRet = true;
                    }
                }
            }
            else if (m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_WRITE)
            {
                if (LoadFromFile(m_sOutputPath + m_sOutputFile))
                {
                    if (SaveToDB())
                    {
                        bRet = true;
                    }
                }
            }

            FiniErrorReport();

            return bRet;
        }

        /// <summary>
        /// Looks up contacts whose full-name field equals sName and returns the first, or null when
        /// none match. An exception is reported and logged and also gives null, so callers cannot
        /// tell a failed lookup from a missing contact.
        /// </summary>
        Contact GetContactByName(string sName)
        {
            try
            {
                DBFieldDescriptor pFieldDesc;
                pFieldDesc = m_pFramework.Contacts.GetFieldDescriptor("TBL_CONTACT.FULLNAME", true);

                ContactLookup pLookup = m_pFramework.Lookups.LookupContactsReplace(sName, OperatorEnum.OpIs, (ContactFieldDescriptor)pFieldDesc, false, true);
                ContactList pContactList = pLookup.GetContacts(null);
                if (pContactList != null && pContactList.Count > 0)
                {
                    return pContactList[0];
                }

                return null;
            }
            catch (Exception e)
            {
                ReportError(e.Message);
                CsDebug.LogExceptionAndStackTrace(e, "Ignored", "ACTNoteMgr.GetContactByName");
            }

            return null;
        }


        // 1. load the note records of the user's contact from ACT!
        public bool LoadFromDB()
        {
            // Logs on with the parameter-file credentials and uses the user name both as the login
            // and as the contact's full name. Records are appended to whatever m_alData already
            // holds. A missing contact or note list returns false without ReportError, while an
            // exception is reported, logged, and also gives false.
            try
            {
                ReportStatus("Loading ACT! Notes, loging on ACT! database...");
                CsDebug.LogMsg("Loading ACT! Notes, loging on ACT! database...", "ACTNoteMgr.LoadFromDB");
                m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);
                CsDebug.LogMsg("Logon database successfully.", "ACTNoteMgr.LoadFromDB");

                Contact pContact = GetContactByName(m_sUser);
                if (pContact == null)
                {
                    CsDebug.LogMsg("Can not find the contact with name = "+m_sUser, "ACTNoteMgr.LoadFromDB");
                    return false;
                }

                NoteList pNoteList = m_pFramework.Notes.GetNotes(null, pContact);
                if (pNoteList == null)
                {
                    CsDebug.LogMsg("Can not find the notes of " + m_sUser, "ACTNoteMgr.LoadFromDB");
                    return false;
                }

                int i;
                for (i = 0; i < pNoteList.Count; i++)
                {
                    ACTNoteRec pRec = CreateRecByNote(pNoteList[i]);
                    // CreateRecByNote returns null on a conversion error, and that note is left
                    // out.
                    if (pRec != null)
                    {
                        AddRecord(pRec);
                    }
                }

                ReportStatus("Loading ACT! Notes records successfully.");
            }
            catch (Exception e)
            {
                ReportError(e.Message);
                CsDebug.LogExceptionAndStackTrace(e, "Aborted", "ACTNoteMgr.LoadFromDB");
                return false;
            }

            return true;
        }

        // 2. save the new records to ACT!
        public bool SaveToDB()
        {
            // Records are handled in list order. A new record whose contact cannot be found
            // returns false at once, so the records after it are not processed, while notes
            // created before it stay in the database.
            try
            {
                ReportStatus("Saving ACT! Notes, loging on ACT! database...");
                CsDebug.LogMsg("Saving ACT! Notes, loging on ACT! database...", "ACTNoteMgr.SaveToDB");
                m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);
                CsDebug.LogMsg("Logon ACT! Database successfully.", "ACTNoteMgr.SaveToDB");

                int i;
                for (i = 0; i < m_alData.Count; i++)
                {
                    ACTNoteRec pRec = GetRecord(i);
                    // Only write-type records act: status new creates a note, status modified
                    // replaces the text of the note with the record's ID. Every other combination
                    // is ignored.
                    if (pRec.Type == ACTCommData.ACT_RECTYPE_WRITE)
                    {
                        if (pRec.Status == ACTCommData.ACT_STATUS_NEW)
                        {
                            CsDebug.LogMsg("New record found. Create new Note record.", "ACTNoteMgr.SaveToDB");

                            Contact pContact = GetContactByName(m_sUser);
                            if (pContact == null)
                            {
                                CsDebug.LogMsg("Can not find the contact with name = " + m_sUser, "ACTNoteMgr.LoadFromDB");
                                return false;
                            }

                            // The note is always a user note, dated with the current time, private
                            // as the record says. The record's dates, ID and user names are not
                            // used.
                            Note pNote = m_pFramework.Notes.CreateNote(new NoteType(SystemNoteType.User), 
                                                                                    pRec.NoteText,  
                                                                                    System.DateTime.Now, 
                                                                                    pRec.IsPrivate, 
                                                                                    pContact);
                            // A null note is only logged, and the loop goes on to the next record.
                            if (pNote != null)
                            {
                                pNote.Update();
                                CsDebug.LogMsg("New record created and updated successfully.", "ACTNoteMgr.SaveToDB");
                            }
                            else
                            {
                                CsDebug.LogError("Failed to create new Note record.","ACTNoteMgr.SaveToDB");
                            }
                        }
                        else if (pRec.Status == ACTCommData.ACT_STATUS_MODIFIED)
                        {
                            CsDebug.LogMsg("Found a modified record. Update the related values.", "ACTNoteMgr.SaveToDB");
                            // The note is looked for among the notes of the user's contact
                            Contact pContact = GetContactByName(m_sUser);
                            // If no contact is found, pNote stays null, so UpdateNoteByRec returns
                            // false and the error below is logged instead of aborting the save.
                            Note pNote = null;
                            if (pContact != null)
                            {
                                NoteList pNoteList = m_pFramework.Notes.GetNotes(null, pContact);
                                for (int j = 0; j < pNoteList.Count; j++)
                                {
                                    // pRec.ID holds Convert.ToString of a Guid, the hyphenated
                                    // form that new Guid parses back. An ID that cannot be parsed
                                    // throws FormatException, which the outer catch turns into an
                                    // abort of the whole save. When several notes match, the last
                                    // one is kept.
                                    if (pNoteList[j].ID == new Guid(pRec.ID))
                                    {
                                        pNote = pNoteList[j];
                                    }
                                }
                            }
                            // UpdateNoteByRec returns true only for a non-null pNote, which is
                            // what lets Update be called on it here.
                            if (UpdateNoteByRec(pNote, pRec))
                            {
                                pNote.Update();
                                CsDebug.LogMsg("Record values are updated successfully.", "ACTNoteMgr.SaveToDB");
                            }
                            else
                            {
                                CsDebug.LogError("Can not find the corresponding record. ID = " + pRec.ID, "ACTNoteMgr.SaveToDB");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ReportError(e.Message);
                CsDebug.LogExceptionAndStackTrace(e, "Aborted", "ACTNoteMgr.SaveToDB");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the note's ID as a GUID string, its user names, text and privacy, and both dates
        /// as OA doubles; Type and Status keep their default of 0. A null note gives a record with
        /// every field at its default rather than null; only an exception gives null.
        /// </summary>
        public ACTNoteRec CreateRecByNote(Note pNote)
        {
            ACTNoteRec pRec = new ACTNoteRec();
            try
            {
                if (pRec != null && pNote != null)
                {
                    pRec.ID = Convert.ToString(pNote.ID);
                    pRec.CreateUserName = pNote.CreateUserName;
                    pRec.EditUserName = pNote.EditUserName;
                    pRec.ManageUserName = pNote.ManageUserName;
                    pRec.NoteText = pNote.NoteText;
                    pRec.CreateDate = pNote.CreateDate.ToOADate();
                    pRec.EditDate = pNote.EditDate.ToOADate();
                    pRec.IsPrivate = pNote.IsPrivate;
                }
            }
            catch (Exception e)
            {
                CsDebug.LogException(e, "Ignored", "ACTCommonMgr.CreateRecByNote");
                return null;
            }

            return pRec;
        }

        /// <summary>
        /// Only the note text is copied; the other record fields do not change the note. Returns
        /// false when either argument is null or the assignment throws.
        /// </summary>
        public bool UpdateNoteByRec(Note pNote, ACTNoteRec pRec)
        {
            try
            {
                if (pNote != null && pRec != null)
                {
                    pNote.NoteText = pRec.NoteText;
                    return true;
                }
            }
            catch (Exception e)
            {
                CsDebug.LogException(e, "Ignored", "ACTCommonMgr.UpdateNoteByRec");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Loads RTF markup into a RichTextBox and returns its plain Text, so formatting codes are
        /// dropped; the using block disposes of the control. Text that is not valid RTF makes the
        /// Rtf setter throw ArgumentException, which reaches the caller.
        /// </summary>
        public static string ConvertToText(string rtf)
        {
            using (RichTextBox rtBox = new RichTextBox())
            {
                rtBox.Rtf = rtf;
                return rtBox.Text;
            }
        }
    }
}
