// Stand-in for the CRM SDK: calendar activities (calls, meetings, to-dos) and their recurrence,
// kept as Activity elements of the XML database.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Act.Framework.ActivityAccessors;
using Act.Framework.Contacts;

namespace Act.Framework.Activities
{
	public enum StandardActivityType
	{
		Call = 1,
		ToDo = 2
	}

	public class ActivityType
	{
		internal ActivityType(int nId)
		{
			ActivityTypeId = nId;
		}

		public int ActivityTypeId { get; private set; }
	}

	public class ActivityList : ReadOnlyCollection<Activity>
	{
		internal ActivityList(IEnumerable<Activity> pItems) : base(pItems.ToList())
		{
		}
	}

	public class ActivityManager
	{
		private ActFramework m_pFramework;

		internal ActivityManager(ActFramework pFramework)
		{
			m_pFramework = pFramework;
		}

		private IEnumerable<Activity> All()
		{
			return m_pFramework.Rows("Activity").Select(r => new Activity(r));
		}

		/// <summary>
		/// The activities that start between the two dates, in order of their start.
		/// </summary>
		public ActivityList GetActivityList(object pFilter, object pSort, DateTime dtStart, DateTime dtEnd)
		{
			return new ActivityList(All().Where(a => a.StartTime >= dtStart && a.StartTime <= dtEnd).OrderBy(a => a.StartTime));
		}

		public ActivityList GetActivityInstancesByActivityId(Guid pId)
		{
			return GetActivityInstancesByActivityId(new Guid[] { pId });
		}

		public ActivityList GetActivityInstancesByActivityId(Guid[] pIds)
		{
			return new ActivityList(All().Where(a => pIds.Contains(a.ActivityId)));
		}

		public ActivityTemplate CreateActivity(StandardActivityType nType)
		{
			return new ActivityTemplate(new Activity(new DbRow(m_pFramework, "Activity")), (int)nType);
		}

		public void DeleteActivity(Activity pActivity, string sOrganizer, bool bNotify)
		{
			pActivity.m_pRow.Remove();
		}

		public int GetActivityPriority(int nPriorityId)
		{
			return nPriorityId;
		}
	}

	public class Activity
	{
		internal readonly DbRow m_pRow;

		internal Activity(DbRow pRow)
		{
			m_pRow = pRow;
		}

		public Guid ActivityId { get { return m_pRow.ID; } }
		public ActivityType Type { get { return new ActivityType(m_pRow.Get<int>("TypeId")); } }
		public string Regarding { get { return m_pRow.Get<string>("Regarding"); } set { m_pRow.Set("Regarding", value); } }
		public string Location { get { return m_pRow.Get<string>("Location"); } set { m_pRow.Set("Location", value); } }
		public string Details { get { return m_pRow.Get<string>("Details"); } set { m_pRow.Set("Details", value); } }
		public bool IsPrivate { get { return m_pRow.Get<bool>("IsPrivate"); } set { m_pRow.Set("IsPrivate", value); } }
		public bool UseAllDayBanner { get { return m_pRow.Get<bool>("AllDay"); } set { m_pRow.Set("AllDay", value); } }
		public DateTime StartTime { get { return m_pRow.Get<DateTime>("StartTime"); } set { m_pRow.Set("StartTime", value); } }
		public DateTime EndTime { get { return m_pRow.Get<DateTime>("EndTime"); } set { m_pRow.Set("EndTime", value); } }
		public DateTime CreateDate { get { return m_pRow.Get<DateTime>("CreateDate"); } }
		public DateTime EditDate { get { return m_pRow.Get<DateTime>("EditDate"); } }
		public int PriorityId { get { return m_pRow.Get<int>("Priority"); } }
		public int Priority { set { m_pRow.Set("Priority", value); } }
		public string Organizer { get { return m_pRow.Get<string>("Organizer"); } }

		public int RecurDay { get { return m_pRow.Get<int>("RecurDay"); } }
		public ActivityRecurDayType RecurDayType { get { return (ActivityRecurDayType)m_pRow.Get<int>("RecurDayType"); } }
		public ActivityRecurModifier RecurModifier { get { return (ActivityRecurModifier)m_pRow.Get<int>("RecurModifier"); } }
		public ActivityRecurPeriod RecurPeriod { get { return (ActivityRecurPeriod)m_pRow.Get<int>("RecurPeriod"); } }
		public int RecurFreq { get { return m_pRow.Get<int>("RecurFreq"); } }
		public int RecurMonth { get { return m_pRow.Get<int>("RecurMonth"); } }
		public DateTime RecurEndDate { get { return m_pRow.Get<DateTime>("RecurEndDate"); } }

		public void SetRecurSpecValues(ActivityRecurSpec pSpec)
		{
			m_pRow.Set("RecurDay", pSpec.Day == null ? 0 : pSpec.Day.m_nDay);
			m_pRow.Set("RecurDayType", (int)pSpec.DayType);
			m_pRow.Set("RecurModifier", (int)pSpec.Modifier);
			m_pRow.Set("RecurPeriod", (int)pSpec.Period);
			m_pRow.Set("RecurFreq", pSpec.Frequency);
			m_pRow.Set("RecurMonth", pSpec.Month);
			m_pRow.Set("RecurEndDate", pSpec.EndDate);
		}

		public void Update()
		{
			m_pRow.Set("EditDate", DateTime.Now);
			m_pRow.Store();
		}
	}

	/// <summary>
	/// A new activity: it is stored, with the contacts added, by Update.
	/// </summary>
	public class ActivityTemplate
	{
		private Activity m_pActivity;
		private List<Contact> m_alContacts = new List<Contact>();

		internal ActivityTemplate(Activity pActivity, int nTypeId)
		{
			m_pActivity = pActivity;
			m_pActivity.m_pRow.Set("TypeId", nTypeId);
		}

		public List<Contact> ActivityContacts { get { return m_alContacts; } }
		public string Regarding { get { return m_pActivity.Regarding; } set { m_pActivity.Regarding = value; } }
		public string Location { get { return m_pActivity.Location; } set { m_pActivity.Location = value; } }
		public string Details { get { return m_pActivity.Details; } set { m_pActivity.Details = value; } }
		public bool IsPrivate { get { return m_pActivity.IsPrivate; } set { m_pActivity.IsPrivate = value; } }
		public bool UseAllDayBanner { get { return m_pActivity.UseAllDayBanner; } set { m_pActivity.UseAllDayBanner = value; } }
		public DateTime StartTime { get { return m_pActivity.StartTime; } set { m_pActivity.StartTime = value; } }
		public DateTime EndTime { get { return m_pActivity.EndTime; } set { m_pActivity.EndTime = value; } }
		public int Priority { set { m_pActivity.Priority = value; } }

		public void SetRecurSpecValues(ActivityRecurSpec pSpec)
		{
			m_pActivity.SetRecurSpecValues(pSpec);
		}

		public void Update()
		{
			DbRow pRow = m_pActivity.m_pRow;
			if (pRow.IsNew)
			{
				pRow.Set("CreateDate", DateTime.Now);
				pRow.Set("Organizer", pRow.Framework.User);
			}
			pRow.Set("Contacts", string.Join(";", m_alContacts.Select(c => c.ID)));
			m_pActivity.Update();
		}
	}
}

namespace Act.Framework.ActivityAccessors
{
	// The recurrence values are the organiser's own numbers, cast from int
	public enum ActivityRecurDayType
	{
	}

	public enum ActivityRecurModifier
	{
	}

	public enum ActivityRecurPeriod
	{
	}

	public class ActivityRecurDay
	{
		internal int m_nDay;

		public ActivityRecurDay(int nDay)
		{
			m_nDay = nDay;
		}
	}

	public class ActivityRecurSpec
	{
		public ActivityRecurDay Day { get; set; }
		public ActivityRecurDayType DayType { get; set; }
		public DateTime EndDate { get; set; }
		public int Frequency { get; set; }
		public ActivityRecurModifier Modifier { get; set; }
		public int Month { get; set; }
		public ActivityRecurPeriod Period { get; set; }
	}
}
