/*
 * Draws each added line in navy with a small Arial font, one font height below the one before,
 * starting two pixels in and one down. Adding or clearing lines only invalidates the control, so
 * drawing waits for the next paint.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// Lines of text shown one under the other; it repaints only itself
	/// </summary>
	public class Headline : Control
	{
		private ArrayList m_list = new ArrayList();

		public Headline()
		{
			Font = new Font("Arial", 7, FontStyle.Regular);
		}

		public void ClearList()
		{
			m_list.Clear();
			Invalidate();
		}

		public void AddItem(HeadlineItem item)
		{
			m_list.Add(item);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			int lineHeight = Font.Height;
			for (int i = 0; i < m_list.Count; i++)
				e.Graphics.DrawString(((HeadlineItem)m_list[i]).Text, Font, Brushes.Navy, 2, 1 + i * lineHeight);
		}
	}
}
