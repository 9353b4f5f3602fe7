/*
 * Draws and drives a three-tab picker control for choosing a category, then an activity, then a
 * duration before an activity is logged. The tab index in m_mode selects what OnPaint draws and
 * how OnMouseDown reads a tap. Each tab anchors one of three popups (category, activity, details),
 * which is added to the top-level control on first use and toggled open or shut. Selections flow
 * back through the popups' events into SelectedCategoryItem and SelectedActivityItem, which the
 * paint code reads. Most user actions are re-raised as this control's own events, so the hosting
 * form does the follow-up work. Placeholder items with ID "00000000" block the actions that need a
 * selection.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace ObtaNex
{
	public partial class CategoryActivityPicker : System.Windows.Forms.Control
	{
		/// <summary>
		/// Fixed layout in control pixels, plus font sizes; the Rectangle values serve both as
		/// paint targets and as hit-test areas in OnMouseDown, so moving a button here moves its
		/// tap zone with it.
		/// </summary>
		private class Const
		{
			public const string FontName = "Arial";
			public const float FontSize = 8;
			public const float SmallFontSize = 7;
			public const float MediumFontSize = 9;
			public const float MediumlblFontSize = 6;

			/// <summary>
			/// Width and height of the downward triangle drawn on each drop-down strip;
			/// CalcArrowPoints centres it inside a DropDownButtonSize-wide strip.
			/// </summary>
			static public Size DropArrowSize = new Size(8, 4);

			static public Point CategoryModeButtonLoc = new Point(13, 3);
			static public Point ActivityModeButtonLoc = new Point(78, 3);
			static public Point QtyModeButtonLoc = new Point(143, 3);

			static public Size CategoryModeButtonSize = new Size(60, 15);
			static public Size ActivityModeButtonSize = new Size(60, 15);
			static public Size QtyModeButtonSize = new Size(60, 15);

			/// <summary>
			/// CategoryButton spans x 9 to 140; its right 35 pixels (x 105 to 140) become the
			/// drop-down strip drawn in OnPaint.
			/// </summary>
			static public Rectangle CategoryButton = new Rectangle(9, 18, 131, 17);
			static public Rectangle ActivityButton = new Rectangle(9, 20, 131, 32);
			/// <summary>
			/// ActivityDetailsButton shares ActivityButton's origin and height but is 178 wide, so
			/// its drop-down strip sits at x 152 to 187.
			/// </summary>
			static public Rectangle ActivityDetailsButton = new Rectangle(9, 20, 178, 32);
			static public Rectangle AddActivityButton = new Rectangle(152, 20, 49, 35);
			static public Rectangle NewActivityButton = new Rectangle(143, 20, 49, 35);
			static public Rectangle AddToLogButton = new Rectangle(190, 20, 45, 35);
			static public Rectangle NewCategoryButton = new Rectangle(143, 18, 32, 17);
			static public Rectangle EditCategoryButton = new Rectangle(177, 18, 32, 17);

			/// <summary>
			/// Width of the drop-down strip carved from the right end of a selection button.
			/// </summary>
			static public int DropDownButtonSize = 35;
			static public int varaBoxCol = 50;
			static public int varbBoxSize = 100;
			
			/// <summary>
			/// Names and descriptions longer than this are cut to this many characters plus "...",
			/// so a 40-character name is drawn as 35 characters and an ellipsis.
			/// </summary>
			static public int DescriptionTextLimit = 35;

			/// <summary>
			/// Tab labels and their x positions, indexed by mode; both arrays must stay three long
			/// to match the loops over i &lt; 3.
			/// </summary>
			static public string[] TabName = new string[] {"Category", "Activity", "Duration"};
			static public int[] TabCol = new int[] {12, 77, 142};
		}

		/// <summary>
		/// Offscreen surface that OnPaint composes into before copying the result to the screen in
		/// one call.
		/// </summary>
		private Bitmap m_bmp = null;
		private Graphics m_graphics = null;

		private System.Drawing.SolidBrush m_brushFore = null;
		private System.Drawing.SolidBrush m_brushDisabled = null;
		private System.Drawing.SolidBrush m_brushFrame = null;
		private System.Drawing.Pen m_penFrame = null;

		private System.Drawing.Font m_labelFont = null;
		private System.Drawing.Font m_smallFont = null;
		private System.Drawing.Font m_mediumFont = null;
		private System.Drawing.Font m_mediumlblFont = null;

		/// <summary>
		/// Triangle vertices for the drop-down arrow, rewritten by CalcArrowPoints before each
		/// paint for the current mode.
		/// </summary>
		private System.Drawing.Point[] m_arrowPoints = new Point[3];

		/// <summary>
		/// One tab image per mode; OnPaint stretches all three over the whole control and draws the
		/// active one last.
		/// </summary>
		private System.Drawing.Bitmap[] m_modeBitmap = null;
		private System.Drawing.Bitmap   PurpleButton = null;
		private System.Drawing.Bitmap   BlueButton = null;
		private System.Drawing.Bitmap   GreenButton = null;
		/// <summary>
		/// Makes pure white pixels transparent, so the stacked tab images and button images show
		/// what lies beneath them.
		/// </summary>
		private System.Drawing.Imaging.ImageAttributes m_BmpAttributes = null;

		/// <summary>
		/// Events for the host; each one is raised only when a handler is attached.
		/// </summary>
		public event EventHandler		ActivityValueChanged;
		public event EventHandler		CloseUpActivity;
		public event EventHandler		DropDownFood;
		public event EventHandler		AddActivityItem;
		public event EventHandler		NewActivityItem;
		public event EventHandler		DeleteActivityItem;
		public event EventHandler		EditActivityItem;
		public event EventHandler		CategoryValueChanged;
		public event EventHandler		CloseUpCategory;
		public event EventHandler		DropDownCategory;
		public event EventHandler		CloseUpActivityDetails;
		public event EventHandler		DropDownActivityDetails;
		public event EventHandler		NewCategoryItem;
		public event EventHandler		EditCategoryItem;


		/// <summary>
		/// Tap zones tested in OnMouseDown; the New, Edit and Add buttons are tested against the
		/// Const rectangles directly instead.
		/// </summary>
		private System.Drawing.Rectangle[] m_rcModeButton = new Rectangle[3];
		private System.Drawing.Rectangle	m_rcCategoryButton = new Rectangle(0,0,0,0);
		private System.Drawing.Rectangle	m_rcActivityButton = new Rectangle(0,0,0,0);
		private System.Drawing.Rectangle	m_rcAddActivityButton = new Rectangle(0,0,0,0);
		private System.Drawing.Rectangle	m_rcNewActivityButton = new Rectangle(0,0,0,0);
		private System.Drawing.Rectangle	m_rcEditCategoryButton = new Rectangle(0,0,0,0);
		private System.Drawing.Rectangle	m_rcNewCategoryButton = new Rectangle(0,0,0,0);
		private System.Drawing.Rectangle	m_rcActivityDetailsButton = new Rectangle(0,0,0,0);

		/// <summary>
		/// Category popup; its ValueChanged and CloseUp events are wired in the constructor, and
		/// its choice is copied into SelectedCategoryItem.
		/// </summary>
		public  CategoryPickerPopup	m_categoryPicker = new CategoryPickerPopup();
		/// <summary>
		/// Current tab: 0 category, 1 activity, 2 duration, following Const.TabName.
		/// </summary>
		int m_mode = 0;
		/// <summary>
		/// Mirrors the category popup's value, not the selected activity.
		/// </summary>
		public string	Value
		{
			get
			{
				return m_categoryPicker.Value;
			}
		}
		/// <summary>
		/// Placeholder shown before any category is chosen; OnMouseDown checks its ID "00000000" to
		/// ask for a selection first.
		/// </summary>
		public CategoryPickerItem SelectedCategoryItem = new CategoryPickerItem("00000000", "A Category.", "Click Here To Select", 0, 0);

		public  ActivityPickerPopup	m_ActivityPicker = new ActivityPickerPopup();
		/// <summary>
		/// Placeholder activity; OnMouseDown refuses to open the details or add to the log while
		/// the ID is still "00000000".
		/// </summary>
		public ActivityPickerItem SelectedActivityItem = new ActivityPickerItem("00000000", "Activity from the Category.", "Click Here To Select An", 0, 0, 0, 0, 0, 0);

		public  ActivityDetailsPopup m_ActivityDetailPopup = new ActivityDetailsPopup();
		/// <summary>
		/// Setting the mode repaints but does no range check; a value outside 0 to 2 paints no tab
		/// content and highlights no tab label.
		/// </summary>
		public int DisplayMode
		{
			get
			{
				return m_mode;
			}
			set
			{
				m_mode = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Text is read-only here and reports the category popup's value.
		/// </summary>
		public override string Text
		{
			get
			{
				return Value.ToString();
			}
		}

		int m_HeartRate = 0;
		double m_Duration = 0;

		/// <summary>
		/// Read once when the control is built, so a later change to the setting is not seen by an
		/// existing control.
		/// </summary>
		bool UseFractions = Global.Settings.GetBool("UseFractionUnits");

		/// <summary>
		/// Subscribes to every popup event before any popup can be shown, loads the tab and button
		/// images, and sets white as the transparent key used by every DrawImage call in OnPaint.
		/// </summary>
		public CategoryActivityPicker()
		{

			m_categoryPicker.CloseUp += new EventHandler(OnCategoryPickerCloseUp);
			m_categoryPicker.ValueChanged += new EventHandler(OnCategoryPickerValueChanged);
			m_ActivityPicker.CloseUp += new EventHandler(OnActivityPickerCloseUp);
			m_ActivityPicker.ValueChanged += new EventHandler(OnActivityPickerValueChanged);
			m_ActivityPicker.DeleteActivity += new EventHandler(OnActivityPickerDelete);
			m_ActivityPicker.EditActivity += new EventHandler(OnActivityPickerEdit);
			m_ActivityDetailPopup.DetailsChanged += new EventHandler(m_ActivityDetailPopup_DetailsChanged);
			m_ActivityDetailPopup.CloseUp += new EventHandler(m_ActivityDetailPopup_CloseUp);
			m_ActivityDetailPopup.DataChanged += new EventHandler(m_ActivityDetailPopup_DataChanged);

			m_modeBitmap = new Bitmap[3];
			m_modeBitmap[0] = Global.LoadImage("ModeA0.gif");
			m_modeBitmap[1] = Global.LoadImage("ModeA1.gif");
			m_modeBitmap[2] = Global.LoadImage("ModeA2.gif");
			
			PurpleButton = Global.LoadImage("purplebutton.gif");
			BlueButton = Global.LoadImage("bluebutton.gif");
			GreenButton = Global.LoadImage("greenbutton.gif");
			m_BmpAttributes = new ImageAttributes();
			m_BmpAttributes.SetColorKey(Color.White,Color.White);

			m_mode = 0;
		}

		/// <summary>
		/// Builds the whole frame offscreen: it clears to the parent's colour so transparent image
		/// areas match it, stacks the tab images, draws the active tab's buttons and then the tab
		/// labels, and finally copies m_bmp to the screen.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			CreateMemoryBitmap();
			CreateGdiObjects();

			m_graphics.Clear(Parent.BackColor);

			// The arrow's points depend on which button the mode shows, so they are recomputed on
			// every paint.
			CalcArrowPoints(m_mode);

			switch (m_mode)
			{
				case 0:
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[1].Width,m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[2].Width,m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					// The active tab image is drawn after the other two so it lies on top of them.
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[m_mode].Width,m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);

					m_graphics.FillRectangle(new SolidBrush(Color.FromArgb(219,240,200)), Const.CategoryButton);
					m_graphics.DrawRectangle(m_penFrame, Const.CategoryButton);
					m_graphics.DrawString(SelectedCategoryItem.CategoryName, m_labelFont, m_brushFore, Const.CategoryButton.X+4, Const.CategoryButton.Y);
					m_graphics.DrawString(SelectedCategoryItem.Description, m_smallFont, m_brushDisabled, Const.CategoryButton.X+4, Const.CategoryButton.Y+8);
				
					Rectangle rc;
					// Drop-down strip at the right end of the category button: x = 9 + 131 - 35 =
					// 105, 35 wide, with the same top and height.
					rc = new Rectangle(Const.CategoryButton.X + Const.CategoryButton.Width-Const.DropDownButtonSize, Const.CategoryButton.Y,Const.DropDownButtonSize,Const.CategoryButton.Height);
					m_graphics.FillRectangle(new SolidBrush(System.Drawing.Color.LightGreen), rc);
					m_graphics.DrawRectangle(m_penFrame, rc);
					m_graphics.FillPolygon(new SolidBrush(System.Drawing.Color.Green), m_arrowPoints);

					m_graphics.DrawImage(GreenButton, Const.NewCategoryButton, 0,0,GreenButton.Width,GreenButton.Height, GraphicsUnit.Pixel, m_BmpAttributes); 
					// Labels are centred by measuring them: each starts at the button's X plus
					// half of the width the text leaves over.
					m_graphics.DrawString("New", m_labelFont, m_brushFore, Const.NewCategoryButton.X + (Const.NewCategoryButton.Width - m_graphics.MeasureString("New", m_labelFont).Width) / 2, Const.NewCategoryButton.Y+5);
					m_graphics.DrawImage(GreenButton, Const.EditCategoryButton, 0,0,GreenButton.Width,GreenButton.Height, GraphicsUnit.Pixel, m_BmpAttributes); 
					m_graphics.DrawString("Edit", m_labelFont, m_brushFore, Const.EditCategoryButton.X + (Const.EditCategoryButton.Width - m_graphics.MeasureString("Edit", m_labelFont).Width) / 2, Const.EditCategoryButton.Y+5);
					break;

				case 1:
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[0].Width,m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[2].Width,m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[m_mode].Width,m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);

					m_graphics.FillRectangle(new SolidBrush(Color.FromArgb(165,204,224)), Const.ActivityButton);
					// This local hides the Value property inside this case; it holds each string
					// after truncation.
					string Value = SelectedActivityItem.ActivityName;
					if(Value.Length > (Const.DescriptionTextLimit)) 
					{ 
						Value = Value.Substring(0, Const.DescriptionTextLimit) + "..."; 
					}
					m_graphics.DrawString(Value, m_labelFont, m_brushFore, Const.ActivityButton.X+4, Const.ActivityButton.Y);
					Value = SelectedActivityItem.Description;					
					if(Value.Length > (Const.DescriptionTextLimit)) 
					{ 
						Value = Value.Substring(0, Const.DescriptionTextLimit) + "..."; 
					}

					m_graphics.DrawString(Value, m_smallFont, m_brushDisabled, Const.ActivityButton.X+4, Const.ActivityButton.Y+9);

					Rectangle rcA;
					// Same strip rule as the category button: x 105, y 20, 35 by 32.
					rcA = new Rectangle(Const.ActivityButton.X + Const.ActivityButton.Width-Const.DropDownButtonSize, Const.ActivityButton.Y,Const.DropDownButtonSize,Const.ActivityButton.Height);
					m_graphics.DrawRectangle(m_penFrame, rcA);
					m_graphics.FillPolygon(new SolidBrush(System.Drawing.Color.Blue), m_arrowPoints);


					// Offset moves X from 105 to 65 and Inflate(5, 0) makes X 60 and width 45, so
					// the light blue band fills x 60 to 105, left of the arrow strip.
					rcA.Offset(-(Const.DropDownButtonSize+5), 0);
					rcA.Inflate(5, 0);

					m_graphics.FillRectangle(new SolidBrush(System.Drawing.Color.LightBlue), rcA);
					m_graphics.DrawImage(BlueButton, Const.NewActivityButton, 0,0,BlueButton.Width,BlueButton.Height, GraphicsUnit.Pixel, m_BmpAttributes); 
					m_graphics.DrawString("New", m_labelFont, m_brushFore, Const.NewActivityButton.X + (Const.NewActivityButton.Width - m_graphics.MeasureString("New", m_labelFont).Width) / 2, Const.NewActivityButton.Y+5);

					m_graphics.DrawRectangle(m_penFrame, Const.ActivityButton);
				
					break;
				case 2:
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[0].Width,m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[1].Width,m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_BmpAttributes);
        
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0,0,Width, Height), 0,0,m_modeBitmap[m_mode].Width,m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);
        
					// Calories come from the activity's BFactor and the Value of the duration
					// entry selected in the details popup; this reads the popup's list even while
					// the popup is closed, so its SelectedIndex must point at a valid entry.
					string items = Health.calcCalsForMet(SelectedActivityItem.BFactor, ((DurationPercent)m_ActivityDetailPopup.m_durationUpDown.Items[m_ActivityDetailPopup.m_durationUpDown.SelectedIndex]).Value).ToString();
					string Template = String.Format("{0} Calories Burned", items);

					m_graphics.DrawString(Template, m_labelFont, new SolidBrush(System.Drawing.Color.Lavender), Const.ActivityButton.X + 25,Const.ActivityButton.Y +3);
					Rectangle rcB;
					// Details strip: x = 9 + 178 - 35 = 152, y 20, 35 by 32.
					rcB = new Rectangle(Const.ActivityDetailsButton.X + Const.ActivityDetailsButton.Width-Const.DropDownButtonSize, Const.ActivityDetailsButton.Y,Const.DropDownButtonSize,Const.ActivityDetailsButton.Height);
					m_graphics.FillRectangle(new SolidBrush(System.Drawing.Color.Lavender), rcB);
					m_graphics.DrawRectangle(m_penFrame, rcB);
					m_graphics.FillPolygon(new SolidBrush(System.Drawing.Color.Purple), m_arrowPoints);
					m_graphics.DrawRectangle(m_penFrame, Const.ActivityButton);
					m_graphics.DrawImage(PurpleButton, Const.AddToLogButton, 0,0,PurpleButton.Width,PurpleButton.Height, GraphicsUnit.Pixel, m_BmpAttributes); 
					m_graphics.DrawString("Add", m_labelFont, new SolidBrush(System.Drawing.Color.White), Const.AddToLogButton.X + (Const.AddToLogButton.Width - m_graphics.MeasureString("Add", m_labelFont).Width) / 2, Const.AddToLogButton.Y+5);
					break;
			}
			// Tab labels go last so they stay above the tab images; the active one gets " <" and
			// the foreground brush, the rest the grey brush.
			for (int i=0; i<3; ++i)
				m_graphics.DrawString(Const.TabName[i] + (i==m_mode?" <":""), m_labelFont,
					i==m_mode ? m_brushFore : m_brushDisabled, Const.TabCol[i], 3);

			// A single copy to the screen; with the empty OnPaintBackground, nothing is drawn on
			// screen twice per frame.
			e.Graphics.DrawImage (m_bmp, 0, 0);
		}

		protected override void OnPaintBackground (PaintEventArgs e)
		{
			// Do not paint background. Leave blank, to avoid flicker
		}

		/// <summary>
		/// Works in two steps: a tap in a tab's zone first switches the mode and plays that tab's
		/// sound, and then the (possibly new) mode decides which buttons the same tap is tested
		/// against.
		/// </summary>
		protected override void OnMouseDown (MouseEventArgs e)
		{
			base.OnMouseDown (e);

			for (int i=0; i<3; ++i){
				if (m_rcModeButton[i].Contains(e.X,e.Y)){
					m_mode = i;
					Invalidate();

					switch( i)
					{
						case 0:
							Global.PlaySound("selectcategory.wav");
							break;
						case 1:
							Global.PlaySound("selectactivity.wav");
							break;
						case 2:
							Global.PlaySound("enterduration.wav");
							break;
					}
				}
			}

			switch (m_mode){
				case 0:
				{
					// The other two popups are closed first, so none stays open over a tab that
					// does not own it.
					m_ActivityPicker.Display(false,0,0, BackColor, ForeColor);
					m_ActivityDetailPopup.Display(false, 0, 0, BackColor, ForeColor);

					//// ok pop open the Category Picker
					if (m_rcCategoryButton.Contains(e.X,e.Y)){
						if (m_categoryPicker.Parent == null){
							// Each popup joins the top-level control on its first opening, so it
							// can extend past this control's bounds.
							TopLevelControl.Controls.Add(m_categoryPicker);
						}
                        
						// Anchor point just under the control, in the parent's client coordinates.
						Point pt = new Point(Left+10, Bottom-7);

						Point pt1 = Parent.PointToScreen(Parent.Location);
						Point pt2 = TopLevelControl.PointToScreen(Parent.Location);

						// pt1 - pt2 is the parent's client origin measured from the top-level
						// client origin, so this offset moves pt into the top-level coordinates
						// the popup lives in.
						pt.Offset(pt1.X-pt2.X, pt1.Y-pt2.Y);

						// check the screen limit of the popup
						if (pt.Y + m_categoryPicker.Size.Height > TopLevelControl.ClientRectangle.Height){
							// Flip above, so the popup's bottom lands 2 pixels above the control's
							// top. For example, with a 320-high form, pt.Y 250, popup 150 and
							// control 60: 400 > 320, so pt.Y = 250 - 212 = 38. Had it gone
							// negative, it would be pinned to 320 - 150 = 170.
							pt.Y = pt.Y - (Height + m_categoryPicker.Size.Height + 2);
							if (pt.Y < 0)
								pt.Y = TopLevelControl.ClientRectangle.Height - m_categoryPicker.Size.Height;
						}
						// Pull left so the popup's right edge meets the form's right edge.
						if (pt.X + m_categoryPicker.Size.Width > TopLevelControl.ClientRectangle.Width){
							pt.X = TopLevelControl.ClientRectangle.Width - m_categoryPicker.Size.Width;
						}

						// display the Category Picker
						m_categoryPicker.Display(!m_categoryPicker.Visible,pt.X,pt.Y,BackColor,ForeColor);
						// Display was passed the negated visibility, so each tap toggles the
						// popup; the events then report the state it ended in.
						if (m_categoryPicker.Visible && DropDownCategory != null)
							DropDownCategory(this, EventArgs.Empty);
						if (!m_categoryPicker.Visible && CloseUpCategory != null)
							CloseUpCategory(this, EventArgs.Empty);
					}
					
					// The New and Edit tests run independently of the drop-down test; both ask for
					// confirmation with No as the default button.
					if (Const.NewCategoryButton.Contains(e.X, e.Y)){
					DialogResult answer = MessageBox.Show("Would You Like To Add A New Category?", "Add New Category", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (answer == DialogResult.Yes && NewCategoryItem != null)
						NewCategoryItem(this, EventArgs.Empty); 
					}
					if (Const.EditCategoryButton.Contains(e.X, e.Y)){
						// Edit needs a real category: neither the placeholder ID nor an empty ID.
						if ((SelectedCategoryItem.CategoryID != "00000000") && (SelectedCategoryItem.CategoryID != "")){
							// ask the user if they're sure they want to edit this.
							DialogResult answer = MessageBox.Show("Would You Like To Edit this Category?", "Edit Category", 
								MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
							if (answer == DialogResult.Yes)
							{
								Global.PlaySound("edit.wav");
								if (EditCategoryItem != null)
									EditCategoryItem(this, EventArgs.Empty);
							}
						}
						else{
							MessageBox.Show("Select a Category Item First?", "Select a Category",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						}
					}
					Invalidate();
					break;
				}
				case 1:
				{
					// close the category picker if dropped down
					m_categoryPicker.Display(false,0,0, BackColor, ForeColor);
					m_ActivityDetailPopup.Display(false, 0, 0, BackColor, ForeColor);

					//// ok pop open the Activity Picker
					if (m_rcActivityButton.Contains(e.X,e.Y)){
						// An empty activity list opens nothing; the message tells apart "no
						// category chosen" from "a category without activities".
						if (m_ActivityPicker.Count > 0)
						{
							if  (m_ActivityPicker.Parent == null)
							{
								TopLevelControl.Controls.Add(m_ActivityPicker);
							}
							Point pt = new Point(Left+10, Bottom-7);

							Point pt1 = Parent.PointToScreen(Parent.Location);
							Point pt2 = TopLevelControl.PointToScreen(Parent.Location);

							pt.Offset(pt1.X-pt2.X, pt1.Y-pt2.Y);

							// check the screen limit of the popup
							if (pt.Y + m_ActivityPicker.Size.Height > TopLevelControl.ClientRectangle.Height)
							{
								pt.Y = pt.Y - (Height + m_ActivityPicker.Size.Height + 2);
								if (pt.Y < 0)
									pt.Y = TopLevelControl.ClientRectangle.Height - m_ActivityPicker.Size.Height;
							}
							if (pt.X + m_ActivityPicker.Size.Width > TopLevelControl.ClientRectangle.Width)
							{
								pt.X = TopLevelControl.ClientRectangle.Width - m_ActivityPicker.Size.Width;
							}

							// display the Activity Picker
							m_ActivityPicker.Display(!m_ActivityPicker.Visible,pt.X,pt.Y,BackColor,ForeColor);
							// Opening the activity list raises DropDownFood; closing it raises
							// CloseUpActivity.
							if (m_ActivityPicker.Visible && DropDownFood != null)
								DropDownFood(this, EventArgs.Empty);
							if (!m_ActivityPicker.Visible && CloseUpActivity != null)
								CloseUpActivity(this, EventArgs.Empty);

						}
						else{
							if (SelectedCategoryItem.CategoryID == "00000000"){
								MessageBox.Show("Select a Category First!", "Category?",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							}
							else{
								MessageBox.Show("There Are No Activities In This Category!", "Empty!",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							}
						}
					}

					// if new item button pressed then ask to add a new activity
					if (Const.NewActivityButton.Contains(e.X, e.Y)){
						// Adding an activity needs a chosen category, whose name goes into the
						// prompt.
						if (SelectedCategoryItem.CategoryID == "00000000"){
							MessageBox.Show("Select a Category First!", "Category?",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						}
						else{
							DialogResult answer = MessageBox.Show("Would You Like To Add A New Item To The " + SelectedCategoryItem.CategoryName + " Category?", "Add New Activity", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
							if (answer == DialogResult.Yes && NewActivityItem != null)
								NewActivityItem(this, EventArgs.Empty);
						}
					}

					Invalidate();
					break;
				}

				case 2:
				{
					m_ActivityPicker.Display(false,0,0, BackColor, ForeColor);
					m_categoryPicker.Display(false,0,0, BackColor, ForeColor);

					//// ok pop open the Activity Details popup
					if (m_rcActivityDetailsButton.Contains(e.X,e.Y)){
						// The details popup opens only once an activity is chosen.
						if (SelectedActivityItem.ActivityID == "00000000")
						{
							MessageBox.Show("Select an Activity First!", "Activity?",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						}
						else{
							if (m_ActivityDetailPopup.Parent == null){
								TopLevelControl.Controls.Add(m_ActivityDetailPopup);
							}
							Point pt = new Point(Left+10, Bottom-7);

							Point pt1 = Parent.PointToScreen(Parent.Location);
							Point pt2 = TopLevelControl.PointToScreen(Parent.Location);

							pt.Offset(pt1.X-pt2.X, pt1.Y-pt2.Y);

							// check the screen limit of the popup
							if (pt.Y + m_ActivityDetailPopup.Size.Height > TopLevelControl.ClientRectangle.Height){
								pt.Y = pt.Y - (Height + m_ActivityDetailPopup.Size.Height + 2);
								if (pt.Y < 0)
									pt.Y = TopLevelControl.ClientRectangle.Height - m_ActivityDetailPopup.Size.Height;
							}

							// Unlike the other popups, X is set directly so the popup's right edge
							// lines up with the details button's right edge at x 187; a popup 120
							// wide starts at x 67.
							pt.X = Const.ActivityDetailsButton.Left + Const.ActivityDetailsButton.Width - m_ActivityDetailPopup.Size.Width;

							m_ActivityDetailPopup.Display(!m_ActivityDetailPopup.Visible, pt.X, pt.Y, BackColor, ForeColor);
							// The selected activity's values are pushed into the popup only when
							// it opens, so it starts from the current item; they come back through
							// DataChanged and CloseUp.
							if (m_ActivityDetailPopup.Visible){
								m_ActivityDetailPopup.AType = SelectedActivityItem.AType;
								m_ActivityDetailPopup.AName = SelectedActivityItem.ActivityName;
								m_ActivityDetailPopup.VarA = SelectedActivityItem.VarA;
								m_ActivityDetailPopup.VarB = SelectedActivityItem.VarB;
								m_ActivityDetailPopup.VarC = SelectedActivityItem.VarC;
								m_ActivityDetailPopup.BFactor = SelectedActivityItem.BFactor;
							}
							// notify that the details popup was dropped down or closed
							if (m_ActivityDetailPopup.Visible && DropDownActivityDetails != null)
								DropDownActivityDetails(this, EventArgs.Empty);
							if (!m_ActivityDetailPopup.Visible && CloseUpActivityDetails != null)
								CloseUpActivityDetails(this, EventArgs.Empty);
						}
					}
					// The details popup is shut before AddActivityItem fires, and only when a
					// handler is attached; with no handler, the tap does nothing.
					if (Const.AddToLogButton.Contains(e.X, e.Y)){
						if (SelectedActivityItem.ActivityID == "00000000"){
							MessageBox.Show("Select an Activity First!", "Activity?",MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						}
						else{
							if (AddActivityItem != null){
								m_ActivityDetailPopup.Display(false, 0, 0, BackColor, ForeColor);
								AddActivityItem(this, EventArgs.Empty);
							}
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Returns to the category tab and repaints at once; the selected items stay as they were.
		/// </summary>
		public void ResetControl()
		{
			m_mode = 0;
			Refresh();
		}

		/// <summary>
		/// After the category list closes, any earlier activity is replaced by a placeholder naming
		/// the current category; with ALogAutoAdvance set, the activity tab comes up next.
		/// </summary>
		private void OnCategoryPickerCloseUp(object sender, EventArgs e)
		{
			if (CloseUpCategory != null)
				CloseUpCategory(this, EventArgs.Empty);
			SelectedActivityItem = new ActivityPickerItem("00000000", "Activity from " + SelectedCategoryItem.CategoryName, "Click Here To Select An", 0, 0, 0, 0, 0, 0);
			if(Global.Settings.GetBool("ALogAutoAdvance")) 
			{
				m_mode = 1;
				Global.PlaySound("selectactivity.wav");
			}
			Refresh();
			if (CloseUpCategory != null)
				CloseUpCategory(this, EventArgs.Empty);
		}

		/// <summary>
		/// Copies the popup's choice, repaints at once, then forwards the popup's own EventArgs to
		/// CategoryValueChanged.
		/// </summary>
		private void OnCategoryPickerValueChanged(object sender, EventArgs e)
		{
			SelectedCategoryItem = m_categoryPicker.SelectedItem;
			Invalidate();
			Refresh();
			if (CategoryValueChanged != null)
				CategoryValueChanged(this, e);
		}

		/// <summary>
		/// With ALogAutoAdvance set, closing the activity list moves on to the duration tab.
		/// </summary>
		private void OnActivityPickerCloseUp(object sender, EventArgs e)
		{
			if (CloseUpActivity != null)
				CloseUpActivity(this, EventArgs.Empty);
			if(Global.Settings.GetBool("ALogAutoAdvance")) 
			{
				m_mode = 2;
				Global.PlaySound("enterduration.wav");
			}
			Invalidate();
		}

		/// <summary>
		/// The activity choice is taken from the popup, and listeners get the popup's EventArgs.
		/// </summary>
		private void OnActivityPickerValueChanged(object sender, EventArgs e)
		{
			SelectedActivityItem = m_ActivityPicker.SelectedItem;
			Invalidate();
			if (ActivityValueChanged != null)
				ActivityValueChanged(this, e);
		}

		/// <summary>
		/// Restores the activity placeholder, so the mode 2 actions stay blocked until a new
		/// activity is picked; Invalidate defers the repaint.
		/// </summary>
		public void ResetActivityItem()
		{
			SelectedActivityItem = new ActivityPickerItem("00000000","Activity from the category.", "Click Here To Select An", 0, 0, 0, 0, 0, 0);
			Invalidate();
		}

		/// <summary>
		/// Restores the category placeholder and repaints at once; the activity item is left alone.
		/// </summary>
		public void ResetCategoryItem()
		{
			SelectedCategoryItem = new CategoryPickerItem("00000000", "A Category.", "Click Here To Select", 0, 0);
			Refresh();
		}


		/// <summary>
		/// Centres the arrow in the current button's drop-down strip. For mode 0, X = 9 + 131 - 8 -
		/// (17 - 4) = 119 and Y = (17 - 4 + 1) / 2 + 18 = 25, giving (119,25), (127,25), (123,29).
		/// Mode 1 gives Y = 29 / 2 + 20 = 34, and mode 2 also moves X to 166. Any other mode leaves
		/// the previous points.
		/// </summary>
		private void CalcArrowPoints(int mode)
		{
			switch (mode){
				case 0:
					m_arrowPoints[0].X = Const.CategoryButton.X + Const.CategoryButton.Width - Const.DropArrowSize.Width - ((Const.DropDownButtonSize/2) - Const.DropArrowSize.Width/2);
					m_arrowPoints[0].Y = ((Const.CategoryButton.Height - Const.DropArrowSize.Height + 1) / 2) + Const.CategoryButton.Y;
					m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
					m_arrowPoints[1].Y = m_arrowPoints[0].Y;
					m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width/2;
					m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;
					break;
				case 1:
					m_arrowPoints[0].X = Const.ActivityButton.X + Const.ActivityButton.Width - Const.DropArrowSize.Width - ((Const.DropDownButtonSize/2) - Const.DropArrowSize.Width/2);
					m_arrowPoints[0].Y = ((Const.ActivityButton.Height - Const.DropArrowSize.Height + 1) / 2) + Const.ActivityButton.Y;
					m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
					m_arrowPoints[1].Y = m_arrowPoints[0].Y;
					m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width/2;
					m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;
					break;
				case 2:
					m_arrowPoints[0].X = Const.ActivityDetailsButton.X + Const.ActivityDetailsButton.Width - Const.DropArrowSize.Width - ((Const.DropDownButtonSize/2) - Const.DropArrowSize.Width/2);
					m_arrowPoints[0].Y = ((Const.ActivityDetailsButton.Height - Const.DropArrowSize.Height + 1) / 2) + Const.ActivityDetailsButton.Y;
					m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
					m_arrowPoints[1].Y = m_arrowPoints[0].Y;
					m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width/2;
					m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;
					break;
			}
		}

		/// <summary>
		/// Creates the brushes and the pen lazily on first paint; only the foreground brush is
		/// rebuilt (after disposing the old one), and only when ForeColor has changed since it was
		/// made.
		/// </summary>
		private void CreateGdiObjects()
		{
			if (m_brushFrame == null)
				m_brushFrame = new SolidBrush(SystemColors.WindowFrame);
			if (m_penFrame == null)
				m_penFrame = new Pen(SystemColors.WindowFrame);
			if (m_brushFore == null || m_brushFore.Color != ForeColor)
			{
				if (m_brushFore != null)
					m_brushFore.Dispose();
				m_brushFore = new SolidBrush(ForeColor);
			}
			if (m_brushDisabled == null)
				m_brushDisabled = new SolidBrush(SystemColors.GrayText);
		}

		/// <summary>
		/// Only activity type 3 copies the popup's BFactor and VarA to VarC back into the selected
		/// item; types 1 and 2 change nothing before the repaint.
		/// </summary>
		private void m_ActivityDetailPopup_CloseUp(object sender, EventArgs e)
		{
			switch (Convert.ToInt16(SelectedActivityItem.AType))
			{
				case 3:
					SelectedActivityItem.BFactor = m_ActivityDetailPopup.BFactor;
					SelectedActivityItem.VarA = m_ActivityDetailPopup.VarA;
					SelectedActivityItem.VarB = m_ActivityDetailPopup.VarB;
					SelectedActivityItem.VarC = m_ActivityDetailPopup.VarC;
					SelectedActivityItem.BFactor = m_ActivityDetailPopup.BFactor;
					break;
				case 1:
					break;
				case 2:
					break;
			}
			Invalidate();
		}

		/// <summary>
		/// Detail edits can change the calorie line, so this only repaints.
		/// </summary>
		private void m_ActivityDetailPopup_DetailsChanged(object sender, System.EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Same copy-back rule as CloseUp, but it runs on every data change and repaints at once so
		/// the calorie line follows the edit.
		/// </summary>
		private void m_ActivityDetailPopup_DataChanged(object sender, System.EventArgs e)
		{
			switch (Convert.ToInt16(SelectedActivityItem.AType))
			{
				case 3:
					SelectedActivityItem.BFactor = m_ActivityDetailPopup.BFactor;
					SelectedActivityItem.VarA = m_ActivityDetailPopup.VarA;
					SelectedActivityItem.VarB = m_ActivityDetailPopup.VarB;
					SelectedActivityItem.VarC = m_ActivityDetailPopup.VarC;
					SelectedActivityItem.BFactor = m_ActivityDetailPopup.BFactor;
					break;
				case 1:
					break;
				case 2:
					break;
			}
			Invalidate();
			Refresh();
		}

		/// <summary>
		/// Forwards the popup's delete request; the sound plays only when a handler received it.
		/// </summary>
		private void OnActivityPickerDelete(object sender, System.EventArgs e)
		{
			if (DeleteActivityItem != null)
			{
				DeleteActivityItem(this, e);
				Global.PlaySound("delete.wav");
			}
		}

		/// <summary>
		/// Forwards the popup's edit request; the sound plays only when a handler received it.
		/// </summary>
		private void OnActivityPickerEdit(object sender, System.EventArgs e)
		{
			if (EditActivityItem != null)
			{
				EditActivityItem(this, e);
				Global.PlaySound("edit.wav");
			}
		}
	}
}
