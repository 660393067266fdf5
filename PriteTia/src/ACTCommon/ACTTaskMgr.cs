using System;
using System.Collections;
using System.IO;
using Act.Framework;
using Act.Shared.Collections;
using Act.Framework.Activities;
using Act.Framework.Opportunities;
using Act.Framework.ComponentModel;
using Act.Framework.ActivityAccessors;

using PriteTia.Common;

namespace PriteTia.ACTCommon
{
	/// <summary>
	/// Summary description for ACTTaskMgr.
	/// </summary>
	public class ACTTaskMgr
	{
		// Database logon info
		private string	m_sPad;
		private string	m_sUser;
		private string	m_sPassword;


		// ACT! interface member
		// Binary file to results to 
		private ArrayList		m_alData = new ArrayList();
		private	CsBinFile	m_pFile = new CsBinFile();
		// Parameter file
		private ACTParamFile		m_pParamFile = new ACTParamFile();

		// Working mode: read or write
		private int		m_nCurrMode;
		private string	m_sOutputFile;
		private string m_sOutputPath;

		private string m_sErrorFile;
		private string m_sStatusFile;
		// Record number of error	
		private int		m_nErrorNo;	

		// Whether output opporunity items and notes
		private bool	m_bOpp;
		private bool	m_bOppNotes;

		// Reporting mechaninm and debug information
		private string m_sDebugPath;
		private string m_sDebugFile;
		private int			m_nDebugLevel;
		private bool		m_bEnableDebug;

		// Database enties
		private ActFramework m_pFramework = new ActFramework();


		//=========================================================================
		/// <summary>
		/// Initialized error report
		/// </summary>
		private void InitErrorReport()
		{
			try
			{
				// Test whether the file exists
				if (File.Exists(m_sOutputPath + m_sErrorFile) == true)
				{
					// The file exists, delete the file to make it empty
					File.Delete(m_sOutputPath + m_sErrorFile);
				}

				// Create a new file
				StreamWriter sw = File.CreateText(m_sOutputPath + m_sErrorFile);
				if (sw != null)
				{
					// Write information into the file
					sw.WriteLine("[Error]");
					m_nErrorNo = 0;
					
					// Close the opened file
					sw.Close();
				}
			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.InitErrorReport");
			}
		}

		//=========================================================================
		/// <summary>
		/// Append a new error record into the error report
		/// </summary>
		private void ReportError(string sError)
		{
			try 
			{
				FileStream fs;
				StreamWriter sw = File.AppendText(m_sOutputPath + m_sErrorFile);
				if (sw != null)
				{
					// Increase error number
					m_nErrorNo ++;
					// Write header
					sw.Write("Error.");
					sw.Write(m_nErrorNo);

					// Close the opened file
					sw.Close();
				}

				// Write the error string
				fs = File.Open(m_sOutputPath + m_sErrorFile, FileMode.Append, FileAccess.Write);
				if (fs != null)
				{
					BinaryWriter	bw = new BinaryWriter(fs);
					if (bw != null)
					{
						string s = "=" + sError + "\r\n";
						byte[] bs = System.Text.Encoding.Default.GetBytes(s);
						bw.Write(bs);
						bw.Close();
					}
					// Close the opened file
					fs.Close();
				}

			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.ReportError");
			}
		}


		//=========================================================================
		/// <summary>
		/// Finish error reporting
		/// </summary>
		private void FiniErrorReport()
		{
			try 
			{
				StreamWriter sw = File.AppendText(m_sOutputPath + m_sErrorFile);
				if (sw != null)
				{
					// Write error number
					sw.Write("Error.Count=");
					sw.Write(m_nErrorNo);
					sw.WriteLine("");

					// Close the opened file
					sw.Close();
				}
			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.FiniErrorReport");
			}
		}


		//=========================================================================
		/// <summary>
		/// Write the information into the status file
		/// </summary>
		private void ReportStatus(string sStatus)
		{
			try 
			{
				// CreateText truncates, so only the last status line survives, and it is written
				// as UTF-8 unlike the error text.
				StreamWriter sw = File.CreateText(m_sOutputPath + m_sStatusFile);
				if (sw != null)
				{
					sw.WriteLine(sStatus);

					// Close the opened file
					sw.Close();
				}
			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.ReportStatus");
			}
		}
		#region Load&save file

		//=========================================================================
		/// <summary>
		/// Update and apply parameters
		/// </summary>
		public bool UpdateParams(string sParamFile)
		{
			if (m_pParamFile.LoadFromFile(sParamFile) == true)
			{
				// Values are taken as given; the numeric ones go through Convert.ToInt32, which
				// throws on non-numeric text and is not caught here.
				m_sPad = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PAD);
				m_sUser = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_USER);
				m_sPassword = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PASSWORD);
				m_nCurrMode = Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_MODE));
				m_sOutputFile =  m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUPTUTFILE);
				m_sOutputPath =  m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUTPUTPATH);
				m_sErrorFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_ERRORFILE);
				m_sStatusFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_STATUSFILE);

				// Any nonzero value turns on opportunities and opportunity notes.
				m_bOpp = (Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_INCOPP)) != 0);
				m_bOppNotes = (Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_INCOPPNOTES)) != 0);
				
				// Debug parameters
				m_sDebugPath = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGPATH);
				m_sDebugFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGFILE);
				m_nDebugLevel = Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGLEVEL));
				m_bEnableDebug = (Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGENABLE)) != 0);
				// Debug settings are applied globally through CsDebug, so they affect all later
				// logging in the process.
				CsDebug.SetDebugFPath(m_sDebugPath);
				CsDebug.SetDebugFName(m_sDebugFile);
				CsDebug.SetDebugLogLevel(m_nDebugLevel);
				CsDebug.EnableDebugLog(m_bEnableDebug);

				return true;
			}

			return false;

		}


		//=========================================================================
		/// <summary>
		/// Remove all the records in the dictionary
		/// </summary>
		public void ClearAll()
		{
			// Remove all the records
			m_alData.Clear();
		}


		//=========================================================================
		/// <summary>
		/// Load records from an external binary file
		/// </summary>
		public bool LoadFromFile(string sFile)
		{
			// Clear all the records info the dictionary
			m_alData.Clear();

			// Open file with read mode
			if (m_pFile.Open(sFile, CsBinFile.OPEN_MODE_READ) == true)
			{
				int				i;
				ACTTaskRec	pRec;

				// Count stays 0 if the read fails, so an empty file loads no records but still
				// returns true.
				int nNum = 0;
				// Read number of records
				m_pFile.ReadInt32(ref nNum);
				// Read records from file one by one
				for (i = 0; i < nNum; i ++)
				{
					// Create a new record instance
					pRec = new ACTTaskRec();

					// Read record data from file; a record that fails part way fails the whole
					// load, so nothing is saved
					if (pRec.ReadFromFile(m_pFile) == false)
					{
						m_pFile.Close();
						return false;
					}
					// Save the record to store
					AddRecord(pRec);
				}


				// Close the opened file
				m_pFile.Close();

				return true;
			}

			CsDebug.LogError("Failed to open file: " + sFile, "ACTTaskMgr.LoadFromFile");
			return false;
		}


		//=========================================================================
		/// <summary>
		/// Save records from an external binary file
		/// </summary>
		public bool SaveToFile(string sFile)
		{
			// Open file with write mode
			if (m_pFile.Open(sFile, CsBinFile.OPEN_MODE_WRITE) == true)
			{
				int				i;
				ACTTaskRec	pRec;
	
				// Count is written before the loop, while a null entry is skipped, so count and
				// record body can disagree; AddRecord never stores null.
				int nNum = m_alData.Count;
				// Write number of records
				m_pFile.WriteInt32(nNum);
				// Write records in external file one by one
				for (i = 0; i < nNum; i ++)
				{
					// Read the specified record
					pRec = GetRecord(i);
					if (pRec != null)
					{
						// Write the record into file
						pRec.SaveToFile(m_pFile);
					}
				}

				// Close the opened file; a failed flush means the file is incomplete
				return m_pFile.Close();
			}

			CsDebug.LogError("Failed to open file: " + sFile, "ACTTaskMgr.SaveToFile");
			return false;
		}
		#endregion

		#region Record operation
		//=========================================================================
		/// <summary>
		/// Add a new record into the data store
		/// </summary>
		public ACTTaskRec AddRecord(ACTTaskRec	rec)
		{
			if (rec == null)
			{
				return null;
			}

			// Simple checking for frequecy activity record
			if (m_alData.Count > 0)
			{
				// Only the last stored record is compared, so duplicates are caught only when
				// adjacent, as happens with consecutive occurrences of one recurring activity.
				// Only a recurring record is compared, so distinct to-dos that share a subject
				// are all kept.
				ACTTaskRec oldRec = (ACTTaskRec)m_alData[m_alData.Count - 1];
				if ((oldRec != null) && (rec.RecurFreq > 0) &&
					(rec.Name.CompareTo(oldRec.Name) == 0) && 
					(rec.RecurPeriod == oldRec.RecurPeriod))
				{
					// The existing record is returned instead of the new one, so callers cannot
					// tell a skip from an add.
					return oldRec;
				}
			}
			// Append a new record
			m_alData.Add(rec);
			return (ACTTaskRec)m_alData[m_alData.Count - 1];
		}


		//=========================================================================
		/// <summary>
		/// Delete the specified record
		/// </summary>
		public bool DelRecord(int nIndex)
		{
			if ((nIndex >= 0) && (nIndex < m_alData.Count))
			{
				m_alData.RemoveAt(nIndex);
				return true;
			}

			return false;
		}

		
		//=========================================================================
		/// <summary>
		/// Get number of records in the registered tasks
		/// </summary>
		public int Count
		{
			get { return m_alData.Count; }
		}


		//=========================================================================
		/// <summary>
		/// Get the specified record
		/// </summary>
		public ACTTaskRec GetRecord(int nIndex)
		{
			if ((nIndex >= 0) && (nIndex < m_alData.Count))
			{
				return (ACTTaskRec)m_alData[nIndex];
			}

			return null;
		}



		//=========================================================================
		/// <summary>
		/// Read records from database and save into the specified file
		/// </summary>
		public bool Run()
		{
			bool		bResult = false;

			// The error file is reset before either mode, and the footer is written whatever the
			// outcome.
			InitErrorReport();

			if (m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_READ)
			{
				// Invoke ACT! API to retrieve task records
				if ((LoadFromDB() == true) && (SaveToFile(m_sOutputPath + m_sOutputFile) == true))
				{
					bResult = true;
				}
			}
			else
				if (m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_WRITE)
				{
					// Read records from file
					if ((LoadFromFile(m_sOutputPath + m_sOutputFile) == true) && (SaveToDB() == true))
					{
						bResult = true;
					}
				}

			FiniErrorReport();

			return bResult;
		}


		#endregion

		//#####################################################################
		#region Internal functions which invoke ACT! API to communicate with ACT! SQL database


		//=========================================================================
		/// <summary>
		/// Load records from database
		/// </summary>
		public bool LoadFromDB()
		{
			try
			{
				ReportStatus("Loading ACT! Todos, loging on ACT! database...");
				CsDebug.LogMsg("Loading ACT! Todos, loging on ACT! database...", "ACTTaskMgr.LoadFromDB");
				m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);
				CsDebug.LogMsg("Logon database successfully.", "ACTTaskMgr.LoadFromDB");

				ReportStatus("Retriving ACT! Todo Activity information...");
				CsDebug.LogMsg("Retriving ACT! Todo Activity information...", "ACTTaskMgr.LoadFromDB");

				// Calcualte time range: five years back and five years ahead
				DateTime StartDate, EndDate;
				// Example: run on 2 Mar of year Y covers 2 Mar Y-5 to 2 Mar Y+5; activities outside
				// that window are never exported.
				StartDate = DateTime.Now.AddYears(-5);
				EndDate = DateTime.Now.AddYears(5);
				ActivityList lst = m_pFramework.Activities.GetActivityList(null, null, StartDate, EndDate);
				foreach (Activity act in lst)
				{
					// Copy value
					ACTTaskRec rec = CreateRecByActivity(act);
					if (rec != null)
					{
						AddRecord(rec);
					}
				}
				
				ReportStatus("Retriving ACT! Todo Activity information finished.");
				CsDebug.LogMsg("Retrieving ACT! Todo Activity information finished.", "ACTTaskMgr.LoadFromDB");

				// Whether to include opportunity item
				if (m_bOpp == true)
				{
					ReportStatus("Retrieving ACT! Opportunity information...");

					// Get opportunity information
					DBFieldDescriptor		pField = m_pFramework.Contacts.GetFieldDescriptor("TBL_OPPORTUNITY.NAME", true);
					// Opportunities are converted into task records and appended after the to-dos,
					// sorted by opportunity name.
					OpportunityList lstOpps = m_pFramework.Opportunities.GetOpportunities(new Act.Shared.Collections.SortCriteria(pField, System.ComponentModel.ListSortDirection.Ascending));
					foreach (Opportunity opp in lstOpps)
					{
						ACTOppRec	rec = new ACTOppRec();
						if (rec != null)
						{
							if (rec.FromOppObj(opp) == true)
							{
								// Create ACT task record and then save it
								ACTTaskRec	trec = new ACTTaskRec();
								if (trec != null)
								{
									rec.ToTaskRec(ref trec, m_bOppNotes);
									AddRecord(trec);
								}
							}
							else
							{
								CsDebug.LogError("Failed to convert opportunity object information to record. Ignore this error.", "ACTTaskMgr.LoadFromDB");
							}
						}
						else
						{
							CsDebug.LogError("Failed to create opportunity record. Ignore this error.", "ACTTaskMgr.LoadFromDB");
						}
					}
					ReportStatus("Retrieving ACT! Opportunity information finished.");
				}
			}
			catch (System.Exception e) 
			{
				// A failed logon or read ends the load; the error file reports it.
				ReportError(e.Message);
				CsDebug.LogException(e, "Aborted", "ACTTaskMgr.LoadFromDB");
				return false;
			}

			return true;
		}


		//=========================================================================
		/// <summary>
		/// Save records into database
		/// </summary>
		public bool SaveToDB()
		{
			try
			{
				ReportStatus("Saving ACT! Todos, loging on ACT! database...");
				CsDebug.LogMsg("Saving ACT! Todos, loging on ACT! database...", "ACTTaskMgr.SaveToDB");
				m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);
				CsDebug.LogMsg("Logon database successfully.", "ACTTaskMgr.SaveToDB");

				for (int i = 0; i < m_alData.Count; i ++)
				{
					// Read the specified record
					ACTTaskRec pRec = GetRecord(i);
					// Records without type WRITE or DEL are skipped, so READ records loaded back
					// from the file cause no change.
					if (pRec.Type == ACTCommData.ACT_RECTYPE_WRITE)
					{
						// Determine the action by task status
						if (pRec.Status == ACTCommData.ACT_STATUS_NEW)
						{
							CsDebug.LogMsg("Found a new record. Create new activity.", "ACTTaskMgr.SaveToDB");
							// Create new task
							ActivityTemplate pAct = m_pFramework.Activities.CreateActivity(Act.Framework.Activities.StandardActivityType.ToDo);
							if (pAct != null)
							{
								// Set attribution for current user
								CsDebug.LogMsg("New activity record is created, update the related values.", "ACTTaskMgr.SaveToDB");
								// New to-dos are linked to the logged-on user's own contact
								// record.
								pAct.ActivityContacts.Add(m_pFramework.Contacts.GetMyRecord());
								// Update task; one whose values could not all be set is not saved
								if (UpdateActivityTempByRec(pAct, pRec) == true)
								{
									pAct.Update();
									CsDebug.LogMsg("Values are updated successfully.", "ACTTaskMgr.SaveToDB");
								}
							}
						}
						else if (pRec.Status == ACTCommData.ACT_STATUS_MODIFIED)
						{
							CsDebug.LogMsg("Found a modified record. Update the related values.", "ACTTaskMgr.SaveToDB");
							// Fing an activity with the specified id
							ActivityList lstActs = m_pFramework.Activities.GetActivityInstancesByActivityId(new Guid(pRec.ID));
							Activity pAct = null;
							if (lstActs.Count > 0)
							{
								// Only the first instance returned for the ID is updated or
								// deleted.
								pAct = lstActs[0];
							}
							if (pAct != null)
							{
								// Update task; one whose values could not all be set is not saved
								if (UpdateActivityByRec(pAct, pRec) == true)
								{
									pAct.Update();
									CsDebug.LogMsg("Record values are updated successfully.", "ACTTaskMgr.SaveToDB");
								}
							}
							else
							{
								CsDebug.LogError("Can not find the corresponding record. ID = " + pRec.ID, "ACTTaskMgr.SaveToDB");
							}
						}
					}
					else
					{
						if (pRec.Type == ACTCommData.ACT_RECTYPE_DEL)
						{
							// Delete existed record
							CsDebug.LogMsg("Delete existed record.", "ACTTaskMgr.SaveToDB");
							ActivityList lstActs = m_pFramework.Activities.GetActivityInstancesByActivityId(new Guid(pRec.ID));
							Activity pAct = null;
							if (lstActs.Count > 0)
							{
								pAct = lstActs[0];
							}
							if (pAct != null)
							{
								m_pFramework.Activities.DeleteActivity(pAct, pAct.Organizer, true);
							}
							else
							{
								CsDebug.LogMsg("Record not found. Failed to delete record.", "ACTTaskMgr.SaveToDB");
							}
						}
					}
				}
			}
			catch (System.Exception e) 
			{
				// Any failure stops the batch; records already saved stay saved.
				ReportError(e.Message);
				CsDebug.LogException(e, "Aborted", "ACTTaskMgr.SaveToDB");
				return false;
			}

			return true;
		}
		#endregion


		//#####################################################################
		#region Implementation functions for dealing with values of records in ACT! datbase


		//=========================================================================
		/// <summary>
		/// Create a new ACT! record instance according to the specified activity in ACT! database
		/// </summary>
		public ACTTaskRec CreateRecByActivity(Activity pActivity)
		{
			ACTTaskRec		rec = new ACTTaskRec();
			try
			{
				if ((pActivity != null) && (rec != null))
				{
					// Only activities with type id 2 are exported; other activity types yield null
					// and are not added.
					if (pActivity.Type.ActivityTypeId == 2)
					{
						rec.ID = Convert.ToString(pActivity.ActivityId);
						rec.Name = pActivity.Regarding;
						rec.Location = pActivity.Location;
						rec.Details = pActivity.Details;
						rec.IsPrivate = pActivity.IsPrivate;
						rec.CreateDate = pActivity.CreateDate.ToOADate();
						rec.EditDate = pActivity.EditDate.ToOADate();
						rec.Priority = pActivity.PriorityId;
						rec.DueDate = pActivity.EndTime.ToOADate();
						// An end time whose OA date is 0 (30 Dec 1899) falls back to the start
						// time.
						if (rec.DueDate == 0)
						{
							rec.DueDate = pActivity.StartTime.ToOADate();
						}
						rec.RecurDay = pActivity.RecurDay;
						rec.RecurDayType = (int)pActivity.RecurDayType;
						rec.RecurEndDate = pActivity.RecurEndDate.ToOADate();
						rec.RecurFreq = pActivity.RecurFreq;
						rec.RecurModifier = (int)pActivity.RecurModifier;
						rec.RecurMonth = pActivity.RecurMonth;
						// RecurPeriod is part of the duplicate check in AddRecord, so it must be
						// set before the record is added.
						rec.RecurPeriod = (int)pActivity.RecurPeriod;
					}
					else
					{
						// Ignored
						return null;
					}
				}
			} 
			catch (System.Exception e)
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.CreateRecByActivity");
				return null;
			}

			return rec;
		}


		//=========================================================================
		/// <summary>
		/// Update an existing activity in ACT! database according to the specified task record configuration
		/// </summary>
		public bool UpdateActivityByRec(Activity pActivity, ACTTaskRec pRec)
		{
			try
			{
				if ((pActivity != null) && (pRec != null))
				{
						// Empty text fields never clear existing values; only non-empty strings
						// overwrite.
						if ((pRec.Name != null) && (pRec.Name.Length > 0))
						{
							pActivity.Regarding = pRec.Name;
						}
						if ((pRec.Location != null) && (pRec.Location.Length > 0))
						{
							pActivity.Location = pRec.Location;
						}
						if ((pRec.Details != null) && (pRec.Details.Length > 0))
						{
							pActivity.Details = pRec.Details;
						}
						// A DueDate of 0 means no change; otherwise start and end are both set to
						// the same moment.
						if (pRec.DueDate != 0)
						{
							pActivity.StartTime = DateTime.FromOADate(pRec.DueDate);
							pActivity.EndTime = DateTime.FromOADate(pRec.DueDate);
						}
	
						// Set whether activity is private
						pActivity.IsPrivate = pRec.IsPrivate;
						// Privacy and priority are always overwritten, even when the record left
						// them at default values.
						pActivity.Priority = m_pFramework.Activities.GetActivityPriority(pRec.Priority);
	
						// If a recurring activity, update the recurring activity specification
						if (pRec.RecurFreq > 0)
						{
							ActivityRecurSpec pSpec = new ActivityRecurSpec();
							pSpec.Day = new ActivityRecurDay(pRec.RecurDay);
							pSpec.DayType = (ActivityRecurDayType)pRec.RecurDayType;
							pSpec.EndDate = DateTime.FromOADate(pRec.RecurEndDate);
							pSpec.Frequency = pRec.RecurFreq;
							pSpec.Modifier = (ActivityRecurModifier)pRec.RecurModifier;
							pSpec.Month = pRec.RecurMonth;
							pSpec.Period = (ActivityRecurPeriod)pRec.RecurPeriod;

							pActivity.SetRecurSpecValues(pSpec);
						}
				}
			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.UpdateActivityByRec");
				return false;
			}

			return true;
		}


		//=========================================================================
		/// <summary>
		/// Update an existing activity template in ACT! database according to the specified task record configurations
		/// </summary>
		public bool UpdateActivityTempByRec(ActivityTemplate pActivity, ACTTaskRec pRec)
		{
			try
			{
				if ((pActivity != null) && (pRec != null))
				{
					if ((pRec.Name != null) && (pRec.Name.Length > 0))
					{
						pActivity.Regarding = pRec.Name;
					}
					if ((pRec.Location != null) && (pRec.Location.Length > 0))
					{
						pActivity.Location = pRec.Location;
					}
					if ((pRec.Details != null) && (pRec.Details.Length > 0))
					{
						pActivity.Details = pRec.Details;
					}
					if (pRec.DueDate != 0)
					{
						pActivity.StartTime = DateTime.FromOADate(pRec.DueDate);
						pActivity.EndTime = DateTime.FromOADate(pRec.DueDate);
					}
	
					// Set whether activity is private
					pActivity.IsPrivate = pRec.IsPrivate;
					pActivity.Priority = m_pFramework.Activities.GetActivityPriority(pRec.Priority);
	
					// If a recurring activity, update the recurring activity specification
					if (pRec.RecurFreq > 0)
					{
						ActivityRecurSpec pSpec = new ActivityRecurSpec();
						pSpec.Day = new ActivityRecurDay(pRec.RecurDay);
						pSpec.DayType = (ActivityRecurDayType)pRec.RecurDayType;
						pSpec.EndDate = DateTime.FromOADate(pRec.RecurEndDate);
						pSpec.Frequency = pRec.RecurFreq;
						pSpec.Modifier = (ActivityRecurModifier)pRec.RecurModifier;
						pSpec.Month = pRec.RecurMonth;
						pSpec.Period = (ActivityRecurPeriod)pRec.RecurPeriod;

						// Applied only when RecurFreq is positive; a frequency of 0 creates a
						// non-recurring to-do.
						pActivity.SetRecurSpecValues(pSpec);
					}
				}
			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTTaskMgr.UpdateActivityTempByRec");
				return false;
			}

			return true;
		}
		#endregion

		//=========================================================================

	}
}
