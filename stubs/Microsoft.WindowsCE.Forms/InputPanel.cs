// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Pocket PC soft keyboard.
// A desktop has no soft input panel: this one keeps its state and shows nothing.
namespace Microsoft.WindowsCE.Forms
{
	/// <summary>
	/// Soft input panel; Enabled is kept and nothing is shown
	/// </summary>
	public class InputPanel : System.ComponentModel.Component
	{
		private bool m_enabled = false;

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
	}
}
