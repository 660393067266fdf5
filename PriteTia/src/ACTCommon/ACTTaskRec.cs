/*
 * Holds one task record and moves it to and from a binary file through CsBinFile. SaveToFile
 * writes the fields in a fixed order of ints, strings, doubles and bools, and ReadFromFile reads
 * them back in that same order. The two methods must therefore change together, along with
 * anything else that reads this file. Both return false for a null file or when an exception is
 * thrown, and they log the exception through CsDebug. ACTOppRec.ToTaskRec fills records of this
 * type from opportunities.
 */
using System;
using PriteTia.Common;

namespace PriteTia.ACTCommon
{
    public class ACTTaskRec
    {
        /// <summary>
        /// ToTaskRec does not set Type or Status, so on a record built only from an opportunity
        /// they keep the record's earlier values.
        /// </summary>
        private int m_nType;
        private int m_nStatus;

        private string m_sID;
        private double m_dblCreateDate;
        private double m_dblEditDate;
        private string m_sName;
        private string m_sLocation;
        private string m_sDetails;

        private int m_nPriority;
        private int m_nRecurDay;
        private int m_nRecurDayType;
        private double m_dblRecurEndDate;
        private int m_nRecurFreq;
        private int m_nRecurModifier;
        private int m_nRecurMonth;
        private int m_nRecurPeriod;

        private bool m_bIsPrivate;
        private double m_dblDueDate;
        private bool m_bIsCompleted;

        public int Type { get { return m_nType; } set { m_nType = value; } }
        public int Status { get { return m_nStatus; } set { m_nStatus = value; } }

        public string ID { get { return m_sID; } set { m_sID = value; } }
        public double CreateDate { get { return m_dblCreateDate; } set { m_dblCreateDate = value; } }
        public double EditDate { get { return m_dblEditDate; } set { m_dblEditDate = value; } }
        public string Name { get { return m_sName; } set { m_sName = value; } }
        public string Location { get { return m_sLocation; } set { m_sLocation = value; } }
        public string Details { get { return m_sDetails; } set { m_sDetails = value; } }

        public int Priority { get { return m_nPriority; } set { m_nPriority = value; } }
        public int RecurDay { get { return m_nRecurDay; } set { m_nRecurDay = value; } }
        public int RecurDayType { get { return m_nRecurDayType; } set { m_nRecurDayType = value; } }
        public int RecurFreq { get { return m_nRecurFreq; } set { m_nRecurFreq = value; } }
        public int RecurModifier { get { return m_nRecurModifier; } set { m_nRecurModifier = value; } }
        public int RecurMonth { get { return m_nRecurMonth; } set { m_nRecurMonth = value; } }
        public int RecurPeriod { get { return m_nRecurPeriod; } set { m_nRecurPeriod = value; } }
        public double RecurEndDate { get { return m_dblRecurEndDate; } set { m_dblRecurEndDate = value; } }

        public bool IsPrivate { get { return m_bIsPrivate; } set { m_bIsPrivate = value; } }
        public double DueDate { get { return m_dblDueDate; } set { m_dblDueDate = value; } }
        public bool IsCompleted { get { return m_bIsCompleted; } set { m_bIsCompleted = value; } }
        #region "== File Operation Methods =="
        // =========================================
        // Read from binary file into ACT! record
        // =========================================
        public bool ReadFromFile(CsBinFile pFile)
        {
            // A null file returns false before any field changes.
            if (null == pFile) return false;

            try
            {
                // The file order differs from the field order above: CreateDate and EditDate come
                // after Details, and RecurEndDate after RecurPeriod. Each read must match
                // SaveToFile step for step.
                pFile.ReadInt32(ref m_nType);
                pFile.ReadInt32(ref m_nStatus);

                pFile.ReadString(ref m_sID);
                pFile.ReadString(ref m_sName);
                pFile.ReadString(ref m_sLocation);
                pFile.ReadString(ref m_sDetails);
                pFile.ReadDouble(ref m_dblCreateDate);
                pFile.ReadDouble(ref m_dblEditDate);
                pFile.ReadInt32(ref m_nPriority);

                pFile.ReadInt32(ref m_nRecurDay);
                pFile.ReadInt32(ref m_nRecurDayType);
                pFile.ReadInt32(ref m_nRecurFreq);
                pFile.ReadInt32(ref m_nRecurModifier);
                pFile.ReadInt32(ref m_nRecurMonth);
                pFile.ReadInt32(ref m_nRecurPeriod);
                pFile.ReadDouble(ref m_dblRecurEndDate);

                pFile.ReadBool(ref m_bIsPrivate);
                pFile.ReadDouble(ref m_dblDueDate);
                // A failed read leaves the file at its end, so a record that fails part way
                // fails its last read too.
                if (pFile.ReadBool(ref m_bIsCompleted) == false)
                {
                    // Fields read before this point keep their new values, so a false return can
                    // leave the record partly overwritten.
                    return false;
                }
            }
            catch (Exception exc)
            {
                // The same partial overwrite applies when an exception stops the reads.
                CsDebug.LogException(exc, "Aborted", "ACTTaskRec.ReadFromFile");
                return false;
            }
            return true;
        }
        // =========================================
        // Save to binary file
        // =========================================
        public bool SaveToFile(CsBinFile pFile)
        {
            // A null file returns false and writes nothing.
            if (null == pFile) return false;

            try
            {
                // This write order is the file layout that ReadFromFile expects, and any change
                // breaks reading of files written before it.
                pFile.WriteInt32(m_nType);
                pFile.WriteInt32(m_nStatus);

                pFile.WriteString(m_sID);
                pFile.WriteString(m_sName);
                pFile.WriteString(m_sLocation);
                pFile.WriteString(m_sDetails);
                pFile.WriteDouble(m_dblCreateDate);
                pFile.WriteDouble(m_dblEditDate);
                pFile.WriteInt32(m_nPriority);

                pFile.WriteInt32(m_nRecurDay);
                pFile.WriteInt32(m_nRecurDayType);
                pFile.WriteInt32(m_nRecurFreq);
                pFile.WriteInt32(m_nRecurModifier);
                pFile.WriteInt32(m_nRecurMonth);
                pFile.WriteInt32(m_nRecurPeriod);
                pFile.WriteDouble(m_dblRecurEndDate);

                pFile.WriteBool(m_bIsPrivate);
                pFile.WriteDouble(m_dblDueDate);
                // The results of the writes are not checked, so true here only means no exception
                // was thrown.
                pFile.WriteBool(m_bIsCompleted);
            }
            catch (Exception exc)
            {
                // Fields written before the exception are already in the file, so a false return
                // can leave a partial record behind.
                CsDebug.LogException(exc, "Aborted", "ACTTaskRec.SaveToFile");
                return false;
            }
            return true;
        }
        #endregion //File Operation Methods

    }
}
