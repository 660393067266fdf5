// Tests of the library's own parts that the sync side and the utilities rest on: the parameter
// and exchange files, RTF to text, the opportunity lines and the duplicate rule of AddRecord.
using System;
using PriteTia.ACTCommon;
using PriteTia.Common;
using Xunit;

namespace PriteTia.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void ConvertToTextDropsTheRtfMarkup()
		{
			// ConvertToText must drop the header words, braces, bold switch and paragraph mark;
			// Trim allows for whitespace left by \par.
			Assert.Equal("Hello world", ACTNoteMgr.ConvertToText(@"{\rtf1\ansi Hello {\b world}\par}").Trim());
		}

		[Fact]
		public void ParameterAndExchangeFilesRoundTrip()
		{
			using (Work w = new Work())
			{
				ACTParamFile pParams = new ACTParamFile();
				// LoadFromFile reports success as a bool, and each GetParam reads back one value
				// by its ID.
				Assert.True(pParams.LoadFromFile(w.Params(2)));
				Assert.Equal(w.m_sDb, pParams.GetParam(ACTParamFile.ACT_PARAM_PAD));
				Assert.Equal("2", pParams.GetParam(ACTParamFile.ACT_PARAM_MODE));
				Assert.Equal(w.m_sDebugFile, pParams.GetParam(ACTParamFile.ACT_PARAM_DEBUGFILE));

				ACTDateMgr pOut = new ACTDateMgr();
				// Each field gets its own value, so a save or load that swapped, skipped or
				// misread a field shows in the comparison below.
				pOut.AddRecord(new ACTDateRec { Type = 2, Status = 1, ID = "id", Name = "A", Location = "L", Details = "D", StartTime = 1.5, EndTime = 2.5, CreateDate = 3.5, EditDate = 4.5, Priority = 5, RecurDay = 6, RecurDayType = 7, RecurFreq = 8, RecurModifier = 9, RecurMonth = 10, RecurPeriod = 11, RecurEndDate = 12.5, IsPrivate = true, IsTimeless = true });
				// A record with only a name checks that records keep their order and that default
				// values survive the file.
				pOut.AddRecord(new ACTDateRec { Name = "B" });
				Assert.True(pOut.SaveToFile(w.Exchange));

				ACTDateMgr pIn = new ACTDateMgr();
				Assert.True(pIn.LoadFromFile(w.Exchange));
				Assert.Equal(2, pIn.Count);
				ACTDateRec r = pIn.GetRecord(0);
				Assert.Equal(new object[] { 2, 1, "id", "A", "L", "D", 1.5, 2.5, 3.5, 4.5, 5, 6, 7, 8, 9, 10, 11, 12.5, true, true },
					new object[] { r.Type, r.Status, r.ID, r.Name, r.Location, r.Details, r.StartTime, r.EndTime, r.CreateDate, r.EditDate, r.Priority, r.RecurDay, r.RecurDayType, r.RecurFreq, r.RecurModifier, r.RecurMonth, r.RecurPeriod, r.RecurEndDate, r.IsPrivate, r.IsTimeless });
				Assert.Equal("B", pIn.GetRecord(1).Name);

				// After this delete one record is left, so index 1 is out of range: DelRecord
				// returns false rather than throwing, and B moves down to index 0.
				Assert.True(pIn.DelRecord(0));
				Assert.False(pIn.DelRecord(1));
				Assert.Equal("B", pIn.GetRecord(0).Name);
				pIn.ClearAll();
				Assert.Equal(0, pIn.Count);
				Assert.False(pIn.LoadFromFile(w.m_sDir + "missing.dat"));
				// A full disk fails the save
				Assert.False(pIn.SaveToFile("/dev/full"));

				// An empty string read into a used variable empties it
				CsBinFile pFile = new CsBinFile();
				pFile.Open(w.Exchange, CsBinFile.OPEN_MODE_WRITE);
				pFile.WriteString("x");
				pFile.WriteString("");
				pFile.Close();
				string sValue = null;
				pFile.Open(w.Exchange, CsBinFile.OPEN_MODE_READ);
				// Both reads go into sValue, and && runs the second only if the first succeeds;
				// the check after it proves the empty string replaced "x".
				Assert.True(pFile.ReadString(ref sValue) && pFile.ReadString(ref sValue));
				Assert.Equal("", sValue);
				pFile.Close();
			}
		}

		[Fact]
		public void OpportunityBecomesATaskWithItsLinesOnlyWhenAsked()
		{
			ACTOppRec pOpp = new ACTOppRec { ID = "opp", Name = "Deal", Details = "Call back", Company = "Acme", OppStatus = 1, Amount = 100, EstimatedCloseDate = new DateTime(2027, 1, 31).ToOADate() };
			// The task already holds a recurrence frequency, which ToTaskRec must leave alone
			// because the ref record is updated, not replaced.
			ACTTaskRec pTask = new ACTTaskRec { RecurFreq = 3 };
			pOpp.ToTaskRec(ref pTask, false);
			Assert.Equal("Call back", pTask.Details);
			Assert.Equal(new DateTime(2027, 1, 31).ToOADate(), pTask.DueDate);
			Assert.Equal(1, pTask.Priority);
			Assert.Equal(3, pTask.RecurFreq);

			pOpp.ToTaskRec(ref pTask, true);
			// With lines, Company, Status, Estimated Close Date and Amount follow the details,
			// each ending in CR LF; the date uses the current culture's short format.
			Assert.Equal("Call back\r\nCompany: Acme\r\nStatus: Closed (Won)\r\nEstimated Close Date: " + new DateTime(2027, 1, 31).ToShortDateString() + "\r\nAmount: 100\r\n", pTask.Details);
		}

		[Fact]
		public void AddRecordDropsOnlyAnAdjacentDuplicate()
		{
			// Two to-dos of one subject are both kept; the next occurrence of a recurring one is not
			ACTTaskMgr pTasks = new ACTTaskMgr();
			// Six adds give five: both plain A's are kept, the second of two adjacent recurring
			// A's is dropped, B is kept, and the last A is kept because B sits between.
			pTasks.AddRecord(new ACTTaskRec { Name = "A" });
			pTasks.AddRecord(new ACTTaskRec { Name = "A" });
			pTasks.AddRecord(new ACTTaskRec { Name = "A", RecurFreq = 1, RecurPeriod = 1 });
			pTasks.AddRecord(new ACTTaskRec { Name = "A", RecurFreq = 1, RecurPeriod = 1 });
			pTasks.AddRecord(new ACTTaskRec { Name = "B", RecurFreq = 1, RecurPeriod = 1 });
			pTasks.AddRecord(new ACTTaskRec { Name = "A", RecurFreq = 1, RecurPeriod = 1 });
			Assert.Equal(5, pTasks.Count);

			// A calendar record is a duplicate only at the same start time too
			ACTDateMgr pDates = new ACTDateMgr();
			// A at 1 is kept, the next A at 1 is dropped as adjacent, and A at 2 is kept.
			pDates.AddRecord(new ACTDateRec { Name = "A", StartTime = 1 });
			pDates.AddRecord(new ACTDateRec { Name = "A", StartTime = 1 });
			pDates.AddRecord(new ACTDateRec { Name = "A", StartTime = 2 });
			Assert.Equal(2, pDates.Count);
		}
	}
}
