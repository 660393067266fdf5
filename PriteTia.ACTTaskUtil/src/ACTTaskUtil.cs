/*
 * Console entry point that passes only the first argument to a new task manager, then runs it;
 * with no arguments it does nothing.
 */
using PriteTia.ACTCommon;

namespace PriteTia.ACTTaskUtil
{
    class ACTTaskUtil
    {
        static ACTTaskMgr m_pTaskMgr;
        static void Main(string[] args)
        {
            if(args.Length > 0)
            {
                m_pTaskMgr = new ACTTaskMgr();
                m_pTaskMgr.UpdateParams(args[0]);
                m_pTaskMgr.Run();
            }
        }
    }
}
