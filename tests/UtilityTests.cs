// Tests of the utilities' jobs: each manager is run as its program runs it, UpdateParams on a
// parameter file then Run, on a copy of the sample database; a write is checked by reading back.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PriteTia.ACTCommon;
using Xunit;

namespace PriteTia.Tests
{
	/// <summary>
	/// Each test opens its own Work, a new temporary folder holding a copy of the sample database,
	/// and disposes it at the end, so no test sees another's changes. Work's assembly attribute
	/// turns off parallel test runs.
	/// </summary>
	public class UtilityTests
	{
		/// <summary>
		/// These are the modes the tests pass to Work.Params, which writes them as text into the
		/// parameter file. The tests expect READ to export the database into the exchange file and
		/// WRITE to apply the exchange file to the database.
		/// </summary>
		const int READ = 1, WRITE = 2;
		/// <summary>
		/// These are record IDs from the sample database. Tests find exported records by them, and
		/// modify and delete records target them.
		/// </summary>
		const string DANA = "7d6f1c2e-5a3b-4f1e-8c9d-000000000002", SAM = "7d6f1c2e-5a3b-4f1e-8c9d-000000000003";
		const string CALL = "a1c0e6d4-0b5e-4d1a-9f00-000000000001", MEETING = "a1c0e6d4-0b5e-4d1a-9f00-000000000003";
		const string TODO = "a1c0e6d4-0b5e-4d1a-9f00-000000000004", TODO2 = "a1c0e6d4-0b5e-4d1a-9f00-000000000005";
		const string NOTE = "b2d1f7e5-1c6f-4e2b-8a11-000000000001";

		// Runs a manager as its program does, then reads the exchange file back
		static T[] Run<T>(Work w, int nMode, dynamic pMgr)
		{
			// UpdateParams receives the path of the parameter file that Params has just written.
			// Asserting both results makes a failed logon or run fail the test here, not later
			// while records are read back.
			Assert.True(pMgr.UpdateParams(w.Params(nMode)));
			Assert.True(pMgr.Run());
			// The same manager reloads from the exchange path. After a READ run this is the
			// export; after a WRITE run it is the input the test saved, and callers discard that
			// result.
			pMgr.LoadFromFile(w.Exchange);
			// Count and GetRecord are reached through dynamic, so the int and T casts are checked
			// only at run time. A wrong T throws InvalidCastException.
			return Enumerable.Range(0, (int)pMgr.Count).Select(i => (T)pMgr.GetRecord(i)).ToArray();
		}

		/// <summary>
		/// Each wrapper fixes the record type for one manager and builds a new manager per call, so
		/// the read-back never reuses the manager that ran the write.
		/// </summary>
		static ACTAddrRec[] Addr(Work w, int nMode) { return Run<ACTAddrRec>(w, nMode, new ACTAddrMgr()); }
		static ACTDateRec[] Date(Work w, int nMode) { return Run<ACTDateRec>(w, nMode, new ACTDateMgr()); }
		static ACTTaskRec[] Task(Work w, int nMode) { return Run<ACTTaskRec>(w, nMode, new ACTTaskMgr()); }
		static ACTNoteRec[] Note(Work w, int nMode) { return Run<ACTNoteRec>(w, nMode, new ACTNoteMgr()); }

		[Fact]
		public void AddrReadExportsEveryContactSortedByCompany()
		{
			using (Work w = new Work())
			{
				ACTAddrRec[] aRecs = Addr(w, READ);
				Assert.Equal(new[] { "Chris Hall", "Sam Ortiz", "Dana Reyes", "Lee Park" }, aRecs.Select(r => r.FullName));
				// Index 2 is Dana in the company order asserted just above.
				ACTAddrRec pDana = aRecs[2];
				Assert.Equal(DANA, pDana.ID);
				Assert.Equal("Northwind Traders", pDana.Company);
				// Birthday is an OLE Automation date, counted in days, so a date with no time
				// compares as an exact whole number.
				Assert.Equal(new DateTime(1985, 4, 12).ToOADate(), pDana.Birthday);
				Assert.Equal("Jo", pDana.SecondaryFirstName);
				// Chris Hall is also the user name that Work.Params writes as the second parameter
				// value.
				Assert.True(aRecs[0].IsUser);
			}
		}

		[Fact]
		public void AddrWriteCreatesModifiesAndDeletesContacts()
		{
			using (Work w = new Work())
			{
				ACTAddrMgr pIn = new ACTAddrMgr();
				// This record has no FullName. The read-back expects "Dr J Smith", built from the
				// prefix, middle and last names.
				pIn.AddRecord(new ACTAddrRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_NEW, NamePrefix = "Dr", MiddleName = "J", LastName = "Smith", Company = "Acme" });
				pIn.AddRecord(new ACTAddrRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_NEW, FullName = "Ann Lee", FirstName = "Ann", Company = "Acme" });
				// Only the title is given: the empty fields leave the database's values
				pIn.AddRecord(new ACTAddrRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_MODIFIED, ID = DANA, Title = "Head buyer" });
				// A delete record carries only its type and the ID of the contact to remove.
				pIn.AddRecord(new ACTAddrRec { Type = ACTCommData.ACT_RECTYPE_DEL, ID = SAM });
				// The input must be in the exchange file before the WRITE run. Addr's own
				// read-back of that file is ignored.
				pIn.SaveToFile(w.Exchange);
				Addr(w, WRITE);

				ACTAddrRec[] aRecs = Addr(w, READ);
				// Sam Ortiz is gone, and both new Acme contacts appear after Chris Hall in the
				// order they were added.
				Assert.Equal(new[] { "Chris Hall", "Dr J Smith", "Ann Lee", "Dana Reyes", "Lee Park" }, aRecs.Select(r => r.FullName));
				ACTAddrRec pDana = aRecs.Single(r => r.ID == DANA);
				Assert.Equal("Head buyer", pDana.Title);
				// Dana's work phone is not in the input but survives the modify, since empty
				// fields leave the database's values.
				Assert.Equal("555-0101", pDana.WorkPhone);
				// A new contact's creator is the logged-on user named in the parameters.
				Assert.Equal("Chris Hall", aRecs[1].RecordCreator);
				// The missing company is created once
				Assert.Single(XDocument.Load(w.m_sDb).Root.Elements("Company"), c => (string)c.Attribute("Name") == "Acme");
			}
		}

		[Fact]
		public void DateReadExportsTheActivitiesInOrderOfStart()
		{
			using (Work w = new Work())
			{
				ACTDateRec[] aRecs = Date(w, READ);
				// The second activity ID has no constant, as no test targets it.
				Assert.Equal(new[] { CALL, "a1c0e6d4-0b5e-4d1a-9f00-000000000002", TODO, MEETING, TODO2 }, aRecs.Select(r => r.ID));
				Assert.Equal("Seattle office", aRecs[3].Location);
				// Traced through ToOADate, 15:00 adds 15/24 = 0.625 to the day number.
				Assert.Equal(new DateTime(2027, 1, 12, 15, 0, 0).ToOADate(), aRecs[3].EndTime);
				Assert.Equal(1, aRecs[1].RecurFreq);
				Assert.True(aRecs[4].IsPrivate);
			}
		}

		[Fact]
		public void DateWriteCreatesACallModifiesItsRecurrenceAndDeletes()
		{
			using (Work w = new Work())
			{
				double dblStart = new DateTime(2027, 3, 1, 9, 0, 0).ToOADate();
				ACTDateMgr pIn = new ACTDateMgr();
				// OA dates count in days, so adding 0.5 ends the call twelve hours after it
				// starts.
				pIn.AddRecord(new ACTDateRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_NEW, Name = "New call", StartTime = dblStart, EndTime = dblStart + 0.5, RecurFreq = 1, RecurPeriod = 2 });
				pIn.AddRecord(new ACTDateRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_MODIFIED, ID = CALL, Name = "Call Dana again", RecurFreq = 2, RecurPeriod = 3, RecurEndDate = dblStart });
				pIn.AddRecord(new ACTDateRec { Type = ACTCommData.ACT_RECTYPE_DEL, ID = MEETING, Name = "Meeting at Northwind" });
				pIn.SaveToFile(w.Exchange);
				Date(w, WRITE);

				ACTDateRec[] aRecs = Date(w, READ);
				Assert.DoesNotContain(aRecs, r => r.ID == MEETING);
				ACTDateRec pCall = aRecs.Single(r => r.ID == CALL);
				Assert.Equal("Call Dana again", pCall.Name);
				Assert.Equal(new[] { 2, 3 }, new[] { pCall.RecurFreq, pCall.RecurPeriod });
				Assert.Equal(dblStart, pCall.RecurEndDate);
				// The read is ordered by start, so the new call on 1 March 2027 is expected after
				// every sample activity.
				ACTDateRec pNew = aRecs.Last();
				Assert.Equal("New call", pNew.Name);
				Assert.Equal(1, pNew.RecurFreq);
			}
		}

		[Fact]
		public void TaskReadExportsToDosThenOpportunities()
		{
			using (Work w = new Work())
			{
				ACTTaskRec[] aRecs = Task(w, READ);
				// The calls and the meeting are not to-dos; opportunities follow sorted by name
				Assert.Equal(new[] { "Send the price list", "Renew the support contract", "Blue Harbor printers", "Northwind yearly supply" }, aRecs.Select(r => r.Name));
				Assert.Equal(new DateTime(2026, 12, 20).ToOADate(), aRecs[0].DueDate);
				Assert.True(aRecs[2].IsCompleted);
				// Details joins its lines with CRLF: the description first, then labelled lines
				// such as Company, Stage and Status.
				Assert.StartsWith("Office supplies for 2027\r\nCompany: Northwind Traders\r\n", aRecs[3].Details);
				Assert.Contains("\r\nStage: Proposal\r\nStatus: Open\r\n", aRecs[3].Details);
			}
		}

		[Fact]
		public void TaskWriteCreatesAToDoModifiesItsRecurrenceAndDeletes()
		{
			using (Work w = new Work())
			{
				double dblDue = new DateTime(2027, 4, 1).ToOADate();
				ACTTaskMgr pIn = new ACTTaskMgr();
				pIn.AddRecord(new ACTTaskRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_NEW, Name = "Order toner", DueDate = dblDue, Priority = 2 });
				// The renamed to-do with a new recurrence is expected to stay first in the
				// read-back.
				pIn.AddRecord(new ACTTaskRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_MODIFIED, ID = TODO, Name = "Send the new price list", RecurFreq = 1, RecurPeriod = 4 });
				pIn.AddRecord(new ACTTaskRec { Type = ACTCommData.ACT_RECTYPE_DEL, ID = TODO2, Name = "Renew the support contract" });
				pIn.SaveToFile(w.Exchange);
				Task(w, WRITE);

				ACTTaskRec[] aRecs = Task(w, READ);
				// Only the first two records are compared, since the opportunities still follow
				// the to-dos.
				Assert.Equal(new[] { "Send the new price list", "Order toner" }, aRecs.Take(2).Select(r => r.Name));
				Assert.Equal(new[] { 1, 4 }, new[] { aRecs[0].RecurFreq, aRecs[0].RecurPeriod });
				Assert.Equal(dblDue, aRecs[1].DueDate);
				Assert.DoesNotContain(aRecs, r => r.ID == TODO2);
			}
		}

		[Fact]
		public void NoteReadExportsTheNotesOfTheUsersContact()
		{
			using (Work w = new Work())
			{
				ACTNoteRec[] aRecs = Note(w, READ);
				// Only the notes of the user's own contact are exported, in this order.
				Assert.Equal(new[] { "Prepare the yearly sales report.", "Holiday from 24 Dec to 2 Jan." }, aRecs.Select(r => r.NoteText));
				Assert.Equal("Chris Hall", aRecs[0].CreateUserName);
				Assert.True(aRecs[1].IsPrivate);
			}
		}

		[Fact]
		public void NoteWriteCreatesAPrivateNoteAndReplacesAText()
		{
			using (Work w = new Work())
			{
				ACTNoteMgr pIn = new ACTNoteMgr();
				pIn.AddRecord(new ACTNoteRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_NEW, NoteText = "Call the bank.", IsPrivate = true });
				// A modified note is matched by ID and has its text replaced.
				pIn.AddRecord(new ACTNoteRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_MODIFIED, ID = NOTE, NoteText = "Report sent." });
				pIn.SaveToFile(w.Exchange);
				Note(w, WRITE);

				ACTNoteRec[] aRecs = Note(w, READ);
				Assert.Equal("Report sent.", aRecs.Single(r => r.ID == NOTE).NoteText);
				ACTNoteRec pNew = aRecs.Last();
				Assert.Equal("Call the bank.", pNew.NoteText);
				Assert.True(pNew.IsPrivate);
			}
		}

		[Fact]
		public void AFailedLogonIsReportedInTheErrorAndStatusFiles()
		{
			// Each case pairs a manager with the word its status line uses. Holding the manager as
			// object and then dynamic lets one loop body call both types.
			foreach (Tuple<object, string> pCase in new[] { Tuple.Create<object, string>(new ACTTaskMgr(), "Todos"), Tuple.Create<object, string>(new ACTDateMgr(), "Calendar") })
			{
				using (Work w = new Work())
				{
					dynamic pMgr = pCase.Item1;
					// The database path is replaced by a file that does not exist, so the logon
					// fails. The result of UpdateParams is not checked here.
					pMgr.UpdateParams(w.Params(READ, w.m_sDir + "missing.xml"));
					Assert.False(pMgr.Run());
					// Splitting on either line ending and dropping empty entries keeps a trailing
					// newline from being counted as a line.
					string[] aLines = w.Error.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
					Assert.Equal(3, aLines.Length);
					Assert.Equal("[Error]", aLines[0]);
					Assert.StartsWith("Error.1=", aLines[1]);
					Assert.Contains("missing.xml", aLines[1]);
					Assert.Equal("Error.Count=1", aLines[2]);
					Assert.Equal("Loading ACT! " + pCase.Item2 + ", loging on ACT! database...", w.Status.Trim());
					// A failed read leaves no exchange file behind.
					Assert.False(File.Exists(w.Exchange));
				}
			}
		}

		[Fact]
		public void AMissingOrTruncatedExchangeFileInWriteModeChangesNothing()
		{
			using (Work w = new Work())
			{
				// This snapshot of the database text is compared after each failed write to show
				// nothing was saved.
				string sBefore = File.ReadAllText(w.m_sDb);
				ACTDateMgr pMgr = new ACTDateMgr();
				// No exchange file has been saved in this folder yet, so the WRITE run has no
				// input. It fails, yet the error file still ends with a zero count.
				pMgr.UpdateParams(w.Params(WRITE));
				Assert.False(pMgr.Run());
				Assert.EndsWith("Error.Count=0", w.Error.Trim());
				Assert.Equal(sBefore, File.ReadAllText(w.m_sDb));

				// A new note whose record lacks its last bytes
				ACTNoteMgr pNotes = new ACTNoteMgr();
				pNotes.AddRecord(new ACTNoteRec { Type = ACTCommData.ACT_RECTYPE_WRITE, Status = ACTCommData.ACT_STATUS_NEW, NoteText = "Call the bank." });
				pNotes.SaveToFile(w.Exchange);
				byte[] aBytes = File.ReadAllBytes(w.Exchange);
				// Cutting the last four bytes leaves the new note's record incomplete.
				File.WriteAllBytes(w.Exchange, aBytes.Take(aBytes.Length - 4).ToArray());
				pNotes.UpdateParams(w.Params(WRITE));
				Assert.False(pNotes.Run());
				Assert.Equal(sBefore, File.ReadAllText(w.m_sDb));
			}
		}

		[Fact]
		public void TheDebugLogHoldsTheEntriesOfTheEnabledLevels()
		{
			using (Work w = new Work())
			{
				// The log is deleted before each run, so each result holds only that run's
				// entries. The missing database makes every run fail and log an exception.
				Func<int, int, string[]> fnRun = (nLevel, nEnable) =>
				{
					File.Delete(w.DebugLog);
					ACTTaskMgr pMgr = new ACTTaskMgr();
					pMgr.UpdateParams(w.Params(READ, w.m_sDir + "missing.xml", nLevel, nEnable));
					pMgr.Run();
					return File.Exists(w.DebugLog) ? File.ReadAllLines(w.DebugLog) : new string[0];
				};
				// At level 2 the log holds two lines, the level-2 loading entry first. At level 0
				// only the level-0 exception remains, and with logging disabled the log is empty
				// or absent.
				string[] aNormal = fnRun(2, 1);
				Assert.Equal(2, aNormal.Length);
				Assert.Contains("[2] ACTTaskMgr.LoadFromDB(0): Loading ACT! Todos", aNormal[0]);
				string[] aCritical = fnRun(0, 1);
				Assert.Single(aCritical);
				Assert.Contains("[0] ACTTaskMgr.LoadFromDB(0): Exception caught (Aborted): ", aCritical[0]);
				Assert.Empty(fnRun(3, 0));
			}
		}
	}
}
