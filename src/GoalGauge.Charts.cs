/*
 * Draws the gauge's charts with GDI+ and builds, places and wires its child controls. DrawChart
 * lays out a bar or line series inside a display area and can add horizontal scale rows and
 * vertical slot lines. The time span comes from cboDateRange, and the chart type from cboChartType
 * and the gColor argument, so both combo boxes must be created before a chart is drawn. DrawPie
 * fills a pie by sweeping coloured lines out from its centre, places a mask image over it and
 * writes a legend. The counter handlers change each counter both on the control and in
 * Global.Counters and then save. The Init/Display pairs first create hidden controls and later
 * position and show them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ObtaNex
{

    /// <summary>
    /// Summary description for GoalGauge.
    /// </summary>
    public partial class GoalGauge : System.Windows.Forms.Control
    {
        #region Drawing
        /// <summary>
        ///  Draws a bar chart to display data.
        /// </summary>
        /// <param name="gx">Graphics object</param>
        /// <param name="DisplayArea">Area to occupy</param>
        /// <param name="unitAbrev">Abbreviation for units</param>
        /// <param name="pixelOffset">Bar pixel offset</param>
        /// <param name="numRangeVals">Number of range bars</param>
        /// <param name="labels">Labels under the bar chart</param>
        /// <param name="lPos">Postion for labels</param>
        /// <param name="gColor">Graphics colors</param>
        /// <param name="drawGrid">Chart has a grid</param>
        private void DrawChart(Graphics gx, Rectangle DisplayArea, string unitAbrev,
    int pixelOffset, ChartType gType, double[] values, int numRangeVals,
    string[] labels, ChartLabelPosition lPos, ChartColor gColor, bool drawGrid,
    double oMax, bool plotZeros)
        {
            // Any exception is caught and sent to Global.HandleError instead of reaching the
            // caller. This includes a values or labels array shorter than the slot count, and a
            // numRangeVals of zero when the grid is drawn.
            try
            {
                // Nothing is drawn until ChartDataLoaded is true.
                if (ChartDataLoaded)
                {
                    // right-left offset                   
                    int offset = 15;
                    // up-down offset
                    int offset2 = 5;
                    // graph text...
                    string displayLabel = "";

                    // chart display surface..
                    DisplayArea.Offset(-7, offset2);
                    // The area moves 7 px left and 5 px down, then Inflate(-10,-20) shrinks it by
                    // 10 px on each side horizontally and 20 px vertically. For example,
                    // (0,0,300,200) becomes (-7,5,300,200) and then (3,25,280,160).
                    DisplayArea.Inflate(-(offset2 * 2), -(offset2 * 4));

                    string displaylabel;

                    // if a max not provided calculate...
                    double max;
                    // An oMax of zero means auto-scale: the largest value plus 5 of headroom, so a
                    // series that peaks at 150 gets a max of 155. GetArrayMax never returns below
                    // 0, so an empty or all-negative series gets a max of 5.
                    if (oMax == 0)
                        max = GetArrayMax(values) + 5;
                    else
                        max = oMax;

                    double min = 0;
                    if (min > 9)
                        min -= 10;

                    // chart ranges
                    Rectangle window = new Rectangle(DisplayArea.X, DisplayArea.Y,
                                DisplayArea.Width, DisplayArea.Height);

                    // This stays 0 when lPos is None. It is read only by the scale-row labels,
                    // which are skipped in that case.
                    int xBarLabelPosition = 0;

                    // pixelDisplay is the index of the last slot, so each series loop draws
                    // pixelDisplay+1 slots and reads that many entries of values and labels (7 for
                    // a week, 366 for a year). timeRange is the gap between labelled slots.
                    // fPlotUnits and percent_disp are passed on to DrawBar, and percent_disp stays
                    // -1 unless the chart-type switch changes it.
                    int pixelDisplay = 0;
                    int timeRange = 1;
                    int percent_disp = -1;
                    double fPlotUnits = 1.0;

                    // SelectedIndex is compared with the Const.DateType constants, so the combo's
                    // item order must match them. An index that matches no case leaves a single
                    // slot. With MONTH there are 31 slots, and labels fall on slots 0, 5, 10, ...,
                    // 30.
                    switch (cboDateRange.SelectedIndex)
                    {
                        case (int)GoalGauge.Const.DateType.WEEK:
                            pixelDisplay = 6;
                            timeRange = 1;
                            fPlotUnits = 0.5;
                            break;
                        case (int)GoalGauge.Const.DateType.BIWEEK:
                            pixelDisplay = 14;
                            timeRange = 3;
                            fPlotUnits = 0.3;
                            break;
                        case (int)GoalGauge.Const.DateType.MONTH:
                            pixelDisplay = 30;
                            timeRange = 5;
                            fPlotUnits = 0.2;
                            break;
                        case (int)GoalGauge.Const.DateType.QUARTER:
                            pixelDisplay = 90;
                            timeRange = 15;
                            fPlotUnits = 0.10;
                            break;
                        case (int)GoalGauge.Const.DateType.QUAR_HALF:
                            pixelDisplay = 180;
                            timeRange = 30;
                            fPlotUnits = 0.10;
                            break;
                        case (int)GoalGauge.Const.DateType.YEAR:
                            pixelDisplay = 365;
                            timeRange = 60;
                            fPlotUnits = 0.10;
                            break;
                    }

                    // This runs after the date switch, so MACRO_NUTRIENTS replaces the date-based
                    // fPlotUnits with 0.2. WEIGHT, BODY_FAT and any unlisted type keep
                    // percent_disp at -1.
                    switch (cboChartType.SelectedIndex)
                    {
                        case (int)GoalGauge.Const.ChartDisplayType.CAL_INTAKE:
                            percent_disp = 0; // display percents...
                            break;
                        case (int)GoalGauge.Const.ChartDisplayType.MACRO_NUTRIENTS:
                            fPlotUnits = 0.2;
                            percent_disp = 0; // display percents...
                            break;
                        case (int)GoalGauge.Const.ChartDisplayType.WEIGHT:
                            {
                                break;
                            }
                        case (int)GoalGauge.Const.ChartDisplayType.BODY_FAT:
                            {
                                break;
                            }
                    }


                    // Blue is the starting pair and is kept when gColor matches no case.
                    SolidBrush brush = m_brushGraphBlue;
                    Pen pen = m_penGraphBlue;

                    switch (gColor)
                    {
                        case ChartColor.Blue:
                            brush = m_brushGraphBlue;
                            pen = m_penGraphBlue;
                            break;
                        case ChartColor.Green:
                            brush = m_brushGraphGreen;
                            pen = m_penGraphGreen;
                            break;
                        case ChartColor.Yellow:
                            brush = m_brushGraphYellow;
                            pen = m_penGraphYellow;
                            break;
                        case ChartColor.Orange:
                            brush = m_brushGraphOrange;
                            pen = m_penGraphOrange;
                            break;
                        case ChartColor.Red:
                            brush = m_brushGraphRed;
                            pen = m_penGraphRed;
                            break;
                    }


                    // For Left and Right, Offset(15,0) followed by Inflate(-15,0) moves the
                    // window's left edge 30 px inward and leaves its right edge where it was. For
                    // example, X 3 and width 280 become X 33 and width 250. Scale labels go at
                    // DisplayArea.X for Left and at DisplayArea.Right for Right.
                    switch (lPos)
                    {
                        case ChartLabelPosition.Left:
                            xBarLabelPosition = DisplayArea.X;
                            window.Offset(offset, 0);
                            window.Inflate(-offset, 0);
                            break;
                        case ChartLabelPosition.Right:
                            window.Offset(offset, 0);
                            window.Inflate(-offset, 0);
                            xBarLabelPosition = DisplayArea.Right;
                            break;
                        case ChartLabelPosition.None:
                            break;
                    }


                    // Scale rows need both a grid and a label side.
                    if (drawGrid && lPos != ChartLabelPosition.None)
                    {
                        // Both steps use integer or rounded values. For example, a height of 160
                        // with 4 rows gives barOffset 40, and a max of 155 gives amountOffset
                        // 38.75, rounded to 38.8. The rows sit at Bottom-10, -50, -90 and -130 and
                        // read 0, 39, 78 and 116. The loop stops at numRangeVals-1, so no row is
                        // labelled with max itself.
                        int barOffset = window.Height / numRangeVals;
                        double amountOffset = (max - min) / numRangeVals;
                        amountOffset = Math.Round(amountOffset, 1);
                        for (int i = 0; i < numRangeVals; i++)
                        {
                            int barLoc = window.Bottom - (10 + i * barOffset);
                            // Above 99 the labels are whole numbers; otherwise they have one
                            // decimal.
                            double displayAmount = Math.Round(min + i * amountOffset, max > 99 ? 0 : 1);
                            // Each row's label is drawn 10 px above its row line.
                            gx.DrawString(displayAmount.ToString(), m_smallFont, brush, xBarLabelPosition, barLoc - 10);
                            if (lPos == ChartLabelPosition.Left)
                            {
                                // A short slanted tick joins the label column to the window's left
                                // edge, then the row runs across the full window width.
                                gx.DrawLine(pen, DisplayArea.Left + 14, barLoc - 5, window.Left, barLoc);
                                gx.DrawLine(pen, window.X, barLoc, window.Right, barLoc);
                            }
                            else
                            {
                                // With labels on the right, a short stub joins the window's right
                                // edge to DisplayArea.Right-2, next to the full-width row.
                                gx.DrawLine(pen, window.Right, barLoc, DisplayArea.Right - 2, barLoc);
                                gx.DrawLine(pen, window.X, barLoc, window.Right, barLoc);
                            }
                        }
                    }

                    // Point and area types draw no series in this method, only the scale rows
                    // above.
                    switch (gType)
                    {
                        case GoalGauge.ChartType.PointChart:
                        case GoalGauge.ChartType.AreaChart:
                            break;
                        case GoalGauge.ChartType.BarChart:
                            {
                                // Slot width is computed as a double so that truncation does not
                                // build up across slots. For example, width 250 over 7 weekly
                                // slots is about 35.7, which puts slot 3 at Left+107.
                                double incRange2 = (double)window.Width / (double)(pixelDisplay + 1);
                                for (int i = 0; i < pixelDisplay + 1; i++)
                                {
                                    int pixelOff2 = window.Left + (int)(incRange2 * i);

                                    #region GridLines...
                                    // Vertical lines sit 6 px into each slot. With fewer than 60
                                    // slots (week, two weeks, month), every slot gets a line in
                                    // the series pen. For longer spans, only every third slot gets
                                    // a light-gray line, and its pen is disposed straight away.
                                    if (drawGrid)
                                    {
                                        if (pixelDisplay < 60)
                                            gx.DrawLine(pen, pixelOff2 + 6, window.Top, pixelOff2 + 6, window.Bottom);
                                        else
                                        {
                                            if (i % 3 == 0)
                                                using (Pen gridPen = new Pen(Color.LightGray)) gx.DrawLine(gridPen, pixelOff2 + 6, window.Top, pixelOff2 + 6, window.Bottom);
                                        }
                                    }
                                    #endregion

                                    // On labelled slots the label and unit are passed on. For
                                    // spans over 60 (quarter, half year, year), a line in the
                                    // series pen is also drawn over the gray grid there.
                                    if ((i % timeRange) == 0)
                                    {
                                        displayLabel = labels[i].ToString();
                                        displaylabel = unitAbrev;

                                        if (drawGrid)
                                            if (pixelDisplay > 60)
                                            gx.DrawLine(pen, pixelOff2 + 6, window.Top, pixelOff2 + 6, window.Bottom);

                                    }
                                    else
                                    {
                                        // Unlabelled slots pass empty strings, so DrawBar receives
                                        // no text for them.
                                        displayLabel = "";
                                        displaylabel = "";
                                    }

                                    // The bar's x is the slot start plus pixelOffset. The window
                                    // bottom and height are passed as baseline and full scale,
                                    // with max and min for scaling. m_colorBars is passed by
                                    // reference, so DrawBar can change it between slots.
                                    DrawBar(displayLabel, displaylabel, gx, pixelOff2 + pixelOffset, window.Bottom,
                                        window.Height, values[i], max, min, fPlotUnits, percent_disp, ref m_colorBars, 0, 0);
                                }
                                break;
                            }
                        case GoalGauge.ChartType.LineChart:
                            {
                                // The whole line-chart window moves up 10 px. The grid lines start
                                // at window.Top+10, so they still begin at the top of the area
                                // before the shift.
                                window.Offset(0, -10);
                                double incRange2 = (double)window.Width / (double)(pixelDisplay + 1);
                                // The "previous point" starts at the shifted window's bottom-left
                                // corner.
                                int prePix_x = window.Left;
                                int prePix_y = window.Bottom;

                                for (int i = 0; i < pixelDisplay + 1; i++)
                                {
                                    // Points sit 6 px into each slot, and the slot's grid line
                                    // sits 6 px further right.
                                    int pixelOff2 = window.Left + (int)(incRange2 * i) + 6;

                                    #region GridLines
                                    if (drawGrid)
                                    {
                                        if (pixelDisplay < 60)
                                            gx.DrawLine(pen, pixelOff2 + 6, window.Top + 10, pixelOff2 + 6, window.Bottom);
                                        else
                                        {
                                            if (i % 3 == 0)
                                                using (Pen gridPen = new Pen(Color.LightGray)) gx.DrawLine(gridPen, pixelOff2 + 6, window.Top + 10, pixelOff2 + 6, window.Bottom);
                                        }
                                    }
                                    #endregion


                                    // Labels use the same stride as the bar chart.
                                    if ((i % timeRange) == 0)
                                    {
                                        displayLabel = labels[i].ToString();
                                        displaylabel = unitAbrev;
                                        if (drawGrid)
                                            if (pixelDisplay > 60)
                                                gx.DrawLine(pen, pixelOff2 + 6, window.Top + 10, pixelOff2 + 6, window.Bottom);
                                    }
                                    else
                                    {
                                        displayLabel = "";
                                        displaylabel = "";
                                    }
                                    // Height is scaled by (max-min+1). The +1 keeps a value equal
                                    // to max just below the top and avoids dividing by zero when
                                    // max equals min. For example, height 160, max 155 and value
                                    // 78 give 160*78/156 = 80 px.
                                    int pixelDist = (int)((double)window.Height * ((values[i] - min) / (max - min + 1)));


                                    // Negative values are pinned to the baseline.
                                    if (pixelDist < 0)
                                        pixelDist = 0;


                                    // Slot labels are centred on the point and written at the
                                    // shifted window top. The width is measured from labels[i]
                                    // even when the text shown is empty.
                                    if (drawGrid)
                                        gx.DrawString(displayLabel, m_smallFont, brush, pixelOff2 + 2 - gx.MeasureString(labels[i], m_smallFont).ToSize().Width / 2, (int)window.Top);

                                    // Slot 0 never gets a segment. Later slots get one if the
                                    // value is positive, if it is zero and plotZeros is set, or if
                                    // it is the last slot. The segment is drawn twice, 1 px apart,
                                    // for a thicker stroke. Values are printed 12 px above the
                                    // point only when there are fewer than 14 slots, which is the
                                    // week view.
                                    if (i > 0)
                                        // if there is a value or this is the last element
                                        if ((values[i] == 0 && plotZeros == true) || values[i] > 0 || i == pixelDisplay)
                                        {
                                            gx.DrawLine(pen, prePix_x, prePix_y, pixelOff2, window.Bottom - pixelDist);
                                            gx.DrawLine(pen, prePix_x + 1, prePix_y + 1, pixelOff2 + 1, window.Bottom - pixelDist - 1);
                                            if (values[i] > 0 && pixelDisplay < 14)
                                                gx.DrawString(values[i].ToString(), m_smallFont, brush, pixelOff2 + 2 - gx.MeasureString(values[i].ToString(), m_smallFont).ToSize().Width / 2, window.Bottom - pixelDist - 12);
                                        }


                                    // if there is a value or last day...
                                    if (plotZeros || i == pixelDisplay)
                                    {
                                        // The point becomes the start of the next segment. With
                                        // plotZeros this happens on every slot; without it, only
                                        // on positive values and the last slot, so a run of zeros
                                        // is bridged by one straight line from the last positive
                                        // point. If slot 0 is zero and plotZeros is off, the first
                                        // segment starts at the bottom-left corner. A negative
                                        // value with plotZeros on moves the start point to the
                                        // baseline without drawing a segment to it. Dots are drawn
                                        // only when there are fewer than 60 slots.
                                        if (pixelDisplay < 60)
                                            gx.FillEllipse(brush, pixelOff2 - 2, window.Bottom - pixelDist - 2, 4, 4);
                                        prePix_x = pixelOff2;
                                        prePix_y = window.Bottom - pixelDist;
                                    }
                                    else
                                         if (values[i] > 0)
                                    {
                                        if (pixelDisplay < 60)
                                            gx.FillEllipse(brush, pixelOff2 - 2, window.Bottom - pixelDist - 2, 4, 4);
                                        prePix_x = pixelOff2;
                                        prePix_y = window.Bottom - pixelDist;
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
        }                        

 
        /// <summary>
        /// Returns the maximum value of an array.
        /// </summary>
        /// <param name="dArray">the array</param>
        /// <returns>the max value</returns>
        private double GetArrayMax(double[] dArray)
        {
            // The result starts at 0, so it is never negative: [-3,-1] gives 0, and an empty array
            // gives 0. A null array raises an exception, which goes to HandleError, and 0 is
            // returned.
            try
            {
                double retVal = 0.0;

                for (int i = 0; i < dArray.Length; i++)
                    if (dArray[i] > retVal)
                        retVal = dArray[i];

                return retVal;
            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
            return 0;
        }
        
        /// <summary>
        /// Returns the minimum non-zero value of an array.
        /// </summary>
        /// <param name="dArray">the array</param>
        /// <returns>the min value</returns>
        private double GetArrayMin(double[] dArray)
        {
            // Zeros are skipped and the search starts from 9999, so [0,4,2] gives 2. An empty or
            // all-zero array returns 9999, and no value of 9999 or more is ever picked.
            try
            {
                double retVal = 9999.0;

                for (int i = 0; i < dArray.Length; i++)
                    if (dArray[i] < retVal && dArray[i] != 0.0)
                        retVal = dArray[i];

                return retVal;
            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
            return 0;
        }


        private void DrawPie(double[] values, string[] names, Rectangle ChartLegend, Rectangle ChartRect, Graphics gx)
        {
            // The pie is filled by drawing lines from the centre to each pixel around the bounding
            // square, clockwise from 12 o'clock, and the colour changes wherever a slice boundary
            // meets that square. A mask image is then drawn over it, and the legend is written
            // beside it. Any exception goes to HandleError.
            try
            {
                // The radius comes from the width alone, so the swept square is 2r on each side
                // around ChartRect's centre.
                int NumOfSlices = values.Length;
                double[] tempArray = new double[NumOfSlices];

                int pHeart_x = ChartRect.X + ChartRect.Width / 2;
                int pHeart_y = ChartRect.Y + ChartRect.Height / 2;
                int r_temp = ChartRect.Width / 2;

                double complete_ang = 360.0;
                double[,] pozy = new double[NumOfSlices + 1, 3];

                Font font = new Font(Const.FontName, Const.FontSize, FontStyle.Regular);
                SolidBrush content = new SolidBrush(Color.Black);

                double sum = 0;

                for (int i = 0; i < values.Length; i++)
                {
                    sum += values[i];
                }

                string[] displayPercnts = new string[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Each slice becomes an angle in degrees. For example, values 1, 1, 2 give 90,
                    // 90 and 180 degrees and labels of 25%, 25% and 50%. Non-positive values are
                    // labelled "0%", so a zero sum labels every slice that way.
                    tempArray[i] = values[i] / sum * complete_ang;
                    if (values[i] > 0)
                    {
                        displayPercnts[i] = Convert.ToString(Math.Round((values[i] / sum) * 100, 1)) + "%";
                    }
                    else
                    {
                        displayPercnts[i] = "0%";
                    }
                }

                
                // Each row of pozy holds the point where a cumulative boundary meets the bounding
                // square. Row 0 and row Length are both the top centre. The loop fills rows 1 to
                // Length-1, because the last slice always closes at 360 degrees.
                double cum_ang = 0;
                pozy[0, 0] = pHeart_x;
                pozy[0, 1] = pHeart_y - r_temp;
                
                for (int i = 0; i < tempArray.Length - 1; i++)
                {

                    cum_ang += tempArray[i];
                    double y_off_t = 0;
                    double x_off_t = 0;
                    // First quadrant. Below 45 degrees the point is on the top edge at cx +
                    // r·tan(a); for example, r 50 and a 30 give (cx+28.9, cy-50). From 45 degrees
                    // it is on the right edge at cy - r·tan(90-a). Here y_off_t is the horizontal
                    // offset and x_off_t the vertical one.
                    if (cum_ang < 90)
                    {
                        if (cum_ang % 90 < 45)
                        {
                            x_off_t = r_temp;
                            y_off_t = calculate_offset((cum_ang % 90), r_temp);
                        }
                        else
                        {
                            y_off_t = r_temp;
                            x_off_t = calculate_offset((90 - cum_ang % 90), r_temp);

                        }
                        pozy[i + 1, 0] = pHeart_x + y_off_t;
                        pozy[i + 1, 1] = pHeart_y - x_off_t;
                    }

                    // Second quadrant: the right edge below the centre, then the bottom edge right
                    // of centre from 135 degrees.
                    if (cum_ang >= 90 && cum_ang < 180)
                    {
                        if ((cum_ang % 90) < 45)
                        {
                            y_off_t = r_temp;
                            x_off_t = calculate_offset((cum_ang % 90), r_temp);
                        }
                        else
                        {
                            x_off_t = r_temp;
                            y_off_t = calculate_offset((90 - cum_ang % 90), r_temp);
                        }

                        pozy[i + 1, 0] = pHeart_x + y_off_t;
                        pozy[i + 1, 1] = pHeart_y + x_off_t;
                    }
                    // Third quadrant: the bottom edge left of centre, then the left edge below the
                    // centre from 225 degrees.
                    if (cum_ang >= 180 && cum_ang < 270)
                    {
                        if ((cum_ang % 90) < 45)
                        {
                            x_off_t = r_temp;
                            y_off_t = calculate_offset((cum_ang % 90), r_temp);
                        }
                        else
                        {
                            y_off_t = r_temp;
                            x_off_t = calculate_offset((90 - cum_ang % 90), r_temp);
                        }

                        pozy[i + 1, 0] = pHeart_x - y_off_t;
                        pozy[i + 1, 1] = pHeart_y + x_off_t;
                    }
                    // Fourth quadrant: the left edge above the centre, then the top edge left of
                    // centre from 315 degrees.
                    if (cum_ang >= 270 && cum_ang < 360)
                    {
                        if ((cum_ang % 90) < 45)
                        {
                            y_off_t = r_temp;
                            x_off_t = calculate_offset((cum_ang % 90), r_temp);
                        }
                        else
                        {
                            x_off_t = r_temp;
                            y_off_t = calculate_offset((90 - cum_ang % 90), r_temp);
                        }
                        pozy[i + 1, 0] = pHeart_x - y_off_t;
                        pozy[i + 1, 1] = pHeart_y - x_off_t;
                    }
                }
                pozy[tempArray.Length, 0] = pHeart_x;
                pozy[tempArray.Length, 1] = pHeart_y - r_temp;

                // legend placement...
                int legendHeight;
                // The legend uses 10 px per entry for up to four entries. Longer legends wrap into
                // columns, so the height is capped at 40 for centring.
                if (values.Length > 4)
                    legendHeight = 40;
                else
                    legendHeight = values.Length * 10;

                int xOff = ChartLegend.Left;
                int yOff = ChartLegend.Top + (ChartLegend.Height - legendHeight) / 2;

                // The first slice has a fixed colour. Each later slice's colour comes from the one
                // before it, so (255,224,82) leads to (172,197,47).
                int o_pix_r = 255;
                int o_pix_g = 224;
                int o_pix_b = 82;
                
                int num_count = 1;

                // Columns 0–2 hold each slice's colour, so the legend swatch matches its slice.
                // Columns 3–4 record the legend position.
                int[,] RGB = new int[values.Length, 5];

                RGB[0, 0] = o_pix_r;
                RGB[0, 1] = o_pix_g;
                RGB[0, 2] = o_pix_b;

                
                // The sweep covers the top edge from the centre rightward. The colour advances
                // when x passes the next boundary's x, that boundary lies on the top edge (its y
                // is equal), and it lies right of the previous boundary. At most one boundary is
                // taken per pixel step.
                int y_temp2 = pHeart_y - r_temp;
                for (int x_temp2 = pHeart_x; x_temp2 < pHeart_x + r_temp; x_temp2++)
                {
                    if (x_temp2 > pozy[num_count, 0])
                    {
                        if (y_temp2 == pozy[num_count, 1])
                        {
                            if (pozy[num_count, 0] > pozy[num_count - 1, 0])
                            {
                                // Each channel is derived from the channel just computed, modulo
                                // 255.
                                o_pix_r = (o_pix_b + 345) % 255;
                                o_pix_g = (o_pix_r + 535) % 255;
                                o_pix_b = (o_pix_g + 615) % 255;

                                // This guard keeps the closing top-centre row (index Length) from
                                // writing past the end of RGB, while num_count still advances.
                                if (num_count < tempArray.Length)
                                {
                                    RGB[num_count, 0] = o_pix_r;
                                    RGB[num_count, 1] = o_pix_g;
                                    RGB[num_count, 2] = o_pix_b;
                                }

                                num_count++;
                            }
                        }
                    }
                   
                    using (Pen slicePen = new Pen(Color.FromArgb(o_pix_r, o_pix_g, o_pix_b))) gx.DrawLine(slicePen, pHeart_x, pHeart_y, x_temp2, y_temp2);
                }


                // The right edge is swept top to bottom. A boundary counts when y passes its y and
                // its x equals the right edge.
                int x_temp3 = pHeart_x + r_temp;
                for (int y_temp3 = pHeart_y - r_temp; y_temp3 < pHeart_y + r_temp; y_temp3++)
                {
                    if (y_temp3 > pozy[num_count, 1])
                    {
                        if (x_temp3 == pozy[num_count, 0])
                        {
                            o_pix_r = (o_pix_b + 345) % 255;
                            o_pix_g = (o_pix_r + 535) % 255;
                            o_pix_b = (o_pix_g + 615) % 255;

                            if (num_count < tempArray.Length)
                            {
                                RGB[num_count, 0] = o_pix_r;
                                RGB[num_count, 1] = o_pix_g;
                                RGB[num_count, 2] = o_pix_b;
                            }

                            num_count++;
                        }
                    }

                    using (Pen slicePen = new Pen(Color.FromArgb(o_pix_r, o_pix_g, o_pix_b))) gx.DrawLine(slicePen, pHeart_x, pHeart_y, x_temp3, y_temp3);
                }

                // The bottom edge is swept right to left, with the tests mirrored.
                int y_temp1 = pHeart_y + r_temp;
                for (int x_temp1 = pHeart_x + r_temp; x_temp1 > pHeart_x - r_temp; x_temp1--)
                {
                    if (x_temp1 < pozy[num_count, 0])
                    {
                        if (y_temp1 == pozy[num_count, 1])
                        {
                            o_pix_r = (o_pix_b + 345) % 255;
                            o_pix_g = (o_pix_r + 535) % 255;
                            o_pix_b = (o_pix_g + 615) % 255;

                            if (num_count < tempArray.Length)
                            {
                                RGB[num_count, 0] = o_pix_r;
                                RGB[num_count, 1] = o_pix_g;
                                RGB[num_count, 2] = o_pix_b;
                            }

                            num_count++;
                        }
                    }
                    using (Pen slicePen = new Pen(Color.FromArgb(o_pix_r, o_pix_g, o_pix_b))) gx.DrawLine(slicePen, pHeart_x, pHeart_y, x_temp1, y_temp1);
                }

                // The left edge is swept bottom to top.
                int x_temp = pHeart_x - r_temp;
                for (int y_temp = pHeart_y + r_temp; y_temp > pHeart_y - r_temp; y_temp--)
                {
                    if (y_temp < pozy[num_count, 1])
                    {
                        if (x_temp == pozy[num_count, 0])
                        {
                            o_pix_r = (o_pix_b + 345) % 255;
                            o_pix_g = (o_pix_r + 535) % 255;
                            o_pix_b = (o_pix_g + 615) % 255;
                            if (num_count < tempArray.Length)
                            {
                                RGB[num_count, 0] = o_pix_r;
                                RGB[num_count, 1] = o_pix_g;
                                RGB[num_count, 2] = o_pix_b;
                            }

                            num_count++;
                        }
                    }
                    using (Pen slicePen = new Pen(Color.FromArgb(o_pix_r, o_pix_g, o_pix_b))) gx.DrawLine(slicePen, pHeart_x, pHeart_y, x_temp, y_temp);
                }

                
                // The top edge is swept from the left corner back to the centre, which finishes
                // the circuit. The line after the loop fills in the final straight-up ray.
                int y_top = pHeart_y - r_temp;
                x_temp = pHeart_x - r_temp;
                for (; x_temp < pHeart_x; x_temp++)
                {
                    if (x_temp > pozy[num_count, 0])
                    {
                        if (y_top == pozy[num_count, 1])
                        {
                            o_pix_r = (o_pix_b + 345) % 255;
                            o_pix_g = (o_pix_r + 535) % 255;
                            o_pix_b = (o_pix_g + 615) % 255;
                            if (num_count < tempArray.Length)
                            {
                                RGB[num_count, 0] = o_pix_r;
                                RGB[num_count, 1] = o_pix_g;
                                RGB[num_count, 2] = o_pix_b;
                            }

                            num_count++;
                        }
                    }
                    using (Pen slicePen = new Pen(Color.FromArgb(o_pix_r, o_pix_g, o_pix_b))) gx.DrawLine(slicePen, pHeart_x, pHeart_y, x_temp, y_top);
                }
                using (Pen slicePen = new Pen(Color.FromArgb(o_pix_r, o_pix_g, o_pix_b))) gx.DrawLine(slicePen, pHeart_x, pHeart_y, pHeart_x, y_top);
                // The mask is stretched over ChartRect using m_RedBmpAttributes. The smaller mask
                // is used when the legend is narrower than 100 px.
                gx.DrawImage(ChartLegend.Width < 100 ? SmallPieMask : PieMask, ChartRect, 0, 0,
                    ChartLegend.Width < 100 ? SmallPieMask.Width : PieMask.Width, ChartLegend.Width < 100 ? SmallPieMask.Width : PieMask.Height,
                    GraphicsUnit.Pixel, m_RedBmpAttributes);

                // The legend has four rows per column, with rows 12 px apart and columns 100 px
                // apart. For example, 6 values put entries 0–3 at xOff and 4–5 at xOff+100. names
                // must have at least values.Length entries.
                int yDisp = yOff;
                // draw text
                for (int i = 0; i < values.Length; i++)
                {
                    if ((i % 4) == 0 && i != 0)
                    {
                        xOff += 100;
                        yDisp = yOff;
                    }

                    RGB[i, 3] = xOff;
                    RGB[i, 4] = yDisp;


                    using (SolidBrush legendBrush = new SolidBrush(Color.FromArgb(RGB[i, 0], RGB[i, 1], RGB[i, 2]))) gx.FillRectangle(legendBrush, xOff, yDisp, 10, 10);
                    gx.DrawString(displayPercnts[i] + "-" + names[i], font, content, xOff + 12, yDisp - 2);
                    yDisp += 12;
                }
                // These release the font and brush created at the top of this method.
                font.Dispose();
                content.Dispose();
            }
            catch (Exception err)
            {
                Global.HandleError(this, err);
            }
        }
        #endregion

        #region calculate_offset
        /// <summary>
        /// Returns the offset along the edge of the bounding square for an angle in degrees.
        /// </summary>
        double calculate_offset(double cum_ang, double r_temp)
        {
            // The result is r·|tan(a)| for an angle a in degrees. h is the distance from the
            // centre to the edge point, and the offset is the remaining leg by Pythagoras. For
            // example, a 30 and r 50 give h 57.7 and an offset of 28.9. Callers pass angles from 0
            // to 45, so the result lies between 0 and r.
            double h;
            double cos_ang_t = Math.Cos(cum_ang * (Math.PI * 2) / 360);
            h = (r_temp / cos_ang_t);
            return Math.Sqrt(h * h - r_temp * r_temp);
        }
        #endregion


        #region Counter EventHandlers
        private void addCounterC_Click(object sender, EventArgs e)
        {
            // The control property and Global.Counters change by the same amount and are saved at
            // once. The other add and subtract handlers below follow the same pattern for their
            // own counter.
            CounterC += 1;
            Global.Counters.CounterC += 1;
            Global.Counters.SaveData();
        }

        private void addCounterB_Click(object sender, EventArgs e)
        {
            CounterB += 1;
            Global.Counters.CounterB += 1;
            Global.Counters.SaveData();
        }

        private void addCounterA_Click(object sender, EventArgs e)
        {
            CounterA += 1;
            Global.Counters.CounterA += 1;
            Global.Counters.SaveData();
        }

        private void addCounterD_Click(object sender, EventArgs e)
        {
            CounterD += 1;
            Global.Counters.CounterD += 1;
            Global.Counters.SaveData();
        }

        private void subCounterC_Click(object sender, EventArgs e)
        {
            CounterC -= 1;
            Global.Counters.CounterC -= 1;
            Global.Counters.SaveData();
        }

        private void subCounterB_Click(object sender, EventArgs e)
        {
            CounterB -= 1;
            Global.Counters.CounterB -= 1;

            Global.Counters.SaveData();
        }

        private void subCounterA_Click(object sender, EventArgs e)
        {
            CounterA -= 1;
            Global.Counters.CounterA -= 1;
            Global.Counters.SaveData();
        }

        private void subCounterD_Click(object sender, EventArgs e)
        {
            CounterD -= 1;
            Global.Counters.CounterD -= 1;
            Global.Counters.SaveData();
        }

        private void resCounterC_Click(object sender, EventArgs e)
        {

            // Cancel is the default button. SaveData runs whether or not the reset was confirmed.
            DialogResult r1 = MessageBox.Show("This Will Reset The Counter To 0?", "Reset", MessageBoxButtons.OKCancel,
                                              MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (r1 == DialogResult.OK)
            {
                CounterC = 0;
                Global.Counters.CounterC = 0;
            }
            Global.Counters.SaveData();
        }

        private void resCounterB_Click(object sender, EventArgs e)
        {
            DialogResult r1 = MessageBox.Show("This Will Reset The Counter To 0?", "Reset", MessageBoxButtons.OKCancel,
                                              MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (r1 == DialogResult.OK)
            {
                CounterB = 0;
                Global.Counters.CounterB = 0;
            }
            Global.Counters.SaveData();
        }

        private void resCounterA_Click(object sender, EventArgs e)
        {
            DialogResult r1 = MessageBox.Show("This Will Reset The Counter To 0?", "Reset", MessageBoxButtons.OKCancel,
                                              MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (r1 == DialogResult.OK)
            {
                CounterA = 0;
                Global.Counters.CounterA = 0;
            }
            Global.Counters.SaveData();
        }

        private void resCounterD_Click(object sender, EventArgs e)
        {
            DialogResult r1 = MessageBox.Show("This Will Reset The Counter To 0?", "Reset", MessageBoxButtons.OKCancel,
                                              MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (r1 == DialogResult.OK)
            {
                CounterD = 0;
                Global.Counters.CounterD = 0;
            }
            Global.Counters.SaveData();
        }


        #endregion

        #region Control Instantiations

        void InitHeadLine()
        {
            // The headline stays hidden until DisplayHeadLine fills and shows it.
            hLine = new Headline();
            this.Controls.Add(hLine);
            hLine.Visible = false;
        }

        void InitCboDateRange()
        {
            // DrawChart compares SelectedIndex with the Const.DateType values, so this item order
            // must match them. SelectedIndex is set before the handler is attached, so the initial
            // selection does not raise it. DisplayCboDateRange later replaces the location and
            // size.
            cboDateRange = new System.Windows.Forms.ComboBox();
            cboDateRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Controls.Add(cboDateRange);
            cboDateRange.Visible = false;
            cboDateRange.Items.Add("7 Days");
            cboDateRange.Items.Add("2 Weeks");
            cboDateRange.Items.Add("30 Days");
            cboDateRange.Items.Add("3 Months");
            cboDateRange.Items.Add("6 Months");
            cboDateRange.Items.Add("1 Year");
            cboDateRange.SelectedIndex = 0;
            cboDateRange.Location = new System.Drawing.Point(104, 32);
            cboDateRange.Size = new System.Drawing.Size(112, 22);
            cboDateRange.SelectedIndexChanged += new System.EventHandler(cboDateRange_SelectedIndexChanged);
        }

        void InitCboSummaryRange()
        {
            // The handler is attached after the initial selection here as well, so setting index 0
            // raises no event.
            cboSummaryRange = new System.Windows.Forms.ComboBox();
            cboSummaryRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Controls.Add(cboSummaryRange);
            cboSummaryRange.Visible = false;
            cboSummaryRange.Items.Add("Summarize Last 7 Days");
            cboSummaryRange.Items.Add("Summarize Last 15 Days");
            cboSummaryRange.Items.Add("Summarize Last 30 Days");
            cboSummaryRange.Items.Add("Summarize Last 60 Days");
            cboSummaryRange.SelectedIndex = 0;
            cboSummaryRange.Location = new System.Drawing.Point(104, 32);
            cboSummaryRange.Size = new System.Drawing.Size(112, 22);
            cboSummaryRange.SelectedIndexChanged += new System.EventHandler(cboSummaryRange_SelectedIndexChanged);
        }

        void InitCboChartType()
        {
            // DrawChart compares this index with Const.ChartDisplayType, so the item order must
            // match it. Setting Width to 75 replaces the 50 from Size.
            cboChartType = new System.Windows.Forms.ComboBox();
            cboChartType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Controls.Add(cboChartType);
            cboChartType.Visible = false;
            cboChartType.Items.Add("Weight/%BodyFat");
            cboChartType.Items.Add("Caloric Intake");
            cboChartType.Items.Add("Caloric Expendature");
            cboChartType.Items.Add("Food Nutrients");
            cboChartType.Items.Add("Cal Intake/Expend");
            cboChartType.Items.Add("Exp/Act Wt. Loss");
            cboChartType.Items.Add("Daily Counters");
            cboChartType.Items.Add("Act/Diet Deficit");
            cboChartType.Items.Add("Macronutrient %");
            cboChartType.Items.Add("Activity By Day");
            cboChartType.Items.Add("Weight Lifted");
            cboChartType.Items.Add("Distance Traveled");
            cboChartType.SelectedIndex = 0;
            cboChartType.Location = new System.Drawing.Point(104, 32);
            cboChartType.Size = new System.Drawing.Size(50, 22);
            cboChartType.Width = 75;
            cboChartType.SelectedIndexChanged += new System.EventHandler(cboChartType_SelectedIndexChanged);
        }

        void DisplayCboDateRange()
        {
            // The combo is placed 1 px left of and 2 px above Const.DateRangeBox and made 3 px
            // taller. The other two Display methods follow the same pattern.
            cboDateRange.Left = GoalGauge.Const.DateRangeBox.Left - 1;
            cboDateRange.Top = GoalGauge.Const.DateRangeBox.Top - 2;
            cboDateRange.Width = GoalGauge.Const.DateRangeBox.Width;
            cboDateRange.Height = GoalGauge.Const.DateRangeBox.Height + 3;
            cboDateRange.Show();
        }

        void DisplayCboSummaryRange()
        {
            cboSummaryRange.Left = GoalGauge.Const.SummaryRangeBox.Left - 1;
            cboSummaryRange.Top = GoalGauge.Const.SummaryRangeBox.Top - 2;
            cboSummaryRange.Width = GoalGauge.Const.SummaryRangeBox.Width;
            cboSummaryRange.Height = GoalGauge.Const.SummaryRangeBox.Height + 3;
            cboSummaryRange.Show();
        }

        void DisplayCboChartType()
        {
            cboChartType.Left = GoalGauge.Const.ChartTypeBox.Left - 1;
            cboChartType.Top = GoalGauge.Const.ChartTypeBox.Top - 2;
            cboChartType.Width = GoalGauge.Const.ChartTypeBox.Width;
            cboChartType.Height = GoalGauge.Const.ChartTypeBox.Height + 3;
            cboChartType.Show();
        }

        void DisplayHeadLine()
        {
            // The list is cleared first, so each call replaces the items instead of adding to
            // them.
            hLine.ClearList();

            HeadlineItem hItem = new HeadlineItem("Your BMI is: " + Health.calcBMI());
            hLine.AddItem(hItem);
            // The weight change is the user's stored weight minus the current counter weight,
            // rounded to one decimal. For example, 180 minus 172.46 shows 7.5, and a gain shows as
            // a negative number.
            hItem = new HeadlineItem("You have Lost " + Convert.ToString(Math.Round((Global.ActiveUser.Weight - Global.Counters.weight), 1)) + " lbs");
            hLine.AddItem(hItem);
            // The activity-goal line appears only when GoalCals is positive.
            if (GoalCals > 0.0)
            {
                hItem = new HeadlineItem("Activity Goal is " + Convert.ToString(Math.Round((GoalCals), 0)) + " cals");
                hLine.AddItem(hItem);
            }
            hItem = new HeadlineItem("You Can Do It!");
            hLine.AddItem(hItem);
            hItem = new HeadlineItem("Have a Healthy Day!");
            hLine.AddItem(hItem);

            // The headline takes the lower half of GraphWindow.
            hLine.Left = Const.GraphWindow.Left;
            hLine.Top = Const.GraphWindow.Top + (int)(Const.GraphWindow.Height / 2.0);
            hLine.Width = Const.GraphWindow.Width;
            hLine.Height = (int)(Const.GraphWindow.Height / 2.0);
            hLine.Show();
        }

        void InitTxtWeight()
        {
            // Weight uses Validating rather than TextChanged. Text is assigned after the handlers
            // are attached.
            txtWeight = new TextBox();
            txtWeight.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;           
            txtWeight.GotFocus += new EventHandler(txtWeight_Click);
            txtWeight.LostFocus += new EventHandler(txtWeight_LostFocus);
            this.Controls.Add(txtWeight);
            txtWeight.Validating += new System.ComponentModel.CancelEventHandler(txtWeight_Validating);
            txtWeight.Visible = false;
            txtWeight.Text = Global.Counters.weight.ToString();
        }

        void InitTxtHeartRate()
        {
            txtHeartRate = new TextBox();
            txtHeartRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtHeartRate.GotFocus += new EventHandler(txtHeartRate_Click);
            txtHeartRate.LostFocus += new EventHandler(txtHeartRate_LostFocus);
            this.Controls.Add(txtHeartRate);
            // TextChanged is attached before Text is set, so assigning the stored value raises
            // txtHeartRate_TextChanged. The same applies to the sleep and body-fat boxes.
            txtHeartRate.TextChanged += new EventHandler(txtHeartRate_TextChanged);
            txtHeartRate.Visible = false;
            txtHeartRate.Text = Global.Counters.HeartRate.ToString();
        }

        void InitTxtSleep()
        {
            txtSleep = new TextBox();
            txtSleep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtSleep.GotFocus += new EventHandler(txtSleep_Click);
            txtSleep.LostFocus += new EventHandler(txtSleep_LostFocus);
            this.Controls.Add(txtSleep);
            txtSleep.TextChanged += new EventHandler(txtSleep_TextChanged);
            txtSleep.Visible = false;
            txtSleep.Text = Global.Counters.Sleep.ToString();
        }

        void InitTxtBF()
        {
            txtBF = new TextBox();
            txtBF.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            txtBF.GotFocus += new EventHandler(txtBF_Click);
            txtBF.LostFocus += new EventHandler(txtBF_LostFocus);
            this.Controls.Add(txtBF);
            txtBF.TextChanged += new EventHandler(txtBF_TextChanged);
            txtBF.Visible = false;
            txtBF.Text = Global.Counters.BFat.ToString();
        }


        private void txtWeight_TextChanged(object sender, EventArgs e)
        {
            // Empty text is ignored, so clearing the box shows no warning. A valid number updates
            // the weight and recomputes GoalCals from it, then Invalidate repaints the gauge.
            // Anything else shows a warning and leaves the stored values unchanged.
            if (txtWeight.Text != "")
            {
                if (Global.IsNumber(txtWeight.Text))
                {
                    Global.Counters.weight = double.Parse(txtWeight.Text);
                    Global.Counters.GoalCals = Health.calcGoalCals(Global.Counters.weight);
                    Invalidate();
                }
                else
                    MessageBox.Show("Please Enter Valid Numbers only!", "Invalid", MessageBoxButtons.OK,
                       MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }
        #endregion
    }
}
