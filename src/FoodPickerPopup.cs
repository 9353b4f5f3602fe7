/*
 * Implements a hand-drawn, scrollable pop-up list of food items in which one tapped row expands to
 * show portion, macro-nutrient values and Edit/Del buttons. Callers fill the list with AddItem and
 * show it with Display. OnPaint then calls CreateMemoryBitmap, RecalcItems and DrawItems in that
 * order, drawing into an off-screen bitmap that is copied to the screen. Taps go through HitTest,
 * which uses the same row layout as DrawItems, and then ButtonHitTest. The result reaches the
 * owner through the ValueChanged, EditFood, DeleteFood and CloseUp events. m_selItem, m_topItem,
 * m_visibleCount and m_itemHeight are shared between painting and hit testing, so hit tests rely
 * on the values from the last paint.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace ObtaNex
{
	public class FoodPickerPopup : System.Windows.Forms.Control
	{
		public event System.EventHandler CloseUp;
		public event System.EventHandler ValueChanged;
        public event System.EventHandler DeleteFood;
        public event System.EventHandler EditFood;

		/// <summary>
		/// Returns the FoodID of the selected entry by indexing m_list with m_selItem, so it
		/// expects a selection between 0 and Count - 1.
		/// </summary>
		public string Value
		{
			get 
			{
				FoodPickerItem item = m_list[m_selItem] as FoodPickerItem;
				return item.FoodID;
			}
		}

		public int Count
		{
			get
			{
				return m_list.Count;
			}
		}

		/// <summary>
		/// With no selection (m_selItem == -1) this builds and returns a new placeholder item
		/// instead of indexing the list. Otherwise it returns the stored item itself.
		/// </summary>
		public FoodPickerItem SelectedItem
		{
			get
			{
                if (this.m_selItem == -1)
                {
                    FoodPickerItem fpi = new FoodPickerItem("00000000", "Food Item ", "Tap Here To Select A", 0, 0, 0, 0, 0, 0, "none", 0, 0);
                    return fpi;
                }
                else
                {
                    FoodPickerItem item = m_list[m_selItem] as FoodPickerItem;
        			return item;
                }
			}
		}

		/// <summary>
		/// Repaints with the new abbreviation. DrawItems overwrites m_unitAbrev on every paint when
		/// the active user's UnitType is unit, calorie, carb, fat or fiber, so the value set here
		/// only lasts for other unit types.
		/// </summary>
		public string SetUnitAbrev
		{
			set 
			{
				m_unitAbrev = value;
				this.Invalidate(); 
			}
		}

		/// <summary>
		/// Layout and colour settings shared by drawing and hit testing. The Col values are x
		/// offsets of the Fat, Fib, Pro and Carb labels in an expanded row. The TextLimit values
		/// are character counts after which text is cut and "..." is added.
		/// </summary>
		private class Const
		{
			public const string FontName = "Arial";
			public const float  FontSize = 8;
            public const float  DescFontSize = 7;
            public const float TFontSize = 10.5f;
            public const float  SubFontSize = 6;

            public const int DescriptionTextLimit = 23;
            public const int BigDescriptionTextLimit = 38;
            public const int UserNameTextLimit = 15;
            
            public const int ColMenu = 8;
			public const int ColFat = 12;
			public const int ColFiber = 55;
			public const int ColPro = 89;
			public const int ColCarbs = 125;
			public const int PointBoxWidth = 35;
            public const int ColUserName = 29;
			public const int ColDate = ColUserName;
			public const int ScrollBarWidth = 14;

			public const int ProgressHeight = 8;
			public const int ProgressWidth = 48;

			public const int ControlWidth = 220;
			public const int ControlHeight = 200;

			public static System.Drawing.Color ForeColor = Color.Black;
			public static System.Drawing.Color BackColor = Color.White;
			public static System.Drawing.Color SelBackColor = Color.Black;
			public static System.Drawing.Color EvenBackColor = Color.FromArgb(192, 224, 244);
			public static System.Drawing.Color OddBackColor = Color.White;
			public static System.Drawing.Color FrameColor = Color.DarkGray;
			public static System.Drawing.Color SelForeColor = Color.White;
			public static System.Drawing.Color ClosedForeColor = Color.DimGray;
			public static System.Drawing.Color WhiteColor = Color.White;
		    public static System.Drawing.Color PointBoxColor = Color.Gold;
            public static System.Drawing.Color SelPointBoxColor = Color.White;
			public static System.Drawing.Color SepLine = Color.FromArgb(128, 128, 128);
			public static System.Drawing.Color ProgressColor = Color.Black;
			public static System.Drawing.Color ProgressFrameColor = Color.Black;

            /// <summary>
            /// Edit and Del button rectangles, given relative to the top of the selected row.
            /// ButtonHitTest and DrawItems both read these, so moving a button here moves its hit
            /// area too.
            /// </summary>
            public static System.Drawing.Size ButtonSize = new Size(24, 12);
            public static Point EditButtonLoc = new Point(187, 9);
            public static Point DelButtonLoc = new Point(187, 24);
            public enum ButtonType { Edit=1, Del=2 };
		}

		/// <summary>
		/// GDI objects are created first because they use the ForeColor assigned just above. The
		/// control starts hidden at 0,0 with a size of 220 x 200.
		/// </summary>
		public FoodPickerPopup()
		{
			this.BackColor = Const.BackColor;
			this.ForeColor = Const.ForeColor;

			CreateGdiObjects();

            m_iconAttributes = new ImageAttributes();
            // Maps pure white to transparent, so the white backgrounds of the button GIFs are not
            // drawn over the selected row.
            m_iconAttributes.SetColorKey(Color.White, Color.White);

			m_list = new ArrayList();
			m_scrollBar = new VScrollBar();
			m_scrollBar.BackColor = Const.EvenBackColor;
			m_scrollBar.ForeColor =	Const.OddBackColor;
			m_scrollBar.ValueChanged += new System.EventHandler(scrollBar_ValueChanged);
			this.Controls.Add(m_scrollBar);
			
			this.Visible = false;
			this.Location = new System.Drawing.Point(0, 0);
			this.Size = new System.Drawing.Size(Const.ControlWidth, Const.ControlHeight);
		}

		/// <summary>
		/// Only marks the scroll range as stale; nothing is repainted until the next Invalidate,
		/// when RecalcItems rebuilds the scroll bar.
		/// </summary>
		public void AddItem(FoodPickerItem item)
		{
			m_list.Add(item);
			m_scrollDirty = true;
		}

		public void RemoveItem(int item)
		{
			m_list.RemoveAt(item);
			m_scrollDirty = true;
		}

		/// <summary>
		/// Also clears the selection, so SelectedItem returns the placeholder afterwards and the
		/// list repaints at once.
		/// </summary>
		public void ClearList()
		{
			m_list.Clear();
			m_selItem = -1;
			m_scrollDirty = true;
            this.Invalidate();
		}

        /// <summary>
        /// Only m_scrollValue is reset here. The scroll bar's own Value is brought back to 0 by
        /// RecalcScrollBar on the next paint, because m_scrollDirty is set.
        /// </summary>
        public void ResetScrollPos()
        {
            m_scrollValue = 0;
            m_selItem = -1;
            m_scrollDirty = true;
            this.Invalidate();
        }

		/// <summary>
		/// Double buffering: measure first, so the row metrics are current, then draw everything
		/// into m_bmp and copy it to the screen in one DrawImage call.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap();
			RecalcItems(e.Graphics);

			Graphics bmpGraph = Graphics.FromImage(m_bmp);

			DrawItems(bmpGraph);
			bmpGraph.Dispose();
			
			e.Graphics.DrawImage(m_bmp, 0, 0);
		}

		/// <summary>
		/// Left empty on purpose; DrawItems clears the whole bitmap itself, so erasing the
		/// background here would only add flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
		}

		/// <summary>
		/// Tapping a row other than the selected one, including empty space where HitTest gives -1,
		/// changes the selection and raises ValueChanged. Tapping the selected row again checks the
		/// Edit/Del buttons. A tap on neither closes the pop-up.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			int hit = HitTest(e.X, e.Y);

			if(hit != m_selItem)
			{
				m_selItem = hit;
				if(ValueChanged != null)
					ValueChanged(this, System.EventArgs.Empty);
			}else{
                switch (ButtonHitTest(e.X, e.Y))
                {
                    // The pop-up is hidden only when someone is subscribed, and before the event
                    // is raised, so the handler runs with the list already hidden.
                    case (int)Const.ButtonType.Del:
                    {
                        if (DeleteFood != null)
                        {
                            this.Hide();
                            DeleteFood(this, System.EventArgs.Empty);
                        }
                        break;
                    }
                    case (int)Const.ButtonType.Edit:
                    {
                        if (EditFood != null)
                        {
                            this.Hide();
                            EditFood(this, System.EventArgs.Empty);
                        }
                        break;
                    }
                    default:
                    {
                        Close();    
                        break;
                    }
                }
			}
			// Update forces the repaint to happen now, so the expanded row follows the tap
			// immediately.
			this.Invalidate();
			this.Update();
		}

        

		/// <summary>
		/// Copies the scroll position into m_scrollValue; RecalcItems turns it into m_topItem on
		/// the next paint.
		/// </summary>
		private void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			m_scrollValue = m_scrollBar.Value;
			Invalidate();
		}

		/// <summary>
		/// Row height is two lines of the bold description font plus 2. For example, a measured "W"
		/// height of 13 gives m_itemHeight 28. With Height 197, m_visibleCount = (197 + 27) / 28 -
		/// 1 = 7.
		/// </summary>
		private void RecalcItems(Graphics g)
		{
			m_textHeight = g.MeasureString("W", m_fontDescription).ToSize().Height;
			m_itemHeight = m_textHeight * 2 + 2;
			
			m_topItem = m_scrollValue;
			m_visibleCount = (this.Height + m_itemHeight - 1) / m_itemHeight - 1;

            // The selected row is drawn at double height, so when it lies inside the window one
            // fewer row fits. If it is the last visible row, the window scrolls down by one so its
            // expanded part stays on screen.
            if (m_selItem > (m_topItem - 1) && m_selItem < ((m_topItem + m_visibleCount)-1))
            {
                m_visibleCount--;
            }
            else if(m_selItem == (m_topItem+m_visibleCount)-1)
            {
                m_topItem++;
                m_scrollBar.Value++;
                m_visibleCount--;
            }	

			if (m_scrollDirty)
				RecalcScrollBar();
		}

		private void RecalcScrollBar()
		{
			// Maximum is Count - 2, never below 0; with 10 items the bar ranges from 0 to 8. The
			// bar is enabled only when there are more items than visible rows.
			m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);	
            m_scrollBar.LargeChange = ( Math.Max(m_visibleCount - 1, 1) );
            m_scrollBar.Enabled = ( m_visibleCount < m_list.Count );
			m_scrollBar.Value = m_scrollValue;
			m_scrollDirty = false;
		}

		/// <summary>
		/// Forces the control to exactly seven rows plus one pixel. The next RecalcItems uses this
		/// height to compute m_visibleCount.
		/// </summary>
		private void DrawItems(Graphics g)
		{
			this.Height = m_itemHeight * 7 + 1;

			g.Clear(this.BackColor);
            SolidBrush currBrush;

            switch (Global.ActiveUser.UnitType.ToLower())
            {
                case "unit" :
                    {
                        m_unitAbrev = "Uts.";
                        break;
                    }
                case "calorie" :
                    {
                        m_unitAbrev = "Cal.";
                        break;
                    }
                case "carb":
                    {
                        m_unitAbrev = "Carb";
                        break;
                    }
                case "fat":
                    {
                        m_unitAbrev = "Fat";
                        break;
                    }
                case "fiber":
                    {
                        m_unitAbrev = "Fib";
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

			// The 14 pixels subtracted here equal Const.ScrollBarWidth, so rows stop where the
			// scroll bar begins.
			Rectangle rcItems = new Rectangle(0, 0, this.Width - 14, this.Height - 1);
			
			int YItem = 0;
            int visItems = 0;
			
            // Computed once before the loop; it picks which nutrient value is shown large in each
            // row's point box.
            string unitType = Global.ActiveUser.UnitType.ToLower();

            for (int i = 0; i < m_visibleCount; i++)
			{
                visItems = i + m_topItem;
                if (visItems < this.m_list.Count)
                {
                    bool selected = (m_selItem == visItems);
					
                    // A selected row gets a black fill and border two rows tall. Other rows
                    // alternate: odd indices use m_brushEvenBack (light blue) and even indices use
                    // m_brushOddBack (white).
                    if (selected)
                    {
                        g.FillRectangle(m_brushSelBack, 0, YItem, rcItems.Width, m_itemHeight * 2);
                        g.DrawRectangle(new Pen(System.Drawing.Color.Black), 1, YItem, rcItems.Width -1, m_itemHeight * 2 -1);
                    }
                    else
                        g.FillRectangle((visItems % 2 > 0) ? m_brushEvenBack : m_brushOddBack, 0, YItem + 1, rcItems.Width, m_itemHeight - 1);

                    FoodPickerItem item = m_list[visItems] as FoodPickerItem;
                            
					currBrush = m_brushText;

					string description = item.FoodName;
					// Names longer than 23 characters keep their first 23 and gain "...". A
					// 30-character name is drawn as 26 characters.
					if (description.Length > Const.DescriptionTextLimit)
						description = description.Substring(0, Const.DescriptionTextLimit) + "...";

					g.DrawString(description, m_fontDescription, (selected) ? m_brushSelText : currBrush, 3, YItem);

                    //START DESCRIPTION DISPLAY SECTION
                    int descriptionYPos = YItem + 12;

                    string description1 = item.Description;
                    if (description1.Length > Const.BigDescriptionTextLimit)
                        description1 = description1.Substring(0, Const.BigDescriptionTextLimit) + "...";

                    g.DrawString(description1, m_fontDetails, (selected) ? m_brushSelText : currBrush, 3, descriptionYPos);
                    //END DESCRIPTION DISPLAY SECTION
					
                    if(selected)
                    {
                        // The 35-pixel box at the right edge of the row area holds the unit
                        // abbreviation and value. It is gold for normal rows and white when
                        // selected, and the text colours swap to match.
                        g.FillRectangle(m_brushSelPointBox, rcItems.Width - 35, YItem + 1, 35, m_itemHeight - 1);
                       
                    }
					else
                    { 
						g.FillRectangle(m_brushPointBox, rcItems.Width - 35, YItem + 1, 35, m_itemHeight - 1);
					}
					

					g.DrawString(m_unitAbrev, m_fontUnits, 
						(selected) ? new System.Drawing.SolidBrush(Const.PointBoxColor) : new System.Drawing.SolidBrush(Const.SelPointBoxColor), 
						this.Width - 40, YItem + 15);


                    // Stays 0 when the user's UnitType matches none of the five known kinds.
                    double unitValue = 0;
                    switch (unitType)
                    {
                        case "unit" :
                        {
                            unitValue = item.Units;
                            break;
                        }
                        case "calorie" :
                        {
                            unitValue = item.Cals;
                            break;
                        }
                        case "carb":
                        {
                            unitValue = item.Carb;
                            break;
                        }
                        case "fat":
                        {
                            unitValue = item.Fat;
                            break;
                        }
                        case "fiber":
                        {
                            unitValue = item.Fiber;
                            break;
                        }
                        default:
                        {
                            break;
                        }

                    }
                    
                    // The x position moves left by 4 pixels for each digit, with the decimal point
                    // not counted. For "12.5", three digits give Width - (31 + 12), which is 177
                    // at a width of 220.
                    g.DrawString(unitValue.ToString(), m_fontUnit,
                        (selected) ? new System.Drawing.SolidBrush(Const.PointBoxColor) : new System.Drawing.SolidBrush(Const.SelPointBoxColor),
						this.Width - (31 + (unitValue.ToString().Replace(".", "").Length*4)), YItem);
					
					if (selected)
					{
                        int fatPos, fiberPos, proPos;
						 
                        fatPos = YItem + 23;
						fiberPos = fatPos + 12;
                        
                        string sPortion = string.Format("Portion: {0} {1}", item.GmWt.ToString(), item.GmWtDesc);
                        if (sPortion.Length > Const.DescriptionTextLimit)
                            sPortion = sPortion.Substring(0, Const.DescriptionTextLimit) + "...";

                        g.DrawString(sPortion, m_fontDescription, m_brushSelPointBox, Const.ColMenu, fatPos);
						

						string fat;
                        fat = item.Fat.ToString();

                        g.DrawString("Fat:" + fat, m_fontDetails, m_brushSelPointBox, Const.ColFat, fiberPos);
						
						string fiber;
						fiber = item.Fiber.ToString();
						
                        g.DrawString("Fib:" + fiber, m_fontDetails, m_brushSelPointBox, Const.ColFiber, fiberPos);

						proPos = fiberPos;
						string pro;
						pro = item.Protein.ToString();
						
                        g.DrawString("Pro:" + pro, m_fontDetails, m_brushSelPointBox, Const.ColPro, proPos);

						string carbs;
						carbs = item.Carb.ToString();
						
                        g.DrawString("Carb:" + carbs, m_fontDetails, m_brushSelPointBox, Const.ColCarbs, proPos);
                        
                        
                        // The button images are scaled into ButtonSize at Const button locations
                        // offset by this row's top. This matches the rectangles ButtonHitTest
                        // checks. The white colour key lets the row background show through.
                        g.DrawImage(orangebutton, new Rectangle(Const.EditButtonLoc.X, YItem + Const.EditButtonLoc.Y, Const.ButtonSize.Width, Const.ButtonSize.Height), 0, 0, orangebutton.Width, orangebutton.Height, GraphicsUnit.Pixel, m_iconAttributes);
                        g.DrawString("Edit", m_fontDetails, m_brushSelPointBox, Const.EditButtonLoc.X+1, YItem + Const.EditButtonLoc.Y+5); 

                        g.DrawImage(redbutton, new Rectangle(Const.DelButtonLoc.X, YItem + Const.DelButtonLoc.Y, Const.ButtonSize.Width, Const.ButtonSize.Height), 0, 0, orangebutton.Width, orangebutton.Height, GraphicsUnit.Pixel, m_iconAttributes);
                        g.DrawString("Del", m_fontDetails, m_brushSelPointBox, Const.DelButtonLoc.X + 2, YItem + Const.DelButtonLoc.Y +5); 
					
                    }

					// Advances past the row, taking a second height step for the expanded selected
					// row. A separator is drawn only while still inside the control.
					YItem += m_itemHeight;

					if (selected)
						YItem += m_itemHeight;
					if (YItem < this.Height)
						g.DrawLine(m_penSep, 0, YItem, rcItems.Width, YItem);
                }
			}
			// The frame is drawn twice, the second time inflated by one pixel, which gives a
			// two-pixel border.
			g.DrawRectangle(new System.Drawing.Pen(Const.FrameColor), rcItems);
			rcItems.Inflate(1, 1);

			g.DrawRectangle(new System.Drawing.Pen(Const.FrameColor), rcItems);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		/// <summary>
		/// The filled width is a percentage of ProgressWidth; progress 50 fills 50 * 48 / 100 = 24
		/// pixels inside a 48 x 8 frame placed 2 pixels below y.
		/// </summary>
		private void DrawProgress(Graphics g, int progress, bool enabled, int x, int y)
		{
			g.FillRectangle((enabled) ? m_brushProgress : m_brushProgressComplete, 
				x, y + 2, 
				progress * Const.ProgressWidth / 100, Const.ProgressHeight);
			g.DrawRectangle(m_penProgress, 
				x, y + 2, 
				Const.ProgressWidth, Const.ProgressHeight);
		}

		/// <summary>
		/// Walks the rows in the same order and with the same heights as DrawItems; only the y
		/// coordinate matters. The bounds are strict, so a tap exactly on a separator line hits
		/// nothing. Tapping past the last item or below the control gives -1.
		/// </summary>
		private int HitTest(int x, int y)
		{
            int YItem = 0;
            int visItems = 0;
		
            for (int i = 0; i < m_visibleCount; i++)
			{
                visItems = i + m_topItem;
                if(visItems >= m_list.Count) return -1;

				int YNext = visItems == m_selItem ? YItem + m_itemHeight * 2 : YItem + m_itemHeight;
                if (y > YItem && y < YNext)
                    return visItems;
                
				YItem += m_itemHeight;
				if(visItems == m_selItem) YItem += m_itemHeight;
				if(YItem > this.Height) return -1;
				
            }
			return -1;
        }

        /// <summary>
        /// Every visible row above the selected one is a single height, so (m_selItem - m_topItem)
        /// * m_itemHeight is the selected row's top. The button rectangles are offset from there,
        /// with strict bounds on all sides.
        /// </summary>
        private int ButtonHitTest(int x, int y)
        {
            int YItem = 0;
                        
            YItem = (m_selItem - m_topItem) * m_itemHeight;

            if (x > Const.EditButtonLoc.X && x < Const.EditButtonLoc.X + Const.ButtonSize.Width && y > YItem + Const.EditButtonLoc.Y && y < YItem + Const.EditButtonLoc.Y + Const.ButtonSize.Height)
                return (int)Const.ButtonType.Edit;

            if (x > Const.DelButtonLoc.X && x < Const.DelButtonLoc.X + Const.ButtonSize.Width && y > YItem + Const.DelButtonLoc.Y && y < YItem + Const.DelButtonLoc.Y + Const.ButtonSize.Height)
                return (int)Const.ButtonType.Del;

            return -1;

        }

		private void CreateGdiObjects()
		{
            m_fontDescription = new System.Drawing.Font(Const.FontName, Const.FontSize, System.Drawing.FontStyle.Bold);
            m_fontDetails = new System.Drawing.Font(Const.FontName, Const.DescFontSize, System.Drawing.FontStyle.Regular);
            m_fontUnits = new System.Drawing.Font(Const.FontName, Const.SubFontSize, System.Drawing.FontStyle.Bold);
            m_fontUnit = new System.Drawing.Font(Const.FontName, Const.TFontSize, System.Drawing.FontStyle.Bold);
			
			m_brushText = new System.Drawing.SolidBrush(this.ForeColor);
			m_brushClosedText = new System.Drawing.SolidBrush(Const.ClosedForeColor);
			m_brushSelText = new System.Drawing.SolidBrush(Const.SelForeColor);
			m_brushWhiteText = new System.Drawing.SolidBrush(Const.WhiteColor);
			
			m_brushSelBack = new System.Drawing.SolidBrush(Const.SelBackColor);
			m_brushEvenBack = new System.Drawing.SolidBrush(Const.EvenBackColor);
			m_brushOddBack = new System.Drawing.SolidBrush(Const.OddBackColor);

			m_brushPointBox = new System.Drawing.SolidBrush(Const.PointBoxColor);
			m_brushSelPointBox = new System.Drawing.SolidBrush(Const.SelPointBoxColor);

			m_penSep = new System.Drawing.Pen(Const.SepLine);
			m_brushProgress = new System.Drawing.SolidBrush(Const.ProgressColor);
			m_penProgress = new System.Drawing.Pen(Const.ProgressFrameColor);
		}
		/// <summary>
		/// The bitmap excludes the scroll bar column and is rebuilt only when the control's size
		/// changes. The scroll bar is moved to the right edge at the same time.
		/// </summary>
		private void CreateMemoryBitmap()
		{
			if(m_bmp == null || m_bmp.Width != this.Width - Const.ScrollBarWidth || m_bmp.Height != this.Height)
			{
				m_bmp = new Bitmap(this.Width - Const.ScrollBarWidth, this.Height);
				m_scrollBar.Left = this.Width - Const.ScrollBarWidth;
				m_scrollBar.Top = 0;
				m_scrollBar.Width = Const.ScrollBarWidth;
				m_scrollBar.Height = this.Height;
			}
		}

		/// <summary>
		/// Resetting the scroll bar to 0 raises its ValueChanged when the value actually changes,
		/// which brings m_scrollValue back to the top for the next opening.
		/// </summary>
		private void Close()
		{
			this.Hide();
			m_scrollBar.Value = 0;
			if(CloseUp != null)
				CloseUp(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// Colours and position are applied only when showing; passing false just hides. BackColor
		/// is used by g.Clear behind the rows. The brushes built in CreateGdiObjects keep the
		/// colours they were created with.
		/// </summary>
		public void Display(bool visible, int x, int y, System.Drawing.Color backColor, System.Drawing.Color foreColor)
		{
			if(visible)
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

		/// <summary>
		/// Holds FoodPickerItem objects; indexes into it are shared by m_selItem, m_topItem and
		/// HitTest results.
		/// </summary>
		ArrayList	 m_list;
		/// <summary>
		/// Index of the expanded row, or -1 when nothing is selected.
		/// </summary>
		int			 m_selItem = -1;
		int			 m_topItem;
		int			 m_visibleCount;
		int			 m_itemHeight;
		int			 m_textHeight;
		VScrollBar   m_scrollBar;
		int			 m_scrollValue;
		/// <summary>
		/// Set by any change to the list or scroll position and cleared by RecalcScrollBar, so the
		/// scroll bar is rebuilt at most once per change.
		/// </summary>
		bool		 m_scrollDirty = true;

		public string    m_unitAbrev = "Uts.";
		Bitmap			 m_bmp;
        /// <summary>
        /// Both button images are loaded when the field initialisers run, before the constructor
        /// body. DrawItems uses orangebutton's size as the source rectangle for both images.
        /// </summary>
        Bitmap           orangebutton = Global.LoadImage("orangebutton.gif");
        Bitmap           redbutton = Global.LoadImage("redbutton.gif");
        ImageAttributes  m_iconAttributes;
		Font			 m_fontDescription;
        Font             m_fontDetails;
        Font             m_fontUnit;
		Font			 m_fontUnits;
		Pen				 m_penSep;

		Pen				 m_penProgress;
	
		SolidBrush		 m_brushText;
		SolidBrush		 m_brushClosedText;
		SolidBrush		 m_brushSelText;
		SolidBrush		 m_brushSelBack;
		SolidBrush		 m_brushProgress;
		SolidBrush		 m_brushProgressComplete;
		SolidBrush		 m_brushPointBox;
		SolidBrush	     m_brushSelPointBox;
        SolidBrush		 m_brushEvenBack;
		SolidBrush		 m_brushOddBack;
		SolidBrush		 m_brushWhiteText;

	}
}
