/*
 * Passes log messages and log settings to the native CxDebug.dll through static methods.
 * UpdateParams in ACTDateMgr sets the path, file name, level and enable flag; the log methods then
 * write at a fixed level each.
 */
using System;
using System.Runtime.InteropServices;

namespace PriteTia.Common
{
	/*
	 * CsDebug writes debug log entries through the native debug library.
	 */
	public class CsDebug
	{
		/// <summary>
		/// LogMsg writes at 2, while LogError and both exception methods write at 0.
		/// </summary>
		private const int LEVEL_LOW = 3;
		private const int LEVEL_NORMAL = 2;
		private const int LEVEL_HIGH = 1;
		private const int LEVEL_CRITICAL = 0;

		/// <summary>
		/// Strings go to the library as ANSI; DebugLog uses StdCall explicitly.
		/// </summary>
		[DllImport( "CxDebug.dll", EntryPoint = "DebugLog", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall )]
		private static extern int DebugLog( int iCategory, string szFilename, int iLine, string sLog );

		[DllImport( "CxDebug.dll", EntryPoint = "SetDebugFilePath", CharSet = CharSet.Ansi )]
		private static extern void SetDebugFilePath( string szDebugPath );

		[DllImport( "CxDebug.dll", EntryPoint = "SetDebugFileName", CharSet = CharSet.Ansi )]
		private static extern void SetDebugFileName( string szDebugFile );

		[DllImport( "CxDebug.dll", EntryPoint = "SetDebugLevel", CharSet = CharSet.Ansi )]
		private static extern void SetDebugLevel( int nLevel );

		[DllImport( "CxDebug.dll", EntryPoint = "EnableDebug", CharSet = CharSet.Ansi )]
		private static extern void EnableDebug( bool bEnable );

		private static void Write( int iCategory, string sLog, string sLoc )
		{
			// The location string is passed as the file name argument, with line number 0.
			DebugLog( iCategory, sLoc, 0, sLog );
		}

		public static void LogMsg( string sLog, string sLoc )
		{
			Write( LEVEL_NORMAL, sLog, sLoc );
		}

		public static void LogError( string sLog, string sLoc )
		{
			Write( LEVEL_CRITICAL, sLog, sLoc );
		}

		public static void LogException( Exception ex, string sContent, string sLoc )
		{
			// An empty or null action text is replaced by "default action".
			if( sContent == null || sContent.Length == 0 )
			{
				sContent = "default action";
			}

			// For example, action "Aborted" and message "Boom" give "Exception caught (Aborted):
			// Boom".
			string sMsg = string.Format( "Exception caught ({0}): {1}", sContent, ex.Message );
			Write( LEVEL_CRITICAL, sMsg, sLoc );
		}

		public static void LogExceptionAndStackTrace( Exception ex, string sContent, string sLoc )
		{
			if( sContent == null || sContent.Length == 0 )
			{
				sContent = "default action";
			}

			// The same text as LogException, with the stack trace added at the end.
			string sMsg = string.Format( "Exception caught ({0}): {1}, StackTrace: {2}", sContent, ex.Message, ex.StackTrace );
			Write( LEVEL_CRITICAL, sMsg, sLoc );
		}

		public static void SetDebugFPath( string sPath )
		{
			SetDebugFilePath( sPath );
		}

		public static void SetDebugFName( string sName )
		{
			SetDebugFileName( sName );
		}

		public static void SetDebugLogLevel( int nLevel )
		{
			SetDebugLevel( nLevel );
		}

		public static void EnableDebugLog( bool bEnable )
		{
			EnableDebug( bEnable );
		}
	}
}
