/*
 * Program entry point: given any arguments, it creates a note manager, passes it the first
 * argument, then runs it.
 */
using PriteTia.ACTCommon;

namespace PriteTia.ACTNoteUtil
{
    class ACTNoteUtil
    {
        static ACTNoteMgr m_pNoteMgr;

        static void Main(string[] args)
        {
            // With no arguments the program exits without doing anything; arguments after the
            // first are ignored.
            if (args.Length > 0)
            {
                m_pNoteMgr = new ACTNoteMgr();
                m_pNoteMgr.UpdateParams(args[0]);
                m_pNoteMgr.Run();
            }
        }
    }
}
