using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using Act.Framework;

using PriteTia.Common;


namespace PriteTia.ACTCommon
{
	/// <summary>
	/// Common ACT! manager
	/// </summary>
	public class ACTCommonMgr
	{
		// Database logon info
		protected string	m_sPad;
		protected string	m_sUser;
		protected string	m_sPassword;


		// ACT! interface member
		// Binary file to results to 
		protected ArrayList		m_alData = new ArrayList();
		protected	CsBinFile	m_pFile = new CsBinFile();
		// Parameter file
		protected ACTParamFile		m_pParamFile = new ACTParamFile();

		// Working mode: read or write
		protected int	m_nCurrMode;
		protected string m_sOutputFile;
		protected string m_sOutputPath;

		protected string m_sErrorFile;
		protected string m_sStatusFile;
		// Record number of error	
		protected int		m_nErrorNo;

		// Reporting mechaninm and debug information
		protected string	m_sDebugPath;
		protected string	m_sDebugFile;
		protected int			m_nDebugLevel;
		protected bool		m_bEnableDebug;

		// Database enties
		protected ActFramework m_pFramework = new ActFramework();


		//=========================================================================
		/// <summary>
		/// Initialized error report
		/// </summary>
		public void InitErrorReport()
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
				// Error file is recreated on every run so counts start from zero and old errors do
				// not carry over.
				if (sw != null)
				{
					// Write information into the file
					sw.WriteLine("[Error]");
					// The counter resets only when the file was created, so ReportError numbering
					// matches the header just written.
					m_nErrorNo = 0;
					
					// Close the opened file
					sw.Close();
				}
			}
			catch (System.Exception e) 
			{
				CsDebug.LogException(e, "Ignored", "ACTCommonMgr.InitErrorReport");
			}
		}


		//=========================================================================
		/// <summary>
		/// Append a new error record into the error report
		/// </summary>
		public void ReportError(string sError)
		{
			try 
			{
				FileStream fs;
				// The "Error.N" prefix and the message are written through two separate opens, so
				// each error ends up as one line "Error.N=message".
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
						// Message bytes use the system default code page, not the UTF-8 a
						// StreamWriter would use, so readers must decode it with the same code
						// page.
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
				CsDebug.LogException(e, "Ignored", "ACTCommonMgr.ReportError");
			}
		}


		//=========================================================================
		/// <summary>
		/// Finish error reporting
		/// </summary>
		public void FiniErrorReport()
		{
			try 
			{
				// The count footer follows the last error line, e.g. "Error.Count=2" after Error.1
				// and Error.2.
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
				CsDebug.LogException(e, "Ignored", "ACTCommonMgr.FiniErrorReport");
			}
		}


		//=========================================================================
		/// <summary>
		/// Write the information into the status file
		/// </summary>
		public void ReportStatus(string sStatus)
		{
			try 
			{
				// FileMode.Create truncates, so the status file only ever holds the latest
				// message; FileShare.ReadWrite lets another process read it while it is being
				// written.
				FileStream fs = File.Open(m_sOutputPath + m_sStatusFile, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
				if (fs != null)
				{
					BinaryWriter	bw = new BinaryWriter(fs);
					if (bw != null)
					{
						string s = sStatus + "\r\n";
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
				CsDebug.LogException(e, "Ignored", "ACTCommonMgr.ReportStatus");
			}
		}
	}
}
