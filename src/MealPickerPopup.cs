/*
 * An owner-drawn list of MealPickerItem rows that pops up over a form and closes when a row is
 * tapped. Callers fill it with AddItem, show it with Display, and listen for ValueChanged and
 * CloseUp; Value and SelectedItem then report the pick. Each paint measures the font, works out
 * the row height and number of visible rows, and refreshes the scroll bar when marked dirty. It
 * then draws the rows into an off-screen bitmap that leaves a strip on the right for the scroll
 * bar, whose value is the index of the first row shown.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Data.SqlServerCe;

namespace ObtaNex
{
    public class MealPickerPopup : System.Windows.Forms.Control
    {
        /// <summary>
        /// Text limits, column x offsets, the scroll bar strip width, the starting size and the row
        /// colours. DescriptionTextLimit caps both the name line and the description line.
        /// </summary>
        class Const
        {
            public const string FontName    = "Arial";
            public const float FontSize     = 8f;
            public const float TFontSize   = 14.5f;
            public const float SubFontSize  = 7f;
            public const int DescriptionTextLimit  = 30;
            public const int UserNameTextLimit = 15;
            public const int ColMeal = 10;
            public const int ColDescription = 13;
            public const int ScrollBarWidth = 14;
            public const int ControlWidth   = 130;
            public const int ControlHeight = 200;
            public static Color ForeColor    = SystemColors.WindowText;
            public static Color BackColor    = SystemColors.Window;
            public static Color SelBackColor = Color.Salmon;
            public static Color EvenBackColor = Color.FromArgb(255, 230, 230);
            public static Color OddBackColor = Color.FromArgb(255, 210, 210);
            public static Color FrameColor   = Color.DarkRed;
            public static Color SelForeColor = SystemColors.HighlightText;
            public static Color ClosedForeColor = Color.Gray;
            public static Color WhiteColor = Color.White;
            public static Color SepLine = Color.Green;
        }


        public event EventHandler CloseUp;
        public event EventHandler ValueChanged;

        /// <summary>
        /// Returns 0 when nothing is selected and otherwise the selected item's MealValue, so an
        /// item whose value is 0 looks the same here as no selection.
        /// </summary>
        public int Value
        {
            get {
                if (m_selItem == -1)
                    return 0;
                MealPickerItem mi = m_list[m_selItem] as MealPickerItem;
                return mi.MealValue; 
            }
        }

        /// <summary>
        /// With no selection, returns a new placeholder named "None" with value 0 rather than null.
        /// </summary>
        public MealPickerItem SelectedItem
        {
            get
            {
                if (m_selItem == -1)
                {
                    return new MealPickerItem( "None", "None", 0);
                }
                MealPickerItem mi = m_list[m_selItem] as MealPickerItem;
                return mi;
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
        /// The setter stores the index as given, with no range check and no repaint. Value and
        /// SelectedItem index m_list with it, so it must be -1 or in 0..Count-1.
        /// </summary>
        public int SelectedIndex
        {
            get 
            {
                return m_selItem;
            }
            set 
            {
                m_selItem = value;
            }
        }

        private System.Collections.ArrayList    m_list;
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        private int                             m_selItem = -1;
        /// <summary>
        /// Index of the first visible row, copied from m_scrollValue in RecalcItems.
        /// </summary>
        private int                             m_topItem;
        private int                             m_visibleCount;
        private int                             m_itemHeight;
        private int                             m_textHeight;
        /// <summary>
        /// Set by AddItem, ClearList and ResetScrollPos; the next paint pushes the list size and
        /// m_scrollValue into the scroll bar and clears the flag.
        /// </summary>
        private bool                            m_scrollDirty = true;
        private VScrollBar                      m_scrollBar;
        /// <summary>
        /// Last scroll position, taken from the scroll bar or reset to 0.
        /// </summary>
        private int                             m_scrollValue;

        private Bitmap                          m_bmp;
        private ImageAttributes                 m_iconAttributes;
        private Font                            m_fontDescription;
        private Font                            m_fontDetails;
        private Pen                             m_penSep;
        private Pen                             m_penProgress;
        private SolidBrush                      m_brushText   ;
        private SolidBrush                      m_brushSelText;
        private SolidBrush                      m_brushSelBack;
        private SolidBrush                      m_brushEvenBack;
        private SolidBrush                      m_brushOddBack;
        private SolidBrush                      m_brushWhiteText;
        
        /// <summary>
        /// The colours are set before CreateGdiObjects because m_brushText copies ForeColor there.
        /// The control starts hidden at (0,0), 130 by 200, and the first paint resets its height to
        /// six rows.
        /// </summary>
        public MealPickerPopup()
        {
            this.BackColor = Const.BackColor;
            this.ForeColor = Const.ForeColor;

            CreateGdiObjects();

            m_iconAttributes = new ImageAttributes();
            m_iconAttributes.SetColorKey(Color.White, Color.White);

            m_list = new System.Collections.ArrayList();

            m_scrollBar = new VScrollBar();
            m_scrollBar.BackColor = Const.EvenBackColor;
            m_scrollBar.ForeColor = Const.OddBackColor;
            m_scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);
            Controls.Add(m_scrollBar);

            Visible = false;
            
            Location = new Point(0, 0);    // Backgound image has "empty space" where this goes
            Size = new Size(Const.ControlWidth, Const.ControlHeight);

        }

        /// <summary>
        /// Add an item to the list
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(MealPickerItem item)
        {
            // No repaint is requested, so the new row and scroll range show up on the next paint.
            m_list.Add(item);
            m_scrollDirty = true;
        }

        /// <summary>
        /// Clear the list
        /// </summary>
        public void ClearList()
        {
            m_list.Clear();
            // Selection goes back to none, while m_scrollValue keeps its old value.
            m_selItem = -1;
            m_scrollDirty = true;
            Invalidate();
        }

        /// <summary>
        /// Reset the scroll to the top
        /// </summary>
        public void ResetScrollPos()
        {
            // The scroll bar's own Value catches up on the next paint, through RecalcScrollBar.
            m_scrollValue = 0;
            m_selItem = -1;
            m_scrollDirty = true;
            Invalidate();
        }

        /// <summary>
        /// CreateMemoryBitmap runs before RecalcItems, and RecalcItems before DrawItems, because
        /// drawing uses the row height and visible count it computes. DrawItems clears the buffer
        /// itself.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            CreateMemoryBitmap();
            RecalcItems( e.Graphics);

            Graphics mbmpg = Graphics.FromImage(m_bmp);

            DrawItems(mbmpg);
            mbmpg.Dispose();

            e.Graphics.DrawImage(m_bmp, 0, 0);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // We don't use this, but must provide because the base method fill the background - we don't want this.
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Acts only on a hit that differs from the current selection, so tapping the selected row
        /// or empty space leaves the popup open. The control is hidden before ValueChanged is
        /// raised, and Close then raises CloseUp.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            int iHit = HitTest(e.X, e.Y);

            if (iHit != -1 && iHit != m_selItem)
            {
                m_selItem = iHit;

                Hide();

                // Anyone wanting notification of changes?
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);

                Close();
            }


            // Update paints the invalidated area straight away instead of waiting for the message
            // queue.
            Invalidate();
            Update();
        }

        /// <summary>
        /// Only stores the position and repaints; RecalcItems turns it into the first visible row.
        /// </summary>
        private void scrollBar_ValueChanged(object sender, EventArgs e)
        {
            m_scrollValue = m_scrollBar.Value;
            Invalidate(); 
        }

        /// <summary>
        /// Calculates item dimensions and the first visible item index.
        /// </summary>
        /// <param name="g"></param>
        private void RecalcItems(Graphics g)
        {
            // Row height is two text lines plus 2 pixels, so a measured height of 13 gives 28. The
            // visible count is Height divided by row height, rounded up, minus one: for Height 169
            // (six rows plus 1) it is (169+27)/28 - 1 = 6.
            m_textHeight = g.MeasureString("W", m_fontDescription).ToSize().Height;
            m_itemHeight = (m_textHeight * 2) + 2;
            m_topItem = m_scrollValue;
            m_visibleCount = ((Height + m_itemHeight - 1) / m_itemHeight) - 1;

            if (m_scrollDirty)
                RecalcScrollBar();

        }

        /// <summary>
        /// Recalculates the scroll bar button
        /// </summary>
        private void RecalcScrollBar()
        {
            // With 10 items and 6 visible rows, Maximum is 8 and LargeChange is 5. A scroll bar's
            // highest reachable value is Maximum - LargeChange + 1, so the top row goes up to 4,
            // showing items 4 to 9.
            m_scrollBar.Maximum = Math.Max(m_list.Count - 2, 0);
            
            // Set the long side to one less than the visible cards
            m_scrollBar.LargeChange = Math.Max(m_visibleCount - 1, 1);
            // Enabled only when there are more items than visible rows.
            m_scrollBar.Enabled = (m_visibleCount < m_list.Count) ? true : false;
            m_scrollBar.Value   = m_scrollValue;

            m_scrollDirty = false;
        }

        private void DrawItems(Graphics g)
        {
            // Fixes the height at six rows plus one pixel for the frame, whatever height was set
            // before. The next RecalcItems works from this height.
            this.Height = m_itemHeight * 6 + 1;
            g.Clear(BackColor);

            // The drawing area leaves out the scroll bar strip on the right and the bottom pixel
            // row.
            Rectangle r = new Rectangle(0, 0, Width - Const.ScrollBarWidth, Height - 1);
            SolidBrush brush;
            int y = 0;
            int i = 0;

            for (int c = 0; c < m_visibleCount; c++)
            {
                // Screen row c shows list item c + m_topItem.
                i = c + m_topItem;

                // No more items - end the paint
                if (i >= m_list.Count)
                    break;
                
                bool bSelected = (m_selItem == i);

                // The selected row is filled at full height. Other rows start one pixel lower,
                // which keeps the separator above them, and odd indexes use the even brush while
                // even indexes use the odd one.
                if (bSelected)
                    g.FillRectangle(m_brushSelBack, 0, y, r.Width, m_itemHeight);
                else
                    g.FillRectangle((i % 2 > 0)? m_brushEvenBack: m_brushOddBack , 0, y+1, r.Width, m_itemHeight -1);

                MealPickerItem item = m_list[i] as MealPickerItem;

                // Select color of text
                brush = m_brushText;
                
                //Description Meal
                string szItemDesc = item.MealName;

                // Names longer than 30 characters are cut to 30 and get "...", so at most 33
                // characters are drawn.
                if (szItemDesc.Length > Const.DescriptionTextLimit)
                {
                    szItemDesc = szItemDesc.Substring(0, Const.DescriptionTextLimit) + "...";
                }

                g.DrawString(szItemDesc, m_fontDescription, bSelected ? m_brushSelText : brush, Const.ColMeal, y);

                //meal details under description
                string szDetail = item.MealDescription;

                if (szDetail.Length > Const.DescriptionTextLimit)
                {
                    szDetail = szDetail.Substring(0, Const.DescriptionTextLimit) + "...";
                }

                // The description sits a fixed 12 pixels below the name, not one measured line
                // below.
                g.DrawString(szDetail, m_fontDetails, bSelected ? m_brushSelText : brush, Const.ColDescription, y + 12);
                y += m_itemHeight;

                // No separator is drawn at or past the bottom edge.
                if (y < Height)
                    g.DrawLine(m_penSep, 0, y, r.Width, y);

            }
            // The frame is drawn on r and then again one pixel further out after Inflate, giving a
            // thicker border.
            g.DrawRectangle(new Pen(Const.FrameColor), r);
            r.Inflate(1, 1);

            g.DrawRectangle(new Pen(Const.FrameColor), r);



        }

        protected override void Dispose(bool disposing)
        {

            base.Dispose(disposing);
        }

        /// <summary>
        /// Determine which item wast touched
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private int HitTest(int x, int y)
        {
            // Walks the visible rows the same way DrawItems does and ignores x. The point must lie
            // strictly inside a row, so a y exactly on a boundary returns -1. For example, with
            // row height 28, top item 3 and y 40, row 0 (0..28) misses and row 1 (28..56) returns
            // item 4.
            int iTop     = 0;
            int i        = 0;

            for (int c = 0; c < m_visibleCount; c++)
            {
                i = c + m_topItem;

                // No more items - end the count
                if (i >= m_list.Count)
                    return -1;

                if (y > iTop && y < iTop + m_itemHeight)
                {
                    return i;
                }

                iTop += m_itemHeight;

                
                // Are we done?
                if (iTop > this.Height)
                    return -1;
                
            }
            return -1;
        }

        private void CreateGdiObjects()
        {
            m_fontDescription   = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
            m_fontDetails   = new Font(Const.FontName, Const.SubFontSize, FontStyle.Regular);
            m_brushText     = new SolidBrush(this.ForeColor);
            m_brushSelText  = new SolidBrush(Const.SelForeColor);
            m_brushWhiteText = new SolidBrush(Const.WhiteColor);
            m_brushSelBack  = new SolidBrush(Const.SelBackColor);
            m_brushEvenBack = new SolidBrush(Const.EvenBackColor);
            m_brushOddBack  = new SolidBrush(Const.OddBackColor);
            m_penSep        = new Pen(Const.SepLine);
        }

        private void CreateMemoryBitmap()
        {
            // The buffer is the control's width minus the scroll bar strip. The scroll bar is laid
            // out only when the buffer is rebuilt, which happens on the first paint and after a
            // size change.
            if (m_bmp == null || m_bmp.Width != Width - Const.ScrollBarWidth || m_bmp.Height != Height)
            {
                m_bmp = new Bitmap(Width - Const.ScrollBarWidth, Height);

                m_scrollBar.Left = Width - Const.ScrollBarWidth;
                m_scrollBar.Top = 0;
                m_scrollBar.Width = Const.ScrollBarWidth;
                m_scrollBar.Height = Height;
            }
        }

        private void Close()
        {
            // Hides, then raises CloseUp.
            Hide();
            if (CloseUp != null)
                CloseUp(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets the display mode
        /// </summary>
        public void Display(bool visible, int x, int y, Color backColor, Color foreColor)
        {
            // When visible is true, applies the colours, moves the control to (x, y), brings it to
            // the front and focuses it before showing it; when false, it only hides and raises no
            // CloseUp. The text brushes were made in the constructor, so foreColor does not change
            // the row text, while backColor is what DrawItems clears to.
            if (visible == true)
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

    }
}
