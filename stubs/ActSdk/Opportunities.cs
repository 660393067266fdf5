// Stand-in for the CRM SDK: sales opportunities, only read, from Opportunity elements of the
// XML database.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Act.Shared.Collections;

namespace Act.Framework.Opportunities
{
	// Stored as its number: 0 open, 1 closed and won, 2 closed and lost, 3 inactive
	public enum OpportunityStatus
	{
		Open = 0
	}

	public class Stage
	{
		internal Stage(string sName)
		{
			Name = sName;
		}

		public string Name { get; private set; }
	}

	public class OpportunityList : ReadOnlyCollection<Opportunity>
	{
		internal OpportunityList(IEnumerable<Opportunity> pItems) : base(pItems.ToList())
		{
		}
	}

	public class OpportunityManager
	{
		private ActFramework m_pFramework;

		internal OpportunityManager(ActFramework pFramework)
		{
			m_pFramework = pFramework;
		}

		// Sorted by the value whose name is the field's column, TBL_OPPORTUNITY.NAME by Name
		public OpportunityList GetOpportunities(SortCriteria pSort)
		{
			IEnumerable<Opportunity> pItems = m_pFramework.Rows("Opportunity").Select(r => new Opportunity(r));
			return new OpportunityList(SortCriteria.Sort(pItems, new SortCriteria[] { pSort }, (o, f) => o.m_pRow.Element.Attributes().Where(a => string.Equals(a.Name.LocalName, f.Column, StringComparison.OrdinalIgnoreCase)).Select(a => a.Value).FirstOrDefault()));
		}
	}

	public class Opportunity
	{
		internal readonly DbRow m_pRow;

		internal Opportunity(DbRow pRow)
		{
			m_pRow = pRow;
		}

		public Guid ID { get { return m_pRow.ID; } }
		public string Name { get { return m_pRow.Get<string>("Name"); } }
		public string Details { get { return m_pRow.Get<string>("Details"); } }
		public string Company { get { return m_pRow.Get<string>("Company"); } }
		public string ContactName { get { return m_pRow.Get<string>("ContactName"); } }
		public string ManagerName { get { return m_pRow.Get<string>("ManagerName"); } }
		public string Associates { get { return m_pRow.Get<string>("Associates"); } }
		public string Competitor { get { return m_pRow.Get<string>("Competitor"); } }
		public string Reason { get { return m_pRow.Get<string>("Reason"); } }
		public string ProcessName { get { return m_pRow.Get<string>("ProcessName"); } }
		public string ProductNames { get { return m_pRow.Get<string>("ProductNames"); } }
		public Stage Stage { get { return new Stage(m_pRow.Get<string>("Stage")); } }
		public OpportunityStatus Status { get { return (OpportunityStatus)m_pRow.Get<int>("Status"); } }
		public DateTime CreateDate { get { return m_pRow.Get<DateTime>("CreateDate"); } }
		public DateTime EditDate { get { return m_pRow.Get<DateTime>("EditDate"); } }
		public DateTime OpenDate { get { return m_pRow.Get<DateTime>("OpenDate"); } }
		public DateTime EstimatedCloseDate { get { return m_pRow.Get<DateTime>("EstimatedCloseDate"); } }
		public DateTime ActualCloseDate { get { return m_pRow.Get<DateTime>("ActualCloseDate"); } }
		public bool IsPrivate { get { return m_pRow.Get<bool>("IsPrivate"); } }
		public decimal Amount { get { return m_pRow.Get<decimal>("Amount"); } }
		public decimal GrossMargin { get { return m_pRow.Get<decimal>("GrossMargin"); } }
		public decimal TotalCost { get { return m_pRow.Get<decimal>("TotalCost"); } }
		public decimal WeightedTotal { get { return m_pRow.Get<decimal>("WeightedTotal"); } }

		// Days from opening to the close, or to today while it is open
		public int DaysOpen
		{
			get { return ((Status == OpportunityStatus.Open ? DateTime.Today : ActualCloseDate.Date) - OpenDate.Date).Days; }
		}
	}
}
