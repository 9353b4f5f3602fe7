/*
 * Keeps the label's bitmap matching the control size. It recomputes the bullet triangle and the
 * clickable area on each call, measuring the text with the caller's Graphics.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SynoVo
{
    public partial class ActionLabelControl : Control
    {
        /// <summary>Creates the off-screen bitmap, the bullet and the hit area (bullet and text) for the control's size</summary>
        private void CreateMemoryBitmap(Graphics g)
        {
            if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
            {
                if (m_bmp != null)
                    m_bmp.Dispose();
                // Math.Max keeps the bitmap at least 1 by 1, because a Bitmap cannot have a zero
                // dimension.
                m_bmp = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            }

            // This centers the bullet vertically. For example, a height of 20 and a bullet size of
            // 8 give a top of 6.
            int top = (Height - Const.BulletSize) / 2;
            m_bulletPts = new Point[] {
                new Point(4, top),
                new Point(4 + Const.BulletSize, top + Const.BulletSize / 2),
                new Point(4, top + Const.BulletSize) };

            Size fontSz = g.MeasureString(Text, m_font).ToSize();
            // The area is a 16-pixel bullet margin plus the text width, limited to the control's
            // width.
            m_rcHitArea = new Rectangle(0, 0, Math.Min(Width, 16 + fontSz.Width), Height);
        }
    }
}
