/*
 * CxDebug: the native debug log behind CsDebug. While enabled, DebugLog appends one line (time,
 * category, location, text) to the debug path joined with the debug file name, for the
 * categories at or below the level: 0 is critical, 3 low. Disabled, it writes nothing.
 */
#include <stdio.h>
#include <string.h>
#include <time.h>

static char	g_szPath[1024];
static char	g_szName[256];
static int	g_nLevel;
static int	g_bEnable;

void SetDebugFilePath( const char *szDebugPath )
{
	snprintf( g_szPath, sizeof(g_szPath), "%s", szDebugPath ? szDebugPath : "" );
}

void SetDebugFileName( const char *szDebugFile )
{
	snprintf( g_szName, sizeof(g_szName), "%s", szDebugFile ? szDebugFile : "" );
}

void SetDebugLevel( int nLevel )
{
	g_nLevel = nLevel;
}

void EnableDebug( int bEnable )
{
	g_bEnable = bEnable;
}

/* Returns 1 when the entry was written */
int DebugLog( int iCategory, const char *szFilename, int iLine, const char *szLog )
{
	char		szFile[sizeof(g_szPath) + sizeof(g_szName) + 1];
	char		szTime[32];
	size_t		nLen = strlen( g_szPath );
	const char	*szSep = "";
	time_t		tNow = time( NULL );
	FILE		*pFile;

	if( !g_bEnable || iCategory > g_nLevel )
	{
		return 0;
	}

	/* The path may or may not end with a separator */
	if( nLen > 0 && g_szPath[nLen - 1] != '/' && g_szPath[nLen - 1] != '\\' )
	{
		szSep = "/";
	}
	snprintf( szFile, sizeof(szFile), "%s%s%s", g_szPath, szSep, g_szName );

	pFile = fopen( szFile, "a" );
	if( pFile == NULL )
	{
		return 0;
	}
	strftime( szTime, sizeof(szTime), "%Y-%m-%d %H:%M:%S", localtime( &tNow ) );
	fprintf( pFile, "%s [%d] %s(%d): %s\n", szTime, iCategory, szFilename ? szFilename : "", iLine, szLog ? szLog : "" );
	fclose( pFile );
	return 1;
}
