/*
 * Shows a list of CategoryPickerItem rows as a pop-up that starts hidden. Each row has two lines,
 * a name and a description, and rows alternate background colours. Each paint runs
 * CreateMemoryBitmap, then RecalcItems, then DrawItems, which draws into an off-screen bitmap that
 * is then copied onto the control; a vertical scroll bar down the right edge sets which list index
 * sits in the top row. HitTest reuses m_itemHeight and m_visibleCount from the last paint, so
 * clicks are only mapped correctly once the control has painted. Clicking a different row stores
 * the selection, hides the pop-up, and raises ValueChanged and then CloseUp.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ObtaNex
{
	public class CategoryPickerItem
	{

		/// <summary>
		/// Callers read this as the value of the picker through Value; when nothing is selected,
		/// SelectedItem returns a placeholder whose ID is "00000000".
		/// </summary>
		private string m_categoryID;
		private int m_ItemCount;
		private int m_IntensityAvg;
		private string m_CategoryName;

		public string CategoryID
		{
			get
			{
				return m_categoryID;
			}
			set
			{
				m_categoryID = value;
			}
		}

		public int ItemCount
		{
			get
			{
				return m_ItemCount;
			}
			set
			{
				m_ItemCount = value;
			}
		}
		
		public int IntensityAvg
		{
			get
			{
				return m_IntensityAvg;
			}
			set
			{
				m_IntensityAvg = value;
			}
		}
		
		public string CategoryName
		{
			get
			{
				return m_CategoryName;
			}
			set
			{
				m_CategoryName = value;
			}
		}
		
		string m_description;
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
			}
		}

		public CategoryPickerItem(string CategoryID, string Description, string CategoryName, int ItemCount, int IntensityAvg)
		{
			this.CategoryID = CategoryID;
			this.Description = Description;
			this.CategoryName = CategoryName;
			this.ItemCount = ItemCount;
			this.IntensityAvg = IntensityAvg;
		}
	}

	public class CategoryPickerPopup : Control
	{

		/// <summary>
		/// Index into m_list of the selected row, or -1 for no selection.
		/// </summary>
		private int m_selItem = -1;
		public event EventHandler CloseUp;
		public event EventHandler ValueChanged;
		private string m_IntensityAbrev = "Pwr.";

		/// <summary>
		/// Holds only CategoryPickerItem objects, because AddItem is the only place items are
		/// added.
		/// </summary>
		ArrayList m_list;
		/// <summary>
		/// Always copied from m_scrollValue in RecalcItems, so it changes only on the next paint.
		/// </summary>
		int m_topItem;
		int m_visibleCount;
		int m_itemHeight;
		int m_textHeight;
		VScrollBar m_scrollBar;
		int m_scrollValue;
		/// <summary>
		/// When set, the next paint rebuilds the scroll bar range through RecalcScrollBar; list
		/// changes set it instead of updating the scroll bar at once.
		/// </summary>
		bool m_scrollDirty = true;

		Bitmap m_bmp;
		global::System.Drawing.Imaging.ImageAttributes m_iconAttributes;

		Font m_fontDescription;
		Font m_fontDetails;
		Font m_fontIntensity;
		Pen m_penSep;
		Pen m_penProgress;
		SolidBrush m_brushText;
		SolidBrush m_brushClosedText;
		SolidBrush m_brushSelText;
		SolidBrush m_brushSelBack;
		SolidBrush m_brushProgress;
		SolidBrush m_brushProgressComplete;
		SolidBrush m_brushPointBox;
		SolidBrush m_brushSelPointBox;
		SolidBrush m_brushEvenBack;
		SolidBrush m_brushOddBack;
		SolidBrush m_brushWhiteText;

		//**************************************************

		// Constants for CategoryPickerPopup.
		private class Const
		{
			public const string FontName = "Arial";
			public const float FontSize = 8.0f;
			public const float TFontSize = 14.5f;
			public const float SubFontSize = 7.0f;
			public static Color ForeColor = SystemColors.WindowText;
			public static Color BackColor = SystemColors.Window;
			public static Color SelBackColor = Color.FromArgb(120, 210, 100);
			public static Color EvenBackColor = Color.FromArgb(219, 240, 200);
			public static Color OddBackColor = Color.FromArgb(199, 240, 180);
			public static Color FrameColor = Color.FromArgb(0, 153, 51);
			public static Color SelForeColor = SystemColors.HighlightText;
			public static Color ClosedForeColor = Color.Gray;
			public static Color WhiteColor = System.Drawing.Color.White;
			public static Color SepLine = Color.Green;
			public static Color ProgressColor = Color.Peru;
			public static Color ProgressCompleteColor = Color.Gray;
			public static Color ProgressFrameColor = Color.Gray;
			public const int DescriptionTextLimit = 30;
			public const int UserNameTextLimit = 15;
			public const int ColCategory = 10;
			public const int ColDescription = 13;
			public const int ColUserName = 29;
			public const int ScrollBarWidth = 14;
			public const int ProgressHeight = 8;
			public const int ProgressWidth = 48;
			public const string StatusOpen = "Open";
			/// <summary>
			/// Starting size only: DrawItems later forces Height to seven rows plus one pixel.
			/// </summary>
			public const int ControlWidth = 180;
			public const int ControlHeight = 200;
		}

		//**************************************************
		public string Value
		{
			get
			{
				return SelectedItem.CategoryID;
			}
		}

		//**************************************************
		public CategoryPickerItem SelectedItem
		{
			get
			{
				if (m_selItem == -1)
				{
					// Returns a new placeholder object on every call, so Value yields "00000000"
					// when no row is selected.
					return new CategoryPickerItem("00000000", "A Category.", "Click Here To Select", 0,0);
				}
				
				CategoryPickerItem Item = m_list[m_selItem] as CategoryPickerItem;
				return Item;
			}
		}

		//**************************************************
		public string SetIntensityAbrev
		{
			set
			{
				m_IntensityAbrev = value;
				Invalidate();
			}
		}

		#region constructors

		//**************************************************
		public CategoryPickerPopup()
		{
			BackColor = Const.BackColor;
			ForeColor = Const.ForeColor;

			CreateGdiObjects();
			m_iconAttributes = new global::System.Drawing.Imaging.ImageAttributes();
			// Makes pure white pixels transparent in any image drawn with m_iconAttributes.
			m_iconAttributes.SetColorKey(Color.White, Color.White);

			m_list = new ArrayList();

			m_scrollBar = new VScrollBar();
			m_scrollBar.BackColor = ObtaNex.CategoryPickerPopup.Const.EvenBackColor;
			m_scrollBar.ForeColor = ObtaNex.CategoryPickerPopup.Const.OddBackColor;
			m_scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);
			Controls.Add(m_scrollBar);
			ContextMenu = new ContextMenu();
			ContextMenu.MenuItems.Add(new MenuItem());
			ContextMenu.MenuItems.Add(new MenuItem());
			ContextMenu.MenuItems.Add(new MenuItem());
			// Starts hidden; Display positions the control and shows it.
			Visible = false;
			Location = new Point(0,0);
			Size = new Size(Const.ControlWidth,Const.ControlHeight);
		}
		#endregion

		//**************************************************
		public void AddItem(CategoryPickerItem item)
		{
			// Does not repaint; the larger count reaches the scroll bar at the next paint through
			// m_scrollDirty.
			m_list.Add(item);
			m_scrollDirty = true;
		}

		//**************************************************
		public void ClearList()
		{
			// Leaves m_scrollValue as it is, so the top row can point past the end of the emptied
			// list until ResetScrollPos runs.
			m_list.Clear();
			m_selItem = -1;
			m_scrollDirty = true;
			Invalidate();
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

			// Rows are drawn off-screen and copied in one DrawImage call; the bitmap is only
			// Width-14 wide, so the scroll bar child control is not covered.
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
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
		}

		//**************************************************
		protected	override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			int oldSel = m_selItem;
			int newSel = HitTest(e.X, e.Y);

			// Clicking the row that is already selected only repaints. Clicking on no row gives
			// -1, which also counts as a change when a row was selected.
			if (newSel != oldSel)
			{
				m_selItem = newSel;

				Hide();

				if (ValueChanged != null)
				{
					ValueChanged(this, EventArgs.Empty);
				}

				// Close hides the control again, resets the scroll bar to 0 and raises CloseUp, so
				// handlers always see ValueChanged before CloseUp.
				Close();
			}
			
			Invalidate();
			Update();
		}

		//**************************************************
		void scrollBar_ValueChanged(object sender, EventArgs e)
		{
			// The new position becomes m_topItem at the next paint.
			m_scrollValue = m_scrollBar.Value;
			Invalidate();
		}

		#endregion

		#region private methods

		//**************************************************
		void RecalcItems(Graphics g)
		{
			m_textHeight = g.MeasureString("W", m_fontDescription).ToSize().Height;
			// Each row is two text lines high, e.g. a measured height of 14 gives 28-pixel rows.
			m_itemHeight = m_textHeight * 2;
			m_topItem = m_scrollValue;      

			// Rounds Height / m_itemHeight up and subtracts one; e.g. Height 197 with 28-pixel
			// rows gives (197+27)/28 - 1 = 7 visible rows.
			m_visibleCount = (Height + m_itemHeight - 1) / m_itemHeight - 1;

			if (m_scrollDirty)
			{
				RecalcScrollBar();
			}
		}
		
		//**************************************************
		void RecalcScrollBar()
		{
			// For 10 items, Maximum is 8 and, with 7 visible rows, LargeChange is 6. The bar is
			// enabled only while more items exist than visible rows.
			m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);
			m_scrollBar.LargeChange = Math.Max(m_visibleCount - 1, 1);
			m_scrollBar.Enabled = m_visibleCount < m_list.Count;
			// ScrollBar.Value rejects values outside Minimum..Maximum, so m_scrollValue must still
			// fit the new range when the list shrinks.
			m_scrollBar.Value = m_scrollValue;
			m_scrollDirty = false;
		}

		//**************************************************
		void DrawItems(Graphics g)
		{
			// Fixes the height at seven rows plus one frame pixel. If this differs from the bitmap
			// height, the next CreateMemoryBitmap rebuilds the bitmap and moves the scroll bar.
			Height = m_itemHeight * 7 + 1;
			g.Clear(BackColor);

			// The width excludes the 14-pixel scroll bar column, so it matches the bitmap width.
			Rectangle rc = new Rectangle(0, 0, Width - 14, Height-1);

			SolidBrush brushText;
			int maxY = 0;
			int actual = 0;
			
			// Stops after m_visibleCount rows or at the end of the list, whichever comes first.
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
				}
				else
				{
					// Odd list indices use m_brushEvenBack and even ones m_brushOddBack. The fill
					// starts one pixel lower and is one pixel shorter so the separator drawn above
					// stays visible.
					g.FillRectangle((actual % 2 > 0) ? m_brushEvenBack : m_brushOddBack, 0, maxY + 1, rc.Width, m_itemHeight-1);
				}

				CategoryPickerItem item = m_list[actual] as CategoryPickerItem;

				brushText =  m_brushText;

				string name = item.CategoryName;
				// Names longer than 30 characters are cut to 30 characters plus "...", so a
				// 40-character name is drawn as 33 characters.
				if (name.Length > Const.DescriptionTextLimit)
				{
					name = name.Substring(0, Const.DescriptionTextLimit) + "...";
				}
				g.DrawString(name, m_fontDescription, selected ? m_brushSelText : brushText, 10, maxY);

				string desc = item.Description;
				if (desc.Length > Const.DescriptionTextLimit)
				{
					desc = desc.Substring(0, Const.DescriptionTextLimit) + "...";
				}
				// The description uses a fixed 12-pixel offset below the row top, not the measured
				// text height.
				g.DrawString(desc, m_fontDetails, selected ? m_brushSelText : brushText, 13, maxY + 12);

				//------------------------------------------------------
				maxY += m_itemHeight;

				// A separator is drawn only when the next row's top is still inside the control.
				if (maxY < Height)
				{
					g.DrawLine(m_penSep, 0, maxY, rc.Width, maxY);
				}
			}
			using (Pen framePen = new Pen(Const.FrameColor))
			{
				g.DrawRectangle(framePen, rc);
				// The second rectangle is one pixel larger on each side, which gives a two-pixel
				// border where it falls inside the bitmap.
				rc.Inflate(1,1);
				g.DrawRectangle(framePen, rc);
			}
		}

		#endregion

		//**************************************************
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
		}

		#region painting methods

		//**************************************************
		void DrawProgress(Graphics g, int progress, bool enabled, int x, int y)
		{
			// Progress is a percentage scaled onto the 48-pixel bar; e.g. 50 fills 24 pixels. Both
			// the fill and the frame sit 2 pixels below y.
			g.FillRectangle(enabled ? m_brushProgress : m_brushProgressComplete, x, y + 2, progress * Const.ProgressWidth / 100, Const.ProgressHeight);
			g.DrawRectangle(m_penProgress, x, y+2, Const.ProgressWidth, Const.ProgressHeight);
		}

		#endregion

		//**************************************************
		int HitTest(int x, int y)
		{
			int nextY = 0;
			int actual = 0;
			
			for (int i = 0; i < m_visibleCount; i++)
			{
				actual = i + m_topItem;
				if (actual >= m_list.Count)
				{
					return -1;	// no more entries
				}

				// Both comparisons are strict, so a y exactly on a row boundary matches no row.
				// With 28-pixel rows, y=28 returns -1 and y=29 returns row m_topItem+1.
				if ((y > nextY) && (y < nextY + m_itemHeight))
				{
					return actual;
				}
				
				nextY += m_itemHeight;

				if (nextY > Height)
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
			m_fontDetails = new Font(Const.FontName, Const.SubFontSize, FontStyle.Regular);
			m_fontIntensity = new Font(Const.FontName, Const.SubFontSize, FontStyle.Bold);

			m_brushText = new SolidBrush(ForeColor);
			m_brushClosedText = new SolidBrush(Const.ClosedForeColor);
			m_brushSelText = new SolidBrush(Const.SelForeColor);
			m_brushWhiteText = new SolidBrush(Const.WhiteColor);
			m_brushSelBack = new SolidBrush(Const.SelBackColor);
			m_brushEvenBack = new SolidBrush(Const.EvenBackColor);
			m_brushOddBack = new SolidBrush(Const.OddBackColor);
			m_penSep = new Pen(Const.SepLine);
			m_brushProgress = new SolidBrush(Const.ProgressColor);
			m_brushProgressComplete = new SolidBrush(Const.ProgressCompleteColor);
			m_penProgress = new Pen(Const.ProgressFrameColor);
		}

		//**************************************************
		void CreateMemoryBitmap()
		{
			// The bitmap and scroll bar layout are rebuilt only when the control size changed
			// since the last paint.
			if (m_bmp == null || m_bmp.Width != Width-Const.ScrollBarWidth || m_bmp.Height != Height)
			{
				m_bmp = new Bitmap(Width-Const.ScrollBarWidth , Height);
				m_scrollBar.Left = Width - 14;
				m_scrollBar.Top = 0;
				m_scrollBar.Width = 14;
				m_scrollBar.Height = Height;
			}
		}

		//**************************************************
		void Close()
		{
			Hide();
			// Setting Value to 0 raises scrollBar_ValueChanged when the position changes, so the
			// list reopens at its first row.
			m_scrollBar.Value = 0;

			if (CloseUp != null)
			{
				CloseUp(this, EventArgs.Empty);
			}			
		}
		#endregion

		public void Display(bool visible, int x, int y, Color backColor, Color foreColor)
		{
			// The colours apply to the control's BackColor, which DrawItems clears with, and to
			// ForeColor. Item text uses m_brushText, which was built in the constructor, so
			// foreColor does not recolour rows.
			if (visible)
			{
				BackColor = backColor;
				ForeColor = foreColor;
				Left = x;
				Top = y;
				BringToFront();
				Focus();
			}

			// Hiding through Display does not raise CloseUp; only a row click raises it, through
			// Close.
			Visible = visible;
		}
	}
}
