using System;
using System.IO;

namespace PriteTia.Common
{
	/// <summary>
	/// Binary file used to exchange records
	/// </summary>
	public class CsBinFile
	{
		// Open modes
		public static int OPEN_MODE_READ = 0;
		/// <summary>
		/// Any other mode value opens nothing, leaves the stream null and makes Open return false.
		/// </summary>
		public static int OPEN_MODE_WRITE = 1;

		private string			m_sFileName;
		private FileStream		m_fs;
		private BinaryReader	m_binReader;
		private BinaryWriter	m_binWriter;

		//=========================================================================
		public CsBinFile()
		{
		}

		//=========================================================================
		/// <summary>
		/// Open the file in read or write mode
		/// </summary>
		public bool Open(string sName, int nMode)
		{
			// Close a previously opened file
			Close();

			try
			{
				if (nMode == OPEN_MODE_WRITE)
				{
					// Create truncates an existing exchange file, so a failed run can leave it
					// empty or partial.
					m_fs = File.Open(sName, FileMode.Create, FileAccess.Write);
					if ((m_fs != null) && m_fs.CanWrite)
					{
						m_binWriter = new BinaryWriter(m_fs);
					}
				}
				else if (nMode == OPEN_MODE_READ)
				{
					m_fs = File.Open(sName, FileMode.Open, FileAccess.Read, FileShare.Read);
					if ((m_fs != null) && m_fs.CanRead)
					{
						m_binReader = new BinaryReader(m_fs);
					}
				}

				// Only a stream is checked here; a reader or writer is assumed from the mode that
				// created it.
				if (m_fs == null)
				{
					return false;
				}

				m_sFileName = sName;
			}
			catch (System.Exception)
			{
				return false;
			}

			return true;
		}

		//=========================================================================
		/// <summary>
		/// Close the opened file; false when the buffered bytes could not be written
		/// </summary>
		public bool Close()
		{
			try
			{
				// Reader and writer are closed before the stream they wrap, and the writer is
				// flushed first so buffered bytes reach the file.
				if (m_binReader != null)
				{
					m_binReader.Close();
					m_binReader = null;
				}
				if (m_binWriter != null)
				{
					try
					{
						m_binWriter.Flush();
					}
					finally
					{
						// Closing the writer closes its stream, which lets the file go even when
						// a flush fails
						m_binWriter.Close();
					}
					m_binWriter = null;
				}
				if (m_fs != null)
				{
					m_fs.Close();
					m_fs = null;
				}
			}
			catch (System.Exception)
			{
				// The file is incomplete, e.g. on a full disk
				m_binWriter = null;
				m_fs = null;
				return false;
			}
			return true;
		}

		//=========================================================================
		/// <summary>
		/// Read a boolean value stored as an integer
		/// </summary>
		public bool ReadBool(ref bool bValue)
		{
			try
			{
				// Any nonzero integer reads as true, matching WriteBool which stores 1 or 0.
				int nValue = m_binReader.ReadInt32();
				if (nValue == 0)
				{
					bValue = false;
				}
				else
				{
					bValue = true;
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		public bool ReadInt32(ref int nValue)
		{
			try
			{
				nValue = m_binReader.ReadInt32();
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		public bool ReadDouble(ref double dblValue)
		{
			try
			{
				dblValue = m_binReader.ReadDouble();
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		/// <summary>
		/// Read a string stored as length and bytes
		/// </summary>
		public bool ReadString(ref string sValue)
		{
			try
			{
				int nLen = 0;
				if (ReadInt32(ref nLen) == false)
				{
					return false;
				}

				byte[] bs;
				// A zero or negative length reads as an empty string.
				sValue = string.Empty;
				if (nLen > 0)
				{
					// ReadBytes returns fewer bytes at end of file without throwing, so a
					// truncated file is a failed read.
					bs = m_binReader.ReadBytes(nLen);
					if (bs.Length < nLen)
					{
						return false;
					}
					sValue = new string(System.Text.Encoding.Default.GetChars(bs));
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		/// <summary>
		/// Write a boolean value as an integer
		/// </summary>
		public bool WriteBool(bool bValue)
		{
			try
			{
				int nValue;
				if (bValue == true)
				{
					nValue = 1;
				}
				else
				{
					nValue = 0;
				}
				m_binWriter.Write(nValue);
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		public bool WriteInt32(int nValue)
		{
			try
			{
				m_binWriter.Write(nValue);
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		public bool WriteDouble(double dblValue)
		{
			try
			{
				m_binWriter.Write(dblValue);
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		/// <summary>
		/// Write a string as length and bytes, limited to 8192 characters
		/// </summary>
		public bool WriteString(string sValue)
		{
			try
			{
				// Null and empty strings are both written as length 0, so the distinction is lost
				// on the way back.
				if (sValue == null)
				{
					WriteInt32(0);
				}
				else if (sValue.Length > 0)
				{
					// The 8192 cut is on characters; the stored length is in bytes after encoding,
					// which with a multibyte code page can exceed 8192.
					if (sValue.Length > 8192)
					{
						sValue = sValue.Substring(0, 8192);
					}
					byte[] bs = System.Text.Encoding.Default.GetBytes(sValue);
					// Length prefix is the byte count, which is what ReadString uses to know how
					// many bytes to read.
					WriteInt32(bs.Length);
					m_binWriter.Write(bs);
				}
				else
				{
					WriteInt32(0);
				}
			}
			catch (System.Exception)
			{
				return false;
			}
			return true;
		}

		//=========================================================================
		/// <summary>
		/// Whether a file is opened
		/// </summary>
		public bool IsValue()
		{
			// True whenever a stream is held, in either mode.
			return (m_fs != null);
		}
	}
}
