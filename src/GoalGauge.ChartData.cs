/*
 * Loads a user's logged weight, food, activity and counter data for a selected date window into
 * the shared m_chartData and m_chartLabels arrays, with one row per series and one column per day.
 * GetChartData first checks a registration flag, and if it is off it only calls the Global expiry
 * or feature routines. Otherwise the date-range combo box gives a day count and the chart-type
 * combo box picks which queries run through Global.Data.Local.Execute. Each result set is then
 * totalled per day with DataTable.Select or Compute. Each query overwrites m_chartDataDS, so after
 * a call it holds only the last query's table.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace ObtaNex {
	public partial class GoalGauge : System.Windows.Forms.Control {

		// This subroutine is used to get the chart data and put all the log
		// values into one master chart array
		private void GetChartData(object val)
		{
			// Any exception from the queries, the parsing or the array writes jumps to the catch.
			// ChartDataLoaded and m_loadingChartData are then left untouched, and any partly
			// written rows stay as they are.
			try
			{
				// Chart data is loaded only while registration flag 2 is active; the else branch
				// below does no loading.
				if (Global.RegFlagIsActive(2))
				{
					int days;
					// Maps the date-range selection to how many days before today the window
					// starts. The window covers days + 1 calendar days, including today: WEEK
					// gives 6, so today and the six days before, seven columns. An index matching
					// none of the listed types leaves days at 0, a window of today only.
					switch (cboDateRange.SelectedIndex)
					{
						case (int)Const.DateType.WEEK:
							days = 6;
							break;
						case (int)Const.DateType.BIWEEK:
							days = 14;
							break;
						case (int)Const.DateType.MONTH:
							days = 30;
							break;
						case (int)Const.DateType.QUARTER:
							days = 90;
							break;
						case (int)Const.DateType.QUAR_HALF:
							days = 180;
							break;
						case (int)Const.DateType.YEAR:
							days = 365;
							break;
						default:
							days = 0;
							break;
					}
					// Doubling single quotes keeps an ID that contains an apostrophe inside the
					// quoted SQL string literal. A null ID becomes an empty string, so Replace is
					// never called on null.
					string userID = (Global.ActiveUser.ID ?? "").Replace("'", "''");
					// Each chart type fills its own rows of m_chartData: 0 weight, 11 body fat, 6
					// calories eaten, 10 activity values, 7 to 9 and 14 macronutrients, and 2, 3,
					// 12 and 13 counters. An index with no case runs no query but still reaches
					// the flags set after the switch.
					switch (cboChartType.SelectedIndex)
					{
						case 0: //Weight
							// BETWEEN is inclusive at both ends, so the query covers the same
							// days-ago-through-today span that the loop below fills.
							string cmdString = "select * from UserLog" +
								" where ((LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() +
								"' and '" + DateTime.Today.ToShortDateString() +
								"')and(UserID='" + userID + "'))";
							// The table name passed here is the one the loop looks up in
							// m_chartDataDS.Tables.
							m_chartDataDS = Global.Data.Local.Execute("WeightData", cmdString);
							// Walks every offset from 365 days ago down to today. Offsets inside
							// the window go to column days - loop, so the oldest day lands in
							// column 0 and today in column days. Offsets outside it clear column
							// loop, which is always above days, so the two branches never write
							// the same column. With days = 6, loop 365 to 7 zeroes columns 365 to
							// 7, then loop 6 to 0 fills columns 0 to 6; the arrays need at least
							// 366 columns.
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									DataRow[] selRows;
									// Select matches on the date written the same way as in the
									// query. When a day has several UserLog rows, only the first
									// one returned is charted.
									selRows = m_chartDataDS.Tables["WeightData"].Select("LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'");
									if (selRows.Length > 0)
									{
										// A weight or bfat value whose text does not parse as a
										// double throws, and the whole load ends in the catch.
										m_chartData[0, days - loop] = double.Parse(selRows[0]["weight"].ToString());
										m_chartData[11, days - loop] = double.Parse(selRows[0]["bfat"].ToString());
										m_chartLabels[0, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[0, days - loop] = 0;
										m_chartData[11, days - loop] = 0;
										m_chartLabels[0, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									// Columns past the window get a label for the date loop days
									// ago and a zero value, so values left from a longer earlier
									// range are overwritten.
									m_chartData[0, loop] = 0;
									m_chartData[11, loop] = 0;
									m_chartLabels[0, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 1: //Cal Consumed
							// Food entries come from two joins, one to FoodDefs filtered on
							// SyncFlag = 0 and one to FoodDefsUpdate, combined with UNION. UNION
							// drops rows that are identical in every selected column.
							string cmdStringA16 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib, FoodDefs.GmWt, "
								+ "FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID "
								+ "WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) "
								+ "AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							string cmdStringA17 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib, FoodDefsUpdate.GmWt, "
								+ "FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID "
								+ "WHERE (((FoodDefsUpdate.IsDeleted)=0) "
								+ "AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							m_chartDataDS = Global.Data.Local.Execute("FoodLogData", cmdStringA16 + " union " + cmdStringA17);
							// Adds an expression column so each food row carries Cal times Qty,
							// which Compute can sum per day. For example, Qty 2 of a 150 Cal item
							// gives 300.
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("CalTotal", System.Type.GetType("System.Decimal"), "Cal * Qty");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									// Compute returns DBNull when no row matches the date, and its
									// text is empty, so the "0" prefix makes it parse as 0. A sum
									// such as 845.5 becomes "0845.5", which still parses as 845.5.
									// Math.Round with no digits rounds half to even, so 845.5
									// becomes 846 but 844.5 becomes 844.
									double tempVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(CalTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()));
									// A total that is not positive, including an empty day, is
									// stored as 0. The label is written on both paths, so every
									// window column is labelled.
									if (tempVal > 0)
									{
										m_chartData[6, days-loop] = tempVal;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[6, days-loop] = 0;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[6, loop] = 0;
									m_chartLabels[6, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 2: //Bio Break
						case 9: //Calorie Deficit
							// The bio break and calorie deficit chart types share this ActivityLog
							// query, and both fill row 10.
							string bioCmd = "select * from ActivityLog" +
								" where ((LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() +
								"' and '" + DateTime.Today.ToShortDateString() +
								"')and(UserID='" + userID + "')and(IsDeleted=0))";
							m_chartDataDS = Global.Data.Local.Execute("ActivityData", bioCmd);
							// Health.setVars is called before calcBMR. The rounded BMR is computed
							// once and used for every day in the range.
							Health.setVars();
							double tempBMR = Math.Round(Health.calcBMR());
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									DataRow[] selRows;
									selRows = m_chartDataDS.Tables["ActivityData"].Select("LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'");
									// Sums Calories per day, with the same DBNull-to-0 handling as
									// the food totals. A BMR of 1650 with activities of 200 and
									// 150 gives 2000 for that day.
									double tempVal = double.Parse("0" + m_chartDataDS.Tables["ActivityData"].Compute("sum(Calories)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString());
									// The branch here depends on whether any activity row exists
									// for the day, not on the sum being positive. A day whose rows
									// total 0 or less still adds that total to the BMR.
									if (selRows.Length > 0)
									{
										m_chartData[10, days - loop] = tempBMR + tempVal;
										m_chartLabels[10, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[10, days - loop] = tempBMR;
										m_chartLabels[10, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									// For these chart types, columns past the window hold the BMR
									// rather than 0.
									m_chartData[10, loop] = tempBMR;
									m_chartLabels[10, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 3: //Macronutrients
						case 8:
							// Uses the same two-join union as the calorie queries, with Protein
							// added to both selects so the protein total below can be computed.
							string dpCmdString = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib,FoodDefs.Protein, FoodDefs.GmWt, "
								+ "FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID "
								+ "WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) "
								+ "AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							string dpCmdString2 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib,FoodDefsUpdate.Protein, FoodDefsUpdate.GmWt, "
								+ "FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID "
								+ "WHERE (((FoodDefsUpdate.IsDeleted)=0) "
								+ "AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							m_chartDataDS = Global.Data.Local.Execute("FoodLogData", dpCmdString + " union " + dpCmdString2);
							// Four expression columns give each row's fat, fiber, carbohydrate and
							// protein amounts as the nutrient value times Qty.
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("FatTotal", System.Type.GetType("System.Decimal"), "Fat * Qty");
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("FibTotal", System.Type.GetType("System.Decimal"), "Fib * Qty");
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("CarbTotal", System.Type.GetType("System.Decimal"), "Carb * Qty");
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("ProteinTotal", System.Type.GetType("System.Decimal"), "Protein * Qty");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									// Each nutrient is summed per day and rounded to a whole
									// number; each of the four Compute calls scans the table again
									// for the date.
									double DPFatVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(FatTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()),0);
									double DPFibVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(FibTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()),0);
									double DPCarbVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(CarbTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()),0);
									double DPProteinVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(ProteinTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()),0);
									// Rows 9, 8, 7 and 14 hold fat, fiber, carbs and protein, each
									// with its own copy of the date label. A non-positive total is
									// stored as 0.
									if (DPFatVal > 0)
									{
										m_chartData[9, days-loop] = DPFatVal;
										m_chartLabels[9, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[9, days-loop] = 0;
										m_chartLabels[9, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									if (DPFibVal > 0)
									{
										m_chartData[8, days-loop] = DPFibVal;
										m_chartLabels[8, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[8, days-loop] = 0;
										m_chartLabels[8, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									if (DPCarbVal > 0)
									{
										m_chartData[7, days-loop] = DPCarbVal;
										m_chartLabels[7, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[7, days-loop] = 0;
										m_chartLabels[7, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									if (DPProteinVal > 0)
									{
										m_chartData[14, days-loop] = DPProteinVal;
										m_chartLabels[14, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[14, days-loop] = 0;
										m_chartLabels[14, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									// All four nutrient rows are cleared past the window, with
									// their labels written alongside the zeroed values.
									m_chartData[9, loop] = 0;
									m_chartLabels[9, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									m_chartData[8, loop] = 0;
									m_chartLabels[8, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									m_chartData[7, loop] = 0;
									m_chartLabels[7, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									m_chartData[14, loop] = 0;
									m_chartLabels[14, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 4: //Cal Consumed/Expended
							// Calories eaten go to row 6 just as in the Cal Consumed chart. The
							// activity query after it then replaces m_chartDataDS, so the food
							// table is not kept once row 6 is filled.
							string cmdStringB16 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib, FoodDefs.GmWt, "
								+ "FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID "
								+ "WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) "
								+ "AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							string cmdStringB17 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib, FoodDefsUpdate.GmWt, "
								+ "FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID "
								+ "WHERE (((FoodDefsUpdate.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) "
								+ "AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							m_chartDataDS = Global.Data.Local.Execute("FoodLogData", cmdStringB16 + " union " + cmdStringB17);
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("CalTotal", System.Type.GetType("System.Decimal"), "Cal * Qty");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									double tempVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(CalTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()));
									if (tempVal > 0)
									{
										m_chartData[6, days-loop] = tempVal;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[6, days-loop] = 0;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[6, loop] = 0;
									m_chartLabels[6, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							// Only the ID, Calories and date columns are fetched, since the loop
							// below sums Calories alone.
							string cmdStringB18 = "SELECT ActivityLog.ALogID, ActivityLog.Calories, "
								+ "ActivityLog.Logdate FROM ActivityLog "
								+ "WHERE (((ActivityLog.UserID)='" + userID + "') "
								+ "AND (ActivityLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')and(IsDeleted=0)) ";
							m_chartDataDS = Global.Data.Local.Execute("ActivityLogData", cmdStringB18);
							// BMR is rounded once. A day with a positive activity total gets BMR
							// plus that total; every other day, inside or outside the window, gets
							// BMR alone.
							double BMR = Math.Round(Health.calcBMR());
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									double tempVal = double.Parse("0" + m_chartDataDS.Tables["ActivityLogData"].Compute("sum(Calories)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString());
									if (tempVal > 0)
									{
										m_chartData[10, days-loop] = BMR + tempVal;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[10, days-loop] = BMR;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[10, loop] = BMR;
									m_chartLabels[10, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 5: //Weight & Cal Consumed
							// Fills three series from three queries in turn: calories eaten in row
							// 6, BMR plus activity in row 10, then weight in row 0.
							string cmdStringC16 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib, FoodDefs.GmWt, "
								+ "FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID "
								+ "WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) "
								+ "AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							string cmdStringC17 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib, FoodDefsUpdate.GmWt, "
								+ "FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID "
								+ "WHERE (((FoodDefsUpdate.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) "
								+ "AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							m_chartDataDS = Global.Data.Local.Execute("FoodLogData", cmdStringC16 + " union " + cmdStringC17);
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("CalTotal", System.Type.GetType("System.Decimal"), "Cal * Qty");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									double tempVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(CalTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()));
									if (tempVal > 0)
									{
										m_chartData[6, days-loop] = tempVal;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[6, days-loop] = 0;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[6, loop] = 0;
									m_chartLabels[6, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}

							// This activity query replaces the food table in m_chartDataDS before
							// row 10 is filled.
							string cmdStringC18 = "SELECT ActivityLog.ALogID, ActivityLog.Calories, "
								+ "ActivityLog.Logdate FROM ActivityLog "
								+ "WHERE (((ActivityLog.UserID)='" + userID + "') "
								+ "AND (ActivityLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')and(IsDeleted=0)) ";
							m_chartDataDS = Global.Data.Local.Execute("ActivityLogData", cmdStringC18);
							// BMR is declared in case 4's section. All sections of a switch share
							// one scope, so this section assigns that same variable rather than
							// declaring a new one.
							BMR = Math.Round(Health.calcBMR());
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									double tempVal = double.Parse("0" + m_chartDataDS.Tables["ActivityLogData"].Compute("sum(Calories)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString());
									if (tempVal > 0)
									{
										m_chartData[10, days-loop] = BMR + tempVal;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[10, days-loop] = BMR;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									// Unlike the Cal Consumed/Expended chart, columns past the
									// window are set to 0 here, not to BMR.
									m_chartData[10, loop] = 0;
									m_chartLabels[10, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							string tempCmdString = "select * from UserLog" +
								" where ((LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() +
								"' and '" + DateTime.Today.ToShortDateString() +
								"')and(UserID='" + userID + "'))";
							m_chartDataDS = Global.Data.Local.Execute("WeightData", tempCmdString);
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									DataRow[] selRows;
									selRows = m_chartDataDS.Tables["WeightData"].Select("LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'");
									if (selRows.Length > 0)
									{
										// Only weight is read here; row 11 keeps whatever it held
										// before.
										m_chartData[0, days - loop] = double.Parse(selRows[0]["weight"].ToString());
										m_chartLabels[0, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[0, days - loop] = 0;
										m_chartLabels[0, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[0, loop] = 0;
									m_chartLabels[0, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 6: //Counters
							// The counters chart reads the same UserLog rows as the weight chart,
							// under a table named CounterData.
							string counterCmd = "select * from UserLog" +
								" where ((LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() +
								"' and '" + DateTime.Today.ToShortDateString() +
								"')and(UserID='" + userID + "'))";
							m_chartDataDS = Global.Data.Local.Execute("CounterData", counterCmd);
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									DataRow[] selRows;
									selRows = m_chartDataDS.Tables["CounterData"].Select("LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'");
									if (selRows.Length > 0)
									{
										// The four counter columns go to rows 2, 13, 3 and 12,
										// taken from the first UserLog row for the day.
										m_chartData[2, days - loop] = double.Parse(selRows[0]["CounterC"].ToString());
										m_chartData[13, days - loop] = double.Parse(selRows[0]["CounterD"].ToString());
										m_chartData[3, days - loop] = double.Parse(selRows[0]["CounterA"].ToString());
										m_chartData[12, days - loop] = double.Parse(selRows[0]["CounterB"].ToString());
										// Only row 2 gets a date label; rows 3, 12 and 13 get no
										// label here.
										m_chartLabels[2, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[2, days - loop] = 0;
										m_chartData[13, days - loop] = 0;
										m_chartData[3, days - loop] = 0;
										m_chartData[12, days - loop] = 0;
										m_chartLabels[2, days - loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[2, loop] = 0;
									m_chartData[13, loop] = 0;
									m_chartData[3, loop] = 0;
									m_chartData[12, loop] = 0;
									m_chartLabels[2, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 7: //Cal Consumed/Workout
							// Calories eaten fill row 6 as in the other food charts. Row 10 then
							// gets the raw activity calories with no BMR added.
							string cmdStringD16 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib, FoodDefs.GmWt, "
								+ "FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID "
								+ "WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) AND ((FoodLog.IsDeleted)=0) "
								+ "AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							string cmdStringD17 = "SELECT FoodLog.FLogID, FoodLog.Qty, "
								+ "FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib, FoodDefsUpdate.GmWt, "
								+ "FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb "
								+ "FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID "
								+ "WHERE (((FoodDefsUpdate.IsDeleted)=0) "
								+ "AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" + userID + "') "
								+ "AND (FoodLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')) ";
							m_chartDataDS = Global.Data.Local.Execute("FoodLogData", cmdStringD16 + " union " + cmdStringD17);
							m_chartDataDS.Tables["FoodLogData"].Columns.Add("CalTotal", System.Type.GetType("System.Decimal"), "Cal * Qty");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									double tempVal = Math.Round(double.Parse("0" + m_chartDataDS.Tables["FoodLogData"].Compute("sum(CalTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString()));
									if (tempVal > 0)
									{
										m_chartData[6, days-loop] = tempVal;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[6, days-loop] = 0;
										m_chartLabels[6, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[6, loop] = 0;
									m_chartLabels[6, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							string cmdStringD18 = "SELECT ActivityLog.ALogID, ActivityLog.Calories, "
								+ "ActivityLog.Logdate FROM ActivityLog "
								+ "WHERE (((ActivityLog.UserID)='" + userID + "') "
								+ "AND (ActivityLog.LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() + "' and '" + DateTime.Today.ToShortDateString() + "')and(IsDeleted=0)) ";
							m_chartDataDS = Global.Data.Local.Execute("ActivityLogData", cmdStringD18);
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									double tempVal = double.Parse("0" + m_chartDataDS.Tables["ActivityLogData"].Compute("sum(Calories)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString());
									if (tempVal > 0)
									{
										// Stores only the summed activity calories; a non-positive
										// day total becomes 0.
										m_chartData[10, days-loop] = tempVal;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[10, days-loop] = 0;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[10, loop] = 0;
									m_chartLabels[10, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 10: //Weights
							// Only ActivityLog rows with AType = 1 are read for this chart.
							string resCmd = "select * from ActivityLog" +
								" where ((LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() +
								"' and '" + DateTime.Today.ToShortDateString() +
								"')and(UserID='" + userID + "')and(IsDeleted=0)and(AType=1))";
							m_chartDataDS = Global.Data.Local.Execute("ActivityData", resCmd);
							// WeightTotal multiplies VarA, VarB and VarC for each row. Values of
							// 3, 10 and 50 give 1500, and a day with two such rows sums to 3000.
							m_chartDataDS.Tables["ActivityData"].Columns.Add("WeightTotal", System.Type.GetType("System.Decimal"), "VarA * VarB * VarC");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									DataRow[] selRows;
									double tempVal;
									selRows = m_chartDataDS.Tables["ActivityData"].Select("LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'");
									tempVal = double.Parse("0" + m_chartDataDS.Tables["ActivityData"].Compute("sum(WeightTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString());
									// A day with matching rows stores the unrounded sum in row 10;
									// a day without rows stores 0.
									if (selRows.Length > 0)
									{
										m_chartData[10, days-loop] = tempVal;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[10, days-loop] = 0;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[10, loop] = 0;
									m_chartLabels[10, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
						case 11: //Distance
							string resCmd2 = "select * from ActivityLog" +
								" where ((LogDate between '" + DateTime.Today.AddDays(-days).ToShortDateString() +
								"' and '" + DateTime.Today.ToShortDateString() +
								"')and(UserID='" + userID + "')and(IsDeleted=0)and(AType=2))";
							m_chartDataDS = Global.Data.Local.Execute("ActivityData", resCmd2);
							// Reads AType = 2 rows and sums VarA times VarB per day into row 10,
							// the same way as the Weights chart. For example, 2 and 3.5 give 7.
							m_chartDataDS.Tables["ActivityData"].Columns.Add("DistanceTotal", System.Type.GetType("System.Decimal"), "VarA * VarB");
							for (int loop = 365; loop > -1; loop--)
							{
								if (loop < days + 1)
								{
									DataRow[] selRows;
									double tempVal;
									selRows = m_chartDataDS.Tables["ActivityData"].Select("LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'");
									tempVal = double.Parse("0" + m_chartDataDS.Tables["ActivityData"].Compute("sum(DistanceTotal)","LogDate='" + DateTime.Today.AddDays(-loop).ToShortDateString() + "'").ToString());
									if (selRows.Length > 0)
									{
										m_chartData[10, days-loop] = tempVal;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
									else
									{
										m_chartData[10, days-loop] = 0;
										m_chartLabels[10, days-loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
									}
								}
								else
								{
									m_chartData[10, loop] = 0;
									m_chartLabels[10, loop] = DateTime.Today.AddDays(-loop).ToString("MM/dd");
								}
							}
							break;
					}
					// These flags are set only after the switch finishes without throwing,
					// including for a chart type with no case.
					ChartDataLoaded = true;
					m_loadingChartData = false;
				}
				else
				{
					// When flag 2 is off, a stored code that fails validation leads to
					// Global.Expired, and a valid one to Global.AddFeature. Neither path touches
					// the chart arrays or the loading flags.
					if (!Global.RCisValid(Global.getRC()))
					{
						Global.Expired();
					}
					else
					{
						Global.AddFeature();
					}
				}
			}
			catch (Exception ex)
			{
				// Errors go to the global handler with this control as the source and are not
				// rethrown, so the method returns normally to its caller.
				Global.HandleError(this, ex);
			}
		}
	}
}
