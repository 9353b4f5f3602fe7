/*
 * Handles the gauge's edit boxes and combo boxes. Text-change and validation handlers parse what
 * the user types into Global.Counters and call Invalidate so the control repaints. The DisplayTxt
 * methods fill an overlay text box from the same counter, place it over its layout rectangle in
 * Const, and focus it. The combo handlers reload chart or summary data only once enough log
 * entries exist. Click and LostFocus handlers on the boxes raise OpenInputPanel and
 * CloseInputPanel, so each edit opens and then closes the panel through the control's subscribers.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace ObtaNex
{
    public partial class GoalGauge : Control
    {
        /// <summary>
        /// Layout rectangles, label strings, font settings and mode codes shared by the gauge; the
        /// DisplayTxt methods place their text boxes from the rectangles here.
        /// </summary>
        private class Const
        {
            public const string FontName = "Arial";
            public const float FontSize = 8f;
            public const float SmallFontSize = 6f;
            public const float MediumFontSize = 7f;

            public const int ColTodayDate = 5;
            public const int TodayDateWidth = 80; 
                        
            public const int ChartArraySize = 366;

            public static Point blind = new Point(2, 246);
            public static Size DropArrowSize = new Size(176, 16);
            public static Rectangle FoodButton = new Rectangle(4, 56, 90, 16);
            public static Rectangle ActivityButton = new Rectangle(96, 56, 88, 16);
            public static Rectangle OnlineButton = new Rectangle(190, 4, 40, 16);
            public static Rectangle GraphWindow = new Rectangle(4, 110, 170, 116);
            public static Color BorderColor = Color.LightSteelBlue;
            public static Rectangle SyncButton = new Rectangle(190, 25, 17, 17);

            public static Rectangle CounterAButton = new Rectangle(176, 62, 58, 12);
            public static Rectangle CounterBButton = new Rectangle(176, 100, 58, 12);
            public static Rectangle CounterCButton = new Rectangle(176, 138, 58, 12);
            public static Rectangle CounterDButton = new Rectangle(176, 176, 58, 12);

            public static Rectangle WeightBox = new Rectangle(172, 109, 62, 17);
            /// <summary>
            /// A static initializer runs once when Const is first used, so this label keeps the
            /// Global.wtUnit value from that moment and does not follow a later unit change.
            /// </summary>
            public static string lblWeight = "Weight  " + Global.wtUnit; 
            public static Rectangle HeartRateBox = new Rectangle(192, 154, 30, 17);
            public static string lblHeartRate = "HR";
            public static Rectangle SleepBox = new Rectangle(192, 190, 31, 17);
            public static string lblSleep = "Sleep";
            public static Rectangle BFBox = new Rectangle(192, 226, 31, 17);
            public static string lblBF = "A.Fat";
            
            public static string lblBio = "Today's Bio";
            public static string lblCounters = "Display";

            public static Rectangle DateRangeBox = new Rectangle(7, 234, 63, 13);
            public static Rectangle ChartTypeBox = new Rectangle(101, 234, 71, 13);
            public static Rectangle ChartingArea = new Rectangle(-1, 50, 177, 180);

            public static Rectangle SummaryRangeBox = new Rectangle(42, 245, 83, 17);

            /// <summary>Tabs of the gauge</summary>
            public class Mode
            {
                public const int TODAY = 0;
                public const int CHART = 1;
                public const int SUMMARY = 2;
            }

            /// <summary>Pages of the Today tab's strip</summary>
            public class ModeState
            {
                public const int COUNTERS = 0;
                public const int BIOMETRIC = 1;
            }

            /// <summary>Entries of the chart range combo</summary>
            public enum DateType
            {
                WEEK,
                BIWEEK,
                MONTH,
                QUARTER,
                QUAR_HALF,
                YEAR
            }

            /// <summary>Entries of the chart type combo; body fat is drawn with the weight chart and has no entry</summary>
            public enum ChartDisplayType
            {
                WEIGHT = 0,
                CAL_INTAKE = 1,
                MACRO_NUTRIENTS = 8,
                BODY_FAT = 12
            }
        }

        /// <summary>
        /// No values are given, so the order sets the numbers (Weight is 0, Units 1, up to Sodium
        /// 15); inserting or reordering members changes the value of every member after that point.
        /// </summary>
        public enum ChartData
        {
            Weight, 
            Units,
            CounterC, 
            CounterA, 
            HeartRate, 
            Sleep, 
            Calories,
            Carbs, 
            Fiber, 
            Fat, 
            ECals, 
            BFat, 
            CounterB, 
            CounterD,
            Protein,
            Sodium
        }
        
        public enum ChartType
        {
            BarChart, 
            LineChart, 
            PointChart, 
            AreaChart
        }
        
        public enum ChartColor
        {
            Blue, 
            Green, 
            Yellow, 
            Orange, 
            Red
        }
        
        public enum ChartLabelPosition
        {
            Left, 
            Right, 
            None
        }
        
        public enum TodayDatePickerFormat
        {
            Long, 
            Short
        }

        /// <summary>
        /// Runs on every keystroke. Empty text is skipped so that clearing the box raises no
        /// warning. Text that Global.IsNumber rejects shows a warning and leaves Counters.Sleep
        /// unchanged, so a bad keystroke can pop a message before the user has finished typing.
        /// </summary>
        private void txtSleep_TextChanged(object sender, EventArgs e)
        {
            if (txtSleep.Text != "")
            {
                if (Global.IsNumber(txtSleep.Text))
                {
                    Global.Counters.Sleep = double.Parse(txtSleep.Text);
                    Invalidate();
                }
                else
                {
                    MessageBox.Show("Please Enter Numbers only!", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Same pattern as the sleep handler, writing the parsed value to Counters.BFat.
        /// </summary>
        private void txtBF_TextChanged(object sender, EventArgs e)
        {
            if (txtBF.Text != "")
            {
                if (Global.IsNumber(txtBF.Text))
                {
                    Global.Counters.BFat = double.Parse(txtBF.Text);
                    Invalidate();
                }
                else
                {
                    MessageBox.Show("Please Enter Numbers only!", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Same pattern as the sleep handler, writing the parsed value to Counters.HeartRate.
        /// </summary>
        private void txtHeartRate_TextChanged(object sender, EventArgs e)
        {
            if (txtHeartRate.Text != "")
            {
                if (Global.IsNumber(txtHeartRate.Text))
                {
                    Global.Counters.HeartRate = double.Parse(txtHeartRate.Text);
                    Invalidate();
                }
                else
                {
                    MessageBox.Show("Please Enter Numbers only!", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Copies the stored weight into the box and places it one pixel left of and two pixels
        /// above WeightBox, at the same width and three pixels taller; with WeightBox at
        /// (172,109,62,17) the box gets Left 171, Top 107, Width 62 and Height 20.
        /// </summary>
        private void DisplayTxtWeight()
        {
            txtWeight.Text = Global.Counters.weight.ToString();
            txtWeight.Left = Const.WeightBox.Left - 1;
            txtWeight.Top = Const.WeightBox.Top - 2;
            txtWeight.Width = Const.WeightBox.Width;
            txtWeight.Height = Const.WeightBox.Height + 3;
            txtWeight.Show();
            // Focus comes before SelectAll so the selected old value is replaced by the first
            // keystroke.
            txtWeight.Focus();
            txtWeight.SelectAll();
        }

        /// <summary>
        /// Same placement rule over HeartRateBox, so the box lands at Left 191, Top 152, Width 30,
        /// Height 20.
        /// </summary>
        private void DisplayTxtHeartRate()
        {
            txtHeartRate.Text = Global.Counters.HeartRate.ToString();
            txtHeartRate.Left = Const.HeartRateBox.Left - 1;
            txtHeartRate.Top = Const.HeartRateBox.Top - 2;
            txtHeartRate.Width = Const.HeartRateBox.Width;
            txtHeartRate.Height = Const.HeartRateBox.Height + 3;
            txtHeartRate.Show();
            txtHeartRate.Focus();
            txtHeartRate.SelectAll();
        }

        /// <summary>
        /// Same placement rule over SleepBox, giving Left 191, Top 188, Width 31, Height 20.
        /// </summary>
        private void DisplayTxtSleep()
        {
            txtSleep.Text = Global.Counters.Sleep.ToString();
            txtSleep.Left = Const.SleepBox.Left - 1;
            txtSleep.Top = Const.SleepBox.Top - 2;
            txtSleep.Width = Const.SleepBox.Width;
            txtSleep.Height = Const.SleepBox.Height + 3;
            txtSleep.Show();
            txtSleep.Focus();
            txtSleep.SelectAll();
        }

        /// <summary>
        /// Same placement rule over BFBox, giving Left 191, Top 224, Width 31, Height 20.
        /// </summary>
        private void DisplayTxtBF()
        {
            txtBF.Text = Global.Counters.BFat.ToString();
            txtBF.Left = Const.BFBox.Left - 1;
            txtBF.Top = Const.BFBox.Top - 2;
            txtBF.Width = Const.BFBox.Width;
            txtBF.Height = Const.BFBox.Height + 3;
            txtBF.Show();
            txtBF.Focus();
            txtBF.SelectAll();
        }

        /// <summary>
        /// Raises DateCloseUp only when there are subscribers, but always invalidates so the gauge
        /// repaints after the picker closes either way.
        /// </summary>
        private void OnTodayDayPickerCloseUp(object sender, System.EventArgs e)
        {
            if (DateCloseUp != null)
            {
                DateCloseUp(this, System.EventArgs.Empty);
            }
            Invalidate();
        }

        private void OnTodayDayPickerValueChanged(object sender, System.EventArgs e)
        {
            // The new date is stored globally before LoadGraphData and the DateChanged subscribers
            // run, so anything reading Global.TodayDate during those calls sees the picked date.
            Global.TodayDate = Value;
            LoadGraphData();
            if (DateChanged != null)
            {
                DateChanged(this, e);
            }
        }

        /// <summary>
        /// Skipped while m_loadingChartData is set. Otherwise the chart reloads only when
        /// GetLogCount is above 2, which means at least three entries; with two entries the user
        /// gets a warning and the chart stays as it was.
        /// </summary>
        private void cboDateRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_loadingChartData)
            {
                if (Global.Data.Local.GetLogCount() > 2)
                {
                    LoadChartData();
                }
                else
                {
                    MessageBox.Show("Three Days of entries are required to generate Graphs.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Same guard and log-count rule as the date-range handler, applied when the chart type
        /// changes.
        /// </summary>
        private void cboChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_loadingChartData)
            {
                if (Global.Data.Local.GetLogCount() > 2)
                {
                    LoadChartData();
                }
                else
                {
                    MessageBox.Show("Three Days of entries are required to generate Graphs.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }
            }
        }

        /// <summary>
        /// Needs more than 6 log entries, so at least seven. There is no m_loadingChartData check
        /// here, so every selection change runs the count and may show the warning.
        /// </summary>
        private void cboSummaryRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Global.Data.Local.GetLogCount() > 6)
            {
                GenerateSummary();
            }
            else
            {
                MessageBox.Show("Seven Days of entries are required to generate A Summary.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
        
        /// <summary>
        /// Acts only while the box is visible and holds text. Yesterday's log row, counted back
        /// from Value, supplies the weight to compare against. The new weight then recomputes
        /// GoalCals, which is also copied to the GoalCals property.
        /// </summary>
        private void txtWeight_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // A hidden or empty box is neither checked nor saved.
                if (txtWeight.Visible && txtWeight.Text != "")
                {
                    if (Global.IsNumber(txtWeight.Text))
                    {
                        DataRow dr = Global.Data.GetUserLog(this.Value.AddDays(-1));

                        double lastWeight = 0;

                        // Without a row for the day before, lastWeight becomes the entered weight.
                        // A nonzero entry therefore always reaches the "not lost any weight"
                        // message.
                        if (dr != null)
                        {
                            // A failure while parsing the stored weight jumps to the catch before
                            // Counters.weight is assigned, so the counters keep their old values.
                            lastWeight = double.Parse(dr["Weight"].ToString());
                        }
                        else
                        {
                            lastWeight = double.Parse(txtWeight.Text);
                        }

                        Global.Counters.weight = double.Parse(txtWeight.Text);
                        Global.Counters.GoalCals = Health.calcGoalCals(Global.Counters.weight);
                        GoalCals = Global.Counters.GoalCals;
                        
                        // A stored weight of 0 shows no message, yet the new weight and goal
                        // calories are still saved.
                        if (lastWeight != 0)
                        {
                            if (lastWeight != Global.Counters.weight)
                            {
                                // Example: yesterday 180.4 and today 179.2 takes the loss branch;
                                // Math.Round(1.2000000000000028, 1) gives 1.2, so the message
                                // reports a loss of 1.2 in wtUnit.
                                if (lastWeight < Global.Counters.weight)
                                {
                                    MessageBox.Show("You Gained " + Math.Round(Global.Counters.weight - lastWeight, 1) + " " + Global.wtUnit + ". \n Dont Give Up!", "Gain", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                }
                                else
                                {
                                    MessageBox.Show("You Lost " + Math.Round(lastWeight - Global.Counters.weight, 1) + " " + Global.wtUnit + ". \n Great Job!", "Loss", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                }
                            }
                            else
                            {
                                MessageBox.Show("You have not lost any weight. \n Hang In There!", "Steady", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                            }
                        }

                        Invalidate();
                    }
                    else
                    {
                        MessageBox.Show("Please Enter Valid Numbers only!", "Invalid", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        // Setting Cancel keeps focus in the weight box until the text parses or is
                        // cleared.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the log lookup or from parsing are passed to Global.HandleError
                // rather than thrown, so validation does not cancel in that case.
                Global.HandleError(this, ex);
            }
        }

        /// <summary>
        /// Each box's Click raises OpenInputPanel and its LostFocus raises CloseInputPanel, giving
        /// subscribers one open and one close per edit; a box without both handlers wired would
        /// leave the panel out of step.
        /// </summary>
        private void txtWeight_Click(object sender, System.EventArgs e)
        {
            if (OpenInputPanel != null)
            {
                OpenInputPanel(this, e);
            }
        }

        private void txtHeartRate_Click(object sender, System.EventArgs e)
        {
            if (OpenInputPanel != null)
            {
                OpenInputPanel(this, e);
            }
        }

        private void txtSleep_Click(object sender, System.EventArgs e)
        {
            if (OpenInputPanel != null)
            {
                OpenInputPanel(this, e);
            }
        }

        private void txtBF_Click(object sender, System.EventArgs e)
        {
            if (OpenInputPanel != null)
            {
                OpenInputPanel(this, e);
            }
        }

        /// <summary>
        /// LostFocus counterpart of txtWeight_Click; the event fires only when someone subscribes
        /// to CloseInputPanel.
        /// </summary>
        private void txtWeight_LostFocus(object sender, EventArgs e)
        {
            if (CloseInputPanel != null)
            {
                CloseInputPanel(this, e);
            }
        }

        private void txtHeartRate_LostFocus(object sender, EventArgs e)
        {
            if (CloseInputPanel != null)
            {
                CloseInputPanel(this, e);
            }
        }

        private void txtSleep_LostFocus(object sender, EventArgs e)
        {
            if (CloseInputPanel != null)
            {
                CloseInputPanel(this, e);
            }
        }

        private void txtBF_LostFocus(object sender, EventArgs e)
        {
            if (CloseInputPanel != null)
            {
                CloseInputPanel(this, e);
            }
        }
    }
}
