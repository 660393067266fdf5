/*
 * Moves calendar records between the ACT! database and a binary file, in the direction set by the
 * mode in a parameter file. UpdateParams must run before Run, because it fills the logon data,
 * paths, mode and debug settings that the rest of the class reads. Run starts an error report,
 * then in read mode loads activities from the database into m_alData and writes them to the output
 * file; in write mode it loads m_alData from that file and creates, changes or deletes activities
 * to match. The error and status reports live in the same output path as the data file.
 */
using PriteTia.Common;
using System;
using System.Collections;
using System.Text;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.ActivityAccessors;
using System.IO;

namespace PriteTia.ACTCommon
{
	public class ACTDateMgr
	{
		/// <summary>
		/// ACT data manager to manipulate ACT! date data
		/// </summary>

		ArrayList m_alData = new ArrayList();

		/// <summary>
		/// One reader and writer shared by LoadFromFile and SaveToFile; each opens it and closes it
		/// before returning.
		/// </summary>
		CsBinFile m_pFile = new CsBinFile();
		ACTParamFile m_pParamFile = new ACTParamFile();
		/// <summary>
		/// LoadFromDB and SaveToDB both call LogOn on this same framework object.
		/// </summary>
		ActFramework m_pFramework = new ActFramework();

		/// <summary>
		/// Logon values, set only by UpdateParams.
		/// </summary>
		string m_sPad;
		string m_sUser;
		string m_sPassword;

		/// <summary>
		/// Run compares this with ACT_PARAM_MODE_READ (1) and ACT_PARAM_MODE_WRITE (2); any other
		/// value, including ACT_PARAM_MODE_NONE (0), makes Run write an empty error report and
		/// return false.
		/// </summary>
		int m_nCurrMode;

		/// <summary>
		/// The path is joined to file names by plain string concatenation, so it must end with its
		/// separator or it runs into the file name.
		/// </summary>
		string m_sOutputFile;
		string m_sOutputPath;
		string m_sErrorFile;
		string m_sStatusFile;
		/// <summary>
		/// Error counter: InitErrorReport resets it, ReportError increments it and FiniErrorReport
		/// writes its final value.
		/// </summary>
		int m_nErrorNo;

		string m_sDebugPath;
		string m_sDebugFile;
		int m_nDebugLevel;
		bool m_bEnableDebug;

		/*
		 *  Initial error report
		 */
		void InitErrorReport()
		{
			// Deletes and recreates the error file with an "[Error]" header; any failure is only
			// logged, so Run carries on without a report.
			try
			{
				if( File.Exists(m_sOutputPath + m_sErrorFile) )
				{
					File.Delete( m_sOutputPath + m_sErrorFile );
				}

				StreamWriter sw = File.CreateText( m_sOutputPath + m_sErrorFile );
				if( sw != null )
				{
					sw.WriteLine( "[Error]" );
					m_nErrorNo = 0;
					sw.Close();
				}
			}
			catch( Exception ex )
			{
				CsDebug.LogException( ex, "Ignored", "ACTDateMgr.InitErrorReport" );
			}
		}

		/*
		 * Report error message
		 */
		void ReportError( string sError )
		{
			try
			{
				// Each error becomes one line, "Error.N=message"; the text writer adds no newline,
				// and it is closed before the file is reopened for the second half.
				StreamWriter sw = File.AppendText( m_sOutputPath + m_sErrorFile );
				if( sw != null )
				{
					m_nErrorNo += 1;

					sw.Write( "Error." );
					sw.Write( m_nErrorNo );
					sw.Close();
				}

				FileStream fs = File.Open( m_sOutputPath + m_sErrorFile, FileMode.Append, FileAccess.Write );
				if( fs != null )
				{
					BinaryWriter bw = new BinaryWriter( fs );
					if( bw != null )
					{
						string sOutString = "=" + sError + "\r\n";
						// The message is written as raw bytes in the system default encoding,
						// followed by CRLF.
						byte[] arr = System.Text.Encoding.Default.GetBytes( sOutString );

						bw.Write( arr );
						bw.Close();
					}
					fs.Close();
				}
			}
			catch( Exception ex )
			{
				CsDebug.LogException( ex, "Ignored", "ACTDateMgr.ReportError" );
			}
		}

		/*
		 *  Finalize error report
		 */
		void FiniErrorReport()
		{
			try
			{
				// Closes the report with an "Error.Count=N" line, where N is the number of
				// ReportError calls since InitErrorReport.
				StreamWriter sw = File.AppendText( m_sOutputPath + m_sErrorFile );
				if( sw != null )
				{
					sw.Write( "Error.Count=" );
					sw.Write( m_nErrorNo );
					sw.WriteLine( "" );
					sw.Close();
				}
			}
			catch( Exception ex )
			{
				CsDebug.LogException( ex, "Ignored", "ACTDateMgr.FiniErrorReport" );
			}
		}

		/*
		 * Report status message
		 */
		void ReportStatus( string sStatus )
		{
			try
			{
				// CreateText overwrites the file, so the status file holds only the latest
				// message.
				StreamWriter sw = File.CreateText( m_sOutputPath + m_sStatusFile );
				if( sw != null )
				{
					sw.WriteLine( sStatus );
					sw.Close();
				}
			}
			catch( Exception ex )
			{
				CsDebug.LogException( ex, "Ignored", "ACTDateMgr.ReportStatus" );
			}
		}

		/*
		 * UpdateParams are used to update work parameters from configuration file.
		 */
		public bool UpdateParams(string sParamFile)
		{
			// GetParam indexes the dictionary directly, so a parameter missing from the file
			// throws KeyNotFoundException here, which this method does not catch; a non-numeric
			// mode or debug value throws from Convert.ToInt32.
			if (m_pParamFile.LoadFromFile(sParamFile))
			{
				m_sPad = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PAD);
				m_sUser = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_USER);
				m_sPassword = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_PASSWORD);
				m_nCurrMode = System.Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_MODE));
				m_sOutputFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUPTUTFILE);
				m_sOutputPath = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_OUTPUTPATH);
				m_sErrorFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_ERRORFILE);
				m_sStatusFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_STATUSFILE);
				m_sDebugPath = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGPATH);
				m_sDebugFile = m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGFILE);
				m_nDebugLevel = System.Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGLEVEL));
				// Any nonzero value enables logging, e.g. "1" or "2".
				m_bEnableDebug = (System.Convert.ToInt32(m_pParamFile.GetParam(ACTParamFile.ACT_PARAM_DEBUGENABLE))==0) ? false : true;

				// Debug settings are passed to the native library only after a successful load; a
				// false return leaves the earlier settings in place.
				CsDebug.SetDebugFPath( m_sDebugPath );
				CsDebug.SetDebugFName( m_sDebugFile );
				CsDebug.SetDebugLogLevel( m_nDebugLevel );
				CsDebug.EnableDebugLog( m_bEnableDebug );
				return true;
			}
			return false;
		}

		/*
		 * Clear all the records
		 */
		public void ClearAll()
		{
			m_alData.Clear();
		}

		/*
		 * Load all records from binary file
		 * 
		 * sFile - The binary file to load records from.
		 */
		public bool LoadFromFile(string sFile)
		{
			// The list is emptied first; if a record fails part way, the records read before it
			// stay in the list.
			m_alData.Clear();

			if (m_pFile.Open(sFile, CsBinFile.OPEN_MODE_READ))
			{
				int i;
				int nSize = 0;

				m_pFile.ReadInt32(ref nSize);
				for (i = 0; i < nSize; i++)
				{
					ACTDateRec rec = new ACTDateRec();

					// A record that fails to read fails the whole load, so nothing is saved.
					if (rec.ReadFromFile(m_pFile) == false)
					{
						m_pFile.Close();
						return false;
					}
					// AddRecord can drop a record equal to the one before it, so Count can end
					// lower than nSize.
					AddRecord(rec);
				}

				m_pFile.Close();
				return true;
			}

			CsDebug.LogError("Failed to open file: " + sFile, "ACTDateMgr.LoadFromFile");
			return false;
		}

		/*
		 * Save all records to binary file
		 * 
		 * sFile - The binary file name to save records to.
		 */
		public bool SaveToFile(string sFile)
		{
			// Writes the list count and then each record; the result of each record write is not
			// checked, and the return value comes from Close.
			if (m_pFile.Open(sFile, CsBinFile.OPEN_MODE_WRITE))
			{
				int i;
				int nSize = m_alData.Count;

				m_pFile.WriteInt32(nSize);
				for (i = 0; i < nSize; i++)
				{
					ACTDateRec rec = GetRecord(i);
					if (rec != null)
					{
						rec.SaveToFile(m_pFile);
					}
				}

				return m_pFile.Close();
			}

			CsDebug.LogError("Failed to open file: " + sFile, "ACTDateMgr.SaveToFile");
			return false;
		}

		/// <summary>
		/// Compares only with the last record in the list: the same Name, StartTime and RecurPeriod
		/// return that record and discard rec. For example, two "Meeting" records at 45000.5 with
		/// period 0 in a row keep one, but with another record between them both are kept. When the
		/// list is not empty, rec.Name must not be null, since CompareTo is called on it.
		/// </summary>
		public ACTDateRec AddRecord(ACTDateRec rec)
		{
			if (rec == null) return null;

			// Ignore duplicate records, since sometimes ACT! create duplicate records
			if (m_alData.Count > 0)
			{
				ACTDateRec oldRec = (ACTDateRec)m_alData[m_alData.Count - 1];
				if (oldRec != null)
				{
					if ((rec.Name.CompareTo(oldRec.Name) == 0) &&
						(rec.StartTime == oldRec.StartTime) && (rec.RecurPeriod == oldRec.RecurPeriod) )
					{
						return oldRec;
					}
				}
			}

			m_alData.Add(rec);
			return (ACTDateRec)m_alData[m_alData.Count - 1];
		}

		public bool DelRecord(int nIndex)
		{
			// An out-of-range index removes nothing and returns false.
			if ((nIndex >= 0) && (nIndex < m_alData.Count))
			{
				m_alData.RemoveAt(nIndex);
				return true;
			}

			return false;
		}

		public int Count
		{
			get { return m_alData.Count; }
		}

		public ACTDateRec GetRecord(int nIndex)
		{
			// An out-of-range index gives null instead of throwing.
			if ((nIndex >= 0) && (nIndex < m_alData.Count))
			{
				return (ACTDateRec)m_alData[nIndex];
			}

			return null;
		}

		/*
		 * Run main process. It will load and save calendar records between ACT! and file.
		 */
		public bool Run()
		{
			bool bRet = false;
			// The report is started before the mode is checked, so every run, even one that does
			// nothing, leaves a header and a count of zero.
			InitErrorReport();

			if (m_nCurrMode == ACTParamFile.ACT_PARAM_MODE_READ)
			{
				if (LoadFromDB())
				{
					// Both modes use the same output path and file name, so the output of a read
					// run is the input of a write run.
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

			// Runs on every path, so the count line is always written after InitErrorReport.
			FiniErrorReport();
			return bRet;
		}

		public bool LoadFromDB()
		{
			try
			{
				ReportStatus("Loading ACT! Calendar, loging on ACT! database...");
				// A failed logon throws; the catch below writes its message to the error report
				// and returns false.
				m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);

				// Only activities from five years before now to five years after now are loaded.
				DateTime dtStart = DateTime.Now.AddYears(-5);
				DateTime dtEnd = DateTime.Now.AddYears(5);

				ReportStatus("Retriving ACT! Calendar information...");
				ActivityList pActList = m_pFramework.Activities.GetActivityList(null, null, dtStart, dtEnd);

				foreach (Activity act in pActList)
				{
					// CreateRecByActivity returns null when the conversion throws, and AddRecord
					// ignores null, so that activity is skipped.
					ACTDateRec rec = CreateRecByActivity(act);
					// The list is not cleared here, so these records follow any that are already
					// present.
					AddRecord(rec);
				}
				ReportStatus("Retriving ACT! Calendar information finished.");
			}
			catch (Exception ex)
			{
				ReportError(ex.Message);
				CsDebug.LogExceptionAndStackTrace(ex, "Aborted", "ACTDateMgr.LoadFromDB");
				return false;
			}

			return true;
		}

		public bool SaveToDB()
		{
			try
			{
				ReportStatus("Saving ACT! Calendar, loging on ACT! database...");
				m_pFramework.LogOn(m_sPad, m_sUser, m_sPassword);

				// Only records of type ACT_RECTYPE_WRITE or ACT_RECTYPE_DEL are acted on. An
				// exception on any record ends the whole loop with false, and changes saved for
				// earlier records remain in the database.
				for (int i = 0; i < m_alData.Count; i++)
				{
					ACTDateRec rec = GetRecord(i);

					if (rec.Type == ACTCommData.ACT_RECTYPE_WRITE)
					{
						// Creating new record
						if (rec.Status == ACTCommData.ACT_STATUS_NEW)
						{
							CsDebug.LogMsg("New record found. Create new Activity record.", "ACTDateMgr.SaveToDB");

							// New records become Call activities, with the logged-on user's own
							// contact record attached.
							ActivityTemplate pNewActT = m_pFramework.Activities.CreateActivity(StandardActivityType.Call);
							if (pNewActT != null)
							{
								pNewActT.ActivityContacts.Add(m_pFramework.Contacts.GetMyRecord());
								// An activity whose values could not all be set is not saved
								if (UpdateActivityTempByRec(pNewActT, rec))
								{
									pNewActT.Update();

									CsDebug.LogMsg("New record created and updated successfully.", "ACTDateMgr.SaveToDB");
								}
							}
							else
							{
								CsDebug.LogError("Failed to create new Activity record.", "ACTDateMgr.SaveToDB");
							}
						}
						// Modifing the record
						else if (rec.Status == ACTCommData.ACT_STATUS_MODIFIED)
						{
							// Get Activity information
							Guid[] pIdArray = { new Guid(rec.ID) };
							// rec.ID must be a Guid string, as CreateRecByActivity stores it; any
							// other value throws FormatException and aborts the loop. Only the
							// first instance found is updated.
							ActivityList pActList = m_pFramework.Activities.GetActivityInstancesByActivityId(pIdArray);

							Activity pActivity = null;
							// A record whose activity is no longer found is skipped without an
							// error entry.
							if (pActList.Count > 0)
							{
								pActivity = pActList[0];
					
								if (pActivity != null)
								{
									// An activity whose values could not all be set is not saved
									if (UpdateActivityByRec(pActivity, rec))
									{
										pActivity.Update();
									}
								}
							}
						}
					}
					// Deleting the record
					else if (rec.Type == ACTCommData.ACT_RECTYPE_DEL)
					{
						CsDebug.LogMsg("Delete existed record.", "ACTDateMgr.SaveToDB");

						// Get Activity information
						Guid[] pIdArray = { new Guid(rec.ID) };
						ActivityList pActList = m_pFramework.Activities.GetActivityInstancesByActivityId(pIdArray);

						Activity pActivity = null;
						if (pActList.Count > 0)
						{
							pActivity = pActList[0];
						}

						if (pActivity != null)
						{
							// The activity is deleted under its own organizer.
							m_pFramework.Activities.DeleteActivity(pActivity, pActivity.Organizer, true);
						}
						else
						{
							CsDebug.LogMsg("Record not found. Failed to delete record.", "ACTDateMgr.SaveToDB");
						}

					}
				}
			}
			catch (Exception ex)
			{
				ReportError(ex.Message);
				CsDebug.LogExceptionAndStackTrace(ex, "Aborted", "ACTDateMgr.SaveToDB");
				return false;
			}

			return true;
		}

		/*
		 * Create ACTDateRec object  from ACT! Activity object
		 */
		public ACTDateRec CreateRecByActivity(Activity pActivity)
		{
			// A null activity gives back this empty record with default values, not null.
			ACTDateRec pRecord = new ACTDateRec();

			try
			{
				if (pActivity != null && pRecord != null)
				{
					// The Guid is stored as a string so it can be written to the file and parsed
					// back in SaveToDB.
					pRecord.ID = System.Convert.ToString(pActivity.ActivityId);
					pRecord.Name = pActivity.Regarding;
					pRecord.Location = pActivity.Location;
					pRecord.Details = pActivity.Details;
					// Times are OLE Automation dates: days since 30 Dec 1899 with the time as the
					// fraction, so 2.5 is noon on 1 Jan 1900.
					pRecord.StartTime = pActivity.StartTime.ToOADate();
					pRecord.EndTime = pActivity.EndTime.ToOADate();
					pRecord.IsTimeless = pActivity.UseAllDayBanner;
					pRecord.IsPrivate = pActivity.IsPrivate;
					pRecord.CreateDate = pActivity.CreateDate.ToOADate();
					pRecord.EditDate = pActivity.EditDate.ToOADate();
					pRecord.Priority = pActivity.PriorityId;
					pRecord.RecurDay = pActivity.RecurDay;
					pRecord.RecurDayType = (int)pActivity.RecurDayType;
					pRecord.RecurEndDate = pActivity.RecurEndDate.ToOADate();
					pRecord.RecurFreq = pActivity.RecurFreq;
					pRecord.RecurModifier = (int)pActivity.RecurModifier;
					pRecord.RecurMonth = pActivity.RecurMonth;
					pRecord.RecurPeriod = (int)pActivity.RecurPeriod;
				}
			}
			catch (Exception ex)
			{
				CsDebug.LogException(ex, "Ignored", "ACTDateMgr.CreateRecByActivity");
				return null;
			}
			return pRecord;
		}

		/*
		 * Fill ACT! Activity fields with content of ACTDateRec object.
		 */
		public bool UpdateActivityByRec(Activity pActivity, ACTDateRec pRec)
		{
			try
			{
				// Empty strings and times of zero or less leave the activity's values unchanged,
				// so a record cannot clear a field. IsPrivate and IsTimeless are always copied.
				// With null arguments nothing is set, yet the result is still true.
				if( pActivity != null && pRec != null )
				{
					if( pRec.Name != null && pRec.Name.Length > 0 )
					{
						pActivity.Regarding = pRec.Name;
					}
					if( pRec.Location != null && pRec.Location.Length > 0 )
					{
						pActivity.Location = pRec.Location;
					}
					if( pRec.Details != null && pRec.Details.Length > 0 )
					{
						pActivity.Details = pRec.Details;
					}
					if( pRec.StartTime > 0.0 )
					{
						pActivity.StartTime = DateTime.FromOADate( pRec.StartTime );
					}
					if( pRec.EndTime > 0.0 )
					{
						pActivity.EndTime = DateTime.FromOADate( pRec.EndTime );
					}
					pActivity.IsPrivate = pRec.IsPrivate;
					pActivity.UseAllDayBanner = pRec.IsTimeless;
					// Recurrence is set only when RecurFreq is positive; otherwise the activity's
					// recurrence is not touched.
					if( pRec.RecurFreq > 0 )
					{
						ActivityRecurSpec rspec = new ActivityRecurSpec();

						rspec.Day = new ActivityRecurDay( pRec.RecurDay );
						rspec.DayType = (ActivityRecurDayType)pRec.RecurDayType;
						// A RecurEndDate of 0 converts to 30 Dec 1899.
						rspec.EndDate = DateTime.FromOADate( pRec.RecurEndDate );
						rspec.Frequency = pRec.RecurFreq;
						rspec.Modifier = (ActivityRecurModifier)pRec.RecurModifier;
						rspec.Month = pRec.RecurMonth;
						rspec.Period = (ActivityRecurPeriod)pRec.RecurPeriod;

						pActivity.SetRecurSpecValues( rspec );
					}
				}
			}
			catch (Exception ex)
			{
				CsDebug.LogException(ex, "Ignored", "ACTDateMgr.UpdateActivityByRec");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same rules as UpdateActivityByRec, but for a new activity template.
		/// </summary>
		public bool UpdateActivityTempByRec(ActivityTemplate pActivity, ACTDateRec pRec)
		{
			try
			{
				// As in UpdateActivityByRec, only non-empty strings and positive times are copied,
				// and recurrence is set only when RecurFreq is positive.
				if( pActivity != null && pRec != null )
				{
					if( pRec.Name != null && pRec.Name.Length > 0 )
					{
						pActivity.Regarding = pRec.Name;
					}
					if( pRec.Location != null && pRec.Location.Length > 0 )
					{
						pActivity.Location = pRec.Location;
					}
					if( pRec.Details != null && pRec.Details.Length > 0 )
					{
						pActivity.Details = pRec.Details;
					}
					if( pRec.StartTime > 0.0 )
					{
						pActivity.StartTime = DateTime.FromOADate( pRec.StartTime );
					}
					if( pRec.EndTime > 0.0 )
					{
						pActivity.EndTime = DateTime.FromOADate( pRec.EndTime );
					}
					pActivity.IsPrivate = pRec.IsPrivate;
					pActivity.UseAllDayBanner = pRec.IsTimeless;
					if( pRec.RecurFreq > 0 )
					{
						ActivityRecurSpec rspec = new ActivityRecurSpec();

						rspec.Day = new ActivityRecurDay( pRec.RecurDay );
						rspec.DayType = (ActivityRecurDayType)pRec.RecurDayType;
						rspec.EndDate = DateTime.FromOADate( pRec.RecurEndDate );
						rspec.Frequency = pRec.RecurFreq;
						rspec.Modifier = (ActivityRecurModifier)pRec.RecurModifier;
						rspec.Month = pRec.RecurMonth;
						rspec.Period = (ActivityRecurPeriod)pRec.RecurPeriod;

						pActivity.SetRecurSpecValues( rspec );
					}
				}
			}
			catch (Exception ex)
			{
				CsDebug.LogException(ex, "Ignored", "ACTDateMgr.UpdateActivityTempByRec");
				return false;
			}
			return true;
		}
	}
}
