/*
 * A clickable label that draws a bullet polygon and bold text into an offscreen bitmap, then
 * copies it to the screen in one step. Its colours depend on whether it is pushed or enabled. A
 * mouse down inside the hit rectangle sets the pushed flag, and a mouse up clears it. Click is
 * forwarded only while the flag is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SynoVo
{
    public partial class ActionLabelControl : Control
    {
        class Const
        {
            public const string FontName = "Arial";
            public const int FontSize = 10;

            public const int BulletSize = 8;

            /// <summary>
            /// These static colours are read once, when CreateGdiObjects builds the pens and
            /// brushes.
            /// </summary>
            public static Color DisableColor = Color.FromArgb(150, 150, 80);
            public static Color PushedColor = Color.FromArgb(160, 100, 0);
            public static Color ForeColor = Color.FromArgb(90, 90, 45);
            public static Color BulletColor = Color.FromArgb(180, 180, 110);
        }
        public ActionLabelControl()
            : base()
        {
            // ForeColor is set before CreateGdiObjects so that m_penFore and m_brushFore take it.
            // Those objects are built only once, so later ForeColor changes are not picked up.
            ForeColor = Const.ForeColor;
            CreateGdiObjects();
        }

        bool m_pushed = false;
        /// <summary>
        /// This rectangle is in client coordinates and is tested on each mouse down.
        /// </summary>
        Rectangle m_rcHitArea;

        Point[] m_bulletPts;
        Bitmap m_bmp;

        Font m_font;
        Pen m_penPushed;
        Pen m_penFore;
        Pen m_penDisabled;
        Brush m_brushPushed;
        Brush m_brushFore;
        Brush m_brushDisabled;

        #region Painting Implementation

        protected override void OnPaint(PaintEventArgs e)
        {
            // Create Offscreen Bitmap
            CreateMemoryBitmap(e.Graphics);

            // Drawing to m_bmp and copying it with a single DrawImage, together with the empty
            // OnPaintBackground, keeps partial frames off screen.
            Graphics g = Graphics.FromImage(m_bmp);
            // Draw
            DrawLabel(g);
            g.Dispose();

            // Display The Offscreen Drawing
            e.Graphics.DrawImage(m_bmp, 0, 0);
        }
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // prevent background clearing
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }
        #endregion    


        #region Drawing Implementation
        private void DrawLabel(Graphics g)
        {
            // Background painting is suppressed, so the parent's colour is cleared in here. This
            // needs Parent to be non-null.
            g.Clear(Parent.BackColor);

            // The pushed state wins over the enabled state, so a pushed label always uses the
            // pushed colour.
            Pen pen = (m_pushed) ? m_penPushed : ((Enabled) ? m_penFore : m_penDisabled);
            Brush brush = (m_pushed) ? m_brushPushed : ((Enabled) ? m_brushFore : m_brushDisabled);

            // A disabled label shows only the bullet outline.
            if (Enabled)
                g.FillPolygon(brush, m_bulletPts);

            g.DrawPolygon(pen, m_bulletPts);

            Size fontSz = g.MeasureString(Text, m_font).ToSize();
            // Text starts at x=16 and is centred vertically. For example, with Height 24 and a
            // text height of 16, y is 4.
            g.DrawString(Text, m_font, brush, 16, (Height - fontSz.Height) / 2);
        }


        #endregion

        #region Mouse Event Implelentation

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Capture keeps mouse-up delivery to this control even if the pointer leaves it.
            Capture = true;

            if (m_rcHitArea.Contains(e.X, e.Y))
            {
                m_pushed = true;
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Capture = false;
            m_pushed = false;
            Invalidate();
        }

        protected override void OnClick(EventArgs e)
        {
            // A press that began outside the hit area leaves m_pushed false, so no Click is
            // raised.
            if (m_pushed)
            {
                base.OnClick(e);
            }
        }

        #endregion
        #region GDI Object Management
        private void CreateGdiObjects()
        {
            // font
            m_font = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);

            // Pens
            m_penPushed = new Pen(Const.PushedColor);
            m_penFore = new Pen(ForeColor);
            m_penDisabled = new Pen(Const.DisableColor);

            // Brushes
            m_brushPushed = new SolidBrush(Const.PushedColor);
            m_brushFore = new SolidBrush(ForeColor);
            m_brushDisabled = new SolidBrush(Const.DisableColor);
        }

        #endregion

    }
}
