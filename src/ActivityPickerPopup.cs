/*
 * Shows a pop-up list of ActivityPickerItem entries that it draws itself. OnPaint sizes an
 * off-screen bitmap, RecalcItems works out the row height, the first visible row and how many rows
 * fit, and DrawItems paints the rows into the bitmap before it is copied to the screen. The
 * selected row is drawn at double height, with details for its type and with Edit and Del buttons.
 * HitTest and ButtonHitTest repeat that layout to map a mouse press back to a row or button, so
 * they rely on m_topItem, m_visibleCount and m_itemHeight as the last paint left them. List
 * changes set m_scrollDirty so the next paint refreshes the scroll bar, and the owner hears of
 * changes through the ValueChanged, EditActivity, DeleteActivity and CloseUp events.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Windows.Forms;

namespace ObtaNex
{

	/// <summary>
	/// The control starts hidden and is shown and placed through Display.
	/// </summary>
	public class ActivityPickerPopup : Control
	{
		#region Constants

		/// <summary>
		/// Layout values are pixel offsets within a row or the control, and font sizes are in
		/// points. The colors are static fields, so every instance shares them.
		/// </summary>
		private class Const
		{
			public const string FontName = "Arial";
			public const float FontSize = 8;
			public const float DescFontSize = 7;
			public const float TFontSize = 10.5f;
			public const float SubFontSize = 6; 
			/// <summary>
			/// These are character counts, not pixels: DrawItems cuts ActivityName after 30
			/// characters and Description after 37, then appends an ellipsis.
			/// </summary>
			public const int DescriptionTextLimit = 30;
			public const int BigDescriptionTextLimit = 37;
			public const int UserNameTextLimit = 15;
		
			//Column positions are relative to where we place the text
			public const int ColCategory = 34;
			public const int ColDescription = 38;

			//Intensity Boxes Col
			public const int ColSets = 32;
			public const int ColReps = 72;
			public const int ColWeight = 122;
        
			public const int ColIntensity = 32;
			/// <summary>
			/// DrawItems uses ColLifestyleCals for the calories line of every activity type, while
			/// the other column values place the first detail line.
			/// </summary>
			public const int ColLifestyleCals = 32;
			public const int ColResistanceCals = 32;
			public const int ColEnduranceCals = 32;
			public const int ColLifeCals = 80;
        
			public const int ColLaps = 32;
			public const int ColDistance = 65;
			public const int ColSpeed = 110;
			/// <summary>
			/// This is the width of the box at the right of each row that holds the rounded factor
			/// and the unit abbreviation.
			/// </summary>
			public const int IntensityBoxWidth = 35;

			public const int ColUserName = 29;
			public const int ColDate = 29;

			public const int ScrollBarWidth = 14;

			public const int ProgressHeight = 8;
			public const int ProgressWidth = 48;
			/// <summary>
			/// These are starting sizes only, because DrawItems resets Height to seven rows on
			/// every paint.
			/// </summary>
			public const int ControlWidth = 220;
			public const int ControlHeight = 200;

			static public Color ForeColor = Color.FromArgb(0, 0, 0);
			static public Color BackColor = Color.FromArgb(255, 255, 255);
			static public Color SelBackColor =  Color.FromArgb(127, 227, 225);
			static public Color EvenBackColor = Color.FromArgb(215, 243, 240);
			static public Color OddBackColor  = Color.FromArgb(187, 225, 245);
			static public Color FrameColor =  Color.FromArgb(0, 0, 0);
			static public Color PointBoxColor = Color.FromArgb(255,255,255);
			static public Color SelPointBoxColor =  Color.FromArgb(33, 43, 69);
			static public Color SelForeColor = Color.FromArgb(0, 0, 0);
			static public Color ClosedForeColor = Color.FromArgb(128, 128, 128);
			static public Color WhiteColor = Color.FromArgb(255, 255, 255);
			static public Color SepLine = Color.FromArgb(141, 179, 190);
		
			static public Color ProgressColor = Color.FromArgb(112, 218, 247);
			static public Color ProgressFrameColor = Color.FromArgb(29, 71, 117);
			static public Size ButtonSize = new Size(30,15);
			static public Size IconSize = new Size(32,32);

			/// <summary>
			/// Button positions are offsets from the top of the selected row, and DrawItems and
			/// ButtonHitTest must both use these same values.
			/// </summary>
			static public Point EditButtonLoc = new Point(1,30);
			static public Point DelButtonLoc = new Point(89,30);
        
			/// <summary>
			/// The values match the codes ButtonHitTest returns and the cases OnMouseDown switches
			/// on.
			/// </summary>
			public enum ButtonType
			{
				Edit = 1,
				Del  = 2
			}
		}
		#endregion

        private Bitmap bluebutton = Global.LoadImage("bluebutton.gif");
        private Bitmap greenbutton = Global.LoadImage("greenbutton.gif");

		/// <summary>
		/// Fonts and brushes are created once here. The scroll bar is added as a child control, but
		/// its position and size are set later by CreateMemoryBitmap.
		/// </summary>
		public ActivityPickerPopup()
		{
			BackColor = ActivityPickerPopup.Const.BackColor;
			ForeColor = ActivityPickerPopup.Const.ForeColor;

			CreateGdiObjects();
			m_iconAttributes = new ImageAttributes();
			// Pixels that are exactly white are skipped when icons and button images are drawn
			// with these attributes.
			m_iconAttributes.SetColorKey(Color.White, Color.White);

			m_list = new ArrayList();

			m_scrollBar = new VScrollBar();
			m_scrollBar.BackColor = ActivityPickerPopup.Const.EvenBackColor;
			m_scrollBar.ForeColor = ActivityPickerPopup.Const.OddBackColor;

			// When the user scrolls, this handler copies the new value into m_scrollValue, which
			// is what RecalcItems reads.
			m_scrollBar.ValueChanged += new System.EventHandler (this.scrollBar_ValueChanged);
			Controls.Add (m_scrollBar);

			this.Visible = false;
			this.Location = new Point(0, 0);
			this.Size = new Size(Const.ControlWidth, Const.ControlHeight);

            // There are exactly three icons, so an item's AIcon must be 1 to 3, because DrawItems
            // indexes the array with AIcon - 1.
            m_icons = new Bitmap[3];

            m_icons[0] = Global.LoadImage("AIcon1.gif");
            m_icons[1] = Global.LoadImage("AIcon2.gif");
            m_icons[2] = Global.LoadImage("AIcon3.gif");

        }


		#region public

		/// <summary>
		/// Adding does not repaint, so the caller must invalidate. The next paint then updates the
		/// scroll range because m_scrollDirty is set.
		/// </summary>
		public void AddItem(ActivityPickerItem item)
		{
			m_list.Add(item);
			m_scrollDirty = true;
		}

		/// <summary>
		/// The item is removed by list index. m_selItem is not adjusted here, so it keeps the same
		/// index number.
		/// </summary>
		public void RemoveItem(int item)
		{
			m_list.RemoveAt(item);
			m_scrollDirty = true;
		}

		/// <summary>
		/// Unlike AddItem and RemoveItem, clearing also drops the selection and repaints at once.
		/// </summary>
		public void ClearList()
		{
			m_list.Clear();
			m_selItem = -1;
			m_scrollDirty = true;
			Invalidate();
		}

		/// <summary>
		/// The scroll bar itself goes back to 0 on the next paint, when RecalcScrollBar copies
		/// m_scrollValue into it.
		/// </summary>
		public void ResetScrollPos()
		{
			m_scrollValue = 0;
			m_selItem = -1;
			m_scrollDirty = true;
			Invalidate();
		}
		
		public event EventHandler CloseUp;
		public event EventHandler ValueChanged;
        public event EventHandler DeleteActivity;
        public event EventHandler EditActivity;


		/// <summary>
		/// A selection is required: when m_selItem is -1 the ArrayList indexer throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public string Value
		{
			get
			{
                ActivityPickerItem selObj = (ActivityPickerItem)m_list[m_selItem];
				return selObj.ActivityID;
			}
		}


        public int Count
        {
            get
            {
                return this.m_list.Count;
            }
        }

        public ActivityPickerItem SelectedItem
        {
            get
            {
                //assigned a null when list is empty accessed
                if (m_selItem == -1)
                {
                    // With nothing selected, each call builds a new placeholder item rather than
                    // returning null, so callers can read it without a null check.
                    return new ActivityPickerItem("00000000", "FoodItem from the menu.",  
                        "Click Here To Select A", 0, 0, 0, 0, 0, 0);
                }
                ActivityPickerItem selObj = (ActivityPickerItem)m_list[m_selItem];
                return selObj;
            }
        }

        /// <summary>
        /// This property can only be written. The text is drawn in each row's right-hand box, and
        /// Invalidate makes the change show on the next paint.
        /// </summary>
        public string SetUnitAbrev
        {
            set
            {
                m_unitAbrev = value;
                Invalidate();
            }
        }
		#endregion

		#region private
		/// <summary>
		/// A value of -1 means no row is selected; any other value is an index into m_list.
		/// </summary>
		int m_selItem = -1;
        public string m_unitAbrev = "Mets";
        /// <summary>
        /// List changes set this flag, and RecalcItems rebuilds the scroll bar range only while it
        /// is true.
        /// </summary>
        bool m_scrollDirty = true;
		#endregion

		#region implementation

		/// <summary>
		/// The order matters here: the bitmap must match the current size, and RecalcItems must set
		/// the row height, top row and visible count before DrawItems uses them. The screen then
		/// gets the finished image in a single DrawImage call.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap();
			RecalcItems(e.Graphics);

			Graphics g = Graphics.FromImage(m_bmp);
			DrawItems (g);
			g.Dispose();
			e.Graphics.DrawImage(m_bmp, 0, 0);			
		}

        /// <summary>
        /// This is left empty so the background is not erased before the bitmap is drawn over the
        /// list area.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
		}

		/// <summary>
		/// This also runs when RecalcItems or RecalcScrollBar change Value, so m_scrollValue
		/// follows those changes too.
		/// </summary>
		private void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			m_scrollValue = m_scrollBar.Value;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown  (e);

			// The hit test uses the layout from the last paint, so a press below the last row or
			// exactly on a row boundary gives -1.
			int item = HitTest(e.X, e.Y);
			
			// A press on a different row, or on empty space while a row is selected, changes the
			// selection (possibly to -1) and raises ValueChanged.
			if (item != m_selItem)
			{
				m_selItem = item;
				if(ValueChanged != null) ValueChanged(this, EventArgs.Empty);
			}
			else
			{
                // A second press on the selected row checks its buttons. A button press hides the
                // popup and raises its event only if a handler is attached, and otherwise does
                // nothing. A press on any other part of the row closes the popup.
                switch (ButtonHitTest(e.X, e.Y))
                {
                    case 2:
                        if (DeleteActivity != null)
                        {
                            this.Hide();
                            DeleteActivity(this, EventArgs.Empty);
                        }
                        break;
                    case 1:
                        if (EditActivity != null)
                        {
                            this.Hide();
                            EditActivity(this, EventArgs.Empty);
                        }
                        break;
                    default:
                        Close();
                        break;
                }

            }
			// Update forces the repaint to happen now, so the new selection shows before this
			// handler returns.
			Invalidate();
			Update();
		}


		private void RecalcItems(Graphics g)
		{
			// The row height is twice the height of one line in the bold description font; for
			// example, a 10-pixel line gives 20-pixel rows.
			m_textHeight    = g.MeasureString("W", m_fontDescription).ToSize().Height;
			m_itemHeight = m_textHeight * 2;
			
			m_topItem = m_scrollValue;
			// This rounds Height / m_itemHeight up and then subtracts one. With Height 141 and
			// 20-pixel rows, (141 + 19) / 20 = 8, which leaves 7 rows.
			m_visibleCount = (this.Height + m_itemHeight - 1) / m_itemHeight - 1;

			// A selected row inside the visible range takes two slots, so one fewer row fits. For
			// example, top 0 with 7 slots and selection 3 leaves 6 rows.
			if (m_selItem > m_topItem - 1 && m_selItem < m_topItem + m_visibleCount - 1)
			{
				m_visibleCount--;
			} 
			else if (m_selItem == m_topItem + m_visibleCount - 1)
			{
				// If the selection lands on the last slot, its lower half would fall below the
				// bottom, so the list scrolls down one row. For example, top 0, 7 slots and
				// selection 6 become top 1 with 6 rows. Changing Value also fires
				// scrollBar_ValueChanged.
				m_topItem++;
				m_scrollBar.Value++;
				m_visibleCount--;
			}
			if (m_scrollDirty)RecalcScrollBar();
		}
				

		private void RecalcScrollBar()
		{
			// The Maximum is two less than the item count and never goes below 0; for example, 10
			// items give 8.
			m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);
			// LargeChange is one less than the number of visible rows, with a minimum of 1.
			m_scrollBar.LargeChange = Math.Max(m_visibleCount - 1, 1);
			// Scrolling is turned off when every item fits.
			m_scrollBar.Enabled = m_visibleCount < m_list.Count;
			m_scrollBar.Value = m_scrollValue;
			m_scrollDirty = false;
		}

		private void DrawItems(System.Drawing.Graphics g)
		{
            // Height is forced to seven rows plus one pixel on every paint; with 20-pixel rows
            // that is 141. If this changes the size, CreateMemoryBitmap reallocates the bitmap on
            // the next paint.
            this.Height = m_itemHeight * 7 + 1;
			g.Clear(BackColor);
			// r is the list area to the left of the scroll bar, and its bottom pixel row is left
			// free for the frame.
			Rectangle r = new Rectangle(0, 0, this.Width - Const.ScrollBarWidth, this.Height - 1);
            int yOffset = 0; 
			int itemIndex = 0;


			for(int i = 0; i < m_visibleCount; i++)
			{
				itemIndex = i + m_topItem;
				// Slots past the end of the list draw nothing.
				if (itemIndex < m_list.Count)
				{
					bool selItem = (m_selItem == itemIndex);
					if(selItem)
					{
						// The selected row fills two row heights, but the dark box covers only its
						// upper half.
						g.FillRectangle(m_brushSelBack, 0, yOffset, r.Width, m_itemHeight * 2);
						g.FillRectangle(m_brushSelIntensityBox, r.Width-Const.IntensityBoxWidth, yOffset+1, Const.IntensityBoxWidth, m_itemHeight-1);
						g.DrawRectangle(new Pen (Color.Black), 1, yOffset, r.Width - 1, m_itemHeight * 2 - 1);
					}
					else 
					{			
						// Unselected rows alternate colors by index parity. They start one pixel
						// down so the separator line above them stays visible.
						g.FillRectangle((itemIndex % 2 > 0) ? m_brushEvenBack : m_brushOddBack, 0, yOffset + 1, r.Width, m_itemHeight-1);
						g.FillRectangle(m_brushPointBox, r.Width-Const.IntensityBoxWidth, yOffset+1, Const.IntensityBoxWidth, m_itemHeight-1);
					}					
					ActivityPickerItem item = (ActivityPickerItem)m_list[itemIndex];
					
                    SolidBrush curBrush = m_brushText;
					  //The PPC screen wont show the whole string. It will mask part of it (300+ pixels from edge) so truncate string
					string desc = item.ActivityName;
					if( desc.Length > Const.DescriptionTextLimit)
					{
						desc = desc.Substring(0, Const.DescriptionTextLimit) + "...";
					}
					g.DrawString(desc, m_fontDescription, selItem ? m_brushSelText : curBrush, 29, yOffset);

					int descTop = yOffset + 12;
					 //The PPC screen wont show the whole string. It will mask part of it (300+ pixels from edge) so truncate string
					string bigger_desc = item.Description;
					if( bigger_desc.Length > Const.BigDescriptionTextLimit)
					{
						bigger_desc = bigger_desc.Substring(0, Const.BigDescriptionTextLimit) + "...";
					}
					g.DrawString(bigger_desc, m_fontDetails, selItem ? m_brushSelText : curBrush, 33, descTop);
                    
                    
                    //Metabolic Word
                    g.DrawString(m_unitAbrev, m_fontIntensity,
                        selItem ? new SolidBrush(ActivityPickerPopup.Const.PointBoxColor) : new SolidBrush(ActivityPickerPopup.Const.SelPointBoxColor),
                        Width-Const.IntensityBoxWidth-5, yOffset+15);

                    //Metabolic Factor Number Integer Part Only
                    double bfactor = Math.Round(item.BFactor);
                    // The factor is rounded and shifted 4 pixels further left for each digit. For
                    // example, 12 is drawn at Width - 39 and 7 at Width - 35.
                    g.DrawString(bfactor.ToString(), m_fontUnit,
                        selItem ? new SolidBrush(ActivityPickerPopup.Const.EvenBackColor) : new SolidBrush(ActivityPickerPopup.Const.SelPointBoxColor),
                        Width - (31 + bfactor.ToString().Replace(".","").Length*4), yOffset);

                    
                    //Mets Icon
					g.DrawImage(m_icons[(int)item.AIcon -1], new Rectangle(3, yOffset+2, Const.IconSize.Width, Const.IconSize.Height),
						0, 0, Const.IconSize.Width, Const.IconSize.Height, GraphicsUnit.Pixel, m_iconAttributes);  
                    
                    //Detail Section Display
					if (selItem)
					{
						// The detail lines sit 24 and 36 pixels below the row top, under the name
						// and description lines at 0 and 12.
						int detTop     = yOffset + 12 + 12;
                        int detTopTwo = detTop + 12;
                        // AType picks the detail layout: 1 shows sets, reps and weight, 2 shows
                        // laps, distance and speed, and 3 shows an intensity level. Any other
                        // value draws no details but still draws the buttons.
                        switch ((int)item.AType )
                        {
                            case 1:
                                string setStr = item.VarA.ToString();
                                g.DrawString("Sets:"+setStr, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColSets, detTop);
                                string rptsStr =  item.VarB.ToString();
								g.DrawString("Reps:"+rptsStr, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColReps, detTop);
                                string wtStr = item.VarC.ToString();
								g.DrawString("Wt:"+wtStr, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColWeight, detTop);
                                // For types 1 and 2, the calories line passes BFactor to
                                // Health.calcCalsForMet with a second argument of 1.
                                string calsPerH = "Calories/Hour:" + Health.calcCalsForMet(item.BFactor, 1);
                                g.DrawString(calsPerH, m_fontDetails,
                                    m_brushSelIntensityBox, Const.ColLifestyleCals, detTopTwo);
                                break;
                            case 2:
                                string lapsStr = "Laps:" + item.VarA.ToString();
                                g.DrawString(lapsStr, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColLaps, detTop);
                                // The distance and speed units follow the Metric setting, which is
                                // read on every paint.
                                string distStr = "Dist:" + item.VarB.ToString() +  (Global.Settings.GetBool("Metric") ? "km." : "mi.");
                                g.DrawString(distStr, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColDistance, detTop);
                                string spdStr = "Spd:" + item.VarC.ToString() + (Global.Settings.GetBool("Metric") ? "km/h" : "mph");
                                g.DrawString(spdStr, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColSpeed, detTop);
                                string calPerH = "Calories/Hour:" + Health.calcCalsForMet(item.BFactor, 1);
                                g.DrawString(calPerH, m_fontDetails,
                                    m_brushSelIntensityBox, Const.ColLifestyleCals, detTopTwo);
                                break;
                            case 3:
                                string intNumLab = "Intensity Level:" + item.VarA.ToString();
                                g.DrawString(intNumLab, m_fontDetails,
                                            m_brushSelIntensityBox , Const.ColLaps, detTop);
                                // Type 3 passes VarA, the intensity level, in place of BFactor.
                                string calHour = "Calories/Hour:" + Health.calcCalsForMet(item.VarA, 1);
                                g.DrawString(calHour, m_fontDetails,
                                    m_brushSelIntensityBox, Const.ColLifestyleCals, detTopTwo);
                                break;
                        }
						
                        //Edit Button Write 
                        g.DrawImage(bluebutton,new Rectangle(Const.EditButtonLoc.X,
                            yOffset + Const.EditButtonLoc.Y, Const.ButtonSize.Width, Const.ButtonSize.Height), 
                            0, 0, bluebutton.Width, bluebutton.Height, GraphicsUnit.Pixel, m_iconAttributes);
                        // The Edit and Del images and labels use EditButtonLoc and DelButtonLoc,
                        // so they line up with the areas ButtonHitTest checks.
                        g.DrawString("Edit", m_fontDetails,
                            m_brushSelIntensityBox , Const.EditButtonLoc.X+1, 
                                                yOffset + Const.EditButtonLoc.Y+5);
                                           
                      //Delete Button Write
                        g.DrawImage(greenbutton,new Rectangle(Const.DelButtonLoc.X,
                            yOffset + Const.DelButtonLoc.Y, Const.ButtonSize.Width, Const.ButtonSize.Height), 
                            0, 0, greenbutton.Width, greenbutton.Height, GraphicsUnit.Pixel, m_iconAttributes);
                        g.DrawString("Del", m_fontDetails,
                            m_brushSelIntensityBox , Const.DelButtonLoc.X+2, 
                             yOffset + Const.DelButtonLoc.Y+5);
                    } 
                    
                    //Want to a account for extra space occupied by buttons
                    yOffset += m_itemHeight;
                    // The selected row moves yOffset down by a second row height, matching its
                    // double-height background and the layout that HitTest walks.
                    if(selItem) 
                        yOffset += m_itemHeight;

					// No separator is drawn on or past the bottom edge.
					if (yOffset < this.Height)
					{
                        g.DrawLine(m_penSep, 0, yOffset, r.Width, yOffset);
					}
				}
			}
			// Two nested rectangles make a two-pixel frame around the list area.
			g.DrawRectangle(new Pen(Const.FrameColor), r);
			r.Inflate(1, 1);
			g.DrawRectangle(new Pen(Const.FrameColor), r);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);			
		}



		private void DrawProgress(Graphics g, int progress, bool enabled, int x, int y)
		{
			g.FillRectangle(enabled ? m_brushProgress : m_brushProgressComplete, x, y + 2, progress * Const.ProgressWidth / 100, Const.ProgressHeight);
			g.DrawRectangle(m_penProgress, x, y + 2, Const.ProgressWidth, Const.ProgressHeight);
		}



		/// <summary>
		/// The method walks the visible rows from m_topItem using the same heights as DrawItems and
		/// returns the row index under y, or -1. Bounds are strict, so a press exactly on a row
		/// boundary hits nothing. For example, with 20-pixel rows, top 0 and row 1 selected, y 30
		/// falls in row 1 (20 to 60), but y 20 gives -1. x is never checked.
		/// </summary>
		private int HitTest(int x, int y)
		{
			int itemTop = 0;
            int itemInd = 0;
			
			for(int i = 0; i < m_visibleCount; i++)
			{
				itemInd = i + m_topItem;
				if (itemInd >= m_list.Count)
				{
					return -1;
				}

				int itemBottom = (itemInd == m_selItem) ? itemTop + m_itemHeight * 2 : itemTop + m_itemHeight;
				if (y > itemTop && y < itemBottom)
				{
					return itemInd;
				}
				
				itemTop += m_itemHeight;
				if (itemInd == m_selItem)
				{
                    itemTop += m_itemHeight;
				}
				
				if (itemTop > this.Height)
				{				
					return -1;
				}
			}
			return -1;
		}

        /// <summary>
        /// The selected row's top is found by counting the single-height rows above it, which works
        /// because only the selected row is double height. For example, selection 4, top 2 and
        /// 20-pixel rows give 40. The result is Edit (1), Del (2) or -1, using strict bounds as in
        /// HitTest.
        /// </summary>
        private int ButtonHitTest(int x, int y)
        {
            int itemTop = 0;
            itemTop = (m_selItem - m_topItem) * m_itemHeight;

            if (x > Const.EditButtonLoc.X && x < Const.EditButtonLoc.X + Const.ButtonSize.Width &&
                                            y > itemTop + Const.EditButtonLoc.Y && y < itemTop + Const.EditButtonLoc.Y + Const.ButtonSize.Height)
            {
                return (int)Const.ButtonType.Edit;
            }
            else if (x > Const.DelButtonLoc.X && x < Const.DelButtonLoc.X + Const.ButtonSize.Width &&
                                            y > itemTop + Const.DelButtonLoc.Y && y < itemTop + Const.DelButtonLoc.Y + Const.ButtonSize.Height)
            {
                return (int)Const.ButtonType.Del;
            }
            return -1;
        }

		/// <summary>
		/// All brushes take Const colors except m_brushText, which takes ForeColor once here, so
		/// later ForeColor changes made through Display do not change the row text color.
		/// </summary>
		private void CreateGdiObjects()
		{
			m_fontDescription = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
			m_fontDetails = new Font (Const.FontName, Const.DescFontSize, FontStyle.Regular);
			m_fontIntensity = new Font(Const.FontName, Const.SubFontSize, FontStyle.Bold);
			m_fontUnit = new Font(Const.FontName, Const.TFontSize, FontStyle.Bold);
            m_brushText = new SolidBrush (ForeColor);
			m_brushClosedText = new SolidBrush (Const.ClosedForeColor);
			m_brushSelText = new SolidBrush ( Const.SelForeColor);
			m_brushWhiteText = new SolidBrush (Const.WhiteColor);
			m_brushSelBack = new SolidBrush (Const.SelBackColor);
			m_brushEvenBack = new SolidBrush (Const.EvenBackColor);
			m_brushOddBack = new SolidBrush (Const.OddBackColor);
			m_brushPointBox = new SolidBrush (Const.PointBoxColor);
			m_brushSelIntensityBox = new SolidBrush (Const.SelPointBoxColor);			
			m_penSep = new Pen(Const.SepLine);
			m_brushProgress = new SolidBrush(Const.ProgressColor);
			m_penProgress = new Pen(Const.ProgressFrameColor);
		}

		private void CreateMemoryBitmap()
		{
            // The bitmap is reallocated only when the size changes, and it covers everything left
            // of the scroll bar. Each time, the scroll bar is placed again along the right edge at
            // full height.
            if (m_bmp == null || m_bmp.Width != this.Width - Const.ScrollBarWidth || m_bmp.Height != this.Height)
            {
                m_bmp = new Bitmap(this.Width - Const.ScrollBarWidth, this.Height);

                m_scrollBar.Left = this.Width - Const.ScrollBarWidth;
                m_scrollBar.Top = 0;
                m_scrollBar.Width = Const.ScrollBarWidth;
                m_scrollBar.Height = this.Height;
            }
		}
		#endregion

		#region interface

		/// <summary>
		/// The popup hides before raising CloseUp, so handlers see it already hidden.
		/// </summary>
		private void Close()
		{
			this.Hide();
			if (CloseUp != null) CloseUp(this, EventArgs.Empty);
		}

		/// <summary>
		/// Colors and position are applied only when showing; hiding just clears Visible. BackColor
		/// is the color DrawItems clears the bitmap with.
		/// </summary>
		public void Display(bool visible, int x, int y, Color backColor, Color foreColor)
		{
			if (visible)
			{
				this.BackColor = backColor;
				this.ForeColor = foreColor;
				this.Left = x;
				this.Top = y;

				this.BringToFront();
				this.Focus();
			}
			this.Visible = visible;
		}
		#endregion



		#region Controls

		private VScrollBar m_scrollBar;
		private ArrayList m_list;
		private int m_topItem;
		private int m_visibleCount;
		private int m_itemHeight;
		private int m_textHeight;
		private int m_scrollValue;
		private Bitmap m_bmp;
		private Bitmap[] m_icons;
		private ImageAttributes m_iconAttributes;
		private Font m_fontDescription;
		private Font m_fontDetails;
		private Font m_fontUnit;
        private Font m_fontIntensity;
		private Pen m_penSep;
		private Pen m_penProgress;
		private SolidBrush m_brushText;
		private SolidBrush m_brushClosedText;
		private SolidBrush m_brushSelText;
		private SolidBrush m_brushSelBack;
		private SolidBrush m_brushProgress;
        private SolidBrush m_brushProgressComplete;
		private SolidBrush m_brushPointBox;
        private SolidBrush m_brushSelIntensityBox;
        private SolidBrush m_brushEvenBack;
        private SolidBrush m_brushOddBack;
        private SolidBrush m_brushWhiteText;

		#endregion
	}
}
