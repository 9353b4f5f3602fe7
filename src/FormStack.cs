using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace ObtaNex
{
	/// <summary>
	/// Stack of the program's forms: the form on top is the one shown
	/// </summary>
	public class FormStack
	{
		/// <summary>Forms created so far, by type, kept for reuse</summary>
		private Hashtable m_forms = new Hashtable();

		/// <summary>Forms on the stack, the top one last</summary>
		private ArrayList m_stack = new ArrayList();

		private bool m_exiting = false;

		public FormStack() {}

		/// <summary>Form on top of the stack, or null</summary>
		public IStackable Top
		{
			get { return m_stack.Count > 0 ? (IStackable)m_stack[m_stack.Count - 1] : null; }
		}

		/// <summary>Shows a form of the given type on top, creating it the first time</summary>
		public void Push(Type formType)
		{
			IStackable form = (IStackable)m_forms[formType];
			if (form == null)
			{
				form = (IStackable)Activator.CreateInstance(formType);
				form.InitUI();
				m_forms[formType] = form;
			}
			IStackable below = Top;
			m_stack.Remove(form);
			m_stack.Add(form);
			form.UpdateData();
			form.This().Show();
			form.This().BringToFront();
			if (below != null && below != form)
				below.This().Hide();
		}

		/// <summary>Takes the top forms off and shows the one below</summary>
		public void Pop(int count)
		{
			if (m_exiting)
				return;
			for (int i = 0; i < count && m_stack.Count > 0; i++)
			{
				Form form = Top.This();
				m_stack.RemoveAt(m_stack.Count - 1);
				form.Hide();
			}
			if (Top != null)
			{
				Top.UpdateData();
				Top.This().Show();
				Top.This().BringToFront();
				// showing a form activates it on the device; Mono activates only through a window manager
				typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Top.This(), new object[] { EventArgs.Empty });
			}
		}

		/// <summary>Closes the forms on the stack, but the one that is already closing, and ends the message loop</summary>
		public void ExitApp(Form closing = null)
		{
			if (m_exiting)
				return;
			m_exiting = true;
			// a popped form was closed by its own Closing handler; Application.ExitThread ends it
			foreach (IStackable form in m_stack.ToArray())
				if (form.This() != closing)
					form.This().Close();
			m_stack.Clear();
			Application.ExitThread();
		}
	}
}
