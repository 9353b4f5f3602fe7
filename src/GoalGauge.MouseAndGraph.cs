/*
 * Handles clicks on the gauge control and loads the macronutrient graph data. OnMouseDown first
 * hit-tests the three primary mode buttons, switching m_mode and playing a sound. It then
 * dispatches the click by the current mode: today mode covers the mode-state toggle, the counter
 * menus, the biometric text boxes and the food, activity and online events, while chart and
 * summary modes start data loading once enough log days exist. GetGraphData loops until it has
 * summed fat, carb and protein for the selected day into m_GraphData, retrying after any
 * exception. DrawGraphLines and DrawGraphData render from point arrays and pass exceptions to
 * Global.HandleError.
 */
namespace ObtaNex {
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Data;
  using System.Data.SqlServerCe;
  using System.Threading;


  public partial class GoalGauge : Control {
    #region Events
    /// <summary>
    /// The empty override stops the base class from erasing the background before painting.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e) {
    }
    protected override void OnMouseDown(MouseEventArgs e) {
      base.OnMouseDown(e);
      // check each of our primary mode buttons
      for (int a = 0; a < 3; a++) {
        // This is reset for each button and becomes true only when the clicked button's mode is
        // already active; only the TODAY case reads it, to toggle the day picker.
        bool blnRefreshCalendar = false;
        if (this.m_rcModeButton[a].Contains(e.X, e.Y)) {
          if (this.m_mode == a) {
            blnRefreshCalendar = true;
          }
          // The button index is stored directly as the mode, so index a must match the Const.Mode
          // value it is compared against below.
          this.m_mode = a;
          switch (a) {
            case Const.Mode.TODAY:
              if (blnRefreshCalendar) {
                Global.PlaySound("selectdate.wav");
                // The picker is attached to the top-level control the first time it is needed, and
                // later clicks reuse it.
                if (this.m_TodayDayPicker.Parent == null) {
                  this.TopLevelControl.Controls.Add(this.m_TodayDayPicker);
                }
                // Passing the inverse of the current visibility makes repeated clicks on the
                // active today button open and close the picker; the checks below raise
                // DateDropDown when it ends up visible and DateCloseUp when it ends up hidden.
                this.m_TodayDayPicker.Display(!this.m_TodayDayPicker.Visible, 10, 25, this.BackColor, this.ForeColor);
                if (this.m_TodayDayPicker.Visible) {
                  if (DateDropDown != null) DateDropDown(this, EventArgs.Empty);
                }
                if (!this.m_TodayDayPicker.Visible) {
                  if (DateCloseUp != null) DateCloseUp(this, EventArgs.Empty);
                }
              }
              else {
                Global.PlaySound("today.wav");
              }
              break;
            case Const.Mode.CHART:
              Global.PlaySound("charts.wav");
              break;
            case Const.Mode.SUMMARY:
              Global.PlaySound("progress.wav");
              break;
          }
          this.Invalidate();
        }
      }
      // This second dispatch uses m_mode as the loop above may have just set it, so the same click
      // is also tested against the new mode's regions.
      switch (this.m_mode) {
        case Const.Mode.TODAY:
          switch (this.m_modeState) {
            case Const.ModeState.COUNTERS:
              // 1 - m_modeState flips between 0 and 1, so only the button for the other state is
              // hit-tested and clicking it switches to that state.
              if (this.m_rcModeStateButton[1 - this.m_modeState].Contains(e.X, e.Y)) {
                this.m_modeState = 1 - this.m_modeState;
                Global.PlaySound("bio.wav");
              }
              // These checks are independent ifs, so overlapping regions would each open their
              // menu; every menu appears at the click point.
              if (Const.CounterCButton.Contains(e.X, e.Y)) {
                this.CounterCMenu.Show(this, new Point(e.X, e.Y));
              }
              if (Const.CounterBButton.Contains(e.X, e.Y)) {
                this.CounterBMenu.Show(this, new Point(e.X, e.Y));
              }
              if (Const.CounterAButton.Contains(e.X, e.Y)) {
                this.CounterAMenu.Show(this, new Point(e.X, e.Y));
              }
              if (Const.CounterDButton.Contains(e.X, e.Y)) {
                this.CounterDMenu.Show(this, new Point(e.X, e.Y));
              }
              break;
            case Const.ModeState.BIOMETRIC:
              if (this.m_rcModeStateButton[1 - this.m_modeState].Contains(e.X, e.Y)) {
                this.m_modeState = 1 - this.m_modeState;
                Global.PlaySound("counters.wav");
              }
              // A click outside an open editor commits it: the TextChanged handler is called
              // directly to store the value, then the box is hidden, counters are saved and focus
              // returns to the gauge.
              if (txtWeight.Visible) {
                if (!txtWeight.Bounds.Contains(e.X, e.Y)) {
                  txtWeight_TextChanged(null, EventArgs.Empty);
                  txtWeight.Hide();
                  Global.Counters.SaveData();
                  this.Focus();
                }
              }
              // Clicking a value box opens its editor and returns at once, skipping the remaining
              // checks and the Invalidate at the end of the today branch.
              if (Const.WeightBox.Contains(e.X, e.Y)) {
                this.DisplayTxtWeight();
                return;
              }
              if (txtHeartRate.Visible) {
                if (!txtHeartRate.Bounds.Contains(e.X, e.Y)) {
                  txtHeartRate_TextChanged(null, EventArgs.Empty);
                  txtHeartRate.Hide();
                  Global.Counters.SaveData();
                  this.Focus();
                }
              }
              if (Const.SleepBox.Contains(e.X, e.Y)) {
                this.DisplayTxtSleep();
                return;
              }
              if (txtSleep.Visible) {
                if (!txtSleep.Bounds.Contains(e.X, e.Y)) {
                  txtSleep_TextChanged(null, EventArgs.Empty);
                  txtSleep.Hide();
                  Global.Counters.SaveData();
                  this.Focus();
                }
              }
              if (Const.BFBox.Contains(e.X, e.Y)) {
                this.DisplayTxtBF();
                return;
              }
              if (txtBF.Visible) {
                if (!txtBF.Bounds.Contains(e.X, e.Y)) {
                  txtBF_TextChanged(null, EventArgs.Empty);
                  txtBF.Hide();
                  Global.Counters.SaveData();
                  this.Focus();
                }
              }
              if (Const.HeartRateBox.Contains(e.X, e.Y)) {
                this.DisplayTxtHeartRate();
                return;
              }
              break;
          }
          // These buttons are tested in both mode states, after the state-specific handling.
          if (Const.FoodButton.Contains(e.X, e.Y)) {
            if (FoodButtonClicked != null) FoodButtonClicked(this, EventArgs.Empty);
          }
          if (Const.ActivityButton.Contains(e.X, e.Y)) {
            if (ActivityButtonClicked != null) ActivityButtonClicked(this, EventArgs.Empty);
          }
          if (Const.OnlineButton.Contains(e.X, e.Y)) {
            if (OnlineButtonClicked != null) OnlineButtonClicked(this, EventArgs.Empty);
          }
          Invalidate();
          break;
        case Const.Mode.CHART:
          // m_loadingChartData keeps a second load from starting while one is running; a count
          // above 2 means at least three logs.
          if (Const.SyncButton.Contains(e.X, e.Y) && !this.m_loadingChartData) {
            if (Global.Data.Local.GetLogCount() > 2) {
              this.LoadChartData();
            }
            else {
              MessageBox.Show("Three Days of entries are required to generate Graphs.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
          }
          Invalidate();
          break;
        case Const.Mode.SUMMARY:
          if (Const.SyncButton.Contains(e.X, e.Y)) {
            // A count above 6 means at least seven logs.
            if (Global.Data.Local.GetLogCount() > 6) {
              GenerateSummary();
            }
            else {
              MessageBox.Show("Seven Days of entries are required to generate A Summary.", "Insufficient Data", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
          }
          break;
      }
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// The slots do not follow A to D order: B goes to index 0, C to 1, A to 2 and D to 3.
    /// </summary>
    public void updateUserGraphics() {
      m_Icons[2] = Global.LoadImage(Global.ActiveUser.CounterAIcon + ".gif");
      m_Icons[0] = Global.LoadImage(Global.ActiveUser.CounterBIcon + ".gif");
      m_Icons[1] = Global.LoadImage(Global.ActiveUser.CounterCIcon + ".gif");
      m_Icons[3] = Global.LoadImage(Global.ActiveUser.CounterDIcon + ".gif");
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Index 0 is skipped; every later point gets a vertical white line from its Y down to the
    /// bottom edge of GraphWindow.
    /// </summary>
    private void DrawGraphLines(Graphics gr, Point[] pa) {
      try {
        int pLen = pa.Length;
        for (int c = 0; c < pLen; c++) {
          if (c > 0 && c < pLen) {           
            gr.DrawLine(m_penGraphWhite, pa[c].X, pa[c].Y, pa[c].X, Const.GraphWindow.Y + Const.GraphWindow.Height);
          }
        }
      }
      catch (Exception err) {
        Global.HandleError(this, err);
      }
    }
    /// <summary>
    /// Only odd indices are labelled, because (c + 1) % 2 == 0 holds for c = 1, 3, 5 and so on;
    /// with six points, indices 1, 3 and 5 get their da value drawn, offset 6 px left and 7 px up.
    /// da must be at least as long as pa.
    /// </summary>
    private void DrawGraphData(Graphics gr, SolidBrush sb, Point[] pa, int[] da) {
      try {
        int pLen = pa.Length;
        for (int c = 0; c < pLen; c++) {
          if (c > 0 && c < pLen) {
            if ((c + 1) % 2 == 0 && c != 0) {
              gr.DrawString(da[c].ToString(), m_smallFont, sb, pa[c].X - 6, pa[c].Y - 7);
            }
          }
        }
      }
      catch (Exception err) {
        Global.HandleError(this, err);
      }
    }
    /// <summary>
    /// Runs while m_loadingGraphData is set: success clears the flag and ends the loop, and any
    /// exception sets it again and retries after 200 ms.
    /// </summary>
    private void GetGraphData(object val) {
      while (this.m_loadingGraphData) {
        try {
          // wait for database to be free
          while (Global.Data.Local.DatabaseBusy || Global.Data.Local.m_con.State == ConnectionState.Connecting || Global.Data.Local.m_con.State == ConnectionState.Executing || Global.Data.Local.m_con.State == ConnectionState.Fetching) {
            Thread.Sleep(1000);
          }

          // Single quotes are doubled so the ID stays inside the SQL string literal.
          string userId = ("" + Global.ActiveUser.ID).Replace("'", "''");
          // Both queries cover logs from the day before Value through Value; they differ only in
          // joining FoodDefs, which also requires SyncFlag = 0, or FoodDefsUpdate. The union
          // merges them into one table.
          string foodSQL = "SELECT FoodLog.FLogID, FoodLog.Qty, FoodLog.Logdate, FoodDefs.Cal, FoodDefs.Fat, FoodDefs.Fib,"
            + "FoodDefs.Protein, FoodDefs.GmWt, FoodDefs.GmWtDesc, FoodDefs.FdUnits, FoodDefs.Carb "
            + "FROM FoodLog INNER JOIN FoodDefs ON FoodLog.FoodID = FoodDefs.FoodID "
            + "WHERE (((FoodDefs.IsDeleted)=0) AND ((FoodDefs.SyncFlag)=0) AND ((FoodLog.IsDeleted)=0) AND "
            + "((FoodLog.UserID)='" + userId + "') AND (FoodLog.LogDate between '" + this.Value.AddDays(-1).ToShortDateString() + "' and '" + this.Value.ToShortDateString() + "')) ";
          string foodUpdateSQL = "SELECT FoodLog.FLogID, FoodLog.Qty, FoodLog.Logdate, FoodDefsUpdate.Cal, FoodDefsUpdate.Fat, FoodDefsUpdate.Fib,"
          + "FoodDefsUpdate.Protein, FoodDefsUpdate.GmWt, FoodDefsUpdate.GmWtDesc, FoodDefsUpdate.FdUnits, FoodDefsUpdate.Carb "
          + "FROM FoodLog INNER JOIN FoodDefsUpdate ON FoodLog.FoodID = FoodDefsUpdate.FoodID "
          + "WHERE (((FoodDefsUpdate.IsDeleted)=0) AND ((FoodLog.IsDeleted)=0) AND "
          + "((FoodLog.UserID)='" + userId + "') AND (FoodLog.LogDate between '" + this.Value.AddDays(-1).ToShortDateString() + "' and '" + this.Value.ToShortDateString() + "')) ";
          DataSet dsFoodDefs = Global.Data.Local.Execute("FoodLogData", foodSQL + " union " + foodUpdateSQL);
          // These expression columns scale each per-unit nutrient by the logged quantity.
          dsFoodDefs.Tables["FoodLogData"].Columns.Add("FatTotal", System.Type.GetType("System.Decimal"), "Fat * Qty");
          dsFoodDefs.Tables["FoodLogData"].Columns.Add("CarbTotal", System.Type.GetType("System.Decimal"), "Carb * Qty");
          dsFoodDefs.Tables["FoodLogData"].Columns.Add("ProteinTotal", System.Type.GetType("System.Decimal"), "Protein * Qty");
          // Compute sums only rows dated Value, so the earlier day fetched by the query is ignored
          // here. The "0" prefix lets an empty sum parse as 0, and "12.5" becomes "012.5", which
          // Math.Round rounds to 12.
          double tmpFatTotal = Math.Round(double.Parse("0" + dsFoodDefs.Tables["FoodLogData"].Compute("sum(FatTotal)", "LogDate='" + this.Value.ToShortDateString() + "'").ToString()), 0);
          double tmpCarbTotal = Math.Round(double.Parse("0" + dsFoodDefs.Tables["FoodLogData"].Compute("sum(CarbTotal)", "LogDate='" + this.Value.ToShortDateString() + "'").ToString()), 0);
          double tmpProteinTotal = Math.Round(double.Parse("0" + dsFoodDefs.Tables["FoodLogData"].Compute("sum(ProteinTotal)", "LogDate='" + this.Value.ToShortDateString() + "'").ToString()), 0);

          // Grams become calories at 4 per gram for carbohydrate and protein and 9 for fat; for
          // example, 30 g carb gives 120.
          if (tmpCarbTotal > 0) {
            m_GraphData[0] = tmpCarbTotal * 4;
          }
          else {
            m_GraphData[0] = 0;
          }
          if (tmpFatTotal > 0) {
            m_GraphData[1] = tmpFatTotal * 9;
          }
          else {
            m_GraphData[1] = 0;
          }
          if (tmpProteinTotal > 0) {
            m_GraphData[2] = tmpProteinTotal * 4;
          }
          else {
            m_GraphData[2] = 0;
          }
          // The labels match the indices of m_GraphData: carb, fat, protein.
          m_GraphLabel[0] = "C";
          m_GraphLabel[1] = "F";
          m_GraphLabel[2] = "P";
          // GraphDataLoaded is set before the loop flag is cleared, so the data is marked ready
          // when the loop exits.
          GraphDataLoaded = true;

          m_loadingGraphData = false;
        }
        catch(Exception) {
          // Every exception is swallowed, and the whole wait, query and sum cycle runs again.
          m_loadingGraphData = true;
          Thread.Sleep(200);
        }
      }
    }
    #endregion
  }
}
