using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// Progress box: a message and a bar that advances one step at a time
	/// </summary>
	public class ProgressControl : Control
	{
		private int m_ticks = 1;
		private int m_position = 0;
		private string m_message = String.Empty;

		public ProgressControl()
		{
			Visible = false;
			BackColor = Color.White;
		}

		/// <summary>Number of steps; setting it starts again from the first</summary>
		public int Ticks
		{
			get { return m_ticks; }
			set
			{
				m_ticks = Math.Max(1, value);
				m_position = 0;
			}
		}

		/// <summary>Advances one step with the given message and repaints at once</summary>
		public void NextPosition(string message)
		{
			m_message = message;
			if (m_position < m_ticks)
				m_position++;
			BringToFront();
			Refresh();
		}

		/// <summary>Hides the box for reuse</summary>
		public void Close()
		{
			Hide();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			g.DrawRectangle(Pens.Black, 0, 0, Width - 1, Height - 1);
			g.DrawString(m_message, Font, Brushes.Black, 8, 8);
			Rectangle bar = new Rectangle(8, Height - 24, Width - 16, 14);
			g.DrawRectangle(Pens.Black, bar);
			g.FillRectangle(Brushes.SteelBlue, bar.X + 1, bar.Y + 1, (bar.Width - 1) * m_position / m_ticks, bar.Height - 1);
		}
	}
}
