/*
 * Shows food log entries as owner-drawn rows that scroll, with a title and date picker in the
 * header and an item count and summed total in the footer. Callers fill it through AddItem,
 * ClearList and DeleteLogItem, which mark the scroll bar for recalculation. OnPaint then sizes an
 * offscreen bitmap, works out row metrics from the measured font height, draws each visible row
 * and copies the bitmap to the screen. The scroll bar's value becomes the index of the first row
 * drawn, and HitTest repeats the drawing layout so a mouse press maps to the same row. Selection
 * is an index into the list, with -1 meaning none.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace ObtaNex
{
	public class FoodLogControl : System.Windows.Forms.Control
	{
		/// <summary>
		/// Raised when the picker's value changes and also from the LogDate setter.
		/// </summary>
		public event EventHandler DateChanged;
		/// <summary>
		/// Raised on every mouse press after the selection index is updated, including presses that
		/// hit no row and leave the selection at -1.
		/// </summary>
		public event EventHandler LogItemSelected;

		/// <summary>
		/// Holds FoodLogItem objects in display order; selection, drawing and hit testing all index
		/// into this list.
		/// </summary>
		private ArrayList m_list;		// item list
		/// <summary>
		/// Copied from m_scrollValue in RecalcItems on each paint.
		/// </summary>
		private int m_topItem;			// First visible item
		/// <summary>
		/// Cached result of GetTotalUnits shown in the footer; refreshed on add and delete and
		/// zeroed on clear.
		/// </summary>
		private Double m_totalUnits;    //Total units for logitems in list
		private int m_visibleCount;		// Visible item count
		private int m_itemHeight;		// Height of each item
		private int m_textHeight;		// Height each line of text 

		private string m_logName = "Food Log";

		private System.Windows.Forms.VScrollBar m_scrollBar;		// Vertical scroll bar
		private int m_scrollValue;      // Last scroll pos
		/// <summary>
		/// Starts true so the first paint sizes the scroll bar; set again whenever the list or
		/// scroll position changes, and cleared by RecalcScrollBar.
		/// </summary>
		private bool m_scrollDirty = true;

		private DateTimePicker m_DateTimePicker;

		/// <summary>
		/// Recreated by CreateMemoryBitmap only when the control size changes.
		/// </summary>
		private Bitmap m_bmp;             // Offscreen bitmap for double-buffering
        private Bitmap m_footer;
        private Bitmap m_redBox;
        private Bitmap m_header;

		/// <summary>
		/// Indexed by MealID - 1 in DrawItems, so meal IDs must run from 1 to 6.
		/// </summary>
		private Bitmap[] m_icons;             // Array of meal icons

		/// <summary>
		/// Keys out pure white, so white pixels in the icons, header, footer and red box draw as
		/// transparent.
		/// </summary>
		private ImageAttributes m_iconAttributes;		// Image attribs used when drawing icons
		private Font m_fontDescription;		// Font for description text
		private Font m_fontDetails;			// Font for serving text
		private Font m_fontUnits;			// Font for units text
		private Font m_fontTunits;			// Font for units text
		private Pen m_penSep;				// For separator lines

		private SolidBrush m_brushText;		// text color
		private SolidBrush m_brushClosedText;		// finished task text color
		private SolidBrush m_brushSelText;		// selected text color
		private SolidBrush m_brushSelBack;		// backcolor for selected item
		private SolidBrush m_brushProgress;		// progress bar
		private SolidBrush m_brushProgressComplete; // filed part of progress bar
		private SolidBrush m_brushPointBox;
		private SolidBrush m_brushSelPointBox;
        private SolidBrush m_brushEvenBack;
        private SolidBrush m_brushOddBack;
        private SolidBrush m_brushWhiteText;
		private Pen m_penProgress;

		private class Const
		{
			public const string FontName = "Arial";
			public const float FontSize = 7.5f;
			public const float TFontSize = 12;
			public const int IconSize = 25;
			public const int DescriptionTextLimit = 22;
			public const int UserNameTextLimit = 14;

			/// <summary>
			/// Description text starts just right of the 25-pixel icon at x 29; the date picker
			/// starts 123 pixels further, at x 152.
			/// </summary>
			public const int ColTask = IconSize + 4;
			public const int ColLogDate = ColTask + 123;
			public const int LogDateWidth = 85;
			/// <summary>
			/// Footer 25 plus header 20 gives the 45 pixels taken from the height when rows are
			/// counted and the scroll bar and frame are sized.
			/// </summary>
			public const int FooterHeight = 25;
			public const int HeaderHeight = 20;
			public const int PointBoxWidth = 35;

			public const int ColUserName = 29;		// starting x pos of user name text
			public const int ColDate = 29;		// starting x pos of date text
			public const int ScrollBarWidth = 14;

			public const int ProgressHeight = 8;
			public const int ProgressWidth = 48;

			public const string StatusOpen = "Open";

			public static Color ForeColor = Color.FromArgb(	SystemColors.WindowText.ToArgb() );
			public static Color BackColor = Color.FromArgb(	SystemColors.Window.ToArgb() );
			public static Color SelBackColor = Color.FromArgb( SystemColors.Highlight.ToArgb() );
			public static Color EvenBackColor = Color.FromArgb(  213, 225, 172  );
            public static Color OddBackColor = Color.FromArgb(  255, 211, 164  );
            public static Color SelForeColor = Color.FromArgb(	SystemColors.HighlightText.ToArgb() );
			public static Color ClosedForeColor = System.Drawing.Color.Gray;
            public static Color WhiteColor = Color.FromArgb(System.Drawing.Color.White.ToArgb());
			public static Color PointBoxColor = Color.FromArgb(	SystemColors.Window.ToArgb() );
			public static Color SelPointBoxColor = Color.FromArgb( SystemColors.Highlight.ToArgb() );
			public static Color SepLine = Color.FromArgb( SystemColors.Highlight.ToArgb() );
			public static Color ProgressColor = Color.FromArgb( SystemColors.Highlight.ToArgb() );
			public static Color ProgressCompleteColor = Color.FromArgb( SystemColors.Window.ToArgb() );
			public static Color ProgressFrameColor = System.Drawing.Color.Black;
			public static Size RedBoxSize = new Size(40,26);
		}

		#region Properties ...

		/// <summary>
		/// Returns "00000000" when nothing is selected, otherwise the selected item's LogID, the
		/// same value as SelectedItemLogID.
		/// </summary>
		public string SelectedEntry
		{
			get 
			{
				if(m_selItem == -1)
                    {
					return "00000000";
				}
				FoodLogItem info = (FoodLogItem)m_list[m_selItem];
                return info.LogID;
			}
		}
        public string SelectedItemFoodID
        {
            get
            {
                if (m_selItem == -1)
                {
                    return "00000000";
                }
                FoodLogItem info = (FoodLogItem)m_list[m_selItem];
                return info.FoodID;
            }
        }
        public FoodLogItem SelectedFoodLogItem
        {
            get
            {
                if (m_selItem == -1)
                {
                    // With no selection a new placeholder item is built on each call rather than
                    // returning null, so callers can read its fields without a null check.
                    return new FoodLogItem("00000000",0,"","","",0,0,0,DateTime.Now);
                }
                FoodLogItem info = (FoodLogItem)m_list[m_selItem];
                return info;
            }
        }
		public string SelectedItemLogID
		{
			get
			{
				if(SelectedItem == -1)
                    {
					return "00000000";
				}
				FoodLogItem info = (FoodLogItem)m_list[SelectedItem];
                return info.LogID;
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
		/// -1 means no selection; it is reset to -1 whenever the list or the scroll position
		/// changes.
		/// </summary>
		int m_selItem = -1;

		public int SelectedItem 
		{
			get
			{
				return m_selItem;
			}
			set
			{
				// Out-of-range values and the current index are ignored, so this setter cannot
				// clear the selection; only a missed click or a list change sets -1.
				if (value >= 0 && value < m_list.Count && value != m_selItem) 
				{
					m_selItem = value ;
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
			set 
			{
				// Exceptions from the picker, such as a date outside its allowed range, go to
				// Global.HandleError instead of to the caller.
				try 
				{
					m_DateTimePicker.Value = value;
					this.Invalidate();
					// If the value actually changed, the picker's ValueChanged handler has already
					// raised DateChanged, so listeners get it twice in that case.
					if( DateChanged != null )
					{
						DateChanged.Invoke( this, EventArgs.Empty );
					}
				} 
				catch( Exception e )
				{
					Global.HandleError( this, e );
				}
			}
		}
		bool m_displayDate = true;	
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
		string m_unitAbrev = "";
        /// <summary>
        /// DrawItems replaces this abbreviation for the five unit types it recognizes, so a value
        /// set here only lasts while the active user's unit type is something else.
        /// </summary>
        public string SetUnitAbrev
		{	
			set
			{
				m_unitAbrev = value;
				Invalidate();
			}
		}
		public string SetLogName
		{	
			set
			{
				m_logName = value;
				Invalidate();
			}
		}

		#endregion

		public FoodLogControl()
		{			
			this.BackColor = Const.BackColor;
			this.ForeColor = Const.ForeColor;

			CreateGdiObjects();

			m_icons = new Bitmap[6];

			m_icons[0] = Global.LoadImage( "1Icon.gif" );
			m_icons[1] = Global.LoadImage( "2Icon.gif" );
		    m_icons[2] = Global.LoadImage( "3Icon.gif" );
			m_icons[3] = Global.LoadImage( "4Icon.gif" );
			m_icons[4] = Global.LoadImage( "5Icon.gif" );
			m_icons[5] = Global.LoadImage( "6Icon.gif" );
            m_footer = Global.LoadImage("GFooter.gif");
            m_header = Global.LoadImage("GHeader.gif");
			m_redBox = Global.LoadImage( "RBox2.gif" );

			m_iconAttributes = new ImageAttributes();
			m_iconAttributes.SetColorKey( System.Drawing.Color.White, System.Drawing.Color.White ); 

			m_list = new ArrayList();
			
			m_scrollBar = new System.Windows.Forms.VScrollBar();
			// Scrolling only stores the new value and repaints; the first visible row follows from
			// it on the next paint.
			m_scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);
			this.Controls.Add( m_scrollBar );

			m_DateTimePicker = new DateTimePicker();
			m_DateTimePicker.ValueChanged += new EventHandler(m_DateTimePicker_ValueChanged);
			// The picker sits in the header row, right of the log name drawn at x 10.
			m_DateTimePicker.Left = Const.ColLogDate;
			m_DateTimePicker.Top = 1;
			m_DateTimePicker.Width = Const.LogDateWidth;
			m_DateTimePicker.Height = 20;
			m_DateTimePicker.BackColor = this.BackColor;
			Controls.Add( m_DateTimePicker );
		}

		#region Operations ...

		//--------------------------------------------------------------
		// Adds a new item to list.
		//
		public void AddItem( FoodLogItem item )
		{
			// No Invalidate here, so the row appears on the next paint; the total is summed again
			// over the whole list on every add.
			m_list.Add( item );
			
			m_scrollDirty = true;

			m_totalUnits = GetTotalUnits();
		}

		//--------------------------------------------------------------
		// Empty the list.
		//
		public void ClearList()
		{
			m_list.Clear();
			m_selItem = -1;
			m_scrollDirty = true;
			m_totalUnits = 0;
			Invalidate();
		}

		public void DeleteLogItem(int logindex)
		{
			if(logindex >= 0 && logindex < m_list.Count)
			{
				// Out-of-range indexes are ignored; a valid delete always drops the selection,
				// since the indexes of later rows shift down by one.
				m_list.RemoveAt( logindex );
				m_selItem = -1;
				m_scrollDirty = true;
				m_totalUnits = GetTotalUnits();
				Invalidate();
			}
		}
		
		public void ResetScrollPos()
		{
			// The scroll bar picks up this position on the next paint through RecalcScrollBar.
			m_scrollValue = 0;
			m_selItem = -1;
			m_scrollDirty = true;
			Invalidate();
		}

		#endregion
		
		#region Drawing and Hittesting

		protected override void OnPaint( PaintEventArgs e )
		{
			// Bitmap sizing and scroll bar layout come first, then row metrics are measured on the
			// screen graphics before any offscreen drawing.
			CreateMemoryBitmap();
			RecalcItems( e.Graphics );
			// Switch to offscreen graphics so we don't get flicker
			Graphics g = Graphics.FromImage(m_bmp);
			DrawItems( g );
			g.Dispose();
			e.Graphics.DrawImage( m_bmp, 0,0);
		}

		/// <summary>
		/// Left empty so the background is not erased before OnPaint, which covers every pixel with
		/// the offscreen bitmap.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnMouseDown( System.Windows.Forms.MouseEventArgs e )
		{
			base.OnMouseDown( e );

			// A press below the last row or on the header or footer gives -1 and clears the
			// selection.
			m_selItem = HitTest( e.X, e.Y );

			// notify listeners
			if( LogItemSelected != null )
			{
				LogItemSelected.Invoke( this, EventArgs.Empty );
			}

			Invalidate();
			// Update forces the repaint now instead of waiting for the next paint message.
			Update();
		}
		
		private void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			m_scrollValue = m_scrollBar.Value;
			
			this.Invalidate();
		}

		private void RecalcItems( Graphics g )
		{
			// Calc text height
			m_textHeight = g.MeasureString( "W", m_fontDescription ).ToSize().Height;

			// Calc item height (2 * Text Height + 2 * BorderSpacing )
            m_itemHeight = m_textHeight * 2 + 5;

			m_topItem = m_scrollValue;
			// Rows that fit between header and footer, rounded up and then reduced by one.
			// Example: text height 12 gives rows of 29; a 200-pixel control gives (155 + 28) / 29
			// = 6, minus 1 = 5 rows.
			m_visibleCount = ( this.Height - 45 + m_itemHeight - 1 ) / m_itemHeight - 1;

			// Scroll bar settings are rebuilt only after a list change or reset, not on every
			// paint.
			if( m_scrollDirty )
			{
				RecalcScrollBar();
			}
		}

		private void RecalcScrollBar()
		{
			// Maximum sits two below the count, floored at 0; LargeChange is one less than a page
			// so the last row of a page heads the next; the bar is enabled only when rows
			// outnumber the visible slots.
			m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);
			m_scrollBar.LargeChange = Math.Max( m_visibleCount - 1, 1 );	// subtract 1 so last item on a page becomes the first item on the next.
			m_scrollBar.Enabled = m_visibleCount < m_list.Count;
			// If this changes the bar's value, scrollBar_ValueChanged runs, stores the same value
			// and invalidates once more.
			m_scrollBar.Value = m_scrollValue;

			m_scrollDirty = false;
		}

		private void DrawItems( Graphics g )
		{
			// Erase background
			g.Clear( this.Parent.BackColor );
					
			#region Convert Number to Desired Text
			// Overwrites m_unitAbrev on every paint from the active user's unit type, compared in
			// lower case; unknown types keep the earlier value.
			switch(Global.ActiveUser.UnitType.ToLower())
			{
				case "unit":
					m_unitAbrev = "Uts.";
					break;
				case "calorie":
					m_unitAbrev = "Cal.";
					break;
				case "carb":
					m_unitAbrev = "Carb";
					break;
				case "fat":
					m_unitAbrev = "Fat";
					break;
				case "fiber":
					m_unitAbrev = "Fib";
					break;
				default:
					break;
			}
			#endregion

			// The row area ends one pixel above the footer; its width is used for row fills and
			// separators.
			Rectangle rcItems = new Rectangle( 0, 0, this.Width, this.Height - Const.FooterHeight -1);
			
			// Y pos of first item
			int y = Const.HeaderHeight;

			int itemNum = 0;

			// Draw visible items
			for( int i = 0; i < m_visibleCount; i++ )
			{
				itemNum = i + m_topItem;

				// got to end of list yet?
				if( itemNum < m_list.Count )
				{
					bool sel = m_selItem == itemNum;

					if(sel)
					{
                        g.FillRectangle(m_brushSelBack, 0, y, rcItems.Width, m_itemHeight);
						// The point box is 35 pixels wide and ends at the scroll bar, so it starts
						// at Width - 49.
						g.FillRectangle(m_brushSelPointBox, rcItems.Width - (Const.PointBoxWidth + Const.ScrollBarWidth), y + 1, Const.PointBoxWidth , m_itemHeight - 1);
					}
					else
					{
                        // Odd indexes take m_brushEvenBack and even ones m_brushOddBack;
                        // unselected fills start at y + 1, leaving the separator line above
                        // uncovered, while the selected fill starts at y.
                        g.FillRectangle((itemNum % 2 > 0 ? m_brushEvenBack : m_brushOddBack)  , 0, y + 1, rcItems.Width, m_itemHeight - 1);
						g.FillRectangle(m_brushPointBox, rcItems.Width - (Const.PointBoxWidth + Const.ScrollBarWidth), y + 1, Const.PointBoxWidth , m_itemHeight - 1);
					}
					// draw text
					FoodLogItem info = (FoodLogItem)m_list[itemNum];
                    
					// Select the right color
					Brush textBrush = m_brushText;

					// Draw description
					string desc = info.Description;
					// Long descriptions are cut to 22 characters plus an ellipsis, so a
					// 30-character name shows as 25 characters.
					if( desc.Length > Const.DescriptionTextLimit )
					{
						desc = desc.Substring(0, Const.DescriptionTextLimit ) + "...";
					}
                    g.DrawString(desc, m_fontDescription, sel ? m_brushSelText : textBrush, Const.ColTask, y + 2);

					// Draw Serving
					int ypos = y + m_textHeight + 3;
					g.DrawString(info.Portion, m_fontDetails, sel ? m_brushSelText : textBrush, Const.ColTask, ypos);
					
					// Draws the 25 by 25 top-left area of the icon; MealID must be 1 to 6 to stay
					// inside the icon array.
					g.DrawImage(m_icons[info.MealID - 1],new Rectangle(2,y+3,Const.IconSize,Const.IconSize),0,0,Const.IconSize,Const.IconSize,GraphicsUnit.Pixel,m_iconAttributes);

					//Draw Red Box
                    g.DrawImage(m_redBox, new Rectangle(this.Width - (Const.PointBoxWidth + Const.ScrollBarWidth + Const.RedBoxSize.Width), y + 12, Const.RedBoxSize.Width, Const.RedBoxSize.Height), 0, 0, m_redBox.Width, m_redBox.Height, GraphicsUnit.Pixel, m_iconAttributes);
					// The red box sits just left of the point box at Width - 89; the quantity text
					// is centered on it by taking half its measured width off the box's center.
					g.DrawString("x" + info.Qty.ToString(), m_fontDescription, m_brushWhiteText, this.Width - (Const.PointBoxWidth + Const.ScrollBarWidth + (Const.RedBoxSize.Width/2 + g.MeasureString("x" + info.Qty.ToString(), m_fontDescription).Width/2)), y+16);

					// Per-serving units snapped to a multiple of the RoundFactor setting: 7.3 with
					// a factor of 0.5 gives Math.Round(14.6) = 15, times 0.5 = 7.5; Math.Round
					// sends exact halves to the even integer.
					double ud = Math.Round((info.Units/Global.Settings.GetDouble("RoundFactor")),0) * Global.Settings.GetDouble("RoundFactor");
					
					// Right-aligned 3 pixels left of the red box by subtracting the measured text
					// width.
					g.DrawString(ud.ToString(), m_fontDescription, sel ? m_brushSelText : textBrush, this.Width - (Const.PointBoxWidth + Const.ScrollBarWidth + Const.RedBoxSize.Width + 3 + g.MeasureString(ud.ToString(),m_fontDescription).Width), y + 16);
					
					#region RoundIt
					// Row total, units times quantity, split into whole and fractional parts so
					// the whole part can be drawn in the larger font.
					double Rounded = Global.RoundAmount(info.Units*info.Qty);
					double Rounded2 = Rounded - Rounded % 1;
					double Rounded3 = Math.Round(Rounded % 1,2);

					string LeftSide = Rounded2.ToString();
					// Drops the leading zero of the fraction string: 12.25 gives Rounded2 12 and
					// Rounded3 0.25, so "0.25" becomes ".25"; a zero fraction gives "0" and an
					// empty right side.
					string RightSide = (Rounded3.ToString().Substring(1,(Rounded3.ToString().Length-1)));

					int LeftSideLength = (int)(g.MeasureString(LeftSide,m_fontTunits).Width);
					int RightSideLength = (int)g.MeasureString(RightSide,m_fontDescription).Width;

					int TotalLength = LeftSideLength + RightSideLength; 

					// Both parts are centered together in the point box: the whole part starts
					// half the combined width left of the box center, and the fraction follows it
					// by the whole part's width, in the smaller font two pixels lower.
					g.DrawString(LeftSide, m_fontTunits, textBrush, this.Width - (Const.ScrollBarWidth + (int)((Const.PointBoxWidth/2) + TotalLength/2)),y-1);
					g.DrawString(RightSide, m_fontDescription, textBrush, this.Width - (Const.ScrollBarWidth + (int)((Const.PointBoxWidth/2) + TotalLength/2 - LeftSideLength)),y+1);
					#endregion

					// The unit abbreviation is centered in the point box below the amount.
					g.DrawString(m_unitAbrev, m_fontDetails, textBrush, this.Width - (Const.ScrollBarWidth + Const.PointBoxWidth/2 + (g.MeasureString(m_unitAbrev, m_fontDetails).Width/2)), y + 17);

					// adust y pos for next item
					y += m_itemHeight;

					// no need to draw the separator if this is the last item
					if( y < this.Height - Const.FooterHeight )
					{
						// draw separator line
						g.DrawLine( m_penSep, 0, y, rcItems.Width, y );
					}
				}
				else
				{
					// Rows past the end of the list stop the loop, leaving the rest of the row
					// area in the parent's back color.
					break;
				}
			}

			#region Draw Header and Footer
            // The header image is stretched to 149 by 20 at x 3, with the log name drawn over it
            // at x 10.
            g.DrawImage(m_header, new Rectangle(3, 0, 149, 20), 0, 0, m_header.Width, m_header.Height, GraphicsUnit.Pixel, m_iconAttributes);
			g.DrawString( m_logName, m_fontDescription, m_brushText, Const.ColUserName-19, 4 );

			g.DrawImage(m_footer, new Rectangle(0,this.Height-Const.FooterHeight,this.Width,Const.FooterHeight),0,0, m_footer.Width,m_footer.Height,GraphicsUnit.Pixel,m_iconAttributes);

			// Footer text such as "4 Items, 12.5 Total Cal." is centered over the width left of
			// the scroll bar, around 12 pixels above the bottom.
			string count = (m_list.Count.ToString()) + " Items, " + (m_totalUnits.ToString()) + " Total " + m_unitAbrev;
			Size size = g.MeasureString(count, m_fontDescription).ToSize();
			g.DrawString(count, m_fontDescription, m_brushText, ( this.Width - Const.ScrollBarWidth)/2 - (int)(size.Width/2), (this.Height-12)-(int)(size.Height/2));
			#endregion

			// draw a frame around the list area
			rcItems.Height = this.Height - (Const.FooterHeight + Const.HeaderHeight);
			// The frame covers only the row area, from y 20 down to the footer top.
			rcItems.Offset( 0, Const.HeaderHeight );
			using (Pen framePen = new Pen( Color.Black )) g.DrawRectangle( framePen, rcItems );
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		public double GetTotalUnits()
		{
			// Sums units times quantity over every item and rounds once at the end; an empty list
			// gives the rounding of 0.
			double Total = 0;
			for(int i=0;i<m_list.Count;i++)
			{
				FoodLogItem Log = (FoodLogItem)m_list[i];
				Total += Log.Units*Log.Qty;
			}
			return Global.RoundAmount(Total);
		}
		 
		private void DrawProgress( Graphics g, int progress, bool enabled, int x, int y )
		{
			// Fills progress percent of the 48-pixel bar (50 gives 24 pixels) and outlines the
			// full bar two pixels below y.
			g.FillRectangle( 
				enabled ? m_brushProgress : m_brushProgressComplete,
				x, y + 2,
				progress * Const.ProgressWidth / 100, Const.ProgressHeight
				);
			g.DrawRectangle(
				m_penProgress,
				x, y + 2,
				Const.ProgressWidth, Const.ProgressHeight
				);
		}

		private int HitTest( int x, int y )
		{
			// same calculation as OnDraw
			int ypos = Const.HeaderHeight;

			int itemNum = 0;

			for( int i = 0; i < m_visibleCount; i++ )
			{
				itemNum = i + m_topItem;

				// got to end of list yet?
				if( itemNum >= m_list.Count )
				{
					return -1;
				}

				if( y > ypos && y < ypos + m_itemHeight ) 
				{
					return itemNum;
				}
				ypos += m_itemHeight;

				// past the visible list area?
				if( ypos > this.Height - Const.FooterHeight )
				{
					// Once row tops pass the footer top, no later row is hit, even if
					// m_visibleCount allows more.
					return -1;
				}
			}
			return -1;
		}

		private void CreateGdiObjects()
		{
			// Fonts, brushes and pens are created once here and reused on every paint.
			m_fontDescription = new Font( Const.FontName, Const.FontSize, FontStyle.Bold );
			m_fontDetails = new Font( Const.FontName, Const.FontSize, FontStyle.Regular );
			m_fontUnits = new Font( Const.FontName, Const.FontSize, FontStyle.Bold );
			m_fontTunits = new Font( Const.FontName, Const.TFontSize, FontStyle.Bold );

			// The text brush takes ForeColor as set in the constructor; later changes to ForeColor
			// do not reach it.
			m_brushText = new SolidBrush( this.ForeColor );
			m_brushClosedText = new SolidBrush( Const.ClosedForeColor );
			m_brushSelText = new SolidBrush( Const.SelForeColor );
			m_brushWhiteText = new SolidBrush( Const.WhiteColor );
			m_brushSelBack = new SolidBrush( Const.SelBackColor );
			m_brushEvenBack = new SolidBrush( Const.EvenBackColor );
			m_brushOddBack = new SolidBrush( Const.OddBackColor );
			m_brushPointBox = new SolidBrush( Const.PointBoxColor );
			m_brushSelPointBox = new SolidBrush( Const.SelPointBoxColor );
			m_penSep = new Pen( Const.SepLine );

			m_brushProgress = new SolidBrush( Const.ProgressColor );
			m_brushProgressComplete = new SolidBrush( Const.ProgressCompleteColor );
			m_penProgress = new Pen( Const.ProgressFrameColor );
		}

		private void CreateMemoryBitmap()
		{
			// Reallocates only when no bitmap exists or the control size differs, disposing the
			// old one first.
			if( m_bmp == null || m_bmp.Width != this.Width || m_bmp.Height != this.Height )
			{
				if( m_bmp != null )
					m_bmp.Dispose();
				m_bmp = new Bitmap( this.Width, this.Height );
				// The scroll bar is laid out here so it follows size changes: at the right edge,
				// from y 21, as tall as the row area.
				this.m_scrollBar.Left = this.Width - Const.ScrollBarWidth;
				this.m_scrollBar.Top = Const.HeaderHeight + 1;
				this.m_scrollBar.Width = Const.ScrollBarWidth;
				this.m_scrollBar.Height = this.Height - (Const.FooterHeight + Const.HeaderHeight);
			}
		}

		private void m_DateTimePicker_ValueChanged( object sender, EventArgs e )
		{
			// Passes picker changes, whether from the user or from LogDate, on as the control's
			// own DateChanged.
			if( DateChanged != null )
			{
				DateChanged.Invoke( this, EventArgs.Empty );
			}
		}
	}
}
