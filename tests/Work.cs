// Test helper: a work folder with a copy of the sample database, the parameter file that the
// sync program writes for it, and the exchange, error and status files there.
using System;
using System.IO;
using PriteTia.ACTCommon;
using PriteTia.Common;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriteTia.Tests
{
	class Work : IDisposable
	{
		public readonly string m_sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		public readonly string m_sDb;
		// Its own name, so that a name left from an earlier run is seen
		public readonly string m_sDebugFile = Guid.NewGuid().ToString("N") + ".log";

		public Work()
		{
			Directory.CreateDirectory(m_sDir);
			m_sDb = m_sDir + "db.xml";
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleDatabase.xml"), m_sDb);
		}

		public string Exchange { get { return m_sDir + "exchange.dat"; } }
		public string Error { get { return File.ReadAllText(m_sDir + "Error.txt"); } }
		public string Status { get { return File.ReadAllText(m_sDir + "Status.txt"); } }
		public string DebugLog { get { return m_sDir + m_sDebugFile; } }

		// Writes the parameter file and returns its path
		public string Params(int nMode, string sPad = null, int nDebugLevel = 3, int nDebugEnable = 0)
		{
			string[] aValues = { sPad ?? m_sDb, "Chris Hall", "", "exchange.dat", m_sDir, nMode.ToString(), "Error.txt", "Status.txt", "1", "1", "", "", m_sDir, m_sDebugFile, nDebugLevel.ToString(), nDebugEnable.ToString() };
			string sFile = m_sDir + "params.bin";
			CsBinFile pFile = new CsBinFile();
			pFile.Open(sFile, CsBinFile.OPEN_MODE_WRITE);
			pFile.WriteInt32(aValues.Length);
			for (int i = 0; i < aValues.Length; i++)
			{
				pFile.WriteInt32(ACTParamFile.ACT_PARAM_PAD + i);
				pFile.WriteInt32(0);
				pFile.WriteString(aValues[i]);
			}
			pFile.Close();
			return sFile;
		}

		public void Dispose()
		{
			Directory.Delete(m_sDir, true);
		}
	}
}
