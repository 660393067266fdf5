/*
 * Creates an ACTAddrMgr, passes it the first command-line argument, then runs it; any further
 * arguments are ignored.
 */
using PriteTia.ACTCommon;

namespace PriteTia.ACTAddrUtil
{
    class ACTAddrUtil
    {
        static ACTAddrMgr m_pAddrMgr;
        static void Main(string[] args)
        {
            // With no arguments, the program exits without creating the manager.
            if (args.Length > 0)
            {
                m_pAddrMgr = new ACTAddrMgr();
                m_pAddrMgr.UpdateParams(args[0]);
                m_pAddrMgr.Run();
            }
        }
    }
}
