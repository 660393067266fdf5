/*
 * Passes the first command-line argument to a new ACTDateMgr, then runs it; with no arguments the
 * program exits without doing anything.
 */
using PriteTia.ACTCommon;

namespace PriteTia.ACTDateUtil
{
    class ACTDateUtil
    {
        private static ACTDateMgr m_pDateMgr;

        static void Main(string[] args)
        {
            if (args.Length > 0)
            {
                m_pDateMgr = new ACTDateMgr();

                // Only args[0] is used, and it is applied before Run is called.
                m_pDateMgr.UpdateParams(args[0]);

                m_pDateMgr.Run();
            }
        }
    }
}
