using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObtaNex
{
	public partial class WebServiceTabs : Control
	{
		/// <summary>Creates the off-screen bitmap and the hit rectangles of the tabs drawn at TabCol</summary>
		private void CreateMemoryBitmap()
		{
			if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
			{
				if (m_bmp != null)
				{
					// The Graphics draws on the old bitmap, so it is released before that bitmap
					// and recreated for the new one.
					m_graphics.Dispose();
					m_bmp.Dispose();
				}
				m_bmp = new Bitmap(Width, Height);
				m_graphics = Graphics.FromImage(m_bmp);
				for (int i = 0; i < m_rcModeButton.Length; i++)
					m_rcModeButton[i] = new Rectangle(TabCol[i], 0, 80, 18);
			}
		}
	}
}
