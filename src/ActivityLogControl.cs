/*
 * Shows a day's activity log as a custom-drawn, scrollable list in Windows Forms, along with the
 * small data holders it uses. Callers fill the control with ActivityLogItem records through
 * AddItem, and remove them with DeleteLogItem or ClearList. Each paint runs a fixed sequence:
 * CreateMemoryBitmap sizes the off-screen buffer and places the scroll bar, RecalcItems measures
 * row height and the visible row count, and DrawItems renders rows, header, footer totals and
 * frame into the buffer before it is copied to the screen. Clicks go through HitTest, which uses
 * the row geometry computed at the last paint. Changes to the date picker are forwarded as
 * DateChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;

using ObtaNex;

namespace ObtaNex
{
	/// <summary>
	/// Pairs a name with a numeric value. ToString returns the name, so any control that lists
	/// objects through ToString shows the name.
	/// </summary>
	public class DurationPercent
	{
		private double m_pct = 0.0;
		private string m_name = "";
		public DurationPercent()
		{}
		
		public override string ToString()
		{

			return m_name;
		}


		public string Name
		{
			get{  return m_name; }
			set{   m_name = value;    }

		}

		public double Value
		{
			get{  return m_pct; }
			set{   m_pct = value;    }

		}

		

	}
	/// <summary>
	/// One logged activity record. VarA, VarB and VarC are read differently depending on AType:
	/// sets/reps/weight, laps/distance/speed, or unused when only BFactor is shown.
	/// </summary>
	public class ActivityLogItem
	{
		string m_alogID;
		string m_aName;
		double m_duration;
		double m_calories;
		string m_activityID;
		double m_heartrate;
		string m_memo;
		double m_vara;
		double m_varb;
		double m_varc;
		double m_BFactor;
		double m_atype;
		double m_aicon;
		DateTime m_logdate;

		public string LogID
		{
			get{  return m_alogID; }
			set{  
				m_alogID = value; }
		}

		public string Name
		{
			get{  return m_aName; }
			set{  
				m_aName = value; }
		}

		public double Duration
		{
			get{  return m_duration; }
			set{   
				m_duration = value; }
		}
		public double BFactor
		{
			get{  return m_BFactor; }
			set{   
				m_BFactor = value; }
		}

		public double VarA
		{
			get{  return m_vara; }
			set{   
				m_vara = value; }
		}
		public double VarB
		{
			get{  return m_varb; }
			set{   
				m_varb = value; }
		}
		public double VarC
		{
			get{  return m_varc; }
			set{   
				m_varc = value; }
		}

		public double AType
		{
			get{  return m_atype; }
			set{   
				m_atype = value; }
		}

		public double AIcon
		{
			get{  return m_aicon; }
			set{   
				m_aicon = value; }
		}

		public double Calories
		{
			get{  return m_calories; }
			set{   
				m_calories = value; }
		}

		public double HeartRate
		{
			get{  return m_heartrate; }
			set{   
				m_heartrate = value; }
		}

		public string ActivityID
		{
			get{  return m_activityID; }
			set{   
				m_activityID = value; }
		}
		public string Memo
		{
			get{  return m_memo; }
			set{   
				m_memo = value; }
		}

		public DateTime LogDate
		{
			get{  return m_logdate; }
			set{   
				m_logdate = value; }
		}

		/// <summary>
		/// The constructor takes no icon argument, so AIcon stays 0 until it is set through the
		/// property.
		/// </summary>
		public ActivityLogItem(string LogID,string ActivityID,double BFactor, string name,double AType, string Memo,double Duration,double HeartRate , double Calories,DateTime LogDate,double va,double vb,double vc)
		{        
			this.ActivityID=ActivityID;
			Name=name;
			this.AType=AType;
			this.LogID=LogID;
			this.Duration=Duration;
			this.Memo=Memo;
			this.HeartRate=HeartRate;
			this.LogDate=LogDate;
			this.BFactor=BFactor;
			this.Calories=Calories;

			VarA=va;
			VarB=vb;
			VarC=vc;
		}

	}

	/// <summary>
	/// Rows are painted by hand rather than hosted as child controls; only the scroll bar and the
	/// date picker are real child controls.
	/// </summary>
	public class ActivityLogControl : Control
	{	
		//---Const-----------------------------------------------------
		private class Const
		{
			//Button image
			public const string FontName					= "Arial";
			public const float	FontSize					= 8;
			public const float	TFontSize					= 9;
			public const int	IconSize					= 25;
		
			public const int	DescriptionTextLimit		=	20;		//最大表示文字数
			public const int	UserNameTextLimit			=	14;
			
			public const int	ColTask				=	29;
			public const int	ColHR			=	155;
			public const int	ColLogDate				=  152;
			public const int	LogDateWidth			=	85;
			public const int	FooterHeight				=	25;
			public const int	HeaderHeight				=	20;
			public const int	PointBoxWidth				=	35;
			public const int	ColUserName					=	29;
			public const int	ColTime						=	29;
			public const int	ScrollBarWidth				=	14;
			
			public const int	ProgressHeight				= 8;
			public const int	ProgressWidth			= 48;

			public const int	ColSets				=	30;
			public const int	ColReps				=	70;
			public const int	ColWeight			=	120;
			public const int	ColBFactor			=	30;
			public const int	ColLaps				=	30;
			public const int	ColDistance			=	63;
			public const int	ColSpeed			=	108;


			public static Color		ForeColor				= Color.Black;
			public static Color		BackColor				= Color.FromArgb(248,248,248);  
			public static Color		SelBackColor			= Color.FromArgb(0x80 ,0x80, 0x95);  
			public static Color		EvenBackColor			= Color.FromArgb(240,240,240);  
			public static Color		OddBackColor			= Color.FromArgb(255,255,255);  
			public static Color		SelForeColor			= Color.White;  
			public static Color		ClosedForeColor			= Color.FromArgb(155,155,155);
			public static Color		WhiteColor				= Color.White;
			public static Color		PointBoxColor			= Color.FromArgb(0,0,144);
			public static Color		SelPointBoxColor		= Color.FromArgb(30,30,144);
			public static Color		SepLine					= Color.FromArgb(0x21, 0xa0, 0x4d);
			public static Color		ProgressColor			= Color.Gray;
			public static Color		ProgressCompleteColor	= Color.LightGreen;
			public static Color		ProgressFrameColor		= Color.Black;
			
			public static Size blueBoxSize					= new Size(35,16);
		}
		//--------------------------------------------------------------

		int m_selItem = -1;
		string	m_logName = "Activity Log";
		bool	m_displayDate = true;
		string m_calAbrev = "Cals.";

		
		/// <summary>
		/// Set whenever the list changes; the scroll bar range is recomputed at the next paint and
		/// this flag is then cleared.
		/// </summary>
		bool m_scrollDirty = true;
		#region Misc. ScrollBar

		public event EventHandler DateChanged;

		public event EventHandler LogItemSelected;
		
		/// <summary>
		/// Returns the literal "00000000" when nothing is selected, so callers can test for that
		/// value instead of null.
		/// </summary>
		public String SelectedEntry	
		{
			get
			{
				if (m_selItem == -1)
				{
					return "00000000";
				}
				else
				{
					ActivityLogItem item= m_list[m_selItem] as ActivityLogItem;
					return item.LogID;
				}
			}
		}
		public String SelectedItemActivityID	
		{
			get
			{
				if (m_selItem == -1)
				{
					return "00000000";
				}
				else
				{
					ActivityLogItem item= m_list[m_selItem] as ActivityLogItem;
					return item.ActivityID;
				}
			}
		}

		/// <summary>
		/// When nothing is selected this returns a fresh placeholder item with LogID "00000000",
		/// zero values and the current time, never null.
		/// </summary>
		public ActivityLogItem SelectedActivityLogItem
		{
			get
			{
				if (m_selItem == -1)
				{
					return new ActivityLogItem("00000000","",0,"",0,"",0,0,0,System.DateTime.Now,0,0,0);
				}
				else
				{
					ActivityLogItem item= m_list[m_selItem] as ActivityLogItem;
					return item;
				}
			}
		}


		public String SelectedItemLogID
		{
			get
			{
				if (SelectedItem == -1)
				{
					return "00000000";
				}
				else
				{
					ActivityLogItem item= m_list[SelectedItem] as ActivityLogItem;
					return item.LogID;
				}
			}
		}


        public int ListCount
        {
            get
            {
                return m_list.Count;
            }
        }

		/// <summary>
		/// The setter ignores out-of-range values and the current index, so it cannot clear the
		/// selection; only clicks, ClearList, DeleteLogItem and ResetScrollPos set -1.
		/// </summary>
		public int SelectedItem
		{
			get
			{
				return m_selItem;
			}
			set
			{
				if	(value >= 0 && value < m_list.Count && value != m_selItem)
				{
					m_selItem = value;
					Invalidate();
				}
			}
		}

		public DateTime LogDate
		{
			get
			{
				return m_DateTimePicker.Value;
			}
			// Setting the picker's Value can also raise DateChanged through
			// m_DateTimePicker_ValueChanged, and then it is raised again here. Errors from the
			// picker are passed to Global.HandleError rather than thrown.
			set
			{
				try
				{
					m_DateTimePicker.Value = value;
					Invalidate();
					if (DateChanged != null)
					{
						DateChanged(this,EventArgs.Empty);
					}
				}
				catch ( Exception err )
				{
					Global.HandleError(this,err);
				}
			}
		}

		public bool DisplayDate
		{
			get
			{
				return m_displayDate;
			}
			set
			{
				m_displayDate = value;
				Invalidate();
			}
		}
		
		public String SetCalAbrev 
		{
			set
			{
				m_calAbrev = value;
				Invalidate();
			}
		}
		public String SetLogName 
		{
			set
			{
				m_logName = value;
				Invalidate();
			}
		}

        #endregion Misc. ScrollBar

		//---Member Variable-------------------------------------------
		ArrayList				m_list;
		/// <summary>
		/// Index of the first row drawn; copied from m_scrollValue at every paint.
		/// </summary>
		int						m_topItem;
		double					m_totalCals		= 0;

		/// <summary>
		/// Number of row slots the area between header and footer holds; computed in RecalcItems
		/// and shared by DrawItems and HitTest.
		/// </summary>
		int						m_visibleCount;

		int						m_itemHeight;
		int						m_textHeight;
		VScrollBar				m_scrollBar;
		int						m_scrollValue;
		DateTimePicker	m_DateTimePicker;		//save date
		Bitmap m_bmp;
		Bitmap m_footer;			//グレイのフッタ
		Bitmap m_blueBox;			//時間の枠
		Bitmap m_header;			//ヘッダ
		Bitmap[] m_icons;			//アクティビティのアイコン
		ImageAttributes m_iconAttributes;

		Font	m_fontDescription;
		Font	m_fontDetails;
		Font	m_fontUnits;
		Font	m_fontTunits;
		Pen		m_penSep;
		Pen		m_penProgress;
		SolidBrush m_brushText;
		SolidBrush m_brushClosedText;
		SolidBrush m_brushSelText;
		SolidBrush m_brushSelBack;
		SolidBrush m_brushProgress;
		SolidBrush m_brushProgressComplete;
		SolidBrush m_brushCalsBox;
		SolidBrush m_brushSeCalsBox;
		SolidBrush m_brushEvenBack;
		SolidBrush m_brushOddBack;
		SolidBrush m_brushWhiteText;
		
		//---Constructor------------------------------------------------
		public ActivityLogControl()
		{
			
			BackColor = Const.BackColor;
			ForeColor = Const.ForeColor;
			CreateGdiObjects();

			m_icons		= new Bitmap[3];
			
			m_icons[0]	= Global.LoadImage("AIcon1.gif");
			m_icons[1]	= Global.LoadImage("AIcon2.gif");
			m_icons[2]	= Global.LoadImage("AIcon3.gif");

			m_footer  = Global.LoadImage("GFooter.gif");
			m_header  = Global.LoadImage("GHeader.gif");
			m_blueBox = Global.LoadImage("RBox2.gif");
	
			m_iconAttributes = new ImageAttributes();
			// White is made the transparent color key, so every image drawn with m_iconAttributes,
			// including header, footer and box images, shows no white pixels.
			m_iconAttributes.SetColorKey(Color.White ,Color.White  );
	
			m_list		= new ArrayList();


			//Scroll bar
			m_scrollBar = new VScrollBar();
			m_scrollBar.ValueChanged += new EventHandler( scrollBar_ValueChanged );
			Controls.Add( m_scrollBar );

			m_DateTimePicker = new DateTimePicker ();
			m_DateTimePicker.ValueChanged += new EventHandler(m_DateTimePicker_ValueChanged);
			m_DateTimePicker.Left = 152;   
			m_DateTimePicker.Top = 1;   
			m_DateTimePicker.Width = 85;   
			m_DateTimePicker.Height = 20;  
			m_DateTimePicker.BackColor = BackColor;   //parentのコントローラの影響を受けているので・・・
			Controls.Add(m_DateTimePicker); 
		
		}
		
		//アクティビテ記録の追加
		public void AddItem(ActivityLogItem item)
		{
			// This does not call Invalidate; the new row and the updated total appear at the next
			// paint.
			m_list.Add(item);
			m_scrollDirty = true;
			m_totalCals = GetTotalCals();
			
			
		}
		public void ClearList()
		{
		
			m_list.Clear();
			m_selItem = -1;
			m_scrollDirty = true;
			m_totalCals = 0;
			Invalidate();
		}

		/// <summary>
		/// Out-of-range indexes are ignored. A valid delete always clears the selection, because
		/// the remaining indexes shift down.
		/// </summary>
		public void DeleteLogItem(int logindex){
			if(logindex >= 0 && logindex < m_list.Count){
			m_list.RemoveAt(logindex);
			m_selItem = -1;
			m_scrollDirty = true;
			m_totalCals = GetTotalCals();
			Invalidate();
			}
		}
		/// <summary>
		/// Only m_scrollValue is reset here; marking the scroll state dirty makes the next
		/// RecalcScrollBar push 0 into the scroll bar.
		/// </summary>
		public void ResetScrollPos()
		{     
			m_scrollValue = 0;
			m_selItem = -1;
			m_scrollDirty = true;
			Invalidate();
		}

		
		/// <summary>
		/// Draws everything into m_bmp first and then copies it in one step, so rows are never
		/// shown half-drawn.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap();
			RecalcItems(e.Graphics);

			{
				Graphics g = Graphics.FromImage( m_bmp );
				DrawItems(g);
				g.Dispose();
			}
			e.Graphics.DrawImage(m_bmp, 0, 0);
		
		}
		
		/// <summary>
		/// Left empty because the buffered image covers the whole client area; erasing first would
		/// only cause flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			// A click outside any row yields -1 and clears the selection. LogItemSelected is
			// raised either way.
			m_selItem = HitTest(e.X, e.Y);
			
			if (LogItemSelected != null)
			{
				LogItemSelected(this,EventArgs.Empty);
			}

			Invalidate();
			Update();

			
		}
		private void scrollBar_ValueChanged( object sender, EventArgs e )
		{
			m_scrollValue = m_scrollBar.Value;		
			Invalidate();
		}
		
		/// <summary>
		/// The row height is two lines of the bold description font plus 5 pixels. The visible
		/// count rounds the space between header and footer up and then subtracts one. For example,
		/// Height 200 and a 14-pixel text height give a 33-pixel row, (155+32)/33 = 5, and so 4
		/// slots.
		/// </summary>
		private void RecalcItems(Graphics g)
		{
			m_textHeight = g.MeasureString("W", m_fontDescription).ToSize().Height;
			m_itemHeight = m_textHeight*2+5;

			m_topItem = m_scrollValue;
			m_visibleCount = (Height-Const.FooterHeight-Const.HeaderHeight+m_itemHeight-1) /m_itemHeight-1;

			if ( m_scrollDirty )
			{
				RecalcScrollBar();
			}

		}
		
		/// <summary>
		/// The maximum is count-2, and the bar is enabled only when more items exist than visible
		/// slots. The scroll bar's ValueChanged handler writes its value back into m_scrollValue.
		/// </summary>
		private void RecalcScrollBar()
		{
			m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);
			m_scrollBar.LargeChange = Math.Max(m_visibleCount - 1, 1);
			m_scrollBar.Enabled = ( m_visibleCount < m_list.Count );
			m_scrollBar.Value = m_scrollValue;
			m_scrollDirty		= false;
		}
		
		

		/// <summary>
		/// Sums Calories over all items and passes the sum through Global.RoundAmount; an empty
		/// list yields the rounded value of 0.
		/// </summary>
		public double GetTotalCals()
		{
			double total = 0;
			//Caloriesの合計
			for (int i = 0; i < m_list.Count; i++)
			{
				ActivityLogItem item = m_list[i] as ActivityLogItem;
				total += item.Calories;
			}

			return Global.RoundAmount( total );
		}


		/// <summary>
		/// Rows start below the 20-pixel header and advance by m_itemHeight. Any slot whose index
		/// passes the end of the list is left blank.
		/// </summary>
		private void DrawItems( Graphics g )
		{
			int y = Const.HeaderHeight;
			g.Clear(Parent.BackColor);
			Rectangle rectClient = new Rectangle (0, 0, this.Width, this.Height-Const.FooterHeight-1);
			//-------------	
			//背景
			SolidBrush brushLocalOdd  = m_brushOddBack;
			SolidBrush brushLocalEven = m_brushEvenBack;
				
			SolidBrush brushLocal = brushLocalOdd;
					
			int i;

			int idx = 0;
			for ( i=0; i<m_visibleCount; ++i )
			{
				idx = m_topItem + i;
							
				if ( idx < m_list.Count )
				{
					bool selected = (m_selItem == idx);

				
					if ( selected )
					{
						// A selected row is filled from its top line, while unselected rows start
						// one pixel lower so the separator drawn above them stays visible. The
						// calorie box sits 49 pixels from the right edge and is 35 pixels wide.
						g.FillRectangle( m_brushSelBack,0, y , rectClient.Width, m_itemHeight );
						g.FillRectangle( m_brushSeCalsBox ,rectClient.Width - 49, y+1 , Const.PointBoxWidth, m_itemHeight-1 );
	
					}
					else
					{
						// Rows with odd indexes use the even-row brush and rows with even indexes
						// use the odd-row brush, which alternates the row shading.
						g.FillRectangle( idx % 2 >0 ? brushLocalEven : brushLocalOdd, 0, y+1, rectClient.Width, m_itemHeight-1);
						g.FillRectangle( m_brushCalsBox ,rectClient.Width - 49 , y+1 , Const.PointBoxWidth, m_itemHeight-1 );
					}
					ActivityLogItem item = m_list[idx] as ActivityLogItem;

                    SolidBrush brush;

					brush = m_brushText;
					
					SolidBrush textBrush = selected ? m_brushSelText : brush;
					//-------------	
					//活動名
					string activityName = item.Name;
					//文字の長さを一定にする
					if (activityName.Length > Const.DescriptionTextLimit)
						activityName = activityName.Substring(0, Const.DescriptionTextLimit) + "...";
					
					g.DrawString( activityName, m_fontDescription, ( selected ? m_brushSelText : brush ), 29, y +2);

					int offsetY = y+m_textHeight + 3;
					//-------------	
					//アイコン
					try{
						// The icon is chosen by AType-1. Any AType outside 1..3, such as 0, throws
						// on the array index and falls back to the first icon.
						g.DrawImage (		
							m_icons[(int)item.AType-1],
							new Rectangle(2,y+3, 25,25), 0,0 ,25,25, GraphicsUnit.Pixel , m_iconAttributes  );

					}catch{
						g.DrawImage (		
							m_icons[0],
							new Rectangle(2,y+3, 25,25), 0,0 ,25,25, GraphicsUnit.Pixel , m_iconAttributes  );

					}
					//-------------	
					//EX時間
					g.DrawImage(m_blueBox, new Rectangle(this.Width-(49+Const.blueBoxSize.Width),y+1,Const.blueBoxSize.Width,Const.blueBoxSize.Height), 
						0,0 ,m_blueBox.Width ,m_blueBox.Height, GraphicsUnit.Pixel , m_iconAttributes);
					
					
					// Duration is read as hours. For example, 1.5 gives dhour 1 and dmin round(90
					// % 60) = 30, which shows as "1:30". The "00".Substring call pads a
					// single-digit minute, so 0.25 shows as "0:15" and 5 minutes as "05".
					int dhour =  (int)Math.Floor(item.Duration);
					int dmin = (int)Math.Round(item.Duration*60%60);

					string us = dhour.ToString() + ":" + "00".Substring(1,2-dmin.ToString().Length)+dmin.ToString();
					
					g.DrawString( us, m_fontDetails, ( selected ? m_brushSelText : brush ),  this.Width-(49+Const.blueBoxSize.Width)+7, y +2);


					//-------------	
					//Point
					
					double calcals = item.Calories;

					string points = calcals.ToString();
					SizeF sizePoints = g.MeasureString(points, m_fontTunits);
					Size szPoints = sizePoints.ToSize();
					int pointswidth = szPoints.Width;
			
					// Centers the number in the calorie box, which spans from Width-49 to Width-14
					// and has its center at Width-31.5. The x position is Width-31.5 minus half
					// the text width.
					g.DrawString( points, m_fontTunits,  m_brushText ,  Width-(14 +(Const.PointBoxWidth+pointswidth)/2) , y + 3  );
					g.DrawString( m_calAbrev, m_fontDetails,  m_brushText ,  Width-(31+(g.MeasureString(m_calAbrev, m_fontDetails)).Width/2) , y + 17  );

				
					//-------------	
					//詳細
                    switch ((int)item.AType)
                    {
                        case 1:
                            string sets = item.VarA.ToString();
                            g.DrawString("Sets:" + sets, m_fontDetails, textBrush, 30, offsetY);

                            string reps = item.VarB.ToString();
                            g.DrawString("Reps:" + reps, m_fontDetails, textBrush, 70, offsetY);

                            string weight = item.VarC.ToString();
                            g.DrawString("Wt:" + weight, m_fontDetails, textBrush, 120, offsetY);

                            break;

                        case 2:
                            string laps = item.VarA.ToString();
                            g.DrawString("Laps:" + laps, m_fontDetails, textBrush, 30, offsetY);

                            string dist = item.VarB.ToString();
                            g.DrawString("Dist:" + dist + 
                                (Global.Settings.GetBool("Metric") ? "km." : "mi.") , m_fontDetails, textBrush, 63, offsetY);

                            string speed = item.VarC.ToString();
                            g.DrawString("Spd:" + speed + 
                                (Global.Settings.GetBool("Metric") ? "km/h" : "mph"), m_fontDetails, textBrush, 108, offsetY);

                            break;


                        case 3:
                            string bfactor = item.BFactor.ToString();
                            g.DrawString("Intensity Level:" + bfactor, m_fontDetails, textBrush, 30, offsetY);

                            break;


                    }
                    //-------------	
					//HR
					string hr = "HR:";
					hr = hr + item.HeartRate.ToString();
					g.DrawString(hr , m_fontDetails,  textBrush, 155, offsetY   );
								
					//次
					y += m_itemHeight;

					//区切り線(最後を除く）
					if ( y<this.Height-Const.FooterHeight)
						g.DrawLine(m_penSep, 0, y, rectClient.Width, y);
				}
			}

			g.DrawImage(m_header, new Rectangle(3, 0,149, 20), 
				0,0 ,m_header.Width ,m_header.Height , GraphicsUnit.Pixel , m_iconAttributes);
			g.DrawString( m_logName , m_fontDescription,  m_brushText ,  10, 4   );
			//-------------------------------------------------------------
			//フッタ
			g.DrawImage(m_footer, new Rectangle(0, this.Height-25, this.Width, 25), 
				0,0 ,m_footer.Width ,m_footer.Height , GraphicsUnit.Pixel , m_iconAttributes);

			// The footer text shows the item count, the cached total, the calorie label and
			// Health.calcActivityUnits of the total. It is centered within the width minus the
			// 14-pixel scroll bar and vertically around 12 pixels above the bottom.
			string s = String.Format( "{0} Items, {1} Total {2} ({3}units)" , m_list.Count.ToString(),m_totalCals , m_calAbrev, 
					Health.calcActivityUnits(m_totalCals));

			SizeF sizeScore = g.MeasureString(s, m_fontDescription);//スコア部分の大きさ計算
			Size szScore = sizeScore.ToSize();
		
			g.DrawString( s, m_fontDescription,  m_brushText,  (this.Width-14)/2-szScore.Width/2, this.Height-12-szScore.Height/2  );
				
			
			// Reuses rectClient to frame only the row area: its height becomes Height minus header
			// and footer, and it is moved down by the header height.
			rectClient.Height = this.Height-Const.FooterHeight - Const.HeaderHeight;
			rectClient.Offset(0, Const.HeaderHeight);
			using (Pen framePen = new Pen (Color.Black)) g.DrawRectangle(framePen, rectClient); 



		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}








/// <summary>
/// Fills a bar whose width is the given percentage of ProgressWidth, so 50 fills 24 of 48 pixels.
/// The fill is gray when enabled is true and light green otherwise, and a fixed-size outline is
/// drawn around it.
/// </summary>
void  DrawProgress( Graphics g, int progress, bool enabled, int x, int y )
		{
			g.FillRectangle( enabled ? m_brushProgress : m_brushProgressComplete ,  x, y+2, progress * Const.ProgressWidth/100, Const.ProgressHeight );
			g.DrawRectangle( m_penProgress, x, y+2, Const.ProgressWidth, Const.ProgressHeight );
		}
		
 
		/// <summary>
		/// Uses the m_topItem, m_visibleCount and m_itemHeight values from the last paint. A point
		/// counts as inside a row only strictly between the row's top and bottom edges, so clicks
		/// on boundary pixels return -1, as do clicks below the last item or past the footer.
		/// </summary>
		private int HitTest(int x, int y)
		{
			int offsetY = Const.HeaderHeight;
			int idx = 0;

			for ( int i = 0; i < m_visibleCount; ++i)
			{
				idx = m_topItem + i;
				if ( idx >= m_list.Count )
				{						 
					return -1;
				}
				else
				{
					if ( y > offsetY && y < offsetY + m_itemHeight )
					{
						return idx;
					}
				}

				offsetY += m_itemHeight;
				if ( offsetY > Height-Const.FooterHeight )
				{		
					return -1;
				}
			}

			return -1;
		}

		/// <summary>
		/// Creates the fonts, brushes and pens used for drawing. Colors come from Const, except
		/// that text uses the control's ForeColor as set in the constructor.
		/// </summary>
		private void CreateGdiObjects()
		{
			m_fontDescription	= new Font(Const.FontName, Const.FontSize , FontStyle.Bold);
			m_fontDetails		= new Font(Const.FontName, Const.FontSize , FontStyle.Regular);
			m_fontUnits			= new Font(Const.FontName, Const.FontSize , FontStyle.Bold);
			m_fontTunits		= new Font(Const.FontName, Const.TFontSize , FontStyle.Bold);

			m_brushText				= new SolidBrush(ForeColor);
			m_brushClosedText		= new SolidBrush(Const.ClosedForeColor );
			m_brushSelText			= new SolidBrush(Const.SelForeColor);
			m_brushWhiteText		= new SolidBrush(Const.WhiteColor);
		
			m_brushSelBack			= new SolidBrush(Const.SelBackColor);
			
			m_brushEvenBack			= new SolidBrush(Const.EvenBackColor);
			m_brushOddBack			= new SolidBrush(Const.OddBackColor);

			m_brushCalsBox			= new SolidBrush(Const.PointBoxColor);
			m_brushSeCalsBox		= new SolidBrush(Const.SelPointBoxColor);

			m_penSep				= new Pen(Const.SepLine);


			m_brushProgress			= new SolidBrush(Const.ProgressColor);
			m_brushProgressComplete = new SolidBrush(Const.ProgressCompleteColor);
			m_penProgress			= new Pen(Const.ProgressFrameColor);
		}


		/// <summary>
		/// The buffer is created on first paint and recreated whenever the size changes. The scroll
		/// bar is repositioned at the same time, on the right edge between header and footer.
		/// </summary>
		private void CreateMemoryBitmap()
		{
			if ( m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height )
			{
				m_bmp = new Bitmap( Width, Height );
			
				m_scrollBar.Left	=	Width-Const.ScrollBarWidth;
                m_scrollBar.Top = Const.HeaderHeight + 1;
				m_scrollBar.Width	=	Const.ScrollBarWidth;
				m_scrollBar.Height	=	Height - (Const.HeaderHeight + Const.FooterHeight);
			}
		}

		/// <summary>
		/// Any date change in the picker, whether made by the user or by code, is passed on to
		/// DateChanged listeners with this control as the sender.
		/// </summary>
		private void m_DateTimePicker_ValueChanged(object sender, System.EventArgs e)
		{
			if (DateChanged != null)
			{
				DateChanged(this,EventArgs.Empty);
			}
		}
	
	   
	}

}
