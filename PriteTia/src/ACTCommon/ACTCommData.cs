
/*
 * Holds the integer codes that the task manager's database save checks on each record's type and
 * status to decide whether to create, update or delete an activity.
 */
namespace PriteTia.ACTCommon
{
	//=============================================================================
	/// <summary>
	/// Shared record type and record status values
	/// </summary>
	public class ACTCommData
	{
		// Task status
		public static int ACT_RECTYPE_NONE = 0;
		/// <summary>
		/// Saving to the database does nothing with records of this type or NONE.
		/// </summary>
		public static int ACT_RECTYPE_READ = 1;
		public static int ACT_RECTYPE_WRITE = 2;
		public static int ACT_RECTYPE_DEL = 3;

		// Record status
		public static int ACT_STATUS_NONE = 0;
		public static int ACT_STATUS_NEW = 1;
		public static int ACT_STATUS_MODIFIED = 2;

		//=========================================================================
		public ACTCommData()
		{
		}

		//=========================================================================
	}
}
