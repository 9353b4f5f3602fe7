/*
 * Paints the whole control into an off-screen bitmap through m_graphics and then copies that
 * bitmap to the screen in one step. The current m_mode picks one of three layouts. The today view
 * shows goal bars, a macro pie or a headline, the counters or biometric panel, and three buttons.
 * The chart view copies one or more rows of m_chartData into flat arrays and draws bar, line or
 * pie charts chosen by cboChartType. The summary view delegates to DrawSummary. Every layout ends
 * with the tab captions and arrow, and CreateMemoryBitmap and CreateGdiObjects must run before any
 * drawing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data.SqlServerCe;
namespace ObtaNex
{
	public partial class GoalGauge : System.Windows.Forms.Control
	{
		/// <summary>
		/// Rebuilds the entire frame on every paint, so none of the drawing state here carries over
		/// between calls except the m_ fields it writes, such as the bar settings.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			// Both setup calls run before the first use of m_graphics, because every later step
			// draws through it and the last step copies m_bmp to the screen.
			CreateMemoryBitmap();
			CreateGdiObjects();

			string s;
			string w;
			double diff,Graphheight;
			// labelMsg starts as "Required" and changes to "Optional" only when the daily goal is
			// already exceeded.
			string labelMsg="Required",actMsg="Activity";
			SolidBrush labelBrush;
			int hasNeg;
			string[] ArrayLabel;
			double[] ArrayValue;
			string[] ArrayLabel2;
			double[] ArrayValue2;
			int days;
			int r;
			int TabID;
			double diff2,diff3,AddWeight,NetWeight,BMR,BurnData,CounterData,CaloriesBurned;
			double A,B,C;
			double ArrayMax;
			double ArrayMax2;
			double ArrayMax3;
			System.Collections.Hashtable MealData;
			string TempDay="";

			// The four counter captions are read once per paint from the active user; chart type 6
			// below reads the same properties again directly.
			string CounterAName = Global.ActiveUser.CounterAName;
			string CounterBName = Global.ActiveUser.CounterBName;
			string CounterCName = Global.ActiveUser.CounterCName;
			string CounterDName = Global.ActiveUser.CounterDName;

			// Areas that no bitmap covers take the parent's background colour.
			m_graphics.Clear(this.Parent.BackColor);

			// m_mode also indexes m_modeBitmap and is compared with the tab index 0 to 2 at the
			// end, so the modes must line up with those three slots.
			switch (m_mode)
			{
				case Const.Mode.TODAY:
					// The today view uses none of the three combo boxes, so all of them are hidden
					// before drawing.
					cboSummaryRange.Hide();
					cboDateRange.Hide();
					cboChartType.Hide();

					// The bar styles are re-read from settings on every paint, so a change in
					// settings shows on the next repaint.
					m_mainBar= Global.Settings.GetString("MainBar");
					m_secondaryBar= Global.Settings.GetString("SecondaryBar");
					m_goalBar= Global.Settings.GetString("GoalBar");

					// The two inactive tab images go down first and the active image
					// m_modeBitmap[m_mode] goes down last, so it overlays the others.
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0, 0, this.Width, this.Height),0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0, 0, this.Width, this.Height), 0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, this.Width, this.Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
							
					// The unit type is compared in lower case. A type outside the seven cases
					// leaves the bar caption empty.
					s="";
					switch (Global.ActiveUser.UnitType.ToLower())
					{
						case "unit": s="Units"; break;
						case "calorie": s="Calories"; break;
						case "carb": s="Carbs"; break;
						case "fat": s="Fats"; break;
						case "fiber": s="Fiber"; break;
						case "protein": s="Protein"; break;
						case "sodium": s="Sodium"; break;
					}

					// The same mapping as above, applied to the reserve type for the second bar.
					w="";
					switch (Global.ActiveUser.ReserveType.ToLower())
					{
						case "unit": w="Units"; break;
						case "calorie": w="Calories"; break;
						case "carb": w="Carbs"; break;
						case "fat": w="Fats"; break;
						case "fiber": w="Fiber"; break;
						case "protein": w="Protein"; break;
						case "sodium": w="Sodium"; break;
					}

					// The three bars take identical arguments after the graphics object apart from
					// the first number (26, 72, 118), the value and its maximum, so they line up
					// as one row.
					DrawBar(m_mainBar,s,m_graphics,26,153,81,Units,UnitMax,0,1,0,ref m_colorBars,0,0);
					DrawBar(m_secondaryBar,w,m_graphics,72,153,81,Reserve,ReserveMax,0,1,0,ref m_colorBars,0,0);
					// With the setting "total" the third bar shows Goal against GoalMax in pounds.
					// Any other value draws the remaining-calories gauge instead.
					if (Global.Settings.GetString("GoalBarType")=="total")
					{
						DrawBar(m_goalBar,"Pounds",m_graphics,118,153,81,Goal,GoalMax,0,1,0,ref m_colorBars,0,0);
					}
					else
					{
						// For example, GoalCals 2000 and Units 1650.4 give diff = Round(349.6) =
						// 350, shown in red as "Required". With Units 2100, diff is -100, so the
						// label turns blue, reads "Optional", and diff is clamped to 0 so the bar
						// is empty.
						diff=System.Math.Round(GoalCals-Units);
						Graphheight=System.Math.Round(GoalCals);
						if(diff<0)
						{
							labelBrush=m_brushGraphBlue;
							labelMsg="Optional";
							diff=0;
						}
						else
						{
							labelBrush=m_brushGraphRed;
						}
						// Both captions are centred on a fixed column by subtracting half their
						// measured width. The two centre points differ by two pixels.
						m_graphics.DrawString(actMsg, m_labelFont, m_brushFore, 135-((int)(m_graphics.MeasureString(actMsg, m_labelFont)).Width/2), 37);
						m_graphics.DrawString(labelMsg, m_labelFont, labelBrush, 133-((int)(m_graphics.MeasureString(labelMsg, m_labelFont)).Width/2), 50);
						// hasNeg is set when the amount still needed exceeds one fifth of GoalMax.
						// For example, GoalMax 2500 gives a threshold of 500, so a diff of 350
						// sets it to 0. Only the background bar receives it.
						if(diff>GoalMax/5){hasNeg=1;}else{hasNeg=0;}

						// The background bar is drawn first with m_colorBars2, then the remaining
						// amount is drawn over it against the same Graphheight.
						DrawBar("","",m_graphics,118,153,70,Graphheight,Graphheight+1,0,1,0,ref m_colorBars2, hasNeg, 1);
						DrawBar("","Calories",m_graphics,118,153,70,diff,Graphheight,0,1,0,ref m_colorBars,0,0);
					}
					// Until GraphDataLoaded is true, only a "Loading..." message is drawn in place
					// of the pie or headline.
					if(GraphDataLoaded)
					{
						// The pie appears only when the first three m_GraphData values sum above
						// zero. hLine is hidden only in this branch; the other branch calls
						// DisplayHeadLine instead.
						if(m_GraphData[0]+m_GraphData[1]+m_GraphData[2]>0)
						{
							m_graphics.DrawString("Macro Nutrients", m_labelFont, m_brushFore, 25, 195);
							// The first rectangle is passed for the labels and the second, square
							// one for the pie itself.
							DrawPie(m_GraphData,m_GraphLabel,new Rectangle(68,211,57,40),new Rectangle(11,208,53,53),m_graphics);
							hLine.Hide();
						}
						else
						{
							m_graphics.DrawString("First Thoughts",m_labelFont, m_brushGraphBlue, 30, 200);
							m_graphics.DrawString("of the Day",m_labelFont, m_brushGraphBlue, 40, 214);
							DisplayHeadLine();
						}
					}
					else
					{
						string msg="Loading...";
						// Centring uses X + (Width - textWidth) / 2 horizontally and the window's
						// mid-height minus 3 vertically.
						m_graphics.DrawString(msg, m_labelFont, m_brushFore,Const.GraphWindow.X+(Const.GraphWindow.Width-m_graphics.MeasureString(msg, m_labelFont).ToSize().Width)/2, Const.GraphWindow.Y+Const.GraphWindow.Height/2-3);
					}

					// The indexes m_modeState and 1 - m_modeState mean the two states are 0 and 1.
					// The other state's tab image is drawn first and the active one over it.
					switch (m_modeState)
					{
						case Const.ModeState.COUNTERS:
							m_graphics.DrawImage(m_StateMenu[(1-m_modeState)],new Rectangle(Const.blind.X,Const.blind.Y,m_StateMenu[(1-m_modeState)].Width,m_StateMenu[(1-m_modeState)].Height),0,0,m_StateMenu[(1-m_modeState)].Width,m_StateMenu[(1-m_modeState)].Height, GraphicsUnit.Pixel,m_BmpAttributes);
							m_graphics.DrawImage(m_StateMenu[m_modeState],new Rectangle(Const.blind.X,Const.blind.Y,m_StateMenu[m_modeState].Width,m_StateMenu[m_modeState].Height),0,0,m_StateMenu[m_modeState].Width,m_StateMenu[m_modeState].Height, GraphicsUnit.Pixel,m_BmpAttributes);					
						
							// Both state captions are drawn in both states. Only the tab image
							// underneath shows which one is active.
							m_graphics.DrawString(Const.lblBio, m_medFont, new SolidBrush (Const.BorderColor), Const.blind.X+32, Const.blind.Y+3);
							m_graphics.DrawString(Const.lblCounters, m_medFont, new SolidBrush (Const.BorderColor), Const.blind.X+5, Const.blind.Y+3);

							// Here are the counters
							string CounterAValue=m_CounterA.ToString();
							// Each counter draws a button image, a 20x20 icon inset by 5 and 2, a
							// value and a caption. The value's x is Right - (width/2 + 13), so
							// with Right 100 and a text width of 10 it starts at 82, and it is
							// centred vertically.
							m_graphics.DrawImage(m_RectButton[1],Const.CounterAButton,0,0,Const.CounterAButton.Width,Const.CounterAButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
							m_graphics.DrawImage(m_Icons[2],new Rectangle(Const.CounterAButton.X+5,Const.CounterAButton.Y+2,20,20),0,0,m_Icons[2].Width,m_Icons[2].Height, GraphicsUnit.Pixel,m_BmpAttributes);
							m_graphics.DrawString(CounterAValue, m_labelFont, m_brushFore, Const.CounterAButton.Right-((m_graphics.MeasureString(CounterAValue, m_labelFont).ToSize().Width/2)+13),Const.CounterAButton.Top + (Const.CounterAButton.Height - m_graphics.MeasureString(CounterAValue, m_labelFont).ToSize().Height) / 2);
							// The counter name is centred horizontally on the button and placed
							// just above its top, at Top - (height - 1).
							m_graphics.DrawString(CounterAName, m_medFont, m_brushFore, Const.CounterAButton.Left+(Const.CounterAButton.Width/2-((int)(m_graphics.MeasureString(CounterAName, m_medFont)).Width/2)),Const.CounterAButton.Top-((int)(m_graphics.MeasureString(CounterAName, m_medFont)).Height-1));
						
							// Counter B follows the same layout as A, with icon 0. The icons go
							// A=2, B=0, C=1, D=3.
							string CounterBValue=m_CounterB.ToString();
							m_graphics.DrawImage(m_RectButton[1],Const.CounterBButton,0,0,Const.CounterBButton.Width,Const.CounterBButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
							m_graphics.DrawImage(m_Icons[0],new Rectangle(Const.CounterBButton.X+5,Const.CounterBButton.Y+2,20,20),0,0,m_Icons[0].Width,m_Icons[0].Height, GraphicsUnit.Pixel,m_BmpAttributes);
							m_graphics.DrawString(CounterBValue, m_labelFont, m_brushFore, Const.CounterBButton.Right-((m_graphics.MeasureString(CounterBValue, m_labelFont).ToSize().Width/2)+13),Const.CounterBButton.Top + (Const.CounterBButton.Height - m_graphics.MeasureString(CounterBValue, m_labelFont).ToSize().Height) / 2);
							m_graphics.DrawString(CounterBName, m_medFont, m_brushFore, Const.CounterBButton.Left+(Const.CounterBButton.Width/2-((int)(m_graphics.MeasureString(CounterBName, m_medFont)).Width/2)),Const.CounterBButton.Top-((int)(m_graphics.MeasureString(CounterBName, m_medFont)).Height-1));

							// Counter C uses the same layout with icon 1.
							string CounterCValue=m_CounterC.ToString();
							m_graphics.DrawImage(m_RectButton[1],Const.CounterCButton,0,0,Const.CounterCButton.Width,Const.CounterCButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
							m_graphics.DrawImage(m_Icons[1],new Rectangle(Const.CounterCButton.X+5,Const.CounterCButton.Y+2,20,20),0,0,m_Icons[1].Width,m_Icons[1].Height, GraphicsUnit.Pixel,m_BmpAttributes);
							m_graphics.DrawString(CounterCValue, m_labelFont, m_brushFore, Const.CounterCButton.Right-((m_graphics.MeasureString(CounterCValue, m_labelFont).ToSize().Width/2)+13),Const.CounterCButton.Top + (Const.CounterCButton.Height - m_graphics.MeasureString(CounterCValue, m_labelFont).ToSize().Height) / 2);
							m_graphics.DrawString(CounterCName, m_medFont, m_brushFore, Const.CounterCButton.Left+(Const.CounterCButton.Width/2-((int)(m_graphics.MeasureString(CounterCName, m_medFont)).Width/2)),Const.CounterCButton.Top-((int)(m_graphics.MeasureString(CounterCName, m_medFont)).Height-1));
						
							// Counter D uses the same layout with icon 3.
							string CounterDValue=m_CounterD.ToString();
							m_graphics.DrawImage(m_RectButton[1],Const.CounterDButton,0,0,Const.CounterDButton.Width,Const.CounterDButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
							m_graphics.DrawImage(m_Icons[3],new Rectangle(Const.CounterDButton.X+5,Const.CounterDButton.Y+2,20,20),0,0,m_Icons[3].Width,m_Icons[3].Height, GraphicsUnit.Pixel,m_BmpAttributes);
							m_graphics.DrawString(CounterDValue, m_labelFont, m_brushFore, Const.CounterDButton.Right-((m_graphics.MeasureString(CounterDValue, m_labelFont).ToSize().Width/2)+13),Const.CounterDButton.Top + (Const.CounterDButton.Height - m_graphics.MeasureString(CounterDValue, m_labelFont).ToSize().Height) / 2);
							m_graphics.DrawString(CounterDName, m_medFont, m_brushFore, Const.CounterDButton.Left+(Const.CounterDButton.Width/2-((int)(m_graphics.MeasureString(CounterDName, m_medFont)).Width/2)),Const.CounterDButton.Top-((int)(m_graphics.MeasureString(CounterDName, m_medFont)).Height-1));
						
						break;
						// The biometric state shares the tab drawing with the counters state but
						// fills four labelled value boxes instead.
						case Const.ModeState.BIOMETRIC:
							m_graphics.DrawImage(m_StateMenu[(1-m_modeState)],new Rectangle(Const.blind.X,Const.blind.Y,m_StateMenu[(1-m_modeState)].Width,m_StateMenu[(1-m_modeState)].Height),0,0,m_StateMenu[(1-m_modeState)].Width,m_StateMenu[(1-m_modeState)].Height, GraphicsUnit.Pixel,m_BmpAttributes);
							m_graphics.DrawImage(m_StateMenu[m_modeState],new Rectangle(Const.blind.X,Const.blind.Y,m_StateMenu[m_modeState].Width,m_StateMenu[m_modeState].Height),0,0,m_StateMenu[m_modeState].Width,m_StateMenu[m_modeState].Height, GraphicsUnit.Pixel,m_BmpAttributes);					
						
							m_graphics.DrawString(Const.lblBio, m_medFont, new SolidBrush (Const.BorderColor), Const.blind.X+32, Const.blind.Y+3);
							m_graphics.DrawString(Const.lblCounters, m_medFont, new SolidBrush (Const.BorderColor), Const.blind.X+5, Const.blind.Y+3);

							// here are user's informations
							string BodyValue=Global.Counters.weight.ToString();
							// Each box is filled PowderBlue, titled 11 pixels above its top and
							// shows its value centred inside. For example, X 10, Width 60 and a
							// title width of 30 place the title at 10 + (30 - 15) = 25.
							Rectangle RecBody=new Rectangle(Const.WeightBox.Left,Const.WeightBox.Top,Const.WeightBox.Width,Const.WeightBox.Height);
							m_graphics.FillRectangle(new SolidBrush(Color.PowderBlue),RecBody);
							int TitleWidth=m_graphics.MeasureString(Const.lblWeight, m_medFont).ToSize().Width;
							m_graphics.DrawString(Const.lblWeight, m_medFont, new SolidBrush (Const.BorderColor), Const.WeightBox.X+(Const.WeightBox.Width/2-TitleWidth/2), Const.WeightBox.Y-11);
							m_graphics.DrawString(BodyValue, m_labelFont, new SolidBrush (Const.BorderColor), Const.WeightBox.X+(Const.WeightBox.Width/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Width/2)) , Const.WeightBox.Y+(Const.WeightBox.Height/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Height/2)));

							// Heart rate uses the same box layout with its own rectangle and
							// label.
							BodyValue=Global.Counters.HeartRate.ToString();
							RecBody=new Rectangle(Const.HeartRateBox.Left,Const.HeartRateBox.Top,Const.HeartRateBox.Width,Const.HeartRateBox.Height);
							m_graphics.FillRectangle(new SolidBrush(Color.PowderBlue),RecBody);
							TitleWidth=m_graphics.MeasureString(Const.lblHeartRate, m_medFont).ToSize().Width;
							m_graphics.DrawString(Const.lblHeartRate, m_medFont, new SolidBrush (Const.BorderColor), Const.HeartRateBox.X+(Const.HeartRateBox.Width/2-TitleWidth/2), Const.HeartRateBox.Y-11);
							m_graphics.DrawString(BodyValue, m_labelFont, new SolidBrush (Const.BorderColor), Const.HeartRateBox.X+(Const.HeartRateBox.Width/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Width/2)) , Const.HeartRateBox.Y+(Const.HeartRateBox.Height/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Height/2)));
							
							// Sleep uses the same box layout.
							BodyValue=Global.Counters.Sleep.ToString();
							RecBody=new Rectangle(Const.SleepBox.Left,Const.SleepBox.Top,Const.SleepBox.Width,Const.SleepBox.Height);
							m_graphics.FillRectangle(new SolidBrush(Color.PowderBlue),RecBody);
							TitleWidth=m_graphics.MeasureString(Const.lblSleep, m_medFont).ToSize().Width;
							m_graphics.DrawString(Const.lblSleep, m_medFont, new SolidBrush (Const.BorderColor), Const.SleepBox.X+(Const.SleepBox.Width/2-TitleWidth/2), Const.SleepBox.Y-11);
							m_graphics.DrawString(BodyValue, m_labelFont, new SolidBrush (Const.BorderColor), Const.SleepBox.X+(Const.SleepBox.Width/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Width/2)) , Const.SleepBox.Y+(Const.SleepBox.Height/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Height/2)));
							
							// Body fat uses the same box layout.
							BodyValue=Global.Counters.BFat.ToString();
							RecBody=new Rectangle(Const.BFBox.Left,Const.BFBox.Top,Const.BFBox.Width,Const.BFBox.Height);
							m_graphics.FillRectangle(new SolidBrush(Color.PowderBlue),RecBody);
							TitleWidth=m_graphics.MeasureString(Const.lblBF, m_medFont).ToSize().Width;
							m_graphics.DrawString(Const.lblBF, m_medFont, new SolidBrush (Const.BorderColor), Const.BFBox.X+(Const.BFBox.Width/2-TitleWidth/2), Const.BFBox.Y-11);
							m_graphics.DrawString(BodyValue, m_labelFont, new SolidBrush (Const.BorderColor), Const.BFBox.X+(Const.BFBox.Width/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Width/2)) , Const.BFBox.Y+(Const.BFBox.Height/2-(m_graphics.MeasureString(BodyValue, m_labelFont).ToSize().Height/2)));
						break;
					}
					// Here are the buttons
					m_graphics.DrawImage(m_RectButton[2],Const.FoodButton,0,0,Const.FoodButton.Width,Const.FoodButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
					// The three action buttons share m_RectButton[2]. Each caption is centred on
					// both axes using its measured size cast to int.
					s="Food Log";
					m_graphics.DrawString(s, m_labelFont, m_brushFore, Const.FoodButton.X+(Const.FoodButton.Width/2-((int)(m_graphics.MeasureString(s, m_labelFont)).Width/2)),Const.FoodButton.Y+(Const.FoodButton.Height/2-((int)(m_graphics.MeasureString(s, m_labelFont)).Height/2)));

					m_graphics.DrawImage(m_RectButton[2],Const.ActivityButton,0,0,Const.ActivityButton.Width,Const.ActivityButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
					s="Activity Log";
					m_graphics.DrawString(s, m_labelFont, m_brushFore, Const.ActivityButton.X+(Const.ActivityButton.Width/2-((int)(m_graphics.MeasureString(s, m_labelFont)).Width/2)),Const.ActivityButton.Y+(Const.ActivityButton.Height/2-((int)(m_graphics.MeasureString(s, m_labelFont)).Height/2)));

					m_graphics.DrawImage(m_RectButton[2],Const.OnlineButton,0,0,Const.OnlineButton.Width,Const.OnlineButton.Height,GraphicsUnit.Pixel,m_RedBmpAttributes);
					s="Online";
					m_graphics.DrawString(s, m_labelFont, m_brushFore, Const.OnlineButton.X+(Const.OnlineButton.Width/2-((int)(m_graphics.MeasureString(s, m_labelFont)).Width/2)),Const.OnlineButton.Y+(Const.OnlineButton.Height/2-((int)(m_graphics.MeasureString(s, m_labelFont)).Height/2)));
					
					break;
									
				// The chart view hides only the summary combo and hLine. Its own two combos are
				// shown further down if they are hidden.
				case Const.Mode.CHART:
					cboSummaryRange.Hide();
					hLine.Hide();
					// As in the today view, the active mode image is drawn last so it lies on top.
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0, 0, this.Width, this.Height),0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0, 0, this.Width, this.Height), 0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, this.Width, this.Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		

					// When no chart data is loaded, nothing is charted, but the combos and the
					// sync icon are still drawn.
					if(m_ChartDataLoaded)
					{
						// Every copy loop below fills indices 0 to 365 of these 367-slot arrays
						// from the matching row of m_chartData and m_chartLabels.
						ArrayLabel=new string[367];
						ArrayValue=new double[367];
						ArrayLabel2=new string[367];
						ArrayValue2=new double[367];
						days=0;
						// days is used only by chart type 5. An index outside the six cases leaves
						// it at 0.
						switch (cboDateRange.SelectedIndex)
						{
							case (int)Const.DateType.WEEK: days=6; break;
							case (int)Const.DateType.BIWEEK: days=14; break;
							case (int)Const.DateType.MONTH: days=30; break;
							case (int)Const.DateType.QUARTER: days=90; break;
							case (int)Const.DateType.QUAR_HALF: days=180; break;
							case (int)Const.DateType.YEAR: days=365; break;
						}

						// Each chart type reads fixed rows of m_chartData. Bars and lines drawn
						// over each other share one maximum so their heights compare.
						switch (cboChartType.SelectedIndex)
						{
							case 0:    
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[0,r];
									ArrayValue[r]=m_chartData[0,r];
									ArrayValue2[r]=m_chartData[11,r];
								}
								// Headroom of 30 is added above the largest value so the tallest
								// bar stays below the top.
								ArrayMax=GetArrayMax(ArrayValue);
								ArrayMax=ArrayMax+30;
								DrawChart(m_graphics,Const.ChartingArea,"lbs",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Red,true,ArrayMax,true);
								// The %BF line from row 11 is drawn over the row 0 bars. It passes
								// false and 0 where the bar call passed true and ArrayMax.
								DrawChart(m_graphics,Const.ChartingArea,"%BF",0,ChartType.LineChart,ArrayValue2,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,false,0,true);
								break;

							case 1:
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[6,r];
									ArrayValue[r]=m_chartData[6,r];
								}
								// Row 6 is charted with 300 added above its peak.
								ArrayMax=GetArrayMax(ArrayValue);
								ArrayMax=ArrayMax+300;
								DrawChart(m_graphics,Const.ChartingArea,"Cals",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax,true);
								break;
							
							case 2:
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[10,r];
									ArrayValue[r]=m_chartData[10,r];
								}
								// Row 10 is charted the same way as row 6 in type 1.
								ArrayMax=GetArrayMax(ArrayValue);
								ArrayMax=ArrayMax+300;
								DrawChart(m_graphics,Const.ChartingArea,"Cals",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax,true);
								break;
                            
							case 3:
								// Type 3 first finds one maximum across rows 9, 7, 8 and 14, plus
								// 100, so all four lines use the same vertical scale.
								ArrayMax2=0;
								for(r=0;r<366;r++)
								{
									if(m_chartData[9,r]>ArrayMax2){ArrayMax2=m_chartData[9,r];}
									if(m_chartData[7,r]>ArrayMax2){ArrayMax2=m_chartData[7,r];}
									if(m_chartData[8,r]>ArrayMax2){ArrayMax2=m_chartData[8,r];}
									if(m_chartData[14,r]>ArrayMax2){ArrayMax2=m_chartData[14,r];}
								}
								ArrayMax2=ArrayMax2+100;										

								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[9,r];
									ArrayValue[r]=m_chartData[9,r];
								}
								// Only this first of the four line calls passes true; the three
								// later series pass false.
								DrawChart(m_graphics,Const.ChartingArea,"Fat",0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax2,true);

								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[7,r];
									ArrayValue[r]=m_chartData[7,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,"Carb",0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Blue,false,ArrayMax2,true);
								
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[8,r];
									ArrayValue[r]=m_chartData[8,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,"Fib",0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Orange,false,ArrayMax2,true);

								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[14,r];
									ArrayValue[r]=m_chartData[14,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,"Pro",0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Red,false,ArrayMax2,true);

								// The legend colours match the ChartColor given to each series
								// above.
								m_graphics.DrawString("Fib", m_labelFont, m_brushGraphOrange, Const.ChartingArea.Left+40, Const.ChartingArea.Bottom-13);
								m_graphics.DrawString("Fat", m_labelFont, m_brushGraphGreen, Const.ChartingArea.Left+80, Const.ChartingArea.Bottom-13);
								m_graphics.DrawString("Carb", m_labelFont, m_brushGraphBlue, Const.ChartingArea.Left+125, Const.ChartingArea.Bottom-13);
								m_graphics.DrawString("Pro", m_labelFont, m_brushGraphRed, Const.ChartingArea.Left+170, Const.ChartingArea.Bottom-13);
								break;
							
							case 4:
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[6,r];
									ArrayValue[r]=m_chartData[6,r];
									ArrayLabel2[r]=m_chartLabels[10,r];
									ArrayValue2[r]=m_chartData[10,r];
								}
								ArrayMax=GetArrayMax(ArrayValue);
								ArrayMax2=GetArrayMax(ArrayValue2);
								ArrayMax3=0;
								// For example, a peak of 2400 in row 6 and 1800 in row 10 give
								// ArrayMax3 = 2400 + 300 = 2700 for both series.
								if(ArrayMax>ArrayMax2){ArrayMax3=ArrayMax;}else{ArrayMax3=ArrayMax2;}
								ArrayMax3=ArrayMax3+300;
								DrawChart(m_graphics,Const.ChartingArea,"Cals",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax3,true);
								DrawChart(m_graphics,Const.ChartingArea,"Cals",0,ChartType.LineChart,ArrayValue2,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Red,false,ArrayMax3,true);
								break;
							
							case 5:
								// Type 5 bars are running totals. diff3 holds the sum so far, and
								// each day with a nonzero row 6 adds (row10 - row6) / 3500.
								diff2=0;diff3=0;AddWeight=0;
								for(r=0;r<366;r++)
								{
									if (m_chartData[6,r]!=0)
									{
										// For example, row10 2500 and row6 2000 give 0.143,
										// plotted as 0.1. A second identical day plots
										// Round(0.286, 1) = 0.3. Days with row 6 at zero repeat
										// the running total.
										diff2=(m_chartData[10,r]-m_chartData[6,r])/3500;
										ArrayValue[r]=System.Math.Round(diff2+diff3,1);
										if (diff2!=0){diff3=diff3+diff2;}
									}
									else
									{
										ArrayValue[r]=System.Math.Round(diff3,1);
									}
									ArrayLabel[r]=m_chartLabels[6,r];

									// The line series measures loss from a baseline weight. While
									// AddWeight is 0, the first branch keeps taking the day's row
									// 0 value, so the baseline becomes the first nonzero weight.
									// This branch always covers r = 0, so r - 1 below is never
									// negative.
									if((r==0)|(AddWeight==0))
									{
										ArrayValue2[r]=0;
										AddWeight=m_chartData[0,r];
									}
									else
									{
										// A weight equal to the previous day's plots 0, except on
										// the day whose index equals days.
										if((m_chartData[0,r]==m_chartData[0,(r-1)])&(r!=days))
										{
											ArrayValue2[r]=0;
										}
										else if ((m_chartData[0,r]<=AddWeight)&(m_chartData[0,r]!=0))
										{
											// For example, a baseline of 180 and a weight of 178.4
											// plot 1.6. A gain or a zero weight plots 0.
											ArrayValue2[r]=System.Math.Round(AddWeight-m_chartData[0,r],1);
										}
										else
										{
											ArrayValue2[r]=0;
										}
									}
								}
								// Both series share the larger of their peaks, with no headroom
								// added, and the line call passes false as its final argument.
								ArrayMax=GetArrayMax(ArrayValue); ArrayMax2=GetArrayMax(ArrayValue2);
								if(ArrayMax<ArrayMax2){ArrayMax=ArrayMax2;}
								DrawChart(m_graphics,Const.ChartingArea,"lbs",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax,true);
								DrawChart(m_graphics,Const.ChartingArea,"lbs",0,ChartType.LineChart,ArrayValue2,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Red,false,ArrayMax,false);
								break;
						    
							case 6:
								// Type 6 charts the four counters with one shared maximum plus 1.
								// Row 2 is C, 13 is D, 3 is A and 12 is B, and all of them use row
								// 2's labels.
								ArrayMax2=0;
								for(r=0;r<366;r++)
								{
									if(m_chartData[2,r]>ArrayMax2){ArrayMax2=m_chartData[2,r];}
									if(m_chartData[12,r]>ArrayMax2){ArrayMax2=m_chartData[12,r];}
									if(m_chartData[3,r]>ArrayMax2){ArrayMax2=m_chartData[3,r];}
									if(m_chartData[13,r]>ArrayMax2){ArrayMax2=m_chartData[13,r];}
								}
								ArrayMax2=ArrayMax2+1;										

								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[2,r];
									ArrayValue[r]=m_chartData[2,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,Global.ActiveUser.CounterCName,0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Blue,true,ArrayMax2,true);
								
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[2,r];
									ArrayValue[r]=m_chartData[13,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,Global.ActiveUser.CounterDName,0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,false,ArrayMax2,true);
								
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[2,r];
									ArrayValue[r]=m_chartData[3,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,Global.ActiveUser.CounterAName,0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Orange,false,ArrayMax2,true);

								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[2,r];
									ArrayValue[r]=m_chartData[12,r];
								}
								DrawChart(m_graphics,Const.ChartingArea,Global.ActiveUser.CounterBName,0,ChartType.LineChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Red,false,ArrayMax2,true);

								// The legend order on screen, A, D, C, B, differs from the drawing
								// order. Each colour still matches its series.
								m_graphics.DrawString(Global.ActiveUser.CounterAName, m_labelFont, m_brushGraphOrange, Const.ChartingArea.Left+20, Const.ChartingArea.Bottom-13);
								m_graphics.DrawString(Global.ActiveUser.CounterDName, m_labelFont, m_brushGraphGreen, Const.ChartingArea.Left+70, Const.ChartingArea.Bottom-13);
								m_graphics.DrawString(Global.ActiveUser.CounterCName, m_labelFont, m_brushGraphBlue, Const.ChartingArea.Left+120, Const.ChartingArea.Bottom-13);
								m_graphics.DrawString(Global.ActiveUser.CounterBName, m_labelFont, m_brushGraphRed, Const.ChartingArea.Left+170, Const.ChartingArea.Bottom-13);
								break;

							case 7:
								// Health.calcBMR() gives the baseline that type 7 compares each
								// day's row 6 intake against.
								BMR=Health.calcBMR();
								BurnData=0;CounterData=0;CaloriesBurned=0;NetWeight=0;AddWeight=0;
								for(r=0;r<366;r++)
								{
									// A day adds BMR - intake only when the intake is nonzero and
									// at most BMR. For example, BMR 1800 and intake 1500 add 300.
									if(m_chartData[6,r]>BMR)
									{
										AddWeight=0;
									}
									else if(m_chartData[6,r]==0)
									{
										AddWeight=0;
									}
									else
									{
										AddWeight=BMR-m_chartData[6,r];
									}
									BurnData=BMR+m_chartData[10,r];
									CounterData=m_chartData[6,r];
									// BurnData - BMR reduces to row 10, so CaloriesBurned is
									// simply the sum of row 10 over all 366 entries.
									CaloriesBurned=CaloriesBurned+(BurnData-BMR);
									NetWeight=NetWeight+AddWeight;
								}
								// The arrays are replaced with two-slot arrays holding only the
								// two totals for the pie.
								ArrayValue=new double[2]; ArrayLabel=new string[2];
								ArrayValue[0]=CaloriesBurned; ArrayLabel[0]="Activity Burned Calories";
								ArrayValue[1]=NetWeight; ArrayLabel[1]="Un-Eaten Meal Calories";
								DrawPie(ArrayValue,ArrayLabel,new Rectangle(25,180,200,47),new Rectangle(44,33,145,145),m_graphics);
								break;
							
							case 8:
								// Type 8 totals rows 7, 9 and 14, then weights them 4, 4 and 9 to
								// give the calorie figures that the slice labels name.
								A=0;B=0;C=0;
								for(r=0;r<366;r++)
								{
									A=A+m_chartData[7,r];
									B=B+m_chartData[9,r];
									C=C+m_chartData[14,r];
								}
								ArrayValue=new double[3]; ArrayLabel=new string[3];
								ArrayValue[0]=A*4; ArrayLabel[0]="Carbohydrate Calories";
								ArrayValue[1]=C*4; ArrayLabel[1]="Protein Calories";
								ArrayValue[2]=B*9; ArrayLabel[2]="Fat Calories";
								DrawPie(ArrayValue,ArrayLabel,new Rectangle(25,180,200,47),new Rectangle(44,33,145,145),m_graphics);
								break;
							
							case 9:
								BMR=Health.calcBMR();
								// The per-weekday totals start as boxed int 0. After the first
								// update each one is stored as a string, so every read goes
								// through ToString and Double.Parse.
								MealData = new System.Collections.Hashtable();
								MealData.Add("sunday", 0);
								MealData.Add("monday", 0);
								MealData.Add("tuesday", 0);
								MealData.Add("wednesday", 0);
								MealData.Add("thursday", 0);
								MealData.Add("friday", 0);
								MealData.Add("saturday", 0);
								for(r=0;r<366;r++)
								{
									// Each of the 366 labels in row 10 must parse as a date.
									// DayOfWeek's lower-cased English name matches the seven keys.
									TempDay=System.DateTime.Parse(m_chartLabels[10,r]).DayOfWeek.ToString().ToLower();
									// The day's row 10 value minus BMR is added, so days below BMR
									// lower their weekday's total.
									MealData[TempDay] = System.Convert.ToString(Double.Parse(MealData[TempDay].ToString()) + (m_chartData[10,r]-BMR));
								}
								// Have totals. Now convert into arrays and count up kCal

								ArrayValue=new double[7]; ArrayLabel=new string[7];
								// The weekday totals are copied into the slices in a fixed order
								// from Sunday to Saturday.
								ArrayValue[0]=Double.Parse(MealData["sunday"].ToString()); ArrayLabel[0]="Sunday";
								ArrayValue[1]=Double.Parse(MealData["monday"].ToString()); ArrayLabel[1]="Monday";
								ArrayValue[2]=Double.Parse(MealData["tuesday"].ToString()); ArrayLabel[2]="Tuesday";
								ArrayValue[3]=Double.Parse(MealData["wednesday"].ToString()); ArrayLabel[3]="Wednesday";
								ArrayValue[4]=Double.Parse(MealData["thursday"].ToString()); ArrayLabel[4]="Thursday";
								ArrayValue[5]=Double.Parse(MealData["friday"].ToString()); ArrayLabel[5]="Friday";
								ArrayValue[6]=Double.Parse(MealData["saturday"].ToString()); ArrayLabel[6]="Saturday";
								DrawPie(ArrayValue,ArrayLabel,new Rectangle(20,180,200,47),new Rectangle(44,33,145,145),m_graphics);
								break;

							case 10:
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[10,r];
									ArrayValue[r]=m_chartData[10,r];
								}
								// Row 10 is charted with 500 of headroom.
								ArrayMax=GetArrayMax(ArrayValue);
								ArrayMax=ArrayMax+500;
								DrawChart(m_graphics,Const.ChartingArea,"Lbs",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax,true);
								break;

							case 11:
								for(r=0;r<366;r++)
								{
									ArrayLabel[r]=m_chartLabels[10,r];
									ArrayValue[r]=m_chartData[10,r];
								}
								// Row 10 is charted with only 1 of headroom.
								ArrayMax=GetArrayMax(ArrayValue);
								ArrayMax=ArrayMax+1;
								DrawChart(m_graphics,Const.ChartingArea,"Miles",0,ChartType.BarChart,ArrayValue,8,ArrayLabel,ChartLabelPosition.Left,ChartColor.Green,true,ArrayMax,true);
								break;
						}
					}

					// The combos are shown only while they are hidden, so the Display methods do
					// not run on every repaint.
					if(!cboDateRange.Visible){DisplayCboDateRange();}
					if(!cboChartType.Visible){DisplayCboChartType();}
					
					// The sync icon copies a 19x19 source region into SyncButton.
					m_graphics.DrawImage(m_Icons[5],Const.SyncButton,0,0,19,19,GraphicsUnit.Pixel,m_BmpAttributes);
					break;

				// The summary view hides the chart combos and hLine and shows only its own range
				// combo.
				case Const.Mode.SUMMARY:
					cboDateRange.Hide();
					cboChartType.Hide();
					hLine.Hide();
					
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0, 0, this.Width, this.Height),0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0, 0, this.Width, this.Height),0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, this.Width, this.Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);		

					if(!cboSummaryRange.Visible){DisplayCboSummaryRange();}
					// DrawSummary draws onto the same off-screen graphics, so its output is
					// included in the single copy to the screen at the end.
					DrawSummary(m_graphics);
					m_graphics.DrawImage(m_Icons[5],Const.SyncButton,0,0,19,19,GraphicsUnit.Pixel,m_BmpAttributes);
					break;
			}

			// The first tab's caption is refreshed on every paint from the control's current date.
			TabName[0]=Value.ToShortDateString();

			// All three tab captions are drawn at y 3 and at the x positions in TabCol. Only the
			// tab matching m_mode uses the foreground brush.
			for(TabID=0;TabID<3;TabID++)
			{
				m_graphics.DrawString(TabName[TabID], m_labelFont, ((TabID==m_mode)?m_brushFore:m_brushDisabled),TabCol[TabID],3);
			}
			// The arrow is filled after the tabs, so it is drawn over them.
			m_graphics.FillPolygon(m_brushFrame,m_arrowPoints);

			// Only this call touches the screen, so the finished frame appears all at once rather
			// than as each layer is drawn.
			e.Graphics.DrawImage(m_bmp, 0, 0);
		}
	}
}
