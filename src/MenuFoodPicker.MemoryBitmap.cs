/*
 * Keeps an off-screen bitmap and its Graphics the same size as the control, making new ones when
 * the size changes. The fonts and the hit rectangles of the mode tabs and buttons are built only
 * while m_labelFont is null. They therefore do not follow later resizes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObtaNex
{
	public partial class MenuFoodPicker : System.Windows.Forms.Control
	{
		/// <summary>Creates the off-screen bitmap, and, once, the fonts and the hit rectangles of the tabs and buttons</summary>
		private void CreateMemoryBitmap()
		{
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				if (m_bmp != null)
				{
					// The old Graphics draws on the old bitmap, so it is released with it. A new
					// one is made from the new bitmap below.
					m_graphics.Dispose();
					m_bmp.Dispose();
				}
				m_bmp = new Bitmap(Width, Height);
				m_graphics = Graphics.FromImage(m_bmp);
			}
			// This one null check guards every font and rectangle below, so all of them are set
			// together.
			if (m_labelFont == null)
			{
				m_labelFont = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
				m_smallLabelFont = new Font(Const.FontName, Const.SmallFontSize, FontStyle.Bold);
				m_smallFont = new Font(Const.FontName, Const.SmallFontSize, FontStyle.Regular);
				m_unitFont = new Font(Const.FontName, Const.UnitFontSize, FontStyle.Bold);
				m_unitlblFont = new Font(Const.FontName, Const.UnitlblFontSize, FontStyle.Regular);

				// Slots 0 to 3 hold the menu, food, quantity and search tabs, in that order.
				m_rcModeButton[0] = new Rectangle(Const.MenuModeButtonLoc, Const.MenuModeButtonSize);
				m_rcModeButton[1] = new Rectangle(Const.FoodModeButtonLoc, Const.FoodModeButtonSize);
				m_rcModeButton[2] = new Rectangle(Const.QtyModeButtonLoc, Const.QtyModeButtonSize);
				m_rcModeButton[3] = new Rectangle(Const.SearchModeButtonLoc, Const.SearchModeButtonSize);
				m_rcMenuButton = Const.MenuButton;
				m_rcFoodButton = Const.FoodButton;
				m_rcMealButton = Const.MealButton;
			}
		}
	}
}
