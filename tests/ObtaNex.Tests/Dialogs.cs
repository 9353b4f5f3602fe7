using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ObtaNex.Tests
{
	/// <summary>Answers the modal dialogs that an action opens, by clicking the buttons of the given captions in turn</summary>
	public static class Dialogs
	{
		public static void Answer(Action action, params string[] captions)
		{
			Queue<string> answers = new Queue<string>(captions);
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && answers.Count > 0)
					{
						Button button = Find(form, answers.Peek());
						if (button != null)
						{
							answers.Dequeue();
							button.PerformClick();
							return;
						}
					}
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Stop(); timer.Dispose(); }
			Xunit.Assert.Empty(answers);
		}

		private static Button Find(Control parent, string caption)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button && c.Text.Replace("&", "") == caption)
					return (Button)c;
				Button inner = Find(c, caption);
				if (inner != null)
					return inner;
			}
			return null;
		}

		/// <summary>A tap of the stylus on a control, after it has painted its layout</summary>
		public static void Tap(Control control, int x, int y)
		{
			control.Refresh();
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		/// <summary>Paints each control twice, as the screen does, and checks that both paints draw on one off-screen bitmap</summary>
		public static void PaintKeepsBitmap(params Control[] controls)
		{
			using (Bitmap screen = new Bitmap(300, 300))
			using (Graphics g = Graphics.FromImage(screen))
				foreach (Control control in controls)
				{
					Bitmap[] drawn = new Bitmap[2];
					for (int i = 0; i < 2; i++)
					{
						typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new PaintEventArgs(g, control.ClientRectangle) });
						drawn[i] = Field<Bitmap>(control, "m_bmp");
					}
					Xunit.Assert.Same(drawn[0], drawn[1]);
				}
		}

		/// <summary>A click on a control, as the stylus raises it</summary>
		public static void Click(Control control)
		{
			typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>A private field of a form or control</summary>
		public static T Field<T>(object owner, string name)
		{
			for (Type type = owner.GetType(); ; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
				if (field != null)
					return (T)field.GetValue(owner);
			}
		}

		/// <summary>Clicks the menu item found by its captions from the main menu down</summary>
		public static void ClickMenu(Form form, params string[] path)
		{
			System.Windows.Forms.Menu menu = form.Menu;
			foreach (string caption in path)
			{
				MenuItem found = null;
				foreach (MenuItem item in menu.MenuItems)
					if (item.Text == caption)
						found = item;
				menu = found;
			}
			((MenuItem)menu).PerformClick();
		}
	}
}
