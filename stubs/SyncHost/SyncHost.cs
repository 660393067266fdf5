// Stand-in for the organiser's sync program, which is outside this project. It writes the
// parameter file and, for write mode, the exchange file, starts a utility under Mono with the
// parameter file's path, waits, then prints the error file and, after a read, the records read
// back. It uses the project's own CsBinFile, records and managers.
using System;
using System.Diagnostics;
using System.IO;
using PriteTia.ACTCommon;
using PriteTia.Common;

namespace PriteTia.SyncHost
{
	class SyncHost
	{
		// The user of the sample database in stubs/ActSdk
		const string SAMPLE_USER = "Chris Hall";

		static ACTAddrMgr s_pAddrMgr = new ACTAddrMgr();
		static ACTDateMgr s_pDateMgr = new ACTDateMgr();
		static ACTTaskMgr s_pTaskMgr = new ACTTaskMgr();
		static ACTNoteMgr s_pNoteMgr = new ACTNoteMgr();

		static int Main(string[] args)
		{
			if (args.Length != 4 || (args[1] != "read" && args[1] != "write"))
			{
				Console.Error.WriteLine("Usage: SyncHost.exe ACTAddrUtil|ACTDateUtil|ACTTaskUtil|ACTNoteUtil read|write <database file> <work folder>");
				return 2;
			}
			string sUtil = args[0];
			bool bWrite = (args[1] == "write");
			string sWork = Path.GetFullPath(args[3]) + Path.DirectorySeparatorChar;
			string sOutput = sUtil + ".dat";
			Directory.CreateDirectory(sWork);

			// All sixteen parameters, as the organiser writes them
			string sParamFile = sWork + sUtil + ".param";
			CsBinFile pFile = new CsBinFile();
			pFile.Open(sParamFile, CsBinFile.OPEN_MODE_WRITE);
			pFile.WriteInt32(16);
			WriteParam(pFile, ACTParamFile.ACT_PARAM_PAD, Path.GetFullPath(args[2]));
			WriteParam(pFile, ACTParamFile.ACT_PARAM_USER, SAMPLE_USER);
			WriteParam(pFile, ACTParamFile.ACT_PARAM_PASSWORD, "");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_OUPTUTFILE, sOutput);
			WriteParam(pFile, ACTParamFile.ACT_PARAM_OUTPUTPATH, sWork);
			WriteParam(pFile, ACTParamFile.ACT_PARAM_MODE, bWrite ? "2" : "1");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_ERRORFILE, "Error.txt");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_STATUSFILE, "Status.txt");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_INCOPP, "1");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_INCOPPNOTES, "1");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_STARTTIME, "");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_ENDTIME, "");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_DEBUGPATH, sWork);
			WriteParam(pFile, ACTParamFile.ACT_PARAM_DEBUGFILE, "Debug.log");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_DEBUGLEVEL, "3");
			WriteParam(pFile, ACTParamFile.ACT_PARAM_DEBUGENABLE, "1");
			pFile.Close();

			// A read must not show the records of an earlier run
			File.Delete(sWork + sOutput);
			if (bWrite)
			{
				WriteRecords(sUtil, sWork + sOutput);
			}

			Process pProc = Process.Start(new ProcessStartInfo("mono", "\"" + AppDomain.CurrentDomain.BaseDirectory + sUtil + ".exe\" \"" + sParamFile + "\"") { UseShellExecute = false });
			pProc.WaitForExit();
			Console.WriteLine(sUtil + " exited with " + pProc.ExitCode);
			Console.Write(File.ReadAllText(sWork + "Error.txt"));
			if (!bWrite)
			{
				PrintRecords(sUtil, sWork + sOutput);
			}
			return 0;
		}

		static void WriteParam(CsBinFile pFile, int nID, string sValue)
		{
			pFile.WriteInt32(nID);
			pFile.WriteInt32(0);
			pFile.WriteString(sValue);
		}

		// Two new records of the utility's kind
		static void WriteRecords(string sUtil, string sFile)
		{
			double dblStart = DateTime.Today.AddDays(1).AddHours(9).ToOADate();
			for (int i = 1; i <= 2; i++)
			{
				int nType = ACTCommData.ACT_RECTYPE_WRITE;
				int nStatus = ACTCommData.ACT_STATUS_NEW;
				switch (sUtil)
				{
					case "ACTAddrUtil":
						s_pAddrMgr.AddRecord(new ACTAddrRec { Type = nType, Status = nStatus, FirstName = "Sync", LastName = "Contact " + i, Company = "Sync Company" });
						break;
					case "ACTDateUtil":
						s_pDateMgr.AddRecord(new ACTDateRec { Type = nType, Status = nStatus, Name = "Sync call " + i, StartTime = dblStart + i, EndTime = dblStart + i + 0.02 });
						break;
					case "ACTTaskUtil":
						s_pTaskMgr.AddRecord(new ACTTaskRec { Type = nType, Status = nStatus, Name = "Sync to-do " + i, DueDate = dblStart + i });
						break;
					case "ACTNoteUtil":
						s_pNoteMgr.AddRecord(new ACTNoteRec { Type = nType, Status = nStatus, NoteText = "Sync note " + i });
						break;
				}
			}
			switch (sUtil)
			{
				case "ACTAddrUtil": s_pAddrMgr.SaveToFile(sFile); break;
				case "ACTDateUtil": s_pDateMgr.SaveToFile(sFile); break;
				case "ACTTaskUtil": s_pTaskMgr.SaveToFile(sFile); break;
				case "ACTNoteUtil": s_pNoteMgr.SaveToFile(sFile); break;
			}
		}

		// The records that the utility wrote, one line each
		static void PrintRecords(string sUtil, string sFile)
		{
			switch (sUtil)
			{
				case "ACTAddrUtil":
					s_pAddrMgr.LoadFromFile(sFile);
					for (int i = 0; i < s_pAddrMgr.Count; i++)
					{
						ACTAddrRec pRec = s_pAddrMgr.GetRecord(i);
						Console.WriteLine(pRec.ID + "  " + pRec.FullName + "  " + pRec.Company);
					}
					break;
				case "ACTDateUtil":
					s_pDateMgr.LoadFromFile(sFile);
					for (int i = 0; i < s_pDateMgr.Count; i++)
					{
						ACTDateRec pRec = s_pDateMgr.GetRecord(i);
						Console.WriteLine(pRec.ID + "  " + DateTime.FromOADate(pRec.StartTime) + "  " + pRec.Name);
					}
					break;
				case "ACTTaskUtil":
					s_pTaskMgr.LoadFromFile(sFile);
					for (int i = 0; i < s_pTaskMgr.Count; i++)
					{
						ACTTaskRec pRec = s_pTaskMgr.GetRecord(i);
						Console.WriteLine(pRec.ID + "  " + DateTime.FromOADate(pRec.DueDate).ToShortDateString() + "  " + pRec.Name + (pRec.IsCompleted ? "  (completed)" : ""));
					}
					break;
				case "ACTNoteUtil":
					s_pNoteMgr.LoadFromFile(sFile);
					for (int i = 0; i < s_pNoteMgr.Count; i++)
					{
						ACTNoteRec pRec = s_pNoteMgr.GetRecord(i);
						Console.WriteLine(pRec.ID + "  " + pRec.NoteText);
					}
					break;
			}
		}

	}
}
