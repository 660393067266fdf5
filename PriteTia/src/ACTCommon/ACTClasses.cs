using System;
using System.Collections.Generic;
using Act.Framework;
using Act.Framework.Activities;
using Act.Framework.Contacts;
using Act.Framework.ActivityAccessors;
using PriteTia.Common;

namespace PriteTia.ACTCommon
{
	/*
	 * ACTDateRec is a class to keep every Calendar record from ACT database.
	 */
	public class ACTDateRec
	{
		int			m_nType;
		int			m_nStatus;
		string		m_sID;
		double		m_dblCreateDate;
		double		m_dblEditDate;
		double		m_dblStartTime;
		double		m_dblEndTime;
		string		m_sName;
		string		m_sLocation;
		string		m_sDetails;
		int			m_nPriority;
		int			m_nRecurDay;
		int			m_nRecurDayType;
		double		m_dblRecurEndDate;
		int			m_nRecurFreq;
		int			m_nRecurModifier;
		int			m_nRecurMonth;
		int			m_nRecurPeriod;
		bool		m_bIsTimeless;
		bool		m_bIsPrivate;

		#region ACTDateRec Interface
		public int Type
		{
			get { return m_nType; }
			set { m_nType = value; }
		}

		public int Status
		{
			get { return m_nStatus; }
			set { m_nStatus = value; }
		}

		public string ID
		{
			get { return m_sID; }
			set { m_sID = value; }
		}

		public double CreateDate
		{
			get { return m_dblCreateDate; }
			set { m_dblCreateDate = value; }
		}

		public double EditDate
		{
			get { return m_dblEditDate; }
			set { m_dblEditDate = value; }
		}

		public double StartTime
		{
			get { return m_dblStartTime; }
			set { m_dblStartTime = value; }
		}

		public double EndTime
		{
			get { return m_dblEndTime; }
			set { m_dblEndTime = value; }
		}

		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		public string Location
		{
			get { return m_sLocation; }
			set { m_sLocation = value; }
		}

		public string Details
		{
			get { return m_sDetails; }
			set { m_sDetails = value; }
		}

		public int Priority
		{
			get { return m_nPriority; }
			set { m_nPriority = value; }
		}

		public int RecurDay
		{
			get { return m_nRecurDay; }
			set { m_nRecurDay = value; }
		}

		public int RecurDayType
		{
			get { return m_nRecurDayType; }
			set { m_nRecurDayType = value; }
		}

		public int RecurFreq
		{
			get { return m_nRecurFreq; }
			set { m_nRecurFreq = value; }
		}

		public int RecurModifier
		{
			get { return m_nRecurModifier; }
			set { m_nRecurModifier = value; }
		}

		public int RecurMonth
		{
			get { return m_nRecurMonth; }
			set { m_nRecurMonth = value; }
		}

		public int RecurPeriod
		{
			get { return m_nRecurPeriod; }
			set { m_nRecurPeriod = value; }
		}

		public double RecurEndDate
		{
			get { return m_dblRecurEndDate; }
			set { m_dblRecurEndDate = value; }
		}

		public bool IsPrivate
		{
			get { return m_bIsPrivate; }
			set { m_bIsPrivate = value; }
		}

		public bool IsTimeless
		{
			get { return m_bIsTimeless; }
			set { m_bIsTimeless = value; }
		}

		/// <summary>
		/// Reads fields in exactly the order SaveToFile writes them; the file carries no field
		/// tags, so any change to one method must be made to the other or every later field and
		/// record is misread.
		/// </summary>
		public bool ReadFromFile( CsBinFile pFile )
		{
			if( pFile == null ) return false;

			try
			{
				// Type and Status come first so the importer can tell a write record from a delete
				// record and a new entry from a modified one.
				pFile.ReadInt32( ref m_nType );
				pFile.ReadInt32( ref m_nStatus );
				pFile.ReadString( ref m_sID );
				pFile.ReadString( ref m_sName );
				pFile.ReadString( ref m_sLocation );
				pFile.ReadString( ref m_sDetails );
				// Times are OLE Automation dates (days since 30 Dec 1899, fraction = time of day),
				// as produced by ToOADate; for example 1.5 is 31 Dec 1899 at noon.
				pFile.ReadDouble( ref m_dblStartTime );
				pFile.ReadDouble( ref m_dblEndTime );
				pFile.ReadDouble( ref m_dblCreateDate );
				pFile.ReadDouble( ref m_dblEditDate );
				pFile.ReadInt32( ref m_nPriority );
				pFile.ReadInt32( ref m_nRecurDay );
				pFile.ReadInt32( ref m_nRecurDayType );
				pFile.ReadInt32( ref m_nRecurFreq );
				pFile.ReadInt32( ref m_nRecurModifier );
				pFile.ReadInt32( ref m_nRecurMonth );
				pFile.ReadInt32( ref m_nRecurPeriod );
				pFile.ReadDouble( ref m_dblRecurEndDate );
				pFile.ReadBool( ref m_bIsPrivate );
				// A failed read leaves the file at its end, so a record that fails part way fails
				// its last read too.
				if( pFile.ReadBool( ref m_bIsTimeless ) == false )
				{
					return false;
				}
			}
			catch( Exception ex )
			{
				CsDebug.LogException( ex, "Aborted", "ACTDateRec.ReadFromFile" );
				return false;
			}

			return true;
		}

		/// <summary>
		/// Field order here defines the record layout and must match ReadFromFile.
		/// </summary>
		public bool SaveToFile( CsBinFile pFile )
		{
			if( pFile == null ) return false;

			try
			{
				pFile.WriteInt32( m_nType );
				pFile.WriteInt32( m_nStatus );
				pFile.WriteString( m_sID );
				pFile.WriteString( m_sName );
				pFile.WriteString( m_sLocation );
				pFile.WriteString( m_sDetails );
				pFile.WriteDouble( m_dblStartTime );
				pFile.WriteDouble( m_dblEndTime );
				pFile.WriteDouble( m_dblCreateDate );
				pFile.WriteDouble( m_dblEditDate );
				pFile.WriteInt32( m_nPriority );
				pFile.WriteInt32( m_nRecurDay );
				pFile.WriteInt32( m_nRecurDayType );
				pFile.WriteInt32( m_nRecurFreq );
				pFile.WriteInt32( m_nRecurModifier );
				pFile.WriteInt32( m_nRecurMonth );
				pFile.WriteInt32( m_nRecurPeriod );
				pFile.WriteDouble( m_dblRecurEndDate );
				pFile.WriteBool( m_bIsPrivate );
				pFile.WriteBool( m_bIsTimeless );
			}
			catch( Exception ex )
			{
				CsDebug.LogException( ex, "Aborted", "ACTDateRec.SaveToFile" );
				return false;
			}

			return true;
		}

		#endregion
	}

	/**
	 * ACTParamFile defines and load configuration parameters file. Parameters
	 * are defined as following:
	 *
	 *		ACT_PARAM_PAD			:	Portal (database name) name is used for logon
	 *		ACT_PARAM_PASSWORD		:	Password is used for logon
	 *		ACT_PARAM_USER			:	User name is used for logon
	 *		ACT_PARAM_MODE			:	Mode that specify whether load records from ACT or save records to ACT
	 *		ACT_PARAM_OUPTUTFILE	:	Output file name to save calendar records
	 *		ACT_PARAM_OUTPUTPATH	:	Output path to save output file name
	 */
	public class ACTParamFile
	{
		/// <summary>
		/// These numbers are the IDs stored in the parameter file; changing one breaks existing
		/// parameter files.
		/// </summary>
		public static int ACT_PARAM_PAD = 1000;					// Portal name used for logon
		public static int ACT_PARAM_USER = 1001;				// User name for logon
		public static int ACT_PARAM_PASSWORD = 1002;			// Password for logon
		/// <summary>
		/// Output file and path are joined by plain concatenation, so the path value must end with
		/// a separator.
		/// </summary>
		public static int ACT_PARAM_OUPTUTFILE = 1003;			// Output file name
		public static int ACT_PARAM_OUTPUTPATH = 1004;			// Output path
		public static int ACT_PARAM_MODE = 1005;				// Operation mode
		public static int ACT_PARAM_ERRORFILE = 1006;			// Error report file name
		public static int ACT_PARAM_STATUSFILE = 1007;			// Status report file name
		public static int ACT_PARAM_INCOPP = 1008;				// Include opportunity or not
		public static int ACT_PARAM_INCOPPNOTES = 1009;			// Include opportunity notes or not
		public static int ACT_PARAM_STARTTIME = 1010;			// Report start time
		public static int ACT_PARAM_ENDTIME = 1011;				// Report end time
		public static int ACT_PARAM_DEBUGPATH = 1012;			// Debug log path
		public static int ACT_PARAM_DEBUGFILE = 1013;			// Debug log file name
		public static int ACT_PARAM_DEBUGLEVEL = 1014;			// Debug log level
		public static int ACT_PARAM_DEBUGENABLE = 1015;			// Enable/disable debug log

		public static int ACT_PARAM_MODE_NONE = 0;				// Nothing to do. Do nothing
		public static int ACT_PARAM_MODE_READ = 1;				// Read records from ACT!
		public static int ACT_PARAM_MODE_WRITE = 2;				// Write records to ACT!

		CsBinFile m_pFile = new CsBinFile();
		Dictionary<int, string> m_ParamMap = new Dictionary<int, string>();

		/// <summary>
		/// Throws KeyNotFoundException when the loaded file did not contain this ID.
		/// </summary>
		public string GetParam( int nIndex )
		{
			return m_ParamMap[nIndex];
		}
		/*
		 * Set parameter 
		 */
		public void SetParam( int nIndex, string sParamValue )
		{
			// A later entry with the same ID replaces the earlier one.
			m_ParamMap[nIndex] = sParamValue;
		}

		/*
		 * Load parameters from file
		 */
		public bool LoadFromFile( string sFile )
		{
			if( m_pFile.Open(sFile, CsBinFile.OPEN_MODE_READ) )
			{
				int i;
				int nSize = 0;

				// If the count is zero or negative the loop does not run and the map stays as it
				// was.
				m_pFile.ReadInt32( ref nSize );
				for( i=0; i<nSize; i++ )
				{
					int nType = 0;
					int nID = 0;
					string sValue = string.Empty;

					m_pFile.ReadInt32( ref nID );
					m_pFile.ReadInt32( ref nType );
					m_pFile.ReadString( ref sValue );

					SetParam( nID, sValue );
				}
				m_pFile.Close();

				return true;
			}
			return false;
		}
	}
}
