/*
 * Shows a list of CustomListBoxItem rows between a 20-pixel header image that shows a title and a
 * 25-pixel footer image that shows the item count. Each row has a bold name, a description line
 * and, optionally, a coloured box at the right holding ItemData and the DataCaption text. Each
 * paint runs CreateMemoryBitmap, then RecalcItems, then DrawItems into an off-screen bitmap before
 * copying it onto the control; a scroll bar beside the rows sets the top list index. Every mouse
 * click sets the selection from HitTest, which uses the row height and count from the last paint,
 * and raises LogItemSelected.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ObtaNex
{
	public class CustomListBoxItem
	{
		private string m_itemID;
		private string m_itemName;
		private string m_itemDesc;
		private double m_itemData;

		public string ID
		{
			get
			{
				return m_itemID;
			}
			set
			{
				m_itemID = value;
			}
		}

		public string Name
		{
			get
			{
				return m_itemName;
			}
			set
			{
				m_itemName = value;
			}
		}

		public string Description
		{
			get
			{
				return m_itemDesc;
			}
			set
			{
				m_itemDesc = value;
			}
		}

		public double ItemData
		{
			get
			{
				return m_itemData;
			}
			set
			{
				m_itemData = value;
			}
		}

		public CustomListBoxItem(string ID, string name, string desc, double data)
		{
			this.ID = ID;
			this.Name = name;
			this.Description = desc;
			this.ItemData = data;
		}
	}

	public class CustomListBoxControl : Control
	{

		/// <summary>
		/// Index into m_list of the selected row, or -1 for no selection.
		/// </summary>
		private int m_selItem = -1;
		public event EventHandler LogItemSelected;
		/// <summary>
		/// 0 selects the G* header and footer images and 1 the B* ones; see ImageColor.
		/// </summary>
		private int m_color = 0;
		private bool m_displayData = true;
		private string m_logName = "Item List";
		private string m_DataName = "Items";

		ArrayList m_list;
		int m_topItem;
		int m_visibleCount;
		int m_itemHeight;
		int m_textHeight;
		VScrollBar m_scrollBar;
		int m_scrollValue;
		/// <summary>
		/// When set, the next paint rebuilds the scroll bar range through RecalcScrollBar.
		/// </summary>
		bool m_scrollDirty = true;

		Bitmap m_bmp;
		Bitmap m_footer;
		Bitmap m_header;
		global::System.Drawing.Imaging.ImageAttributes m_iconAttributes;

		Font m_fontDescription;
		Font m_fontDetails;
		Font m_fontTunits;
		Pen m_penSep;
		Pen m_penProgress;
		SolidBrush m_brushText;
		SolidBrush m_brushClosedText;
		SolidBrush m_brushSelText;
		SolidBrush m_brushSelBack;
		SolidBrush m_brushProgress;
		SolidBrush m_brushProgressComplete;
		SolidBrush m_brushCalsBox;
		SolidBrush m_brushSelCalsBox;
		SolidBrush m_brushEvenBack;
		SolidBrush m_brushOddBack;
		SolidBrush m_brushWhiteText;

		//**************************************************

		// Constants for CustomListBoxControl.
		private class Const
		{
			public const string FontName = "Arial";
			public const float FontSize = 8.0f;
			public const float TFontSize = 9.0f;
			public static Color ForeColor = SystemColors.WindowText;
			public static Color SelBackColor = Color.FromArgb(120, 210, 100);
			public static Color EvenBackColor = Color.FromArgb(219, 240, 200);
			public static Color OddBackColor = Color.FromArgb(199, 240, 180);
			public static Color SelForeColor = SystemColors.HighlightText;
			public static Color ClosedForeColor = Color.Gray;
			public static Color WhiteColor = System.Drawing.Color.White;
			public static Color PointBoxColor = Color.FromArgb(120, 168, 135);
			public static Color SelPointBoxColor = Color.FromArgb(137, 207, 160);
			public static Color SepLine = Color.Green;
			public static Color ProgressColor = Color.Peru;
			public static Color ProgressCompleteColor = Color.Gray;
			public static Color ProgressFrameColor = Color.Gray;
			public const int IconSize = 25;
			public const int DescriptionTextLimit = 30;
			public const int UserNameTextLimit = 14;
			public const int ColTask = 29;
			public const int ColHR = 155;
			public const int ColLogDate = 152;
			public const int LogDateWidth = 85;
			/// <summary>
			/// FooterHeight and HeaderHeight match the literals 25, 20 and 45 used in the layout
			/// code, so changing them means updating those literals too.
			/// </summary>
			public const int FooterHeight = 25;
			public const int HeaderHeight = 20;
			public const int PointBoxWidth = 35;
			public const int ColUserName = 29;
			public const int ScrollBarWidth = 14;
			public const int ProgressHeight = 8;
			public const int ProgressWidth = 48;
			static public Size blueBoxSize;
		}

		//**************************************************

		public string SelectedEntry
		{
			// Returns the same value as SelectedItemID: the selected item's ID, or "00000000" with
			// no selection.
			get
			{
				if (m_selItem == -1)
				{
					return "00000000";
				}
				
				CustomListBoxItem Item = m_list[m_selItem] as CustomListBoxItem;
				return Item.ID;
			}
		}

		public string SelectedItemID
		{
			get
			{
				if (m_selItem == -1)
				{
					return "00000000";
				}
				
				CustomListBoxItem Item = m_list[m_selItem] as CustomListBoxItem;
				return Item.ID;
			}
		}

		//**************************************************
		public string DataCaption
		{
			get
			{
				return m_DataName;
			}
			set
			{
				m_DataName = value;
				Invalidate();
			}
		}
 
		//**************************************************
		public int ImageColor
		{
			get
			{
				return m_color;
			}
			set
			{

				// Values other than 0 and 1 are still stored in m_color but keep the images
				// already loaded.
				if (value == 0)	// green
				{
					m_footer = Global.LoadImage("GFooter.gif");
					m_header = Global.LoadImage("GHeader.gif");
				}
				else if (value == 1)	// blue
				{
					m_footer = Global.LoadImage("BFooter.gif");
					m_header = Global.LoadImage("BHeader.gif");
				}
				m_color = value;
				Invalidate();
			}
		}

		//**************************************************
		public bool DisplayData
		{
			get
			{
				return m_displayData;
			}
			set
			{
				m_displayData = value;
				Invalidate();
			}
		}

		//**************************************************
		public CustomListBoxItem SelectedItem
		{
			get
			{
				if (m_selItem == -1)
				{
					// With no selection, a new placeholder item with ID "00000000", empty texts
					// and data 0 is returned on each call.
					return new CustomListBoxItem("00000000","","", 0);
				}
				
				CustomListBoxItem Item = m_list[m_selItem] as CustomListBoxItem;
				return Item;
			}
		}

		//**************************************************
		public int ListCount
		{
			get
			{
				return m_list.Count;
			}
		}

		//**************************************************
		public int SelectedItemIndex
		{
			get
			{
				return m_selItem;
			}
			set
			{
				// Out-of-range values, including -1, are ignored, so this setter cannot clear the
				// selection. It repaints only when the index really changes.
				if (value >= 0 && value < m_list.Count)
				{
					if (value != m_selItem)
					{
						m_selItem = value;
						Invalidate();
					}
				}
			}
		}

		//**************************************************
		public string SetLogName
		{
			set
			{
				m_logName = value;
				Invalidate();
			}
		}

		#region constructors

		//**************************************************
		public CustomListBoxControl()
		{
			ForeColor = Const.ForeColor;

			CreateGdiObjects();
			// Loads the same images that ImageColor 0 loads, matching the starting m_color of 0.
			m_footer = Global.LoadImage("GFooter.gif");
			m_header = Global.LoadImage("GHeader.gif");
			m_iconAttributes = new global::System.Drawing.Imaging.ImageAttributes();
			m_iconAttributes.SetColorKey(Color.White, Color.White);

			m_list = new ArrayList();

			m_scrollBar = new VScrollBar();
			m_scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);
			Controls.Add(m_scrollBar);
		}
		#endregion

		//**************************************************
		public void AddItem(CustomListBoxItem item)
		{
			// Does not repaint; the new count reaches the scroll bar at the next paint through
			// m_scrollDirty.
			m_list.Add(item);
			m_scrollDirty = true;
		}

		//**************************************************
		public void ClearList()
		{
			m_list.Clear();
			m_selItem = -1;
			// Resets the scroll position as well as the selection, so the first row is at the top
			// after the next paint.
			m_scrollValue = 0;
			m_scrollDirty = true;
			Invalidate();
		}

		//**************************************************
		public void DeleteLogItem(int logindex)
		{
			// Indices outside the list are ignored. A removal always clears the selection, but the
			// scroll position stays as it was.
			if (logindex >= 0 && logindex < m_list.Count)
			{
				m_list.RemoveAt(logindex);
				m_selItem = -1;
				m_scrollDirty = true;
				Invalidate();
			}
		}

		//**************************************************
		public void ResetScrollPos()
		{
			m_scrollValue = 0;
			m_selItem = -1;
			m_scrollDirty = true;
			Invalidate();
		}

		#region events

		//**************************************************
		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap();

			RecalcItems(e.Graphics);

			// Unlike the bitmap, which spans the full width, the scroll bar child control is
			// placed over the right edge of the row area.
			Graphics grfx = Graphics.FromImage(m_bmp);
			DrawItems(grfx);
			grfx.Dispose();
			e.Graphics.DrawImage(m_bmp, 0, 0);
		}

		//**************************************************
		protected override void OnPaintBackground(PaintEventArgs e)
		{
		}

		//**************************************************
		protected	override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Takes the HitTest result even when it is -1, so clicks on the header, footer or
			// below the last row clear the selection. LogItemSelected fires on every click either
			// way.
			m_selItem = HitTest(e.X, e.Y);

			if (LogItemSelected != null)
			{
				LogItemSelected(this, EventArgs.Empty);
			}
			Invalidate();
			// Update forces the repaint to happen now, before the handler returns.
			Update();
		}

		//**************************************************
		void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			m_scrollValue = m_scrollBar.Value;
			Invalidate();
		}

		#endregion

		#region private methods

		//**************************************************
		void RecalcItems(Graphics g)
		{
			m_textHeight = g.MeasureString("W", m_fontDescription).ToSize().Height;
			// Rows are two text lines plus one pixel, e.g. a measured height of 14 gives 29-pixel
			// rows.
			m_itemHeight = m_textHeight * 2 + 1;
			m_topItem = m_scrollValue;      

			// Subtracts the 25-pixel footer and 20-pixel header, rounds up and drops one row; e.g.
			// Height 300 with 29-pixel rows gives (255+28)/29 - 1 = 8 visible rows.
			m_visibleCount = (Height - (25 + 20) + m_itemHeight - 1) / m_itemHeight - 1;

			if (m_scrollDirty)
			{
				RecalcScrollBar();
			}
		}
		
		//**************************************************
		void RecalcScrollBar()
		{
			// For 10 items, Maximum is 8 and, with 8 visible rows, LargeChange is 7.
			// ScrollBar.Value rejects values outside Minimum..Maximum, so m_scrollValue must fit
			// the new range.
			m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);
			m_scrollBar.LargeChange = Math.Max(m_visibleCount - 1, 1);
			m_scrollBar.Enabled = m_visibleCount < m_list.Count;
			m_scrollBar.Value = m_scrollValue;
			m_scrollDirty = false;
		}

		//**************************************************
		void DrawItems(Graphics g)
		{
			g.Clear(BackColor);
			// rc stops above the 25-pixel footer and is later narrowed to the row area for the
			// frame.
			Rectangle rc = new Rectangle(0, 0, Width, Height - 25 - 1);
			// Whites out the row area from y=20 down to Height-25, so empty space below the last
			// row stays white.
			using (SolidBrush whiteBrush = new SolidBrush(Color.White)) g.FillRectangle(whiteBrush, new Rectangle(0,20,Width, Height - 45));

			SolidBrush brushText;
			// Rows start below the 20-pixel header.
			int maxY = 20;
			int actual = 0;
			
			for (int i = 0; i < m_visibleCount; i++)
			{
				actual = i + m_topItem;
				if (actual >= m_list.Count)
				{
					break;
				}

				bool selected = (m_selItem == actual);

				if (selected)
				{
					g.FillRectangle(m_brushSelBack, 0, maxY, rc.Width, m_itemHeight);
					if (m_displayData)
						g.FillRectangle(m_brushSelCalsBox, rc.Width-49, maxY+1, Const.PointBoxWidth, m_itemHeight-1);
				}
				else
				{
					// Odd list indices use m_brushEvenBack and even ones m_brushOddBack. The fill
					// is inset one pixel so the separator above stays visible.
					g.FillRectangle((actual % 2 > 0) ? m_brushEvenBack : m_brushOddBack, 0, maxY + 1, rc.Width, m_itemHeight-1);
					if (m_displayData)
						g.FillRectangle(m_brushCalsBox, rc.Width-49, maxY+1, Const.PointBoxWidth, m_itemHeight-1);
				}

				CustomListBoxItem item = m_list[actual] as CustomListBoxItem;

				brushText =  m_brushText;

				if (DisplayData)
				{
					// Uses the default double formatting of the current culture, so no fixed
					// number of decimals is applied.
					string labelCalories = item.ItemData.ToString();
					System.Drawing.Size sizeCalories = g.MeasureString(labelCalories, m_fontTunits).ToSize();
					// Centres the value on x=Width-31.5, the middle of the data box; e.g. Width
					// 200 and a 20-pixel label give x = 200-14-55/2 = 159.
					g.DrawString(labelCalories, m_fontTunits, brushText,  Width-14-(Const.PointBoxWidth+sizeCalories.Width)/2, maxY+2);
					// Centres DataCaption on x=Width-31, below the value, 15 pixels from the row
					// top.
					g.DrawString(m_DataName, m_fontDetails, brushText, Width - 31 - g.MeasureString(m_DataName, m_fontDetails).Width/2, maxY + 15);
				}

				string name = item.Name;
				if (name.Length > Const.DescriptionTextLimit)
				{
					// Names longer than 30 characters are cut to 30 characters plus "...".
					name = name.Substring(0, Const.DescriptionTextLimit) + "...";
				}
				g.DrawString(name, m_fontDescription, selected ? m_brushSelText : brushText, 12, maxY + 1);

				// The description line starts one pixel below the first text line and is drawn at
				// x=29, indented under the name.
				int descTextY = maxY + m_textHeight + 1;

					string desc = item.Description;
					if (desc.Length > Const.DescriptionTextLimit)
					{
						desc = desc.Substring(0, Const.DescriptionTextLimit) + "...";
					}
					g.DrawString(desc, m_fontDetails, selected ? m_brushSelText : brushText, 29, descTextY);

				//------------------------------------------------------
				maxY += m_itemHeight;

				// A separator is drawn only while the next row's top is above the footer.
				if (maxY < Height - 25)
				{
					g.DrawLine(m_penSep, 0, maxY, rc.Width, maxY);
				}
			}

			//------------------------------------------------------
			g.DrawImage(m_header, new Rectangle(0, 0, 125, Const.HeaderHeight), 0, 0, m_header.Width, m_header.Height, global::System.Drawing.GraphicsUnit.Pixel, m_iconAttributes);

			// The title text sits on top of the header image.
			g.DrawString(m_logName, m_fontDescription, m_brushText, 10, 4);

			// The footer image is stretched across the full width of the bottom 25 pixels.
			g.DrawImage(m_footer, new Rectangle(0, Height - Const.FooterHeight, Width, Const.FooterHeight), 0, 0, m_footer.Width, m_footer.Height, global::System.Drawing.GraphicsUnit.Pixel, m_iconAttributes);
			string footer = string.Format("{0} Items in List", m_list.Count.ToString());
			System.Drawing.Size size = g.MeasureString(footer, m_fontDescription).ToSize();
			// Centres the count horizontally within the width minus the scroll bar, and vertically
			// on Height-12 inside the footer.
			g.DrawString(footer, m_fontDescription, m_brushText, (Width - 14)/2-size.Width/2, Height - 12 - size.Height/2);

			rc.Height = Height - 45;
			// Moves the frame to the row area between header and footer, the same area whited out
			// earlier.
			rc.Offset(0,20);
			using (Pen framePen = new Pen(Color.Black)) g.DrawRectangle(framePen, rc);
		}

		#endregion

		//**************************************************
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		//**************************************************
		int HitTest(int x, int y)
		{
			// Hit testing starts below the header, using the same strict boundaries as the
			// drawing, so a y exactly on a row boundary matches no row.
			int nextY = 20;
			int actual = 0;
			
			for (int i = 0; i < m_visibleCount; i++)
			{
				actual = i + m_topItem;
				if (actual >= m_list.Count)
				{
					return -1;	// no more entries
				}

				if ((y > nextY) && (y < nextY + m_itemHeight))
				{
					return actual;
				}
				
				nextY += m_itemHeight;

				// Stops once a row top passes the footer, so clicks in the footer return -1.
				if (nextY > Height - Const.FooterHeight)
				{
					break;
				}
			}

			return -1;
		}

		#region mixed methods.
		//**************************************************
		void CreateGdiObjects()
		{
			m_fontDescription = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
			m_fontDetails = new Font(Const.FontName, 7, FontStyle.Regular);
			m_fontTunits = new Font(Const.FontName, Const.TFontSize, FontStyle.Bold);

			m_brushText = new SolidBrush(ForeColor);
			m_brushClosedText = new SolidBrush(Const.ClosedForeColor);
			m_brushSelText = new SolidBrush(Const.SelForeColor);
			m_brushWhiteText = new SolidBrush(Const.WhiteColor);
			m_brushSelBack = new SolidBrush(Const.SelBackColor);
			m_brushEvenBack = new SolidBrush(Const.EvenBackColor);
			m_brushOddBack = new SolidBrush(Const.OddBackColor);
			m_brushCalsBox = new SolidBrush(Const.PointBoxColor);
			m_brushSelCalsBox = new SolidBrush(Const.SelPointBoxColor);
			m_penSep = new Pen(Const.SepLine);
			m_brushProgress = new SolidBrush(Const.ProgressColor);
			m_brushProgressComplete = new SolidBrush(Const.ProgressCompleteColor);
			m_penProgress = new Pen(Const.ProgressFrameColor);
		}

		//**************************************************
		void CreateMemoryBitmap()
		{
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				// The bitmap covers the full control; the scroll bar is placed from y=21 with the
				// height of the row area, down the right edge.
				m_bmp = new Bitmap(Width, Height);
				m_scrollBar.Left = Width - 14;
				m_scrollBar.Top = 21;
				m_scrollBar.Width = 14;
				m_scrollBar.Height = Height - 45;
			}
		}
		#endregion
	}
}
