/*
 * Holds a flat copy of one opportunity and turns it into a task record with an optional text note.
 * FromOppObj fills the fields from an Opportunity object, storing dates as OLE Automation doubles
 * and money values as doubles. ToTaskRec copies the basic values onto an ACTTaskRec. When asked,
 * it also builds a note from the private ToString helpers. Each helper returns one labelled line,
 * or null when its field is empty, zero or out of range. AddDetails drops the nulls, so the note
 * lists only fields that hold a value. Fields may also be set through the properties instead of
 * FromOppObj.
 */
using System;
using Act.Framework.Opportunities;

namespace PriteTia.ACTCommon
{
    public class ACTOppRec
    {
        // Basic Opp Values
        private string m_sID;
        private string m_sName;
        private string m_sDetails;
        /// <summary>
        /// Dates here are OLE Automation dates held as doubles, where 0 means no date; the ToString
        /// helpers skip a value of 0.
        /// </summary>
        private double m_dblCreateDate;
        private double m_dblEditDate;
        private bool m_bIsPrivate;
        private bool m_bIsCompleted;

        // Descriptive Opp values
        private string m_sCompany;
        private string m_sContactName;
        private string m_sManagerName;
        private string m_sAssociates;
        private string m_sCompetitor;
        private string m_sReason;
        private string m_sProcessName;
        private string m_sStage;
        /// <summary>
        /// Holds the opportunity status as an integer, which OppStatusToString maps as 0 Open, 1
        /// Closed (Won), 2 Closed (Lost), 3 Inactive.
        /// </summary>
        private int m_nOppStatus;
        private double m_dblOpenDate;
        private int m_nDaysOpen;
        private double m_dblEstimatedCloseDate;
        private double m_dblActualCloseDate;
        private string m_sProductNames;
        private double m_dblAmount;
        private double m_dblGrossMargin;
        private double m_dblTotalCost;
        private double m_dblWeightedTotal;

        // Properties
        public string ID { get { return m_sID; } set { m_sID = value; } }
        public string Name { get { return m_sName; } set { m_sName = value; } }
        public string Details { get { return m_sDetails; } set { m_sDetails = value; } }
        public double CreateDate { get { return m_dblCreateDate; } set { m_dblCreateDate = value; } }
        public double EditDate { get { return m_dblEditDate; } set { m_dblEditDate = value; } }
        public bool IsPrivate { get { return m_bIsPrivate; } set { m_bIsPrivate = value; } }
        public bool IsCompleted { get { return m_bIsCompleted; } set { m_bIsCompleted = value; } }
        public string Company { get { return m_sCompany; } set { m_sCompany = value; } }
        public string ContactName { get { return m_sContactName; } set { m_sContactName = value; } }
        public string ManagerName { get { return m_sManagerName; } set { m_sManagerName = value; } }
        public string Associates { get { return m_sAssociates; } set { m_sAssociates = value; } }
        public string Competitor { get { return m_sCompetitor; } set { m_sCompetitor = value; } }
        public string Reason { get { return m_sReason; } set { m_sReason = value; } }
        public string ProcessName { get { return m_sProcessName; } set { m_sProcessName = value; } }
        public string Stage { get { return m_sStage; } set { m_sStage = value; } }
        public int OppStatus { get { return m_nOppStatus; } set { m_nOppStatus = value; } }
        public double OpenDate { get { return m_dblOpenDate; } set { m_dblOpenDate = value; } }
        public int DaysOpen { get { return m_nDaysOpen; } set { m_nDaysOpen = value; } }
        public double EstimatedCloseDate { get { return m_dblEstimatedCloseDate; } set { m_dblEstimatedCloseDate = value; } }
        public double ActualCloseDate { get { return m_dblActualCloseDate; } set { m_dblActualCloseDate = value; } }
        public string ProductNames { get { return m_sProductNames; } set { m_sProductNames = value; } }
        public double Amount { get { return m_dblAmount; } set { m_dblAmount = value; } }
        public double GrossMargin { get { return m_dblGrossMargin; } set { m_dblGrossMargin = value; } }
        public double TotalCost { get { return m_dblTotalCost; } set { m_dblTotalCost = value; } }
        public double WeightedTotal { get { return m_dblWeightedTotal; } set { m_dblWeightedTotal = value; } }

        #region "== ToString methods =="
        /// <summary>
        /// Each text helper below follows one pattern: it returns "Label: value" for a non-empty
        /// string and null for a null or empty one, and AddDetails then leaves a null out of the
        /// note.
        /// </summary>
        private string CompanyToString()
        {
            if (m_sCompany != null && m_sCompany.Length > 0)
            {
                //Company: [acct comp name]
                return "Company: " + m_sCompany;
            }
            return null;
        }
        private string ContactNameToString()
        {
            if (m_sContactName != null && m_sContactName.Length > 0)
            {
                //Contact Name: [primary contact name]
                return "Contact Name: " + m_sContactName;
            }
            return null;
        }
        private string ManagerNameToString()
        {
            if (m_sManagerName != null && m_sManagerName.Length > 0)
            {
                //Manager Name: [primary mgr name]
                return "Manager Name: " + m_sManagerName;
            }
            return null;
        }
        private string AssociatesToString()
        {
            if (m_sAssociates != null && m_sAssociates.Length > 0)
            {
                //Associates: [associates names]
                return "Associates: " + m_sAssociates;
            }
            return null;
        }
        private string CompetitorToString()
        {
            if (m_sCompetitor != null && m_sCompetitor.Length > 0)
            {
                //Competitor: [competitor name]
                return "Competitor: " + m_sCompetitor;
            }
            return null;
        }
        private string ReasonToString()
        {
            if (m_sReason != null && m_sReason.Length > 0)
            {
                //Reason: [closed reason name]
                return "Reason: " + m_sReason;
            }
            return null;
        }
        private string ProcessNameToString()
        {
            if (m_sProcessName != null && m_sProcessName.Length > 0)
            {
                //Process: [sales process name]
                return "Process: " + m_sProcessName;
            }
            return null;
        }
        private string StageToString()
        {
            if (m_sStage != null && m_sStage.Length > 0)
            {
                //Stage: [sales stage name]
                return "Stage: " + m_sStage;
            }
            return null;
        }
        /// <summary>
        /// Unlike the other helpers, this one never returns null, so the Status line is always
        /// added to the note.
        /// </summary>
        private string OppStatusToString()
        {
            //Status: [Open/Inactive/Closed]
            string sToReturn = "Status: ";
            // A status of 2 gives "Status: Closed (Lost)"; any value outside 0 to 3 gives just
            // "Status: " with nothing after it.
            if (m_nOppStatus == 0)
                sToReturn += "Open";
            else if (m_nOppStatus == 3)
                sToReturn += "Inactive";
            else if (m_nOppStatus == 2)
                sToReturn += "Closed (Lost)";
            else if (m_nOppStatus == 1)
                sToReturn += "Closed (Won)";
            return sToReturn;
        }
        private string OpenDateToString()
        {
            // A value of 0 means the open date is unset, and the line is left out.
            if (m_dblOpenDate != 0)
            {
                //Open Date: [open date]
                string sToReturn = "Open Date: ";
                DateTime dtDate = DateTime.FromOADate(m_dblOpenDate);
                
                // Make sure date is before 2100
                if (dtDate.Year >= 2100)
                    return null;

                // ToShortDateString uses the current culture's short date pattern, so the note's
                // date text depends on the machine's settings.
                sToReturn += dtDate.ToShortDateString();
                return sToReturn;
            }
            return null;
        }
        /// <summary>
        /// Only a positive count is shown; zero or a negative count leaves the line out.
        /// </summary>
        private string DaysOpenToString()
        {
            if (m_nDaysOpen > 0)
            {
                //Days Open: [no of days]
                return "Days Open: " + m_nDaysOpen;
            }
            return null;
        }
        private string EstimatedCloseDateToString()
        {
            if (m_dblEstimatedCloseDate != 0)
            {
                //Estimated Close Date: [estimated close date]
                string sToReturn = "Estimated Close Date: ";
                DateTime dtDate = DateTime.FromOADate(m_dblEstimatedCloseDate);
                
                // Make sure date is not greater than 2100
                if (dtDate.Year > 2100)
                    return null;

                sToReturn += dtDate.ToShortDateString();
                return sToReturn;
            }
            return null;
        }
        private string ActualCloseDateToString()
        {
            if (m_dblActualCloseDate != 0)
            {
                //Actual Close Date: [actual close date]
                string sToReturn = "Actual Close Date: ";
                DateTime dtDate = DateTime.FromOADate(m_dblActualCloseDate);
                
                // Make sure date is before 2100
                if (dtDate.Year >= 2100)
                    return null;

                sToReturn += dtDate.ToShortDateString();
                return sToReturn;
            }
            return null;
        }
        private string ProductNamesToString()
        {
            if (m_sProductNames != null && m_sProductNames.Length > 0)
            {
                //Product(s): [prod names]
                return "Product(s): " + m_sProductNames;
            }
            return null;
        }
        private string AmountToString()
        {
            // Any non-zero value is shown, negatives included; the double is turned into text with
            // default formatting, so 1500.5 gives "Amount: 1500.5".
            if (m_dblAmount != 0)
            {
                //Amount: [estimated opp amt]
                return "Amount: " + m_dblAmount;
            }
            return null;
        }
        private string GrossMarginToString()
        {
            if (m_dblGrossMargin != 0)
            {
                //Gross Margin: [total margin amt]
                return "Gross Margin: " + m_dblGrossMargin;
            }
            return null;
        }
        private string TotalCostToString()
        {
            if (m_dblTotalCost != 0)
            {
                //Total Cost: [total expenses amt]
                return "Total Cost: " + m_dblTotalCost;
            }
            return null;
        }
        private string WeightedTotalToString()
        {
            if (m_dblWeightedTotal != 0)
            {
                //Weighted Total: [weighted total amt]
                return "Weighted Total: " + m_dblWeightedTotal;
            }
            return null;
        }

        /// <summary>
        /// Skipping null or empty input means missing fields add no blank lines; each added line
        /// ends with CRLF.
        /// </summary>
        private void AddDetails(string sDetails, ref string sToBeAdded)
        {
            // Append the details followed by a new line
            if (sDetails != null && sDetails.Length > 0)
            {
                sToBeAdded = sToBeAdded + sDetails;
                sToBeAdded = sToBeAdded + "\r\n";
            }
        }

        #endregion

        /// <summary>
        /// Writes onto the record passed in and does not replace it, so pTaskRec must not be null.
        /// Type, Status, Location and the recurrence fields are not touched and keep whatever the
        /// record already holds.
        /// </summary>
        public void ToTaskRec(ref ACTTaskRec pTaskRec,bool bAddNote)
        {
            pTaskRec.ID = m_sID;
            pTaskRec.Name = m_sName;
            pTaskRec.CreateDate = m_dblCreateDate;
            pTaskRec.EditDate = m_dblEditDate;
            pTaskRec.IsPrivate = m_bIsPrivate;
            pTaskRec.IsCompleted = m_bIsCompleted;
            // Every record built here gets priority 1, whatever the opportunity holds.
            pTaskRec.Priority = 1;
            // The estimated close date becomes the task's due date, so an opportunity without one
            // gives a due date of 0.
            pTaskRec.DueDate = m_dblEstimatedCloseDate;
            pTaskRec.Details = m_sDetails;

            if (bAddNote)
            {
                //This note is exported in binary and the mobile client reads it. DO NOT CHANGE the format below!
                string sDetails = pTaskRec.Details;
                //Adding Opportunity Information to Note
                sDetails += "\r\n";

                // The line order is fixed by the order of these calls. For example, details
                // "Call", company "ABC", status 0 and no other values give "Call\r\nCompany:
                // ABC\r\nStatus: Open\r\n".
                AddDetails(CompanyToString(), ref sDetails);
                AddDetails(ContactNameToString(), ref sDetails);
                AddDetails(ManagerNameToString(), ref sDetails);
                AddDetails(AssociatesToString(), ref sDetails);
                AddDetails(CompetitorToString(), ref sDetails);
                AddDetails(ReasonToString(), ref sDetails);
                AddDetails(ProcessNameToString(), ref sDetails);
                AddDetails(StageToString(), ref sDetails);
                AddDetails(OppStatusToString(), ref sDetails);

                AddDetails(OpenDateToString(), ref sDetails);
                AddDetails(DaysOpenToString(), ref sDetails);
                AddDetails(EstimatedCloseDateToString(), ref sDetails);
                AddDetails(ActualCloseDateToString(), ref sDetails);

                AddDetails(ProductNamesToString(), ref sDetails);

                AddDetails(AmountToString(), ref sDetails);
                AddDetails(GrossMarginToString(), ref sDetails);
                AddDetails(TotalCostToString(), ref sDetails);
                AddDetails(WeightedTotalToString(), ref sDetails);

                // The note replaces Details only here, so with bAddNote false the task keeps the
                // plain opportunity details.
                pTaskRec.Details = sDetails;
            }
        }

        /// <summary>
        /// Returns false for a null opportunity and leaves every field as it was; otherwise it
        /// overwrites all fields and returns true.
        /// </summary>
        public bool FromOppObj(Opportunity opp)
        {
            if (null == opp) return false;

            m_sID = Convert.ToString(opp.ID);
            m_sName = opp.Name;
            m_sDetails = opp.Details;
            // ToOADate turns an uninitialized DateTime into 0.0, so a date the opportunity does
            // not hold ends up as 0 and is skipped by the ToString helpers.
            m_dblCreateDate = opp.CreateDate.ToOADate();
            m_dblEditDate = opp.EditDate.ToOADate();
            m_bIsPrivate = opp.IsPrivate;
            // Any status other than Open counts as completed, so an inactive opportunity is also
            // marked completed.
            if (OpportunityStatus.Open == opp.Status)
                m_bIsCompleted = false;
            else
                m_bIsCompleted = true;


            m_sCompany = opp.Company;
            m_sContactName = opp.ContactName;
            m_sManagerName = opp.ManagerName;
            m_sAssociates = opp.Associates;
            m_sCompetitor = opp.Competitor;
            m_sReason = opp.Reason;
            m_sProcessName = opp.ProcessName;
            m_sStage = opp.Stage.Name;
            // The enum is stored as its integer value; OppStatusToString reads it back through the
            // 0 to 3 mapping.
            m_nOppStatus = (int)(opp.Status);
            m_dblOpenDate = opp.OpenDate.ToOADate();
            m_nDaysOpen = opp.DaysOpen;
            m_dblEstimatedCloseDate = opp.EstimatedCloseDate.ToOADate();
            m_dblActualCloseDate = opp.ActualCloseDate.ToOADate();
            m_sProductNames = opp.ProductNames;
            // The money values are cast to double so the ToString helpers can compare them with 0
            // and append them as text.
            m_dblAmount = (double)(opp.Amount);
            m_dblGrossMargin = (double)(opp.GrossMargin);
            m_dblTotalCost = (double)(opp.TotalCost);
            m_dblWeightedTotal = (double)(opp.WeightedTotal);

            return true;
            
        }

    }
}
