/*
 * Provides a purple popup control that draws an activity's heart rate, duration and type-specific
 * values into an off-screen bitmap, and lets the user edit each value by tapping its framed box. A
 * tap inside a box shows a hidden NumericUpDown or DomainUpDown over that box. A later tap outside
 * the editor runs its change handler, hides it and gives focus back to the popup. Each change
 * handler copies the editor value into the backing field, invalidates so OnPaint redraws, and
 * raises DetailsChanged. m_AType chooses which values are drawn and hit-tested: 1 for sets, reps
 * and weight, 2 for laps, distance and speed, 3 for intensity.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.Win32;

using Microsoft.WindowsCE.Forms;

namespace ObtaNex
{
	/// <summary>
    /// Popup control for editing the details of an activity.
	/// </summary>
	public class ActivityDetailsPopup : System.Windows.Forms.Control
	{
		#region Constants
		/// <summary>
		/// Holds the fonts, colours and captions, plus rectangles that serve both as drawn value
		/// boxes and as tap areas. DrawItems draws from the same rectangles that OnMouseDown
		/// hit-tests and the Display methods use to place editors, so moving one rectangle moves
		/// the box, the tap area and the editor together.
		/// </summary>
		private class Const
		{
			/*****  Font/Size stuff *****/
			public const string FontName = "Arial";
			public const float SubFontSize = 7.0F;
			public const float FontSize = 8.0F;
			public const float MediumFontSize = 9.0F;

            /// <summary>
            /// Maximum number of characters in the header name line before DrawItems cuts it and
            /// appends "...".
            /// </summary>
            public const int NameLength = 20;


            /*****  Size stuff  *****/
            public const int ColName = 20;

            /// <summary>
            /// The height of 140 is exactly the header band plus six striped rows: 20 + 6 × 20 =
            /// 140, which matches the stripe loop in DrawItems.
            /// </summary>
            public const int ControlWidth = 185;
            public const int ControlHeight = 140;

            public static Color ForeColor = Color.Black;
            public static Color HeaderColor = Color.White;

            public static Color BackColor = Color.FromArgb(102, 51, 153);
            public static Color LabelColor = Color.Black;
            public static Color ValueColor = Color.Navy;
            public static Color EvenColor = Color.FromArgb(230, 230, 250);
            public static Color OddColor = Color.FromArgb(216, 191, 216);


            /// <summary>
            /// headersize is the y offset where the first stripe starts, and rowsize is the height
            /// of each stripe.
            /// </summary>
            public static int headersize = 20;
            public static int rowsize = 20;

            public static Size IconSize = new Size(16, 16);

            /// <summary>
            /// Captions drawn to the left of each box. The Imp/Met pairs are chosen by the Metric
            /// setting, which changes only the caption and not the stored number.
            /// </summary>
            public static string GeneralPrefix = "Activity Details";
            public static string intensityPrefix = "Intensity: ";
            public static string hrPrefix = "HR: ";
            public static string durPrefix = "Time: ";
            public static string calPrefix = "Cals: ";

            public static string setsPrefix = "Sets: ";
            public static string repsPrefix = "Reps: ";
            public static string ImpPrefix = "Lbs: ";
            public static string MetPrefix = "Kg: ";

            public static string lapsPrefix = "Laps: ";
            public static string distPrefix = "Dist: ";
            public static string ImpDPrefix = "Miles: ";
            public static string MetDPrefix = "Km: ";
            public static string ImpSPrefix = "Mph: ";
            public static string MetSPrefix = "Km/h: ";

            /// <summary>
            /// Box rectangles in control coordinates. For example, HRUpDownBox covers x 85..114 and
            /// y 62..77, because Rectangle.Contains excludes the right and bottom edges.
            /// </summary>
            public static Rectangle HRUpDownBox = new Rectangle(85, 62, 30, 16);
            public static Rectangle DurationUpDownBox = new Rectangle(150, 62, 30, 16);
            public static Rectangle CaloriesBox = new Rectangle(145, 36, 30, 16);

            /// <summary>
            /// Sets, Laps and Intensity share one rectangle, as do Reps/Distance and Weight/Speed.
            /// Only the current m_AType's boxes are drawn and tested, so a tap on a shared position
            /// opens only the editor for the current type.
            /// </summary>
            public static Rectangle SetsBox = new Rectangle(85, 80, 30, 16);
            public static Rectangle RepsBox = new Rectangle(85, 98, 30, 16);
            public static Rectangle WeightBox = new Rectangle(85, 116, 30, 16);

            public static Rectangle LapsBox = new Rectangle(85, 80, 30, 16);
            public static Rectangle DistanceBox = new Rectangle(85, 98, 30, 16);
            public static Rectangle SpeedBox = new Rectangle(85, 116, 30, 16);

            public static Rectangle IntensityBox = new Rectangle(85, 80, 30, 16);

            public static Color FrameColor = Color.Purple;
            public static Color SelForeColor = SystemColors.HighlightText;
            public static Color WhiteColor = Color.White;
		}
		#endregion

		#region Events
		/// <summary>
		/// CloseUp is raised by Close and by Display(false) while the popup is visible.
		/// DetailsChanged is raised by every editor change handler. DataChanged is raised only by
		/// the BFactor setter.
		/// </summary>
		public event EventHandler CloseUp;
        public event EventHandler DetailsChanged;
        public event EventHandler DataChanged;
        #endregion

		#region Fields
        private Pen m_penFrame = new Pen(Const.FrameColor);
        private double m_Duration = 0;
        private string m_IntensityAbrev = "";
        private string m_AName = "";

        /// <summary>
        /// Read from the active user when the field is initialised, so Global.ActiveUser must
        /// already be set when the popup is constructed; InitHRUpDown reads it again.
        /// </summary>
        private double m_HeartRate = Global.ActiveUser.ActiveHeartRate;
        /// <summary>
        /// Type selector, read as an int in OnMouseDown and DrawItems. Any value other than 1, 2 or
        /// 3 shows only heart rate and duration, with no type-specific boxes.
        /// </summary>
        private double m_AType = 1; 
        /// <summary>
        /// The meaning of VarA/VarB/VarC depends on m_AType: sets/reps/weight for type 1,
        /// laps/distance/speed for type 2. m_BFactor holds the type 3 intensity.
        /// </summary>
        private double m_VarA = 0; 
        private double m_VarB = 0; 
        private double m_VarC = 0; 
        private double m_BFactor = 0; 

		private Bitmap m_bmp;
		private Bitmap[] m_icons;
		/// <summary>
		/// Set up in the constructor to make pure white transparent for images drawn with these
		/// attributes.
		/// </summary>
		ImageAttributes m_iconAttributes = null;

		Font m_fontName, m_fontSmall, m_fontMedium;
		SolidBrush m_brushText, m_brushHdrText, m_brushBack, 
                   m_brushWhiteText, m_brushEvenBack, m_brushOddBack;

        /// <summary>
        /// Editors are created hidden in the constructor and shown only while their box is being
        /// edited.
        /// </summary>
        public NumericUpDown m_hrUpDown;
        public DomainUpDown m_durationUpDown;
        public NumericUpDown m_SetsUpDown;
        public NumericUpDown m_RepsUpDown;
        public NumericUpDown m_WeightUpDown;
        public NumericUpDown m_LapsUpDown;
        public NumericUpDown m_DistanceUpDown;
        public NumericUpDown m_SpeedUpDown;
        public NumericUpDown m_IntensityUpDown;
		#endregion

		#region Constructors
		/// <summary>
		/// Every editor is created before PopulateDurationUpDown fills the duration list, and the
		/// list must be filled before SelectedIndex is read below.
		/// </summary>
		public ActivityDetailsPopup()
		{
            InitSetsUpDown();
            InitIntensityUpDown();
            InitRepsUpDown();
            InitWeightUpDown();
            InitLapsUpDown();
            InitDistanceUpDown();
            InitSpeedUpDown();
            InitHRUpDown();
            InitDurationUpDown();
            PopulateDurationUpDown();
            // Takes the hours value of the selected duration item. After PopulateDurationUpDown
            // that item is the last one, 0:00, so this is 0.
            m_Duration = ((DurationPercent)m_durationUpDown.Items[m_durationUpDown.SelectedIndex]).Value;

			// Colours are set before CreateGdiObjects so that m_brushText is built from
			// Const.ForeColor.
			BackColor = Const.BackColor;
			ForeColor = Const.ForeColor;
            CreateGdiObjects();

            m_iconAttributes = new ImageAttributes();
            m_iconAttributes.SetColorKey(Color.White, Color.White);
            // Starts hidden at the origin with the fixed size; Display later positions and shows
            // it.
            Visible = false;
            Location = new Point(0, 0);
            Size = new Size(Const.ControlWidth, Const.ControlHeight);
		}
		#endregion

		#region Properties

        /// <summary>
        /// The setter requests no repaint, so the new set of fields appears on the next paint.
        /// </summary>
        public double AType
        {
            get { return m_AType; }
            set 
            { 
                m_AType = value;
            }
        }


        /// <summary>
        /// Also pushes the value into the editor, whose range is 30 to 250. If the editor's Value
        /// changes, m_hrUpDown_ValueChanged can run, storing the value truncated to an int and
        /// raising DetailsChanged.
        /// </summary>
        public double HeartRate
        {
            get { return m_HeartRate; }
            set 
            { 
                m_HeartRate = value;
                m_hrUpDown.Value = (decimal)value;
            }
        }

		/// <summary>
		/// Writes both the Sets and the Laps editor whatever the active type is, but only for
		/// positive values, since both editors have a minimum of 1. Zero or negative values are
		/// stored in the field but kept out of the editors. A changed editor Value can run its
		/// handler, which writes m_VarA back (Laps truncates to int) and raises DetailsChanged.
		/// </summary>
		public double VarA
		{
			get{return m_VarA;}
			set
			{
				m_VarA = value;
                if (value > 0)
                {
                    m_SetsUpDown.Value = (decimal)value;
                    m_LapsUpDown.Value = (decimal)value;
                }
			}
		}


        /// <summary>
        /// Same pattern as VarA, for the Reps and Distance editors, both limited to 1..300.
        /// </summary>
        public double VarB
        {
            get { return m_VarB; }
            set
            {
                m_VarB = value;
                if (value > 0)
                {
                    m_RepsUpDown.Value = (decimal)value;
                    m_DistanceUpDown.Value = (decimal)value;
                }
            }
        }


        /// <summary>
        /// Same pattern as VarA, for the Weight editor (1..999) and the Speed editor (1..300).
        /// </summary>
        public double VarC
        {
            get { return m_VarC; }
            set
            {
                m_VarC = value;
                if (value > 0)
                {
                    m_WeightUpDown.Value = (decimal)value;
                    m_SpeedUpDown.Value = (decimal)value;
                }
            }
        }


        /// <summary>
        /// Raises DataChanged on every assignment, including the one made by
        /// m_IntensityUpDown_ValueChanged. Unlike VarA to VarC, it does not push the value into
        /// m_IntensityUpDown.
        /// </summary>
        public double BFactor
        {
            get { return m_BFactor; }
            set
            {
                m_BFactor = value;
                if (DataChanged != null)
                    DataChanged(this, EventArgs.Empty);
            }
        }


        /// <summary>
        /// Write-only; stores the text and requests a repaint.
        /// </summary>
        public string SetIntensityAbrev
        {
            set
            {
                m_IntensityAbrev = value;
                Invalidate();
            }
        }

        public string AName
        {
            get { return m_AName; }
            set
            {
                m_AName = value;
            }
        }
		#endregion

        /// <summary>
        /// All drawing goes to m_bmp, which is reused across paints and recreated only when the
        /// size changes. The finished bitmap is then copied to the screen in one DrawImage call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            CreateMemoryBitmap();
            Graphics g = Graphics.FromImage(m_bmp);

            // draw onto bitmap
            DrawItems(g);
            g.Dispose();

            // draw bitmap onto screen
            e.Graphics.DrawImage(m_bmp, 0, 0);
        }
		/// <summary>
		/// Left empty so the background is not erased before OnPaint. DrawItems already covers the
		/// whole surface, and erasing first would make it flicker.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e){}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
		}
		/// <summary>
		/// First commits and hides any visible editor that the tap fell outside of, then opens the
		/// editor whose box contains the tap. Committing calls the handler directly, so the value
		/// is stored and DetailsChanged is raised even when nothing changed. A hit on a
		/// type-specific box returns early, so HR and duration are tested only when none of those
		/// boxes was hit.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

            // check to see if focus is in any of the UpDown select items 
            // and if so change focus
            if (m_hrUpDown.Visible)
                if (!m_hrUpDown.Bounds.Contains(e.X, e.Y))
                {
                    // The sender is null here, and the handler passes EventArgs.Empty on to
                    // DetailsChanged.
                    m_hrUpDown_ValueChanged(null, EventArgs.Empty);
                    m_hrUpDown.Hide();
                    // Moves focus back to the popup so the hidden editor no longer holds it.
                    this.Focus();
                }

            if (m_durationUpDown.Visible)
                if (!m_durationUpDown.Bounds.Contains(e.X, e.Y))
                {
                    m_durationUpDown_ValueChanged(null, EventArgs.Empty);
                    m_durationUpDown.Hide();
                    this.Focus();
                }

            // Only the active type's editors are committed and only its boxes are tested;
            // DrawItems hides the editors of other types.
            switch ((int)m_AType)
            {
                case 1:
                    if (m_SetsUpDown.Visible)
                        if (!m_SetsUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_SetsUpDown_ValueChanged(null, EventArgs.Empty);
                            m_SetsUpDown.Hide();
                            this.Focus();
                        }

                    if (m_RepsUpDown.Visible)
                        if (!m_RepsUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_RepsUpDown_ValueChanged(null, EventArgs.Empty);
                            m_RepsUpDown.Hide();
                            this.Focus();
                        }

                    if (m_WeightUpDown.Visible)
                        if (!m_WeightUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_WeightUpDown_ValueChanged(null, EventArgs.Empty);
                            m_WeightUpDown.Hide();
                            this.Focus();
                        }

                    // Example: a tap at (90, 85) falls inside SetsBox (x 85..114, y 80..95) and
                    // opens the Sets editor.
                    if (Const.SetsBox.Contains(e.X, e.Y))
                    {
                        DisplaySetsUpDown(e.X, e.Y);
                        return;
                    }
                    if (Const.RepsBox.Contains(e.X, e.Y))
                    {
                        DisplayRepsUpDown(e.X, e.Y);
                        return;
                    }
                    if (Const.WeightBox.Contains(e.X, e.Y))
                    {
                        DisplayWeightUpDown(e.X, e.Y);
                        return;
                    }
                    // Reached only when the tap hit no type-specific box; control continues to the
                    // HR and duration tests below.
                    break;

                case 2:

                    if (m_LapsUpDown.Visible)
                        if (!m_LapsUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_LapsUpDown_ValueChanged(null, EventArgs.Empty);
                            m_LapsUpDown.Hide();
                            this.Focus();
                        }

                    if (m_DistanceUpDown.Visible)
                        if (!m_DistanceUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_DistanceUpDown_ValueChanged(null, EventArgs.Empty);
                            m_DistanceUpDown.Hide();
                            this.Focus();
                        }

                    if (m_SpeedUpDown.Visible)
                        if (!m_SpeedUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_SpeedUpDown_ValueChanged(null, EventArgs.Empty);
                            m_SpeedUpDown.Hide();
                            this.Focus();
                        }

                    if (Const.LapsBox.Contains(e.X, e.Y))
                    {
                        DisplayLapsUpDown(e.X, e.Y);
                        return;
                    }
                    if (Const.DistanceBox.Contains(e.X, e.Y))
                    {
                        DisplayDistanceUpDown(e.X, e.Y);
                        return;
                    }
                    if (Const.SpeedBox.Contains(e.X, e.Y))
                    {
                        DisplaySpeedUpDown(e.X, e.Y);
                        return;
                    }
                    break;

                case 3:
                    if (m_IntensityUpDown.Visible)
                        if (!m_IntensityUpDown.Bounds.Contains(e.X, e.Y))
                        {
                            m_IntensityUpDown_ValueChanged(null, EventArgs.Empty);
                            m_IntensityUpDown.Hide();
                            this.Focus();
                        }


                    if (Const.IntensityBox.Contains(e.X, e.Y))
                    {
                        DisplayIntensityUpDown(e.X, e.Y);
                        return;
                    }
                    
                    break;
            }

            // after closing any visible upDowns, then check for others
            if (Const.HRUpDownBox.Contains(e.X, e.Y))
                DisplayHRUpDown(e.X, e.Y);
            else if (Const.DurationUpDownBox.Contains(e.X, e.Y))
                DisplayDurationUpDown(e.X, e.Y);
		}

        /// <summary>
        /// Draw all the text for the control, and backgrounds
        /// </summary>
        /// <param name="g"></param>
        private void DrawItems(Graphics g)
        {
            g.Clear(BackColor);

           // text for all controls
            Rectangle recFrame = new Rectangle(0, 0, Width - 1, Height - 1);
            g.FillRectangle(m_brushBack, 0, 0, recFrame.Width, recFrame.Height);
            Rectangle recRow;

            // Six alternating stripes starting at y = 20. Odd indices use EvenColor and even
            // indices use OddColor, so the first stripe (x = 0, y 20..39) is OddColor and the
            // second (x = 1, y 40..59) is EvenColor.
            for (int x = 0; x < 6; x++)
            {
                recRow = new Rectangle(0, Const.headersize + (x * Const.rowsize), Width - 1, Const.rowsize);
                g.FillRectangle(x % 2 > 0 ? m_brushEvenBack : m_brushOddBack, recRow);
            }

            g.DrawString(Const.GeneralPrefix, m_fontName, m_brushHdrText, 20, 2);

            // Example: "Stationary Bicycle" + " Details:" is 27 characters, so it is cut to its
            // first 20, "Stationary Bicycle D", followed by "...". A result of exactly 20
            // characters is drawn in full.
            string sName = m_AName + " Details:";
            if (sName.Length > Const.NameLength)  
                sName = sName.Substring(0,Const.NameLength) + "...";
            g.DrawString(sName, m_fontName, m_brushHdrText, 20, 60);

            // shared functions
            string sLabel = Const.hrPrefix;
            string sValue = m_HeartRate.ToString();

            Rectangle rec = new Rectangle(Const.HRUpDownBox.Left, Const.HRUpDownBox.Top, Const.HRUpDownBox.Width, Const.HRUpDownBox.Height);
            g.DrawRectangle(m_penFrame, rec);
            // The label is right-aligned against the box by subtracting its measured width from
            // the box's left edge. For example, if "HR: " measures 25 px it is drawn at x = 85 −
            // 25 = 60, one pixel above the box; the value is drawn 2 px inside the box.
            Size pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
            g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.HRUpDownBox.X - pixWidth.Width, Const.HRUpDownBox.Y - 1);
            g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.HRUpDownBox.X + 2, Const.HRUpDownBox.Y);


            // duration description
            sLabel = Const.durPrefix;
            // The duration text comes from the selected list item, not from m_Duration, and relies
            // on the list having a selection.
            sValue = ((DurationPercent)m_durationUpDown.Items[m_durationUpDown.SelectedIndex]).Name;

            rec = new Rectangle(Const.DurationUpDownBox.Left, Const.DurationUpDownBox.Top, Const.DurationUpDownBox.Width, Const.DurationUpDownBox.Height);
            g.DrawRectangle(m_penFrame, rec);
            pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
            g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.DurationUpDownBox.X - pixWidth.Width, Const.DurationUpDownBox.Y - 1);
            g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.DurationUpDownBox.X + 2, Const.DurationUpDownBox.Y);

            // The other types' editors are hidden on every paint, so switching AType leaves no
            // editor from the previous type over the shared box positions.
            switch ((int)m_AType)
            {
                case 1:
                    m_IntensityUpDown.Hide();
                    m_LapsUpDown.Hide();
                    m_DistanceUpDown.Hide();
                    m_SpeedUpDown.Hide();

                    sLabel = Const.setsPrefix;
                    sValue = m_VarA.ToString();

                    rec = new Rectangle(Const.SetsBox.Left, Const.SetsBox.Top, Const.SetsBox.Width, Const.SetsBox.Height);
                    g.DrawRectangle(m_penFrame, rec);
                    pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                    g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.SetsBox.X - pixWidth.Width, Const.SetsBox.Y - 1);
                    g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.SetsBox.X + 2, Const.SetsBox.Y);

                    sLabel = Const.repsPrefix;
                    sValue = m_VarB.ToString();

                    rec = new Rectangle(Const.RepsBox.Left, Const.RepsBox.Top, Const.RepsBox.Width, Const.RepsBox.Height);
                    g.DrawRectangle(m_penFrame, rec);
                    pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                    g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.RepsBox.X - pixWidth.Width, Const.RepsBox.Y - 1);
                    g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.RepsBox.X + 2, Const.RepsBox.Y);

                    // Metric only swaps the caption between "Kg: " and "Lbs: "; m_VarC is shown as
                    // stored, without conversion.
                    if  (Global.Settings.GetBool("Metric"))
                    {
                        sLabel = Const.MetPrefix;
                        sValue = m_VarC.ToString();

                        rec = new Rectangle(Const.WeightBox.Left, Const.WeightBox.Top, Const.WeightBox.Width, Const.WeightBox.Height);
                        g.DrawRectangle(m_penFrame, rec);
                        pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                        g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.WeightBox.X - pixWidth.Width, Const.WeightBox.Y - 1);
                        g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.WeightBox.X + 2, Const.WeightBox.Y);
                    }
                    else
                    {
                        sLabel = Const.ImpPrefix;
                        sValue = m_VarC.ToString();

                        rec = new Rectangle(Const.WeightBox.Left, Const.WeightBox.Top, Const.WeightBox.Width, Const.WeightBox.Height);
                        g.DrawRectangle(m_penFrame, rec);
                        pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                        g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.WeightBox.X - pixWidth.Width, Const.WeightBox.Y - 1);
                        g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.WeightBox.X + 2, Const.WeightBox.Y);
                    }

                    // Refresh makes each editor of this type, plus the HR and duration editors,
                    // repaint right away.
                    m_SetsUpDown.Refresh();
                    m_RepsUpDown.Refresh();
                    m_WeightUpDown.Refresh();
                    m_hrUpDown.Refresh();
                    m_durationUpDown.Refresh();

                    break;

                case 2:
                    m_SetsUpDown.Hide();
                    m_RepsUpDown.Hide();
                    m_WeightUpDown.Hide();
                    m_IntensityUpDown.Hide();

                    sLabel = Const.lapsPrefix;
                    sValue = m_VarA.ToString();

                    rec = new Rectangle(Const.LapsBox.Left, Const.LapsBox.Top, Const.LapsBox.Width, Const.LapsBox.Height);
                    g.DrawRectangle(m_penFrame, rec);
                    pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                    g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.LapsBox.X - pixWidth.Width, Const.LapsBox.Y - 1);
                    g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.LapsBox.X + 2, Const.LapsBox.Y);

                    // Distance and speed captions follow the Metric setting together; both values
                    // are shown unconverted.
                    if (Global.Settings.GetBool("Metric"))
                    {
                        sLabel = Const.MetDPrefix;
                        sValue = m_VarB.ToString();

                        rec = new Rectangle(Const.DistanceBox.Left, Const.DistanceBox.Top, Const.DistanceBox.Width, Const.DistanceBox.Height);
                        g.DrawRectangle(m_penFrame, rec);
                        pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                        g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.DistanceBox.X - pixWidth.Width, Const.DistanceBox.Y - 1);
                        g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.DistanceBox.X + 2, Const.DistanceBox.Y);

                        sLabel = Const.MetSPrefix;
                        sValue = m_VarC.ToString();

                        rec = new Rectangle(Const.SpeedBox.Left, Const.SpeedBox.Top, Const.SpeedBox.Width, Const.SpeedBox.Height);
                        g.DrawRectangle(m_penFrame, rec);
                        pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                        g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.SpeedBox.X - pixWidth.Width, Const.SpeedBox.Y - 1);
                        g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.SpeedBox.X + 2, Const.SpeedBox.Y);
                    }
                    else
                    {
                        sLabel = Const.ImpDPrefix;
                        sValue = m_VarB.ToString();

                        rec = new Rectangle(Const.DistanceBox.Left, Const.DistanceBox.Top, Const.DistanceBox.Width, Const.DistanceBox.Height);
                        g.DrawRectangle(m_penFrame, rec);
                        pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                        g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.DistanceBox.X - pixWidth.Width, Const.DistanceBox.Y - 1);
                        g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.DistanceBox.X + 2, Const.DistanceBox.Y);

                        sLabel = Const.ImpSPrefix;
                        sValue = m_VarC.ToString();

                        rec = new Rectangle(Const.SpeedBox.Left, Const.SpeedBox.Top, Const.SpeedBox.Width, Const.SpeedBox.Height);
                        g.DrawRectangle(m_penFrame, rec);
                        pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                        g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.SpeedBox.X - pixWidth.Width, Const.SpeedBox.Y - 1);
                        g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.SpeedBox.X + 2, Const.SpeedBox.Y);
                    }

                    m_LapsUpDown.Refresh();
                    m_DistanceUpDown.Refresh();
                    m_SpeedUpDown.Refresh();
                    m_hrUpDown.Refresh();
                    m_durationUpDown.Refresh();

                    break;

                // Only the intensity box is drawn for this type, and its value is m_BFactor.
                case 3:
                    m_SetsUpDown.Hide();
                    m_RepsUpDown.Hide();
                    m_WeightUpDown.Hide();
                    m_LapsUpDown.Hide();
                    m_DistanceUpDown.Hide();
                    m_SpeedUpDown.Hide();

                    sLabel = Const.intensityPrefix;
                    sValue = m_BFactor.ToString();

                    rec = new Rectangle(Const.IntensityBox.Left, Const.IntensityBox.Top, Const.IntensityBox.Width, Const.IntensityBox.Height);
                    g.DrawRectangle(m_penFrame, rec);
                    pixWidth = g.MeasureString(sLabel, m_fontMedium).ToSize();
                    g.DrawString(sLabel, m_fontMedium, new SolidBrush(Const.LabelColor), Const.IntensityBox.X - pixWidth.Width, Const.IntensityBox.Y - 1);
                    g.DrawString(sValue, m_fontName, new SolidBrush(Const.ValueColor), Const.IntensityBox.X + 2, Const.IntensityBox.Y);

                    m_LapsUpDown.Refresh();
                    m_DistanceUpDown.Refresh();
                    m_SpeedUpDown.Refresh();
                    m_hrUpDown.Refresh();
                    m_durationUpDown.Refresh();

                    break;

                default:
                    break;
            }

            // main outside frame 
            g.DrawRectangle(new Pen(Const.FrameColor), recFrame);
            recFrame.Inflate(1, 1);
            g.DrawRectangle(new Pen(Const.FrameColor), recFrame);
        }

		protected override void Dispose( bool disposing )
		{
            base.Dispose(disposing);
		}

        private void DrawProgress(Graphics g, int progress, bool enabled, int x, int y)
        {
        }

		/// <summary>
		/// Called once from the constructor. The fonts and brushes last for the life of the control
		/// and do not follow later colour changes made by Display.
		/// </summary>
		private void CreateGdiObjects()
		{
            m_fontSmall = new Font(Const.FontName, Const.SubFontSize, FontStyle.Regular);
            m_fontName = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
            m_fontMedium = new Font(Const.FontName, Const.MediumFontSize, FontStyle.Bold);

			m_brushText = new SolidBrush(ForeColor);
			m_brushBack = new SolidBrush(Const.BackColor);
			m_brushHdrText = new SolidBrush(Const.HeaderColor);
			m_brushWhiteText = new SolidBrush(Const.WhiteColor);
			m_brushEvenBack = new SolidBrush(Const.EvenColor);
			m_brushOddBack = new SolidBrush(Const.OddColor);
		}

        /// <summary>
        /// Reallocates only when the bitmap is missing or its size differs from the control's; at
        /// the fixed 185×140 size it is created on the first paint and reused afterwards.
        /// </summary>
        private void CreateMemoryBitmap()
        {
            if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
            {
                m_bmp = new Bitmap(Width, Height);
            }
        }

        /// <summary>
        /// Hides first and then raises CloseUp, so handlers see the popup already invisible.
        /// </summary>
        private void Close()
        {
            Hide();
            if (CloseUp != null)
                CloseUp(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises DetailsChanged with empty arguments, the same event the editor handlers raise.
        /// </summary>
        private void DetailValuesChanged()
        {
            if (DetailsChanged != null)
                DetailsChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Showing applies the given colours and position, brings the popup above its siblings and
        /// takes focus. Hiding raises CloseUp only while the popup is visible, so hiding it twice
        /// raises the event once. CloseUp fires here before Visible becomes false, the opposite
        /// order from Close.
        /// </summary>
        public void Display(bool visible, int x, int y, Color backColor, Color foreColor)
        {
            if (visible)
            {
                this.BackColor = backColor;
                this.ForeColor = foreColor;
                Left = x;
                Top = y;
                BringToFront();
                Focus();
            }
            else
            {
                if (CloseUp != null && Visible)
                    CloseUp(this, EventArgs.Empty);
            }
            Visible = visible;
            
        }

        /// <summary>
        /// Each editor is added as a child so it draws over the popup, hooked to its handler, given
        /// its range and hidden; the others below follow the same steps.
        /// </summary>
        private void InitLapsUpDown()
        {
            // init up downs

            m_LapsUpDown = new NumericUpDown();
            Controls.Add(m_LapsUpDown);
            m_LapsUpDown.ValueChanged += new EventHandler(m_LapsUpDown_ValueChanged);
            m_LapsUpDown.Minimum = 1;
            m_LapsUpDown.Maximum = 300;
            m_LapsUpDown.Visible = false;
            m_LapsUpDown.Value = (decimal)m_VarA;
            m_LapsUpDown.Text = m_VarA.ToString();
        }


        private void InitDistanceUpDown()
        {
            // init up downs

            m_DistanceUpDown = new NumericUpDown();
            Controls.Add(m_DistanceUpDown);
            m_DistanceUpDown.ValueChanged += new EventHandler(m_DistanceUpDown_ValueChanged);
            m_DistanceUpDown.Minimum = 1;
            m_DistanceUpDown.Maximum = 300;
            m_DistanceUpDown.Visible = false;
            m_DistanceUpDown.Value = (decimal)m_VarA;
            m_DistanceUpDown.Text = m_VarA.ToString();
        }


        private void InitSpeedUpDown()
        {
            // init up downs

            m_SpeedUpDown = new NumericUpDown();
            Controls.Add(m_SpeedUpDown);
            m_SpeedUpDown.ValueChanged += new EventHandler(m_SpeedUpDown_ValueChanged);
            m_SpeedUpDown.Minimum = 1;
            m_SpeedUpDown.Maximum = 300;
            m_SpeedUpDown.Visible = false;
            m_SpeedUpDown.Value = (decimal)m_VarA;
            m_SpeedUpDown.Text = m_VarA.ToString();
        }

        private void InitSetsUpDown()
        {
            // init up downs

            m_SetsUpDown = new NumericUpDown();
            Controls.Add(m_SetsUpDown);
            m_SetsUpDown.ValueChanged += new EventHandler(m_SetsUpDown_ValueChanged);
            m_SetsUpDown.Minimum = 1;
            m_SetsUpDown.Maximum = 300;
            m_SetsUpDown.Visible = false;
            m_SetsUpDown.Value = (decimal)m_VarA;
            m_SetsUpDown.Text = m_VarA.ToString();
        }


        private void InitIntensityUpDown()
        {
            // init up downs

            m_IntensityUpDown = new NumericUpDown();
            Controls.Add(m_IntensityUpDown);
            m_IntensityUpDown.ValueChanged += new EventHandler(m_IntensityUpDown_ValueChanged);
            m_IntensityUpDown.Minimum = 1;
            // Intensity accepts 1 to 25, a narrower range than the 1..300 of the other type
            // editors.
            m_IntensityUpDown.Maximum = 25;
            m_IntensityUpDown.Visible = false;
            m_IntensityUpDown.Value = (decimal)m_BFactor;
            m_IntensityUpDown.Text = m_BFactor.ToString();
        }


        private void InitRepsUpDown()
        {
            // init up downs

            m_RepsUpDown = new NumericUpDown();
            Controls.Add(m_RepsUpDown);
            m_RepsUpDown.ValueChanged += new EventHandler(m_RepsUpDown_ValueChanged);
            m_RepsUpDown.Minimum = 1;
            m_RepsUpDown.Maximum = 300;
            m_RepsUpDown.Visible = false;
            m_RepsUpDown.Value = (decimal)m_VarB;
            m_RepsUpDown.Text = m_VarB.ToString();
        }


        private void InitWeightUpDown()
        {
            // init up downs

            m_WeightUpDown = new NumericUpDown();
            Controls.Add(m_WeightUpDown);
            m_WeightUpDown.ValueChanged += new EventHandler(m_WeightUpDown_ValueChanged);
            m_WeightUpDown.Minimum = 1;
            // Weight accepts up to 999, while the other type editors stop at 300.
            m_WeightUpDown.Maximum = 999;
            m_WeightUpDown.Visible = false;
            m_WeightUpDown.Value = (decimal)m_VarC;
            m_WeightUpDown.Text = m_VarC.ToString();
        }


        /// <summary>
        /// Range 30 to 250. m_HeartRate is reloaded from the active user before the editor is
        /// seeded, replacing any earlier value.
        /// </summary>
        private void InitHRUpDown()
        {
            // init up downs

            m_hrUpDown = new NumericUpDown();
            Controls.Add(m_hrUpDown);
            m_hrUpDown.ValueChanged += new EventHandler(m_hrUpDown_ValueChanged);
            m_hrUpDown.Minimum = 30;
            m_hrUpDown.Maximum = 250;
            m_hrUpDown.Visible = false;
            m_HeartRate = Global.ActiveUser.ActiveHeartRate;
            m_hrUpDown.Value = (decimal)m_HeartRate;
            m_hrUpDown.Text = m_HeartRate.ToString();
        }

        /// <summary>
        /// Listens to SelectedItemChanged, which is the change event DomainUpDown offers.
        /// PopulateDurationUpDown adds the items afterwards.
        /// </summary>
        private void InitDurationUpDown()
        {
            // init up downs

            m_durationUpDown = new DomainUpDown();
            Controls.Add(m_durationUpDown);
            m_durationUpDown.SelectedItemChanged += new EventHandler(m_durationUpDown_ValueChanged);
            m_durationUpDown.Visible = false;

        }


        /// <summary>
        /// Reloads Text and Value from the field so the editor starts at the current value. It then
        /// lays the editor over HRUpDownBox: one pixel left, two up, 30 px wider and 3 px taller,
        /// giving (84, 60) at 60×19. The tap coordinates x and y are not used; the position comes
        /// only from the box.
        /// </summary>
        private void DisplayHRUpDown(int x, int y)
        {
            m_hrUpDown.Text = m_HeartRate.ToString();
            m_hrUpDown.Value = (decimal)m_HeartRate;
            m_hrUpDown.Left = Const.HRUpDownBox.Left - 1;
            m_hrUpDown.Top = Const.HRUpDownBox.Top - 2;
            m_hrUpDown.Width = Const.HRUpDownBox.Width + 30;
            m_hrUpDown.Height = Const.HRUpDownBox.Height + 3;
            m_hrUpDown.Show();
        }


        /// <summary>
        /// Same placement rule as DisplayHRUpDown, over LapsBox, seeded from m_VarA.
        /// </summary>
        private void DisplayLapsUpDown(int x, int y)
        {
            m_LapsUpDown.Text = m_VarA.ToString();
            m_LapsUpDown.Value = (decimal)m_VarA;
            m_LapsUpDown.Left = Const.LapsBox.Left - 1;
            m_LapsUpDown.Top = Const.LapsBox.Top - 2;
            m_LapsUpDown.Width = Const.LapsBox.Width + 30;
            m_LapsUpDown.Height = Const.LapsBox.Height + 3;
            m_LapsUpDown.Show();
        }


        /// <summary>
        /// Same placement rule over IntensityBox, seeded from m_BFactor.
        /// </summary>
        private void DisplayIntensityUpDown(int x, int y)
        {
            m_IntensityUpDown.Text = m_BFactor.ToString();
            m_IntensityUpDown.Value = (decimal)m_BFactor;
            m_IntensityUpDown.Left = Const.IntensityBox.Left - 1;
            m_IntensityUpDown.Top = Const.IntensityBox.Top - 2;
            m_IntensityUpDown.Width = Const.IntensityBox.Width + 30;
            m_IntensityUpDown.Height = Const.IntensityBox.Height + 3;
            m_IntensityUpDown.Show();
        }


        private void DisplayDistanceUpDown(int x, int y)
        {
            m_DistanceUpDown.Text = m_VarB.ToString();
            m_DistanceUpDown.Value = (decimal)m_VarB;
            m_DistanceUpDown.Left = Const.DistanceBox.Left - 1;
            m_DistanceUpDown.Top = Const.DistanceBox.Top - 2;
            m_DistanceUpDown.Width = Const.DistanceBox.Width + 30;
            m_DistanceUpDown.Height = Const.DistanceBox.Height + 3;
            m_DistanceUpDown.Show();
        }


        private void DisplaySpeedUpDown(int x, int y)
        {
            m_SpeedUpDown.Text = m_VarC.ToString();
            m_SpeedUpDown.Value = (decimal)m_VarC;
            m_SpeedUpDown.Left = Const.SpeedBox.Left - 1;
            m_SpeedUpDown.Top = Const.SpeedBox.Top - 2;
            m_SpeedUpDown.Width = Const.SpeedBox.Width + 30;
            m_SpeedUpDown.Height = Const.SpeedBox.Height + 3;
            m_SpeedUpDown.Show();
        }

        /// <summary>
        /// Unlike the numeric editors, nothing is reloaded here; the DomainUpDown keeps its own
        /// selection.
        /// </summary>
        private void DisplayDurationUpDown(int x, int y)
        {
            m_durationUpDown.Left = Const.DurationUpDownBox.Left - 1;
            m_durationUpDown.Top = Const.DurationUpDownBox.Top - 2;
            m_durationUpDown.Width = Const.DurationUpDownBox.Width + 30;
            m_durationUpDown.Height = Const.DurationUpDownBox.Height + 3;
            m_durationUpDown.Show();
        }


        /// <summary>
        /// Same placement rule over SetsBox, seeded from m_VarA, which it shares with the Laps
        /// editor.
        /// </summary>
        private void DisplaySetsUpDown(int x, int y)
        {
            m_SetsUpDown.Text = m_VarA.ToString();
            m_SetsUpDown.Value = (decimal)m_VarA;
            m_SetsUpDown.Left = Const.SetsBox.Left - 1;
            m_SetsUpDown.Top = Const.SetsBox.Top - 2;
            m_SetsUpDown.Width = Const.SetsBox.Width + 30;
            m_SetsUpDown.Height = Const.SetsBox.Height + 3;
            m_SetsUpDown.Show();
        }


        private void DisplayRepsUpDown(int x, int y)
        {
            m_RepsUpDown.Text = m_VarB.ToString();
            m_RepsUpDown.Value = (decimal)m_VarB;
            m_RepsUpDown.Left = Const.RepsBox.Left - 1;
            m_RepsUpDown.Top = Const.RepsBox.Top - 2;
            m_RepsUpDown.Width = Const.RepsBox.Width + 30;
            m_RepsUpDown.Height = Const.RepsBox.Height + 3;
            m_RepsUpDown.Show();
        }


        private void DisplayWeightUpDown(int x, int y)
        {
            m_WeightUpDown.Text = m_VarC.ToString();
            m_WeightUpDown.Value = (decimal)m_VarC;
            m_WeightUpDown.Left = Const.WeightBox.Left - 1;
            m_WeightUpDown.Top = Const.WeightBox.Top - 2;
            m_WeightUpDown.Width = Const.WeightBox.Width + 30;
            m_WeightUpDown.Height = Const.WeightBox.Height + 3;
            m_WeightUpDown.Show();
        }

        /// <summary>
        /// Builds 120 items (10 hours × 12 five-minute steps) in descending order, from 9:55 down
        /// to 0:00. DomainUpDown's up button moves to the previous index, so with this order
        /// pressing up lengthens the time.
        /// </summary>
        private void PopulateDurationUpDown()
        {
            try
            {
                for (int hr = 9; hr > -1; hr--)
                    for (double min = 55; min > -1; min = min - 5)
                    {
                        DurationPercent dp = new DurationPercent();
                        // Zero-pads the minutes by prefixing "00" and taking two characters
                        // starting at the length of the original text. For min 5,
                        // "005".Substring(1, 2) gives "05"; for min 55, "0055".Substring(2, 2)
                        // gives "55". The hour is not padded, as in "1:05".
                        dp.Name = string.Format("{0}:{1}", hr, ("00" + min.ToString()).Substring(min.ToString().Length, 2));
                        // The value is hours with a fraction, e.g. 1:30 gives 1 + 30/60 = 1.5.
                        dp.Value = hr + (min / 60);
                        m_durationUpDown.Items.Add(dp);
                    }

                // Ends on the last item, 0:00 with Value 0. Each assignment can raise
                // SelectedItemChanged, which invalidates and raises DetailsChanged.
                m_durationUpDown.SelectedIndex = 0;
                m_durationUpDown.SelectedIndex = m_durationUpDown.Items.Count - 1;
            }
            catch (Exception e)
            {
                // Any exception while filling the list is passed to Global.HandleError with the
                // popup as its source.
                Global.HandleError(this, e);
            }
        }
        #region Event Handlers

        #region NumericUpDown Handlers
        /// <summary>
        /// Laps is truncated to an int before it is stored in m_VarA, while the Sets handler keeps
        /// the decimal; the two share m_VarA.
        /// </summary>
        private void m_LapsUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_VarA = (int)m_LapsUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        /// <summary>
        /// Assigns through the BFactor property, so DataChanged is raised before DetailsChanged.
        /// </summary>
        private void m_IntensityUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            BFactor = (double)m_IntensityUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        /// <summary>
        /// Distance is truncated to an int in m_VarB, which it shares with Reps.
        /// </summary>
        private void m_DistanceUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_VarB = (int)m_DistanceUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        /// <summary>
        /// Speed is truncated to an int in m_VarC, which it shares with Weight.
        /// </summary>
        private void m_SpeedUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_VarC = (int)m_SpeedUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        /// <summary>
        /// The heart rate is truncated to an int before it is stored.
        /// </summary>
        private void m_hrUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_HeartRate = (int)m_hrUpDown.Value;
            if (DetailsChanged != null)
               DetailsChanged(this, e);
        }

        /// <summary>
        /// Stores nothing; readers take the duration from the editor's selected item, so this
        /// handler only repaints and notifies.
        /// </summary>
        private void m_durationUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        /// <summary>
        /// Sets, Reps and Weight keep the editor's decimal value, converted to double.
        /// </summary>
        private void m_SetsUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_VarA = (double)m_SetsUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        private void m_RepsUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_VarB = (double)m_RepsUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        private void m_WeightUpDown_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
            m_VarC = (double)m_WeightUpDown.Value;
            if (DetailsChanged != null)
                DetailsChanged(this, e);
        }

        #endregion
        #endregion
	}
}
