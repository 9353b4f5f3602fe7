/*
 * Wraps a MonthCalendar in a control that starts hidden and is shown over the form by Display.
 * Picking a day hides it, stores the day as Value and raises CloseUp. Value holds only the date
 * part, and ValueChanged fires only when that day actually changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// Calendar that drops down over the form to pick the day shown
	/// </summary>
	public class TodayDayPickerPopup : Control
	{
		private MonthCalendar m_calendar = new MonthCalendar();
		private DateTime m_value = DateTime.Today;

		public event EventHandler ValueChanged;
		public event EventHandler CloseUp;

		public TodayDayPickerPopup()
		{
			Visible = false;
			m_calendar.MaxSelectionCount = 1;
			m_calendar.DateSelected += new DateRangeEventHandler(OnDateSelected);
			Controls.Add(m_calendar);
			Size = m_calendar.Size;
		}

		public DateTime Value
		{
			get { return m_value; }
			set
			{
				// The comparison uses the date part, so setting today at 14:30 when m_value is
				// already today changes nothing and raises no event.
				if (m_value != value.Date)
				{
					m_value = value.Date;
					m_calendar.SetDate(m_value);
					if (ValueChanged != null)
						ValueChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>Shows the calendar at the given place, or hides it</summary>
		public void Display(bool visible, int x, int y, Color backColor, Color foreColor)
		{
			if (visible)
			{
				// Sets the calendar back to m_value each time it opens, so it shows the current
				// day even after earlier browsing.
				m_calendar.SetDate(m_value);
				Location = new Point(x, y);
				Size = m_calendar.Size;
				m_calendar.TitleBackColor = foreColor;
				Show();
				BringToFront();
			}
			else
				Hide();
		}

		private void OnDateSelected(object sender, DateRangeEventArgs e)
		{
			// Hidden before Value is set, so ValueChanged and then CloseUp both run with the popup
			// already hidden.
			Hide();
			Value = e.Start;
			if (CloseUp != null)
				CloseUp(this, EventArgs.Empty);
		}
	}
}
