/*
 * Keeps the picker's off-screen drawing surface the same size as the control. On the first call it
 * also creates the fonts and copies the hit rectangles of the tabs and buttons from Const.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObtaNex
{
	public partial class CategoryActivityPicker : System.Windows.Forms.Control
	{
		/// <summary>Creates the off-screen bitmap, and, once, the fonts and the hit rectangles of the tabs and buttons</summary>
		private void CreateMemoryBitmap()
		{
			// The bitmap is recreated only when it is missing or the control's size no longer
			// matches; the Graphics drawing into the old bitmap is disposed before the bitmap
			// itself.
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				if (m_bmp != null)
				{
					m_graphics.Dispose();
					m_bmp.Dispose();
				}
				m_bmp = new Bitmap(Width, Height);
				m_graphics = Graphics.FromImage(m_bmp);
			}
			// A null label font marks the first call: the fonts and rectangles are set together
			// under this one check. The rectangles come from fixed Const values, not from Width or
			// Height, so a resize does not move them.
			if (m_labelFont == null)
			{
				m_labelFont = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
				m_smallFont = new Font(Const.FontName, Const.SmallFontSize, FontStyle.Regular);
				m_mediumFont = new Font(Const.FontName, Const.MediumFontSize, FontStyle.Bold);
				m_mediumlblFont = new Font(Const.FontName, Const.MediumlblFontSize, FontStyle.Regular);

				m_rcModeButton[0] = new Rectangle(Const.CategoryModeButtonLoc, Const.CategoryModeButtonSize);
				m_rcModeButton[1] = new Rectangle(Const.ActivityModeButtonLoc, Const.ActivityModeButtonSize);
				m_rcModeButton[2] = new Rectangle(Const.QtyModeButtonLoc, Const.QtyModeButtonSize);
				m_rcCategoryButton = Const.CategoryButton;
				m_rcActivityButton = Const.ActivityButton;
				m_rcActivityDetailsButton = Const.ActivityDetailsButton;
				m_rcAddActivityButton = Const.AddActivityButton;
				m_rcNewActivityButton = Const.NewActivityButton;
				m_rcNewCategoryButton = Const.NewCategoryButton;
				m_rcEditCategoryButton = Const.EditCategoryButton;
			}
		}
	}
}
