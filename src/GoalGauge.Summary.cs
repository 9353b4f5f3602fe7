using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Threading;
using System.Data.SqlServerCe;
using System.Data;


namespace ObtaNex
{
    public partial class GoalGauge : Control
    {
        /// <summary>
        /// Draws the summary report that GenerateSummary fills in. Nothing is drawn until
        /// summary[0] holds text, so a report appears only after at least one generation run. Any
        /// exception while drawing goes to Global.HandleError instead of escaping the paint call.
        /// </summary>
        private void DrawSummary(Graphics gx)
        {
            try
            {
                if (summary[0] != "" && summary[0] != null)
                {
                    gx.DrawString("Summary Report:", m_labelFont, m_brushGraphRed, 15, 30);

                    // Each entry keeps its own row and number, 12 pixels apart, even when earlier
                    // entries are empty, so skipped entries leave gaps rather than shifting later
                    // lines up.
                    for (int X = 0; X < summary.Length; X++)
                    {
                        if (summary[X] != "" && summary[X] != null)
                        {
                            gx.DrawString(Convert.ToString(X + 1) + "). " + summary[X], m_medFont, m_brushFore, 20, 45 + X * 12);
                        }
                    }

                    // The heading's position depends on the array length, not on how many entries
                    // hold text. With eight summary slots, 12 * 8 + 1 = 97, so the heading sits at
                    // y = 25 + 97 = 122.
                    int val = 25 + (12 * summary.Length + 1);
                    gx.DrawString("Recommendation:", m_labelFont, m_brushGraphRed, 15, val);
                    

                    
                    for (int X = 0; X < todos.Length; X++)
                    {
                        if (todos[X] != "" && todos[X] != null)
                        {
                            // Recommendation rows start one 12-pixel step below val + 5 because X
                            // + 1 is used, which leaves room under the heading.
                            gx.DrawString(Convert.ToString(X + 1) + "). " + todos[X], m_medFont, m_brushFore, 20, val + 5 + (X + 1) * 12);
                        }
                    }
                    val += 8 * todos.Length + 1 - 5;
                    gx.DrawString("Your Score:" + myscore + "/6", m_labelFont, m_brushGraphRed, 70, val);
                }
            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
        }
        private void GenerateSummary()
        {
            try
            {
                if (Global.RegFlagIsActive(2))
                {
                    Global.PlaySound("generating.wav");
                    // Six independent checks can each add one point: weight lost, body fat
                    // reduced, normal BMI, more than three meals a day, balanced macros, and
                    // activity outweighing the intake deficit. That gives the maximum of 6 shown
                    // on screen.
                    int goodpoints = 0;

                    int dspan = 0;
                    // Maps the combo index to a span in days: 0 gives 6, 1 gives 14, 2 gives 30
                    // and 3 gives 60. Any other index leaves dspan at 0, so the day loops below do
                    // not run and every average stays 0.
                    switch (cboSummaryRange.SelectedIndex)
                    {
                        case 0:
                            dspan = 6;
                            break;
                        case 1:
                            dspan = 14;
                            break;
                        case 2:
                            dspan = 30;
                            break;
                        case 3:
                            dspan = 60;
                            break;
                    }

                    DataRow firstlog = Global.Data.GetLastUserLog(DateTime.Today.AddDays(-dspan));
                    DataRow lastlog = Global.Data.GetLastUserLog(DateTime.Today);

                    string wpost = Global.Settings.GetBool("Metric") ? "Kgs" : "Lbs";
                    double firstWeight = 0;
                    double secondWeight = 0;

                    double firstFat = 0;
                    double secondFat = 0;

                    double BMI = 0;

                    if (firstlog != null)
                    {
                        // Prefixing "0" makes an empty field parse as 0, and a value such as
                        // "72.5" becomes "072.5", which still parses as 72.5.
                        firstWeight = double.Parse("0" + firstlog["Weight"].ToString());
                        firstFat = double.Parse("0" + firstlog["BFat"].ToString());
                    }
                    if (lastlog != null)
                    {
                        secondWeight = double.Parse("0" + lastlog["Weight"].ToString());
                        secondFat = double.Parse("0" + lastlog["BFat"].ToString());
                    }

                    // When no earlier reading exists, the latest one is used for both ends. The
                    // difference is then zero and the weight reports as unchanged instead of as a
                    // gain from 0.
                    if (firstWeight == 0) firstWeight = secondWeight;
                    if (firstFat == 0) firstFat = secondFat;

                    if (firstWeight > secondWeight)
                    {
                        summary[0] = "You lost " + Convert.ToString(Math.Round(firstWeight - secondWeight, 2)) + " " + wpost;
                        goodpoints++;
                    }
                    else if (firstWeight < secondWeight)
                    {
                        summary[0] = "You gained " + Convert.ToString(Math.Round(secondWeight - firstWeight, 2)) + " " + wpost;
                    }
                    else
                        summary[0] = "Your Weight Stayed the same. ";

                    // Fat change is reported only when both readings are nonzero. The
                    // non-short-circuit & has the same result here because both operands are plain
                    // comparisons.
                    if (firstFat != 0 & secondFat != 0)
                    {
                        if (firstFat > secondFat)
                        {
                            summary[1] = "Your BodyFat was reduced by " + Convert.ToString(Math.Round(firstFat - secondFat, 2)) + "%";
                            goodpoints++;
                        }
                        else if (firstFat < secondFat)
                            summary[1] = "Your BodyFat was increased by  " + Convert.ToString(Math.Round(secondFat - firstFat, 2)) + "%";
                        else
                            summary[1] = "Your BodyFat Stayed the Same.";
                    }
                    else
                        summary[1] = "Your BodyFat Data Was Not Entered.";

                    // BMI comes from Health.calcBMI rather than from the log rows read above. A
                    // value from 19 to 25 inclusive earns the normal-weight point; the later
                    // ranges only pick a label.
                    BMI = Health.calcBMI();

                    summary[2] = "Your BMI is now " + BMI.ToString();
                    string situation = "";

                    if (BMI < 19)
                        situation = "UnderWeight";
                    else if (BMI >= 19 && BMI <= 25)
                    {
                        situation = "Normal Weight";
                        goodpoints++;
                    }
                    else if (BMI >= 24.99 && BMI <= 30)
                        situation = "Overweight";
                    else if (BMI >= 30 && BMI <= 39.99)
                        situation = "Obese";
                    else if (BMI >= 40)
                        situation = "Seriously Obese";

                    summary[2] = summary[2] + " (" + situation + ")";

                    string strSQL;
                    string sqlrawdat;

                    // Food rows come from two joins that are combined with UNION. One join uses
                    // FoodDefs entries whose SyncFlag is 0, and the other uses FoodDefsUpdate
                    // entries. Both are limited to the active user's undeleted FoodLog rows dated
                    // from today minus dspan through today, and single quotes in the user ID are
                    // doubled.
                    strSQL = "SELECT FoodLog.FLogID, FoodLog.Qty, FoodLog.Logdate,FoodLog.MealID, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib,FoodDefs.Protein, FoodDefs.GmWt, FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" +
                            Global.ActiveUser.ID.ToString().Replace("'", "''") +
                            "') AND (FoodLog.LogDate between '" +
                            DateTime.Today.AddDays(-dspan).ToShortDateString() + "' and '" +
                            DateTime.Today.ToShortDateString() + "')) ";

                    sqlrawdat = "SELECT FoodLog.FLogID, FoodLog.Qty, FoodLog.Logdate,FoodLog.MealID, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib,FoodDefsUpdate.Protein, FoodDefsUpdate.GmWt, FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID WHERE (((FoodDefsUpdate.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" +
                                Global.ActiveUser.ID.ToString().Replace("'", "''") +
                                "') AND (FoodLog.LogDate between '" +
                        DateTime.Today.AddDays(-dspan).ToShortDateString() + "' and '" +
                        DateTime.Today.ToShortDateString() + "')) ";

                    // UNION also drops rows that are identical in every selected column, so a log
                    // row matching the same values in both definition tables is counted once.
                    DataSet ds = Global.Data.Local.Execute("FoodLogData", strSQL + " union " + sqlrawdat);

                    // These are expression columns: each row's total is the per-unit nutrient
                    // multiplied by Qty, computed by the DataTable, typed Decimal.
                    ds.Tables["FoodLogData"].Columns.Add("CalTotal", Type.GetType("System.Decimal"), "Cal * Qty");
                    ds.Tables["FoodLogData"].Columns.Add("FatTotal", Type.GetType("System.Decimal"), "Fat * Qty");
                    ds.Tables["FoodLogData"].Columns.Add("CarbTotal", Type.GetType("System.Decimal"), "Carb * Qty");
                    ds.Tables["FoodLogData"].Columns.Add("ProteinTotal", Type.GetType("System.Decimal"), "Protein * Qty");
                    Int32 avgmealsize = 0;
                    Int32 avgoverallmealsize = 0;
                    Int32 overallmealcount = 0;
                    Int32 mealcount = 0;
                    Int32 avgmealcount = 0;
                    Int32 daycount = 0;

                    double caltotal = 0;
                    double totalfat = 0;
                    double totalcarb = 0;
                    double totalprotein = 0;

                    // Walks dspan days backward starting with today (x = 0). For each day it sums
                    // the fat, carb and protein totals and the calories of each meal. Compute
                    // returns DBNull for a day with no rows, which the "0" prefix turns into 0.
                    for (int x = 0; x < dspan; x++)
                    {
                        double fatnum = Math.Round(double.Parse("0" + ds.Tables["FoodLogData"].Compute("sum(FatTotal)", "LogDate='" + DateTime.Today.AddDays(-x).ToShortDateString() + "'").ToString()), 0);
                        double carbnum = Math.Round(double.Parse("0" + ds.Tables["FoodLogData"].Compute("sum(CarbTotal)", "LogDate='" + DateTime.Today.AddDays(-x).ToShortDateString() + "'").ToString()), 0);
                        double pronum = Math.Round(double.Parse("0" + ds.Tables["FoodLogData"].Compute("sum(ProteinTotal)", "LogDate='" + DateTime.Today.AddDays(-x).ToShortDateString() + "'").ToString()), 0);
                        if (fatnum > 0) totalfat += fatnum;
                        if (carbnum > 0) totalcarb += carbnum;
                        if (pronum > 0) totalprotein += pronum;

                        // Meal IDs 0 through 6 are tried separately. A meal counts only if its
                        // calorie total rounds above zero, so logged items with zero calories do
                        // not add a meal.
                        for (int m = 0; m < 7; m++)
                        {
                            double mealsum = Math.Round(double.Parse("0" + ds.Tables["FoodLogData"].Compute("sum(CalTotal)", "LogDate='" + DateTime.Today.AddDays(-x).ToShortDateString() + "'" + " and MealID='" + m.ToString() + "'")));
                            if (mealsum > 0)
                            {
                                mealcount++;
                                caltotal += mealsum;
                            }
                        }
                        overallmealcount += mealcount;
                        // The cast applies to caltotal before the division, so the per-day average
                        // is an integer division. For example, 1850 calories over 3 meals gives
                        // 616.
                        if (caltotal > 0 && mealcount > 0) avgmealsize = (Int32)caltotal / mealcount;
                        avgoverallmealsize = avgoverallmealsize + avgmealsize;
                        // Resetting these per-day counters is what keeps each day's average
                        // separate; without it, later days would include earlier meals.
                        mealcount = 0;
                        avgmealsize = 0;
                        caltotal = 0;

                    }
                    // Both averages divide by the whole span, including days with nothing logged.
                    // Over 14 days, daily averages summing to 5600 give 400 calories per meal, and
                    // 30 meals give 30 / 14 = 2 meals per day.
                    if (avgoverallmealsize > 0) avgmealsize = avgoverallmealsize / dspan;
                    if (overallmealcount > 0) avgmealcount = overallmealcount / dspan;

                    if (avgmealcount > 3)
                    {
                        goodpoints++;
                        todos[0] = "Try Eating 6 Meals each day.";
                    }
                    else
                    {
                        todos[0] = "Try Eating More meals each day.";
                    }
                    summary[3] = "On Average you eat " + avgmealcount.ToString() + " meals per day.";
                    // GetUnitValue converts the average meal calories into the units figure shown
                    // in brackets.
                    summary[4] = "Your average meal size is " + avgmealsize.ToString() + " Cals (" + Global.GetUnitValue(0, 0, avgmealsize).ToString() + " units)";;
                    // A meal counts as large when it exceeds one sixth of the BMR from
                    // Health.calcBMR, which pairs with the six-meals-a-day advice above.
                    if (avgmealsize > Health.calcBMR() / 6)
                    {
                        todos[1] = "Try Eating Smaller Meals.";
                    }
                    else todos[1] = "Try Eating Larger Meals.";

                    // Percentages are each macro's share of total grams, using grams already
                    // rounded per day. For example, 600 g fat, 1500 g carb and 900 g protein give
                    // 20, 50 and 30 percent.
                    double totalMacroGram = totalfat + totalprotein + totalcarb;

                    double fatpercent = 0;
                    double carbpercent = 0;
                    double propercent = 0;
                    if (totalMacroGram > 0)
                    {
                        fatpercent = Math.Round((totalfat / totalMacroGram) * 100, 0);
                        carbpercent = Math.Round((totalcarb / totalMacroGram) * 100, 0);
                        propercent = Math.Round((totalprotein / totalMacroGram) * 100, 0);
                    }

                    if (Math.Abs(fatpercent - Global.ActiveUser.TargetFat) < 10)
                    {
                        if (Math.Abs(propercent - Global.ActiveUser.TargetPro) < 7)
                        {
                            if (Math.Abs(carbpercent - Global.ActiveUser.TargetCarb) < 7)
                            {
                                goodpoints++;
                                summary[5] = "Your Diet is well Balanced.";
                                summary[6] = "With a (Carb:Pro:Fat) ratio of " + carbpercent.ToString() + ":" + propercent.ToString() + ":" + fatpercent.ToString();
                                todos[2] = "Maintain the balance in each meal.";
                            }
                            else
                            {
                                summary[5] = "Your Diet is not Balanced.";
                                summary[6] = "With a (Carb:Pro:Fat) ratio of " + carbpercent.ToString() + ":" + propercent.ToString() + ":" + fatpercent.ToString();
                                if (carbpercent < Global.ActiveUser.TargetCarb)
                                {
                                    todos[2] = "Try Eating more Carbs.";
                                }
                                else
                                {
                                    todos[2] = "Try Eating less Carbs.";
                                }
                            }
                        }
                        else
                        {
                            summary[5] = "Your Diet is not Balanced.";
                            summary[6] = "With a (Carb:Pro:Fat) ratio of " + carbpercent.ToString() + ":" + propercent.ToString() + ":" + fatpercent.ToString();
                            if (propercent < Global.ActiveUser.TargetPro)
                            {
                                todos[2] = "Try Eating more Protein.";
                            }
                            else
                            {
                                todos[2] = "Try Eating less Protein.";
                            }
                        }

                    }
                    else
                    {
                        summary[5] = "Your Diet is not Balanced.";
                        summary[6] = "With a (Carb:Pro:Fat) ratio of " + carbpercent.ToString() + ":" + propercent.ToString() + ":" + fatpercent.ToString();
                        if (fatpercent < Global.ActiveUser.TargetFat)
                        {
                            todos[2] = "Try Eating more Fat.";
                        }
                        else
                        {
                            todos[2] = "Try Eating less Fat.";
                        }
                    }

                    double dietCalDiff = 0;
                    double actiCalDiff = 0;

                    // This runs the same food union again with the table order swapped and without
                    // the protein column, because only calories are needed for the deficit below.
                    sqlrawdat = "SELECT FoodLog.FLogID, FoodLog.Qty, FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib, FoodDefs.GmWt, FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" +
                                   Global.ActiveUser.ID.ToString().Replace("'", "''") +
                                   "') AND (FoodLog.LogDate between '" +
                           DateTime.Today.AddDays(-dspan).ToShortDateString() + "' and '" +
                           DateTime.Today.ToShortDateString() + "')) ";

                    strSQL = "SELECT FoodLog.FLogID, FoodLog.Qty, FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib, FoodDefsUpdate.GmWt, FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID WHERE (((FoodDefsUpdate.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) AND ((FoodLog.UserID)='" +
                            Global.ActiveUser.ID.ToString().Replace("'", "''") +
                            "') AND (FoodLog.LogDate between '" +
                    DateTime.Today.AddDays(-dspan).ToShortDateString() + "' and '" +
                    DateTime.Today.ToShortDateString() + "')) ";

                    ds = Global.Data.Local.Execute("FoodLogData", sqlrawdat + " union " + strSQL);

                    ds.Tables["FoodLogData"].Columns.Add("CalTotal", Type.GetType("System.Decimal"), "Cal * Qty");

                    // actiCalDiff collects, for each day in the span, how far calorie intake fell
                    // below the BMR. Days at or above the BMR add nothing. With a BMR of 2000 and
                    // 1700 eaten, that day adds 300. Days with nothing logged add the full BMR.
                    for (int X = 0; X < dspan; X++)
                    {
                        double calnum = Math.Round(double.Parse("0" + ds.Tables["FoodLogData"].Compute("sum(CalTotal)", "LogDate='" + DateTime.Today.AddDays(-X).ToShortDateString() + "'").ToString()));
                        calnum = Health.calcBMR() - calnum;
                        if (calnum > 0)
                        {
                            actiCalDiff = actiCalDiff + calnum;
                        }
                    }

                    strSQL = "SELECT ActivityLog.ALogID, ActivityLog.Calories, ActivityLog.Logdate FROM ActivityLog WHERE (((ActivityLog.UserID)='" +
                              Global.ActiveUser.ID.ToString().Replace("'", "''") +
                              "') AND (ActivityLog.LogDate between '" +
                      DateTime.Today.AddDays(-dspan).ToShortDateString() + "' and '" +
                      DateTime.Today.ToShortDateString() + "')and(IsDeleted=0)) ";

                    // dietCalDiff, despite its name, sums the calories recorded in the activity
                    // log for each day of the span, counting only positive daily totals.
                    ds = Global.Data.Local.Execute("ActivityLogData", strSQL);

                    for (int X = 0; X < dspan; X++)
                    {
                        double calnum = double.Parse("0" + ds.Tables["ActivityLogData"].Compute("sum(Calories)", "LogDate='" + DateTime.Today.AddDays(-X).ToShortDateString() + "'").ToString());
                        if (calnum > 0)
                        {
                            dietCalDiff = dietCalDiff + calnum;
                        }
                    }
                    // Both sources must be positive for a split to be reported. Otherwise
                    // summary[7] is left as it was and only the workout advice is set.
                    if (actiCalDiff > 0 && dietCalDiff > 0)
                    {
                        double actiPercent = 0;
                        double dietPercent = 0;

                        // Each value is a share of the combined deficit to one decimal. For
                        // example, an intake deficit of 3000 and activity calories of 1000 give
                        // actiPercent 75.0 and dietPercent 25.0. That case takes the else branch,
                        // which reports dieting as 75.0 of the deficit.
                        actiPercent = Math.Round(((actiCalDiff) / (actiCalDiff + dietCalDiff)) * 100, 1);
                        dietPercent = Math.Round(((dietCalDiff) / (actiCalDiff + dietCalDiff)) * 100, 1);

                        if (dietPercent > actiPercent)
                        {
                            summary[7] = "Your Activity Level counts for " + dietPercent.ToString() + " of cal deficit.";
                            goodpoints++;
                            todos[3] = "Maintain the activity Level";
                        }
                        else
                        {
                            summary[7] = "Your dieting counts for " + actiPercent.ToString() + " of your cal deficit.";
                            todos[3] = "Increase your activity Level.";
                        }
                    }
                    else
                    {
                        todos[3] = "Begin a workout Program.";
                    }
                    todos[4] = "Drink Water Before Every Meal.";
                    // The score is stored as text for DrawSummary. Refresh forces an immediate
                    // repaint of the control so the new report is drawn.
                    myscore = goodpoints.ToString();
                    Refresh();
                }
                else
                {
                    // Reached only when registration flag 2 is not active. A valid code from
                    // Global.getRC adds the feature; otherwise Global.Expired is called.
                    if (Global.RCisValid(Global.getRC()))
                        Global.AddFeature();
                    else
                        Global.Expired();

                }
            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
        }
        /// <summary>
        /// Starts loading graph data on a thread-pool thread and returns at once.
        /// m_loadingGraphData stops a second load being queued while it is set. GetGraphData
        /// therefore runs off the UI thread.
        /// </summary>
        public void LoadGraphData()
        {
            if (m_loadingGraphData == false)
            {
                m_loadingGraphData = true;
                Show();
                GraphDataLoaded = false;
                WaitCallback loader = new WaitCallback(GetGraphData);
                ThreadPool.QueueUserWorkItem(loader);
            }
        }
        /// <summary>
        /// Works the same way as LoadGraphData, using its own busy flag and loaded flag, and also
        /// plays the generating sound before queuing GetChartData.
        /// </summary>
        public void LoadChartData()
        {
            if (m_loadingChartData == false)
            {
                m_loadingChartData = true;
                Global.PlaySound("generating.wav");
                Show();
                ChartDataLoaded = false;
                WaitCallback loader = new WaitCallback(GetChartData);
                ThreadPool.QueueUserWorkItem(loader);
            }
        }
        /// <summary>
        /// Frame and graph pens and the disabled brush are created once and then reused. The fore
        /// brush is replaced whenever ForeColor no longer matches. The coloured brushes, the four
        /// fonts and the icons are rebuilt on every call, so icons follow the active user's current
        /// counter settings.
        /// </summary>
        private void CreateGdiObjects()
        {
            if (m_brushFrame == null)
                m_brushFrame = new SolidBrush(SystemColors.WindowFrame);
            if (m_penFrame == null)
                m_penFrame = new Pen(SystemColors.WindowFrame);

            if (m_penGraphWhite == null)
                m_penGraphWhite = new Pen(Color.White);
            if (m_penGraphRed == null)
                m_penGraphRed = new Pen(Color.Red);
            if (m_penGraphOrange == null)
                m_penGraphOrange = new Pen(Color.Orange);
            if (m_penGraphYellow == null)
                m_penGraphYellow = new Pen(Color.Yellow);
            if (m_penGraphGreen == null)
                m_penGraphGreen = new Pen(Color.Green);
            if (m_penGraphBlue == null)
                m_penGraphBlue = new Pen(Color.Blue);

            if ((m_brushFore == null) || (m_brushFore.Color != ForeColor))
                m_brushFore = new SolidBrush(ForeColor);

            m_brushGraphRed = new SolidBrush(Color.Red);
            m_brushGraphOrange = new SolidBrush(Color.Orange);
            m_brushGraphYellow = new SolidBrush(Color.Yellow);
            m_brushGraphGreen = new SolidBrush(Color.Green);
            m_brushGraphBlue = new SolidBrush(Color.Blue);

            if (m_brushDisabled == null)
                m_brushDisabled = new SolidBrush(SystemColors.GrayText);

            m_labelFont = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
            m_smallLabelFont = new Font(Const.FontName, Const.FontSize, FontStyle.Regular);
            m_smallFont = new Font(Const.FontName, Const.SmallFontSize, FontStyle.Regular);
            m_medFont = new Font(Const.FontName, Const.MediumFontSize, FontStyle.Regular);

            // Icon slots do not follow letter order: counter A goes to slot 2, B to slot 0, C to
            // slot 1 and D to slot 3.
            m_Icons[2] = Global.LoadImage(Global.ActiveUser.CounterAIcon + ".gif");
            m_Icons[0] = Global.LoadImage(Global.ActiveUser.CounterBIcon + ".gif");
            m_Icons[1] = Global.LoadImage(Global.ActiveUser.CounterCIcon + ".gif");
            m_Icons[3] = Global.LoadImage(Global.ActiveUser.CounterDIcon + ".gif");

        }
        /// <summary>
        /// Draws one vertical bar from three slices of a sprite sheet, with the value above, beside
        /// or on it, and optional title and units text. f scales the width and text offsets. basey
        /// is the bar's base line, and drawing goes upward from it.
        /// </summary>
        private void DrawBar(string title, string units, Graphics gx, int basex, int basey, int barheight, double val, double max, double min, double f, int fColor, ref Bitmap skin, int lPos, int valColor)
        {
            try
            {
                // The unclamped value is kept for the label, so a reading below min still shows
                // its real number while the bar is drawn at min height.
                double value = val;
                if (val < min) val = min;

                Font titleFont;
                if (f < 1)
                    titleFont = new Font(Const.FontName, Const.MediumFontSize, FontStyle.Regular);
                else
                    titleFont = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);

                // The bar fills in proportion to the value within the range, with 0.2 added to the
                // range. With barheight 100, min 0, max 100 and val 50, this gives 100 * 50 /
                // 100.2, truncated to 49. Results above barheight are capped.
                int valueHeight = (int)((barheight * ((val - min) / (max - min + (0.2)))));
                if (valueHeight > barheight) valueHeight = barheight;

                int color;
                // fColor 0 picks darker sprite columns as the bar fills, fColor -1 picks them in
                // the other direction, and any other value fixes the column. With valueHeight 49
                // out of 100, both automatic modes give column 2 (49 / 20 = 2, and 4 - 2 = 2). A
                // barheight below 5 makes the divisor zero, and the exception goes to the catch
                // block.
                if (fColor == 0)
                    color = (4 - (valueHeight / (barheight / 5)));
                else if (fColor == -1)
                    color = (valueHeight / (barheight / 5));
                else
                    color = fColor;

                // At full height the fColor 0 formula gives 4 - 5 = -1, which Math.Abs turns into
                // column 1.
                color = Math.Abs(color);

                Rectangle rTop = new Rectangle(basex, basey - (valueHeight + (int)(20 * f)), (int)(39 * f), (int)(20 * f));
                Rectangle rMid = new Rectangle(basex, basey - valueHeight, (int)(39 * f), valueHeight);
                Rectangle rBot = new Rectangle(basex, basey - (1), (int)(39 * f), (int)(14 * f));


                // Each colour occupies a 40-pixel column of the skin. The top cap is source rows 0
                // to 19, the stretchable middle is rows 20 to 59, and the base is rows 60 to 73.
                // The middle slice is stretched to valueHeight.
                gx.DrawImage(skin, rTop, color * 40, 0, 39, 20, GraphicsUnit.Pixel, m_BmpAttributes);
                gx.DrawImage(skin, rMid, color * 40, 20, 39, 40, GraphicsUnit.Pixel, m_BmpAttributes);
                gx.DrawImage(skin, rBot, color * 40, 60, 39, 14, GraphicsUnit.Pixel, m_BmpAttributes);

                string str = value.ToString();

                float ynum;
                SolidBrush textcolor;

                // lPos 0 (and any unknown value) centres the label on the bar, 1 places it just
                // above the bar top, and 2 places it near the base.
                switch (lPos)
                {
                    case 0:
                        ynum = basey - (valueHeight / 2 + (int)(5 * f));
                        break;
                    case 1:
                        ynum = basey - (valueHeight + (int)(12 * f));
                        break;
                    case 2:
                        ynum = basey - (0 + (int)(12 * f));
                        break;
                    default:
                        ynum = basey - (valueHeight / 2 + (int)(5 * f));
                        break;
                }

                switch (valColor)
                {
                    case 0:
                        textcolor = new SolidBrush(Color.Black);
                        break;
                    case 1:
                        textcolor = new SolidBrush(Color.LightSlateGray);
                        break;
                    case 2:
                        textcolor = new SolidBrush(Color.Blue);
                        break;
                    default:
                        textcolor = new SolidBrush(Color.Black);
                        break;
                }

                // Text is centred on basex + 17 * f using the measured string width. Value and
                // scaled title are skipped at scales of 0.3 or below, where the bar is too small.
                if (f > .3)
                    gx.DrawString(str, titleFont, textcolor, basex + (int)(17 * f) - gx.MeasureString(str, titleFont).ToSize().Width / 2, ynum);

                if (title != "")
                {
                    // At small scales the title uses fixed offsets instead of scaled ones, sitting
                    // 10 pixels above the full bar height.
                    if (f > .3)
                        gx.DrawString(title, titleFont, textcolor, basex + (int)(17 * f) - gx.MeasureString(title, titleFont).ToSize().Width / 2, basey - (barheight + (int)(35 * f)));
                    else
                        gx.DrawString(title, titleFont, textcolor, basex + 5 - gx.MeasureString(title, titleFont).ToSize().Width / 2, basey - (barheight + 10));
                }
                // Units text is centred below the base in the medium font, whatever the scale.
                if (units != "")
                    gx.DrawString(units, m_medFont, textcolor, basex + (int)(17 * f) - gx.MeasureString(units, m_medFont).ToSize().Width / 2, basey + (int)(15 * f));

            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
        }
    }
}
