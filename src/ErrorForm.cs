/*
 * Shows an error text in a scrolling multiline box under a fixed caption; the caller sets
 * ErrorMessage, and the text is copied into the box when the form loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObtaNex
{
	public class ErrorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textError;

		private string m_error = string.Empty;

		public string ErrorMessage
		{
			set
			{
				m_error = value;
			}
		}
		
		public ErrorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        protected override void Dispose(bool disposing)
        {
            base.Dispose( disposing );
        }

		private void InitializeComponent()
		{
			this.textError = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			
			// 
			// textError
			// 
			this.textError.Location = new System.Drawing.Point(8, 32);
			this.textError.Multiline = true;
			this.textError.ScrollBars = ScrollBars.Vertical;
			this.textError.Size = new System.Drawing.Size(224, 248);
			this.textError.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(168, 16);
			this.label1.Text = "The following error occurred";
			// 
			// ErrorForm
			// 
			this.ClientSize = new System.Drawing.Size(240, 295);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textError);
			this.MinimizeBox = false;
			this.Text = "Error";
			this.Load += new System.EventHandler(this.ErrorForm_Load);

		}

		/// <summary>
		/// Setting ErrorMessage after this runs leaves the box unchanged.
		/// </summary>
		private void ErrorForm_Load(object sender, System.EventArgs e)
		{
			this.BackColor = Global.Const.BackColor;

			this.textError.Text = m_error;
		
		}
	
	}
}
