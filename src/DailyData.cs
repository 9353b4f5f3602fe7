using System;
using System.Data;

namespace ObtaNex
{
	/// <summary>
	/// The active user's log of the day shown: weight, counters and biometrics
	/// </summary>
	public class DailyData
	{
		private double m_weight, m_units, m_reserve, m_goal, m_goalCals;
		private double m_counterA, m_counterB, m_counterC, m_counterD;
		private double m_heartRate, m_sleep, m_bFat;
		private DateTime m_logDate = DateTime.MinValue;
		private bool m_changed = false;

		public DailyData() {}

		private void Set(ref double field, double value)
		{
			if (field != value)
			{
				field = value;
				m_changed = true;
			}
		}

		public double weight { get { return m_weight; } set { Set(ref m_weight, value); } }
		public double Units { get { return m_units; } set { Set(ref m_units, value); } }
		public double Reserve { get { return m_reserve; } set { Set(ref m_reserve, value); } }
		public double Goal { get { return m_goal; } set { Set(ref m_goal, value); } }
		public double GoalCals { get { return m_goalCals; } set { Set(ref m_goalCals, value); } }
		public double CounterA { get { return m_counterA; } set { Set(ref m_counterA, value); } }
		public double CounterB { get { return m_counterB; } set { Set(ref m_counterB, value); } }
		public double CounterC { get { return m_counterC; } set { Set(ref m_counterC, value); } }
		public double CounterD { get { return m_counterD; } set { Set(ref m_counterD, value); } }
		public double HeartRate { get { return m_heartRate; } set { Set(ref m_heartRate, value); } }
		public double Sleep { get { return m_sleep; } set { Set(ref m_sleep, value); } }
		public double BFat { get { return m_bFat; } set { Set(ref m_bFat, value); } }

		/// <summary>Date of the log held</summary>
		public DateTime LogDate
		{
			get { return m_logDate; }
			set { m_logDate = value.Date; }
		}

		public bool DataChangedSinceSaved
		{
			get { return m_changed; }
		}

		/// <summary>Writes the values into the user log row of LogDate</summary>
		public void SaveData()
		{
			Global.Data.UpdateUserLog(m_logDate, Global.ActiveUser.ID, m_weight, m_units, m_reserve, m_goal,
				m_counterC, m_counterA, m_counterB, m_counterD, m_heartRate, m_sleep, m_bFat, m_goalCals);
			m_changed = false;
		}

		/// <summary>First day of the period that holds the date, by an interval ("Daily", "Weekly", "Monthly") and a week day</summary>
		public static DateTime PeriodStart(string interval, string day, DateTime date)
		{
			switch (interval.ToLower())
			{
				case "weekly":
					DayOfWeek first = (DayOfWeek)Enum.Parse(typeof(DayOfWeek), day, true);
					return date.Date.AddDays(-(((int)date.DayOfWeek - (int)first + 7) % 7));
				case "monthly":
					return new DateTime(date.Year, date.Month, 1);
				default:
					return date.Date;
			}
		}

		/// <summary>
		/// Clears counters carried over from a log of an earlier counter period
		/// </summary>
		/// <returns>true when values were changed</returns>
		public bool CheckCounterRules()
		{
			DataRow last = Global.Data.GetLastUserLog(m_logDate);
			if (last == null)
				return false;
			DateTime start = PeriodStart(Global.Settings.GetString("CounterResetInterval"), Global.Settings.GetString("CounterResetDay"), m_logDate);
			double[] counters = {m_counterA, m_counterB, m_counterC, m_counterD};
			string[] names = {"CounterA", "CounterB", "CounterC", "CounterD"};
			bool carried = false;
			for (int i = 0; i < counters.Length; i++)
			{
				if (counters[i] != Convert.ToDouble(last[names[i]]))
					return false;
				carried = carried || counters[i] != 0;
			}
			if (!carried || Convert.ToDateTime(last["LogDate"]) >= start)
				return false;
			CounterA = 0;
			CounterB = 0;
			CounterC = 0;
			CounterD = 0;
			return true;
		}

		/// <summary>Units used in the unit period that holds LogDate</summary>
		public double UsedUnits
		{
			get
			{
				return Global.Data.GetUsedUnits(PeriodStart(Global.Settings.GetString("UnitResetInterval"), Global.Settings.GetString("UnitResetDay"), m_logDate), m_logDate);
			}
		}

		/// <summary>Reserve used in the reserve period that holds LogDate</summary>
		public double UsedReserve
		{
			get
			{
				return Global.Data.GetUsedReserve(PeriodStart(Global.Settings.GetString("ReserveResetInterval"), Global.Settings.GetString("ReserveResetDay"), m_logDate), m_logDate);
			}
		}
	}
}
