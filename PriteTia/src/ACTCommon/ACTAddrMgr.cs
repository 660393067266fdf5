/*
 * Moves contact records between an ACT! database and a binary file of ACTAddrRec records, in
 * either direction. UpdateParams reads a parameter file that sets the logon values, the mode, the
 * output, error and status file names and the debug settings. Run then either loads contacts from
 * the database and writes them to the output file, or reads that file and applies its new,
 * modified and deleted records to the database. Every record passes through one in-memory list
 * that the file and database methods fill and read. Field values are copied one at a time through
 * small get and set helpers keyed by ACT! field name, and status and error text go to two side
 * files.
 */
using System;

using System.ComponentModel;
using System.Collections;
using System.IO;
using System.Text;

using PriteTia.Common;
using PriteTia.ACTCommon;

using Act.Framework;
using Act.Framework.Companies;
using Act.Framework.ComponentModel;
using Act.Framework.Contacts;
using Act.Shared.Collections;

namespace PriteTia.ACTCommon
{
	/// <summary>
	/// Holds the settings, the record list and the framework connection for a transfer. The
	/// settings come from UpdateParams or the public properties and must be in place before Run,
	/// LoadFromDB or SaveToDB is called, because those methods build their file names and logon
	/// from them.
	/// </summary>
	public class ACTAddrMgr
	{
		/// <summary>
		/// Passed as the first argument to LogOn, together with User and Password, in both
		/// LoadFromDB and SaveToDB.
		/// </summary>
		private string m_sPad;
		public string Pad { get { return m_sPad; } set { m_sPad = value; } }
		private string m_sUser;
		public string User { get { return m_sUser; } set { m_sUser = value; } }

		private string m_sPassword;
		public string Password { get { return m_sPassword; } set { m_sPassword = value; } }

		/// <summary>
		/// Compared in Run with ACT_PARAM_MODE_READ and ACT_PARAM_MODE_WRITE; any other value makes
		/// Run skip the transfer and return false.
		/// </summary>
		private int m_nCurrMode;

		private string m_sOutputFile;

		/// <summary>
		/// Joined to the output, error and status file names by plain string concatenation, so it
		/// must end with a path separator or be empty: "out\" + "err.txt" gives "out\err.txt", but
		/// "out" + "err.txt" gives "outerr.txt".
		/// </summary>
		private string m_sOutputPath;
		private string m_sErrorFile;
		private string m_sStatusFile;

		/// <summary>
		/// Running number of error entries: reset to 0 only by InitErrorReport, raised by
		/// ReportError and written out as the total by FiniErrorReport.
		/// </summary>
		private int m_nErrorNo;

		/// <summary>
		/// These four debug values are passed to CsDebug by UpdateParams.
		/// </summary>
		private string m_sDebugPath;
		private string m_sDebugFile;
		private int m_nDebugLevel;
		private bool m_bEnableDebug;

		/// <summary>
		/// Deletes and recreates the error file with only the "[Error]" header line and resets the
		/// counter, so each Run starts a fresh report. A failure here is only logged, and later
		/// ReportError calls still append to whatever file exists.
		/// </summary>
		private void InitErrorReport()
		{
			try
			{
				if(File.Exists(m_sOutputPath + m_sErrorFile))
				{
					File.Delete(m_sOutputPath + m_sErrorFile);
				}
				StreamWriter pFile = File.CreateText(m_sOutputPath + m_sErrorFile);
				if(pFile != null)
				{
					pFile.WriteLine("[Error]");
					m_nErrorNo = 0;
					pFile.Close();
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.InitErrorReport");
			}
		}
		/// <summary>
		/// Appends one entry of the form "Error.N=message" and raises the counter. With two earlier
		/// entries, the counter becomes 3, the text writer writes "Error.3", and the byte writer
		/// then adds "=" plus the message and a CRLF, giving the single line "Error.3=message".
		/// </summary>
		private void ReportError(string sError)
		{
			try
			{
				StreamWriter pFile = File.AppendText(m_sOutputPath + m_sErrorFile);
				if(pFile != null)
				{
					m_nErrorNo++;
					pFile.Write("Error.");
					pFile.Write(m_nErrorNo);

					pFile.Close();
				}
				
				// The file is reopened only after the StreamWriter above is closed; opening it for
				// writing while that writer still held it would throw and skip the message text.
				FileStream pFStream = File.Open(m_sOutputPath + m_sErrorFile, FileMode.Append, FileAccess.Write);
				if(pFStream != null)
				{
					BinaryWriter pBWriter = new BinaryWriter(pFStream);
					if(pBWriter != null)
					{
						// The CRLF ends the line that the text writer began, because that writer
						// used Write rather than WriteLine. The message bytes use
						// Encoding.Default, the system's ANSI code page.
						string sData = "=" + sError + "\r\n";
						byte[] bsData = Encoding.Default.GetBytes(sData);
						pBWriter.Write(bsData);

						pBWriter.Close();
					}
					pFStream.Close();
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.ReportError");
			}
		}
		/// <summary>
		/// Appends "Error.Count=N" as the last line. With two errors the file reads "[Error]",
		/// "Error.1=...", "Error.2=...", "Error.Count=2".
		/// </summary>
		private void FiniErrorReport()
		{
			try
			{
				StreamWriter pFile = File.AppendText(m_sOutputPath + m_sErrorFile);
				if(pFile != null)
				{
					pFile.Write("Error.Count=");
					pFile.Write(m_nErrorNo);
					pFile.WriteLine("");

					pFile.Close();
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.FiniErrorReport");
			}
		}
		/// <summary>
		/// CreateText truncates the file, so the status file holds only the latest message, on one
		/// line, for whoever reads it.
		/// </summary>
		private void ReportStatus(string sStatus)
		{
			try
			{
				StreamWriter pFile = File.CreateText(m_sOutputPath + m_sStatusFile);
				if(pFile != null)
				{
					pFile.WriteLine(sStatus);
					pFile.Close();
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.ReportStatus");
			}
		}

		/// <summary>
		/// Parser for the parameter file, kept for the life of the manager.
		/// </summary>
		private ACTParamFile m_pParamFile = new ACTParamFile();
		/// <summary>
		/// Returns true only when the file loads and every numeric value converts. Convert.ToInt32
		/// gives 0 for a null string but throws on non-numeric text. Such a throw is caught,
		/// reported through ReportError and gives false, and the fields assigned before the failing
		/// value keep their new values. A LoadFromFile failure gives false with no error entry. The
		/// CsDebug settings are applied only after every field is read.
		/// </summary>
		public bool UpdateParams(string sParamFile)
		{
			try
			{
				if(m_pParamFile.LoadFromFile(sParamFile))
				{
					m_sPad			= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PAD);
					m_sUser			= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_USER);
					m_sPassword		= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PASSWORD);
					m_nCurrMode		= Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_MODE));
					m_sOutputFile	= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUPTUTFILE);
					m_sOutputPath	= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUTPUTPATH);
					m_sErrorFile	= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_ERRORFILE);
					m_sStatusFile	= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_STATUSFILE);
					m_sDebugPath	= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGPATH);
					m_sDebugFile	= m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGFILE);
					m_nDebugLevel	= Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGLEVEL));
					// Any non-zero number turns debug logging on; "0" or a missing value turns it
					// off.
					m_bEnableDebug	= (Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGENABLE)) != 0);

					CsDebug.SetDebugFPath(m_sDebugPath);
					CsDebug.SetDebugFName(m_sDebugFile);
					CsDebug.SetDebugLogLevel(m_nDebugLevel);
					CsDebug.EnableDebugLog(m_bEnableDebug);

					return true;
				}
			}
			catch(Exception e)
			{
				// The error goes to the file named by whatever m_sOutputPath and m_sErrorFile hold
				// at this point, which may be values assigned just before the failing conversion.
				ReportError(e.Message);
				return false;
			}

			return false;
		}

		/// <summary>
		/// Shared list of ACTAddrRec. LoadFromFile, LoadFromDB and AddRecord fill it; SaveToFile
		/// and SaveToDB read it in index order. Being an ArrayList, items are cast back to
		/// ACTAddrRec when read.
		/// </summary>
		private ArrayList m_alData = new ArrayList();
		public void ClearAll()
		{
			m_alData.Clear();
		}

		/// <summary>
		/// One binary file object shared by LoadFromFile and SaveToFile. Each call opens and closes
		/// it, so the two must not overlap.
		/// </summary>
		private CsBinFile m_pFile = new CsBinFile();
		/// <summary>
		/// Reads the layout that SaveToFile writes: a 32-bit record count, then that many records
		/// in ACTAddrRec's own format. The list is cleared first. If a record fails to read, the
		/// records before it stay in the list. A count of zero gives an empty list and true.
		/// </summary>
		public bool LoadFromFile(string sFile)
		{
			m_alData.Clear();

			if(m_pFile.Open(sFile, CsBinFile.OPEN_MODE_READ))
			{
				int nRecCount, i;

				nRecCount = 0;
				m_pFile.ReadInt32(ref nRecCount);

				for(i = 0; i < nRecCount; i++)
				{
					ACTAddrRec pRec = new ACTAddrRec();
					// A short or damaged file fails the whole load, so nothing is saved.
					if(pRec.ReadFromFile(m_pFile) == false)
					{
						m_pFile.Close();
						return false;
					}

					AddRecord(pRec);
				}

				m_pFile.Close();

				return true;
			}
			else
			{
				// A failed open leaves the list empty, because it was cleared above.
				CsDebug.LogError("Failed to open file: " + sFile, "ACTAddrMgr.LoadFromFile");
			}

			return false;
		}
		/// <summary>
		/// Writes the current count and then each record in list order, the layout LoadFromFile
		/// expects. The result is the value Close returns, so a failed close is reported to the
		/// caller as false.
		/// </summary>
		public bool SaveToFile(string sFile)
		{
			if(m_pFile.Open(sFile, CsBinFile.OPEN_MODE_WRITE))
			{
				int nCount, i;

				nCount = m_alData.Count;
				m_pFile.WriteInt32(nCount);

				for(i = 0; i < nCount; i++)
				{
					ACTAddrRec pRec = GetRecord(i);
					if(pRec != null)
					{
						pRec.SaveToFile(m_pFile);
					}
				}

				return m_pFile.Close();
			}
			else
			{
				CsDebug.LogError("Failed to opoen file: " + sFile, "ACTAddrMgr.SaveToFile");
			}

			return false;
		}
		/// <summary>
		/// Appends the record and returns the element at the new last index, which is the same
		/// reference that was passed in.
		/// </summary>
		public ACTAddrRec AddRecord(ACTAddrRec rec)
		{
			m_alData.Add(rec);
			return (ACTAddrRec)m_alData[m_alData.Count - 1];
		}
		/// <summary>
		/// An index outside 0..Count-1, including a negative one, returns false and leaves the list
		/// alone. Removing shifts later records down by one, so code that deletes several records
		/// by index should go from the highest index down.
		/// </summary>
		public bool DelRecord(int nIndex)
		{
			if(nIndex >= 0 && nIndex < m_alData.Count)
			{
				m_alData.RemoveAt(nIndex);
				return true;
			}

			return false;
		}
		public int Count { get { return m_alData.Count; } }
		/// <summary>
		/// Returns null rather than throwing for any index outside 0..Count-1.
		/// </summary>
		public ACTAddrRec GetRecord(int nIndex)
		{
			if(nIndex >= 0 && nIndex < m_alData.Count)
			{
				return (ACTAddrRec)m_alData[nIndex];
			}

			return null;
		}

		/// <summary>
		/// Runs one transfer chosen by m_nCurrMode. Read mode loads contacts from the database and
		/// writes them to m_sOutputPath + m_sOutputFile; write mode reads that file and applies it
		/// to the database. Each step runs only if the step before it succeeded. The error report
		/// is begun before and finished after in every case, even when no mode matches. Read mode
		/// does not clear the list first, so contacts are added after any records already held.
		/// </summary>
		public bool Run()
		{
			bool bResult = false;

			InitErrorReport();

			if(m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_READ)
			{
				if(LoadFromDB())
				{
					if(SaveToFile(m_sOutputPath + m_sOutputFile))
					{
						bResult = true;
					}
				}
			}
			else if(m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_WRITE)
			{
				if(LoadFromFile(m_sOutputPath + m_sOutputFile))
				{
					if(SaveToDB())
					{
						bResult = true;
					}
				}
			}

			FiniErrorReport();

			return bResult;
		}

		/// <summary>
		/// Framework instance used for the whole life of the object. LoadFromDB and SaveToDB log on
		/// through it, and the field and company helpers use its Contacts and Companies, so those
		/// helpers work only after a logon.
		/// </summary>
		private Act.Framework.ActFramework m_pFramework = new Act.Framework.ActFramework();
		/// <summary>
		/// Logs on, fetches every contact sorted ascending by company name, converts each one with
		/// CreateRecByContact and appends the results. An exception from the logon or the query
		/// ends the load with one error-file entry and false; records added before the failure stay
		/// in the list.
		/// </summary>
		public bool LoadFromDB()
		{
			try
			{
				int i;
				DBFieldDescriptor pFD;
				ContactList pACTContactList;
				ACTAddrRec pContact;

				ReportStatus("Loading ACT! Contacts, loging on ACT! database...");
				CsDebug.LogMsg("Saving ACT! Contacts, loging on ACT! database...", "ACTAddrMgr.LoadFromDB");
				m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);
				CsDebug.LogMsg("Logon ACT! Database successfully.", "ACTAddrMgr.SaveToDB");

				// This descriptor is used only as the sort key, so records reach the list in
				// company-name order.
				pFD = m_pFramework.Contacts.GetFieldDescriptor("TBL_CONTACT.COMPANYNAME", true);
				ReportStatus("Retriving ACT! Contacts information...");
				pACTContactList = m_pFramework.Contacts.GetContacts(new SortCriteria[] { new SortCriteria(pFD, ListSortDirection.Ascending) });
				for(i = 0; i < pACTContactList.Count; i++)
				{
					// CreateRecByContact returns null on a failure, and that contact is left out.
					pContact = CreateRecByContact(pACTContactList[i]);
					if(pContact != null)
					{
						AddRecord(pContact);
					}
				}
				ReportStatus("Loading ACT! Contacts information finished.");
			}
			catch(Exception e)
			{
				ReportError(e.Message);
				CsDebug.LogExceptionAndStackTrace(e, "Aborted", "ACTAddrMgr.LoadFromDB");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Logs on and walks the list in order. A WRITE record with status NEW creates a contact, a
		/// WRITE record with status MODIFIED updates the contact found by its ID, and a DEL record
		/// deletes by ID. Other types and statuses are passed over. A contact that is not found or
		/// cannot be created is only logged, and the loop goes on. An exception ends the loop and
		/// gives false, and changes already made for earlier records stay in the database.
		/// </summary>
		public bool SaveToDB()
		{
			try
			{
				int i;

				ReportStatus("Saving ACT! Contacts, loging on ACT! database...");
				CsDebug.LogMsg("Saving ACT! Contacts, loging on ACT! database...", "ACTAddrMgr.SaveToDB");
				m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);
				CsDebug.LogMsg("Logon ACT! Database successfully.", "ACTAddrMgr.SaveToDB");

				for(i = 0; i < m_alData.Count; i++)
				{
					ACTAddrRec pRec = GetRecord(i);
					if(pRec.Type == ACTCommData.ACT_RECTYPE_WRITE)
					{
						if(pRec.Status == ACTCommData.ACT_STATUS_NEW)
						{
							CsDebug.LogMsg("New record found. Create new Contact record.", "ACTAddrMgr.SaveToDB");
							// Nothing is written to the database until Update is called on the new
							// contact.
							Contact pContact = m_pFramework.Contacts.CreateContact();
							if(pContact != null)
							{
								UpdateContactByRec(pContact, pRec);
								// Update commits whatever UpdateContactByRec managed to set. Its
								// result is not consulted here, so fields set before a failure
								// inside it are still saved.
								pContact.Update();
								CsDebug.LogMsg("New record created and updated successfully.", "ACTAddrMgr.SaveToDB");
							}
							else
							{
								CsDebug.LogError("Failed to create new Contact record.", "ACTAddrMgr.SaveToDB");
							}
						}
						else if(pRec.Status == ACTCommData.ACT_STATUS_MODIFIED)
						{
							CsDebug.LogMsg("Modified record found. Update the existed record.", "ACTAddrMgr.SaveToDB");
							// new Guid throws on text that is not in a GUID format; the outer
							// catch then aborts the whole save. Only the first contact in the
							// returned list is used, and an empty list counts as not found.
							ContactList pContactList = m_pFramework.Contacts.GetContactsByID(null, new Guid[] { new Guid(pRec.ID) });
							Contact pContact = null;
							if(pContactList.Count > 0)
							{
								pContact = pContactList[0];
							}
							if(pContact != null)
							{
								UpdateContactByRec(pContact, pRec);
								pContact.Update();
								CsDebug.LogMsg("Update record values successfully.", "ACTAddrMgr.SaveToDB");
							}
							else
							{
								CsDebug.LogError("Record not found. Failed to update record.", "ACTAddrMgr.SaveToDB");
							}
						}
					}
					else if(pRec.Type == ACTCommData.ACT_RECTYPE_DEL)
					{
						CsDebug.LogMsg("Delete existed record.", "ACTAddrMgr.SaveToDB");
						ContactList pContactList = m_pFramework.Contacts.GetContactsByID(null, new Guid[] { new Guid(pRec.ID) });
						Contact pContact = null;
						if(pContactList.Count > 0)
						{
							pContact = pContactList[0];
						}
						if(pContact != null)
						{
							// Deletion goes through Contacts.DeleteContact with no separate Update
							// call.
							m_pFramework.Contacts.DeleteContact(pContact);
							CsDebug.LogMsg("Delete record successfully.", "ACTAddrMgr.SaveToDB");
						}
						else
						{
							CsDebug.LogMsg("Record not found. Failed to delete record.", "ACTAddrMgr.SaveToDB");
						}
					}
				}
			}
			catch(Exception e)
			{
				ReportError(e.Message);
				CsDebug.LogExceptionAndStackTrace(e, "Aborted", "ACTAddrMgr.SaveToDB");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Builds one record from a contact. sValue, bValue and dblValue are reused from field to
		/// field. Each getter returns false on failure, and the record field then keeps its
		/// default. The getters catch their own errors, so this catch mainly handles a failure
		/// reading pContact.ID: for a null contact that line throws, the method returns null, and
		/// LoadFromDB leaves that contact out.
		/// </summary>
		public ACTAddrRec CreateRecByContact(Contact pContact)
		{
			ACTAddrRec pRecord = new ACTAddrRec();

			string sValue = null;
			try
			{
				// The contact's Guid as text, the form that SaveToDB turns back into a Guid when
				// it updates or deletes.
				pRecord.ID = Convert.ToString(pContact.ID);
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.CREATEUSERID_NAME", ref sValue))
				{
					pRecord.RecordCreator		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.EDITUSERID_NAME", ref sValue))
				{
					pRecord.LastEditedBy		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MANAGEUSERID_NAME", ref sValue))
				{
					pRecord.RecordManager		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.CATEGORY", ref sValue))
				{
					pRecord.Category			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.NAMEPREFIX", ref sValue))
				{
					pRecord.NamePrefix			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.NAMESUFFIX", ref sValue))
				{
					pRecord.NameSuffix			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FIRSTNAME", ref sValue))
				{
					pRecord.FirstName			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MIDDLENAME", ref sValue))
				{
					pRecord.MiddleName			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.LASTNAME", ref sValue))
				{
					pRecord.LastName			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FULLNAME", ref sValue))
				{
					pRecord.FullName			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.SALUTATION", ref sValue))
				{
					pRecord.Salutation		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.REFERREDBY", ref sValue))
				{
					pRecord.ReferredBy		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.COMPANYNAME", ref sValue))
				{
					pRecord.Company			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.DEPARTMENT", ref sValue))
				{
					pRecord.Department		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.JOBTITLE", ref sValue))
				{
					pRecord.Title				= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_COUNTRYNAME", ref sValue))
				{
					pRecord.WorkCountry		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_STATE", ref sValue))
				{
					pRecord.WorkState		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_CITY", ref sValue))
				{
					pRecord.WorkCity			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_LINE1", ref sValue))
				{
					pRecord.WorkAddr1		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_LINE2", ref sValue))
				{
					pRecord.WorkAddr2		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_LINE3", ref sValue))
				{
					pRecord.WorkAddr3		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_POSTALCODE", ref sValue))
				{
					pRecord.WorkPostal		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_COUNTRYNAME", ref sValue))
				{
					pRecord.HomeCountry		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_STATE", ref sValue))
				{
					pRecord.HomeState		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_CITY", ref sValue))
				{
					pRecord.HomeCity			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_LINE1", ref sValue))
				{
					pRecord.HomeAddr1		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_LINE2", ref sValue))
				{
					pRecord.HomeAddr2		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_LINE3", ref sValue))
				{
					pRecord.HomeAddr3		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_POSTALCODE", ref sValue))
				{
					pRecord.HomePostal		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_PHONE", ref sValue))
				{
					pRecord.WorkPhone		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_PHONE", ref sValue))
				{
					pRecord.HomePhone		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MOBILE_PHONE", ref sValue))
				{
					pRecord.MobilePhone		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.PAGER_PHONE", ref sValue))
				{
					pRecord.Pager			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FAX_PHONE", ref sValue))
				{
					pRecord.Fax				= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.ALTERNATE_PHONE", ref sValue))
				{
					pRecord.AlternatePhone	= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FAX_SUFFIX", ref sValue))
				{
					pRecord.FaxExt			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.PAGER_SUFFIX", ref sValue))
				{
					pRecord.PagerExt			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_SUFFIX", ref sValue))
				{
					pRecord.WorkExt			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_SUFFIX", ref sValue))
				{
					pRecord.HomeExt			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MOBILE_SUFFIX", ref sValue))
				{
					pRecord.MobileExt		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.ALTERNATE_SUFFIX", ref sValue))
				{
					pRecord.AlternateExt		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_EMAIL", ref sValue))
				{
					pRecord.WorkEmail		= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.PERSONAL_EMAIL", ref sValue))
				{
					pRecord.PersonalEmail	= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.CONTACTWEBADDRESS", ref sValue))
				{
					pRecord.Website			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.INSTANTMSGID", ref sValue))
				{
					pRecord.IM				= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.SPOUSENAME", ref sValue))
				{
					pRecord.Spouse			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER1", ref sValue))
				{
					pRecord.Custom1			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER2", ref sValue))
				{
					pRecord.Custom2			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER3", ref sValue))
				{
					pRecord.Custom3			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER4", ref sValue))
				{
					pRecord.Custom4			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER5", ref sValue))
				{
					pRecord.Custom5			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER6", ref sValue))
				{
					pRecord.Custom6			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER7", ref sValue))
				{
					pRecord.Custom7			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER8", ref sValue))
				{
					pRecord.Custom8			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER9", ref sValue))
				{
					pRecord.Custom9			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER10", ref sValue))
				{
					pRecord.Custom10			= sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "TBL_CONTACT.LASTRESULTS", ref sValue))
				{
					pRecord.LastResults		= sValue;
				}
				// When the flag field is unknown, GetACTAddrBoolFieldValue returns true with
				// false, so the record flag is set to false explicitly.
				bool bValue = false;
				if(GetACTAddrBoolFieldValue(pContact, "TBL_CONTACT.ISUSER", ref bValue))
				{
					pRecord.IsUser			= bValue;
				}
				if(GetACTAddrBoolFieldValue(pContact, "TBL_CONTACT.ISIMPORTED", ref bValue))
				{
					pRecord.IsImported		= bValue;
				}
				if(GetACTAddrBoolFieldValue(pContact, "TBL_CONTACT.ISPRIVATE", ref bValue))
				{
					pRecord.IsPrivate		= bValue;
				}
				// Dates are kept as OLE Automation doubles. When the field is unknown the getter
				// reports success with 0.0, which SetACTAddrDateFieldValue later treats as no
				// date.
				double dblValue = 0.0;
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.BIRTHDATE", ref dblValue))
				{
					pRecord.Birthday			= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.CREATEDATE", ref dblValue))
				{
					pRecord.CreateDate		= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.EDITDATE", ref dblValue))
				{
					pRecord.EditDate			= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.LASTATTEMPTDATE", ref dblValue))
				{
					pRecord.LastAttemptDate	= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.LASTEMAILDATE", ref dblValue))
				{
					pRecord.LastEmailDate	= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.LASTMEETDATE", ref dblValue))
				{
					pRecord.LastMeetDate		= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.LASTREACHDATE", ref dblValue))
				{
					pRecord.LastReachDate	= dblValue;
				}
				if(GetACTAddrDateFieldValue(pContact, "TBL_CONTACT.LASTLETTERDATE", ref dblValue))
				{
					pRecord.LastLetterDate	= dblValue;
				}

				// The secondary-contact fields use a different table prefix but go through the
				// same Contacts descriptor lookup.
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_FIRST_NAME", ref sValue))
				{
					pRecord.SecondaryFirstName = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_LAST_NAME", ref sValue))
				{
					pRecord.SecondaryLastName = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_CONTACT", ref sValue))
				{
					pRecord.SecondaryContact = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_COMPANY", ref sValue))
				{
					pRecord.SecondaryCompany = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_TITLE", ref sValue))
				{
					pRecord.SecondaryTitle = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_COUNTRY", ref sValue))
				{
					pRecord.SecondaryCountry = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_STATE", ref sValue))
				{
					pRecord.SecondaryState = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_CITY", ref sValue))
				{
					pRecord.SecondaryCity = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_ADDRESS_1", ref sValue))
				{
					pRecord.SecondaryAddr1 = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_ADDRESS_2", ref sValue))
				{
					pRecord.SecondaryAddr2 = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_ADDRESS_3", ref sValue))
				{
					pRecord.SecondaryAddr3 = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_POSTALCODE", ref sValue))
				{
					pRecord.SecondaryPostal = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_PHONE", ref sValue))
				{
					pRecord.SecondaryWorkPhone = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_MOBILE_PHONE", ref sValue))
				{
					pRecord.SecondaryMobilePhone = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_FAX_PHONE", ref sValue))
				{
					pRecord.SecondaryFax = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_PHONE_EXTENSION", ref sValue))
				{
					pRecord.SecondaryWorkExt = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_EMAIL", ref sValue))
				{
					pRecord.SecondaryEmail = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_WEBSITE", ref sValue))
				{
					pRecord.SecondaryWebsite = sValue;
				}
				if(GetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_IDSTATUS", ref sValue))
				{
					pRecord.SecondaryCategory = sValue;
				}
				if(GetACTAddrBoolFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_IS_PRIVATE", ref bValue))
				{
					pRecord.IsSecondaryPrivate = bValue;
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.CreateRecByContact");
				return null;
			}

			return pRecord;
		}
		/// <summary>
		/// Copies a record into a contact without saving it; the caller must call Update. Only
		/// non-empty strings and a non-zero birthday are written, so empty record fields leave the
		/// contact's existing values as they are, and read-only fields are skipped. Among the dates
		/// only Birthday is written, and no flags are written. Returns false for null arguments or
		/// an exception, which stops the copy at that point.
		/// </summary>
		public bool UpdateContactByRec(Contact pContact, ACTAddrRec pRec)
		{
			if(pContact == null || pRec == null)
				return false;

			try
			{
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.CREATEUSERID_NAME", pRec.RecordCreator);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.EDITUSERID_NAME", pRec.LastEditedBy);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MANAGEUSERID_NAME", pRec.RecordManager);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.CATEGORY", pRec.Category);

				// When FullName is empty, it is built from the name parts joined by single spaces,
				// skipping empty parts, and stored back into pRec.FullName, so the record itself
				// changes. Prefix "Dr", first "Ann", last "Lee", with no middle name or suffix,
				// gives "Dr", then "Dr Ann", then "Dr Ann Lee". If every part is empty, FullName
				// stays empty and its setter below skips it.
				if(pRec.FullName			== null || pRec.FullName.Length == 0)
				{
					if(pRec.NamePrefix != null && pRec.NamePrefix.Length > 0)
					{
						// FullName is null or empty here, and C# treats a null string as empty in
						// +, so the result is just the prefix.
						pRec.FullName = pRec.FullName + pRec.NamePrefix;
					}
					if(pRec.FirstName != null && pRec.FirstName.Length > 0)
					{
						if(pRec.FullName != null && pRec.FullName.Length > 0)
						{
							pRec.FullName = pRec.FullName + " ";
						}
						pRec.FullName = pRec.FullName + pRec.FirstName;
					}
					if(pRec.MiddleName != null && pRec.MiddleName.Length > 0)
					{
						if(pRec.FullName != null && pRec.FullName.Length > 0)
						{
							pRec.FullName = pRec.FullName + " ";
						}
						pRec.FullName = pRec.FullName + pRec.MiddleName;
					}
					if(pRec.LastName != null && pRec.LastName.Length > 0)
					{
						if(pRec.FullName != null && pRec.FullName.Length > 0)
						{
							pRec.FullName = pRec.FullName + " ";
						}
						pRec.FullName = pRec.FullName + pRec.LastName;
					}
					if(pRec.NameSuffix != null && pRec.NameSuffix.Length > 0)
					{
						if(pRec.FullName != null && pRec.FullName.Length > 0)
						{
							pRec.FullName = pRec.FullName + " ";
						}
						pRec.FullName = pRec.FullName + pRec.NameSuffix;
					}
				}

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FULLNAME", pRec.FullName);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.SALUTATION", pRec.Salutation);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.REFERREDBY", pRec.ReferredBy);

				// Makes sure a company with exactly this name exists before the contact's company
				// name field is set.
				CheckAddCompany(pRec.Company);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.COMPANYNAME", pRec.Company);

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.DEPARTMENT", pRec.Department);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.JOBTITLE", pRec.Title);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_COUNTRYNAME", pRec.WorkCountry);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_STATE", pRec.WorkState);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_CITY", pRec.WorkCity);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_LINE1", pRec.WorkAddr1);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_LINE2", pRec.WorkAddr2);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_LINE3", pRec.WorkAddr3);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_POSTALCODE", pRec.WorkPostal);

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_COUNTRYNAME", pRec.HomeCountry);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_STATE", pRec.HomeState);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_CITY", pRec.HomeCity);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_LINE1", pRec.HomeAddr1);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_LINE2", pRec.HomeAddr2);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_LINE3", pRec.HomeAddr3);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_POSTALCODE", pRec.HomePostal);

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_PHONE", pRec.WorkPhone);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_PHONE", pRec.HomePhone);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MOBILE_PHONE", pRec.MobilePhone);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.PAGER_PHONE", pRec.Pager);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FAX_PHONE", pRec.Fax);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.ALTERNATE_PHONE", pRec.AlternatePhone);

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.FAX_SUFFIX", pRec.FaxExt);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.PAGER_SUFFIX", pRec.PagerExt);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_SUFFIX", pRec.WorkExt);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.HOME_SUFFIX", pRec.HomeExt);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.MOBILE_SUFFIX", pRec.MobileExt);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.ALTERNATE_SUFFIX", pRec.AlternateExt);

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.BUSINESS_EMAIL", pRec.WorkEmail);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.PERSONAL_EMAIL", pRec.PersonalEmail);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.CONTACTWEBADDRESS", pRec.Website);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.INSTANTMSGID", pRec.IM);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.SPOUSENAME", pRec.Spouse);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER1", pRec.Custom1);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER2", pRec.Custom2);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER3", pRec.Custom3);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER4", pRec.Custom4);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER5", pRec.Custom5);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER6", pRec.Custom6);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER7", pRec.Custom7);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER8", pRec.Custom8);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER9", pRec.Custom9);
				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.USER10", pRec.Custom10);

				SetACTAddrStringFieldValue(pContact, "TBL_CONTACT.LASTRESULTS", pRec.LastResults);

				SetACTAddrDateFieldValue(pContact, "TBL_CONTACT.BIRTHDATE", pRec.Birthday);

				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_FIRST_NAME", pRec.SecondaryFirstName);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_LAST_NAME", pRec.SecondaryLastName);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_CONTACT", pRec.SecondaryContact);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_COMPANY", pRec.SecondaryCompany);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_TITLE", pRec.SecondaryTitle);

				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_COUNTRY", pRec.SecondaryCountry);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_STATE", pRec.SecondaryState);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_CITY", pRec.SecondaryCity);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_ADDRESS_1", pRec.SecondaryAddr1);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_ADDRESS_2", pRec.SecondaryAddr2);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_ADDRESS_3", pRec.SecondaryAddr3);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_POSTALCODE", pRec.SecondaryPostal);

				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_PHONE", pRec.SecondaryWorkPhone);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_MOBILE_PHONE", pRec.SecondaryMobilePhone);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_FAX_PHONE", pRec.SecondaryFax);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_PHONE_EXTENSION", pRec.SecondaryWorkExt);

				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_EMAIL", pRec.SecondaryEmail);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_WEBSITE", pRec.SecondaryWebsite);
				SetACTAddrStringFieldValue(pContact, "VWT_SECONDARY_CONTACT.SECONDARY_IDSTATUS", pRec.SecondaryCategory);
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.UpdateContactByRec");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Scans every company for an exact, case-sensitive name match. If none is found, it
		/// creates a company with that name and saves it. Returns true when a match is found or a
		/// creation was attempted, and false for a null or empty name or after an exception. Each
		/// call reads the full company list, so the work per record grows with the number of
		/// companies.
		/// </summary>
		private bool CheckAddCompany(string sCompanyName)
		{
			try
			{
				if(sCompanyName != null && sCompanyName.Length > 0)
				{
					int i, nCount;

					CompanyList pACTCompanyList = m_pFramework.Companies.GetCompanies(null);
					nCount = pACTCompanyList.Count;
					for(i = 0; i < nCount; i++)
					{
						Company pCompany = pACTCompanyList[i];
						if(pCompany.Name == sCompanyName)
						{
							return true;
						}
					}

					Company pNewCompany = m_pFramework.Companies.CreateCompany();
					if(pNewCompany != null)
					{
						pNewCompany.Name = sCompanyName;
						pNewCompany.Update();
					}

					return true;
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.CheckAddCompany");
			}

			return false;
		}

		/// <summary>
		/// Reads the field through the Fields indexer and casts it to Guid. Returns false only for
		/// a null contact or an empty field name; after a failed read or cast it still returns
		/// true, with sValue set to null.
		/// </summary>
		private bool GetACTAddrGUIDFieldValue(Contact pACTContact, string sFieldName, ref string sValue)
		{
			if(pACTContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				Guid pValue = (Guid)pACTContact.Fields[sFieldName];
				sValue = Convert.ToString(pValue);
			}
			catch(Exception e)
			{
				sValue = null;
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.GetACTAddrGUIDFieldValue (" + sFieldName + ")");
			}
			return true;
		}
		/// <summary>
		/// Looks the field up by name through a Contacts descriptor and casts its value to string.
		/// An unknown field name gives a null descriptor, an empty string and true, so the caller
		/// stores "". A failed cast or lookup gives null and false and is logged.
		/// </summary>
		private bool GetACTAddrStringFieldValue(Contact pACTContact, string sFieldName, ref string sValue)
		{
			if(pACTContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				DBFieldDescriptor pFD = m_pFramework.Contacts.GetFieldDescriptor(sFieldName);
				if(pFD != null)
				{
					sValue = (string)pFD.GetValue(pACTContact);
				}
				else
				{
					sValue = string.Empty;
				}
			}
			catch(Exception e)
			{
				sValue = null;
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.GetACTAddrStringFieldValue (" + sFieldName + ")");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Same lookup as the string getter, but casts to DateTime and converts with ToOADate:
		/// whole days plus a fraction for the time of day, where .5 means noon. An unknown field
		/// gives 0.0 and true. Any exception, such as a value that is not a DateTime, gives 0.0 and
		/// false and, unlike the string getter, is not logged.
		/// </summary>
		private bool GetACTAddrDateFieldValue(Contact pACTContact, string sFieldName, ref double dblValue)
		{
			if(pACTContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				DBFieldDescriptor pFD = m_pFramework.Contacts.GetFieldDescriptor(sFieldName);
				if(pFD != null)
				{
					DateTime pValue = (DateTime)pFD.GetValue(pACTContact);
					dblValue = pValue.ToOADate();
				}
				else
				{
					dblValue = 0.0;
				}
			}
			catch(Exception)
			{
				dblValue = 0.0;
				return false;
			}

			return true;
		}
		/// <summary>
		/// An unknown field gives false and true. A failed cast gives false and false, without
		/// logging.
		/// </summary>
		private bool GetACTAddrBoolFieldValue(Contact pACTContact, string sFieldName, ref bool bValue)
		{
			if(pACTContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				DBFieldDescriptor pFD = m_pFramework.Contacts.GetFieldDescriptor(sFieldName);
				if(pFD != null)
				{
					bValue = (bool)pFD.GetValue(pACTContact);
				}
				else
				{
					bValue = false;
				}
			}
			catch(Exception)
			{
				bValue = false;
				return false;
			}

			return true;
		}

		/// <summary>
		/// Writes only non-null, non-empty values, and only to fields that exist and are not
		/// read-only. Skipped cases still return true, so this setter can never clear a field.
		/// Exceptions are logged and give false.
		/// </summary>
		private bool SetACTAddrStringFieldValue(Contact pContact, string sFieldName, string sFieldValue)
		{
			if(pContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				if(sFieldValue != null && sFieldValue.Length > 0)
				{
					DBFieldDescriptor pFD = m_pFramework.Contacts.GetFieldDescriptor(sFieldName);
					if(pFD != null && !pFD.IsReadOnly)
					{
						pFD.SetValue(pContact, sFieldValue);
					}
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.SetACTAddrStringFieldValue (" + sFieldName + ")");
				return false;
			}

			return true;
		}
		/// <summary>
		/// Unlike the string and date setters, every value is written, false included; only unknown
		/// or read-only fields are skipped.
		/// </summary>
		private bool SetACTAddrBoolFieldValue(Contact pContact, string sFieldName, bool bFieldValue)
		{
			if(pContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				DBFieldDescriptor pFD = m_pFramework.Contacts.GetFieldDescriptor(sFieldName);
				if(pFD != null && !pFD.IsReadOnly)
				{
					pFD.SetValue(pContact, bFieldValue);
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.SetACTAddrBoolFieldValue (" + sFieldName + ")");
				return false;
			}

			return true;
		}
		/// <summary>
		/// 0.0 means no date and is skipped. Any other value is turned back into a DateTime with
		/// FromOADate, the inverse of ToOADate in the getter. A value outside the OLE Automation
		/// range makes FromOADate throw, which is logged and gives false.
		/// </summary>
		private bool SetACTAddrDateFieldValue(Contact pContact, string sFieldName, double dblFieldValue)
		{
			if(pContact == null || sFieldName == null || sFieldName.Length == 0)
				return false;

			try
			{
				if(dblFieldValue != 0.0)
				{
					DateTime pValue = DateTime.FromOADate(dblFieldValue);
					DBFieldDescriptor pFD = m_pFramework.Contacts.GetFieldDescriptor(sFieldName);
					if(pFD != null && !pFD.IsReadOnly)
					{
						pFD.SetValue(pContact, pValue);
					}
				}
			}
			catch(Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTAddrMgr.SetACTAddrDateFieldValue (" + sFieldName + ")");
				return false;
			}

			return true;
		}
	}
}
