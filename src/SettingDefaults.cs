/*
 * Lists each setting's key with its default value as text. Settings.GetString scans these rows in
 * order when the configuration file lacks a key, and returns the first match.
 */
using System;

namespace ObtaNex
{
	/// <summary>
	/// Value of every setting that the configuration file does not hold
	/// </summary>
	public class SettingDefaults
	{
		/// <summary>
		/// The private constructor prevents instances, leaving only the static table.
		/// </summary>
		private SettingDefaults() {}

		/// <summary>
		/// TodayDate is fixed when the type is initialized, in the current culture's short date
		/// form. Numeric values are read with the invariant culture, so ".25" gives 0.25.
		/// </summary>
		public static readonly string[,] Values = 
		{
			{"Configured", "false"},
			{"LastUserID", ""},
			{"TodayDate", DateTime.Today.ToShortDateString()},
			{"Metric", "False"},
			{"AudioMode", "All"},
			{"ALogAutoAdvance", "True"},
			{"FLogAutoAdvance", "True"},
			{"UseFractionUnits", "True"},
			{"AutoUnitCalc", "True"},
			{"RoundFactor", ".25"},
			{"UnitCalDivisor", "50"},
			{"UnitFatFactor", ".0833"},
			{"UnitFibFactor", ".2"},
			{"UnitFormula", "-+"},
			{"UnitResetInterval", "Daily"},
			{"UnitResetDay", "Monday"},
			{"ReserveResetInterval", "Weekly"},
			{"ReserveResetDay", "Monday"},
			{"CounterResetInterval", "Daily"},
			{"CounterResetDay", "Monday"},
			{"MainBar", "Today"},
			{"SecondaryBar", "Week"},
			{"GoalBar", "Goal"},
			{"GoalBarType", "total"},
			{"KeepInSync", "False"},
			{"ServiceLocation", ""},
			{"LoginName", ""},
			{"LoginPassword", ""}
		};
	}
}
