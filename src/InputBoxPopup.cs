/*
 * A small draggable prompt box. Show(question, caption, defaultVal) fills in the caption, the
 * prompt text and a text box, then displays the control on top. Painting draws the caption and
 * prompt into an off-screen bitmap and copies it to the screen. It then lays the background image
 * over the whole control with pure white keyed out, so the text shows only through the white
 * areas. Typing keeps m_Value in step with the text box and raises DataChanged, and the Enter
 * button hides the control and raises CloseUp.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

using System.Data.SqlServerCe;

namespace ObtaNex
{
    public class InputBoxPopup : System.Windows.Forms.Control
    {
        /// <summary>
        /// Layout and style values: x positions and header offset for the text, child control
        /// positions, the fixed control size and colours. White is the colour that CreateGdiObjects
        /// keys out of the background image.
        /// </summary>
        class Const
        {
            public const string FontName    = "Arial";
            public const float SubFontSize  = 7f;
            public const float FontSize     = 8f;
            public const float MediumFontSize = 9f;
            public const int NameLength     = 20;
            public const int InputY = 35;
            public const int InputX = 10;
            public const int ButtonY = 55;
            public const int ButtonX = 20;
            public const int Prompt = 20; //Promt for setting
            public const int Caption = 20;
            public const int ControlWidth   = 185;
            public const int ControlHeight  = 140;
            public static Color ForeColor    = SystemColors.WindowText;
            public static int headersize = 2;
            public static Rectangle SetsBox = new Rectangle(10, 35, 50, 20);
            public static Rectangle RepsBox  = new Rectangle(70, 35, 50, 20);
            public static Rectangle WeightBox  = new Rectangle(130, 35, 50, 20);
            public static Color FrameColor   = Color.DarkGray;
            public static Color SelForeColor = SystemColors.HighlightText;
            public static Color WhiteColor = Color.White;

        }

        /// <summary>
        /// Off-screen buffer the size of the control, rebuilt by CreateMemoryBitmap when the size
        /// changes.
        /// </summary>
        private Bitmap                          m_bmp;
        /// <summary>
        /// Background image loaded in the constructor and stretched over the whole control on every
        /// paint.
        /// </summary>
        private Bitmap                          m_bkg;
        /// <summary>
        /// Maps pure white to transparent when m_bkg is drawn.
        /// </summary>
        private ImageAttributes                 m_iconAttributes;
        private Font                            m_fontName;
        private Font                            m_fontSmall;
        private Font                            m_fontMedium;
        private SolidBrush                      m_brushText;
        private SolidBrush                      m_brushHdrText;
        private SolidBrush                      m_brushBack;
        private SolidBrush                      m_brushWhiteText;
        private SolidBrush                      m_brushEvenBack;
        private SolidBrush                      m_brushOddBack;
        public TextBox                          txtInput;
        public System.Windows.Forms.Button      btnOK;
        /// <summary>
        /// Pointer position at the last press, in control coordinates; OnMouseMove measures drag
        /// distance from it.
        /// </summary>
        protected Point                         MouseDownPoint;

        /// <summary>
        /// Raised by Close once the control is hidden, which the Enter button triggers.
        /// </summary>
        public event EventHandler CloseUp;
        /// <summary>
        /// Raised from txtInput_TextChanged on each text change, including ones caused by setting
        /// Value.
        /// </summary>
        public event EventHandler DataChanged;


        /// <summary>
        /// Header text drawn at the top; setting it does not repaint by itself.
        /// </summary>
        public string Caption
        {
            get { return m_Caption; }
            set { m_Caption = value; }
        }

        /// <summary>
        /// The getter rereads txtInput.Text, so it returns what is typed now. The setter writes to
        /// the text box, which runs txtInput_TextChanged and so can raise DataChanged.
        /// </summary>
        public string Value
        {
            get { 
                m_Value = txtInput.Text;
                return m_Value; }
            set { 
                m_Value = value;
                txtInput.Text = m_Value;
            }
        }

        /// <summary>
        /// Second header line, drawn under the caption; like Caption, it is only read at the next
        /// paint.
        /// </summary>
        public string Prompt
        {
            get { return m_prompt;  }
            set 
            {
                m_prompt = value; }
        }

        /// <summary>
        /// Setting Value goes through the text box, so DataChanged handlers may run before the
        /// control becomes visible.
        /// </summary>
        public void Show(string question, string caption, string defaultVal)
        {
            Prompt = question;
            Caption = caption;
            Value = defaultVal;

            Show();
            Visible = true;
            BringToFront();

        }

        private Pen m_penFrame = new Pen(Const.FrameColor);
        private double m_Duration = 0.0d;
        private string m_Value = "";
        private string m_prompt = "";
        private string m_Caption = "Prompt";
        private string m_InputText = "Enter:";

        /// <summary>
        /// Child controls and fonts and brushes are made first, and m_brushText takes the ForeColor
        /// current at this point. The control starts hidden at (0,0) with a fixed 185 by 140 size,
        /// so Show must be called to display it.
        /// </summary>
        public InputBoxPopup()
        {
            InitTxtInput();
            InitBtnOK();
            CreateGdiObjects();
            this.m_bkg = Global.LoadImage("progback.gif");

            Visible = false;

            Location = new Point(0, 0);    // Backgound image has "empty space" where this goes
            Size = new Size(Const.ControlWidth, Const.ControlHeight);

        }

        /// <summary>
        /// The text goes into the buffer and on screen first, and the background is drawn over it
        /// afterwards. Wherever progback.gif is not pure white it covers the text, so the caption
        /// and prompt appear only over its white parts.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            CreateMemoryBitmap();

            Graphics mbmpg = Graphics.FromImage(m_bmp);
            mbmpg.Clear(BackColor);

            DrawItems(mbmpg);
            mbmpg.Dispose();

            e.Graphics.DrawImage(m_bmp, 0, 0);

            e.Graphics.DrawImage(
                                 this.m_bkg,                 // Background
                                 new Rectangle(0, 0, Width, Height),    // Region to cover this control
                                 0, 0,                                  // Measure from top-left of the image
                                 m_bkg.Width, m_bkg.Height,             // Measure the whole image
                                 GraphicsUnit.Pixel,                    // Use pixels
                                 this.m_iconAttributes);                // Add transparency
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // We don't use this, but must provide because the base method fill the background - we don't want this.
        }

        /// <summary>
        /// e is relative to the control, and that frame moves with the control. For example,
        /// pressed at (30,10) and moved to (35,12), the control shifts by (5,2) and the pointer is
        /// back at (30,10) in control terms, so each move adds only the new step.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.Capture)
            {
                int nDiffX = e.X - this.MouseDownPoint.X;
                int nDiffY = e.Y - this.MouseDownPoint.Y;

                Point p = this.Location;
                p.X += nDiffX;
                p.Y += nDiffY;

                this.Location = p;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.MouseDownPoint = new Point(e.X, e.Y);
        }

        /// <summary>
        /// Clearing Capture ends the drag, since OnMouseMove moves the control only while Capture
        /// is true.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.Capture = false;
        }


        /// <summary>
        /// The caption is drawn at x 20, y 2 and the prompt 16 pixels lower, both bold with the
        /// header brush. Both sit above the text box at y 35.
        /// </summary>
        private void DrawItems(Graphics g)
        {

            {
                g.DrawString(m_Caption, m_fontName, m_brushHdrText, Const.Caption, Const.headersize);

            }

            {
                //4 Input box Title
                g.DrawString(m_prompt, m_fontName, m_brushHdrText, Const.Prompt, Const.headersize + 16);

            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fonts and brushes are built once. SetColorKey with white as both ends makes only pure
        /// white transparent.
        /// </summary>
        private void CreateGdiObjects()
        {
            m_fontSmall = new Font(Const.FontName, Const.SubFontSize, FontStyle.Regular);
            m_fontName = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
            m_fontMedium = new Font(Const.FontName, Const.MediumFontSize, FontStyle.Bold);
            m_brushText = new SolidBrush(this.ForeColor);
            m_brushWhiteText = new SolidBrush(Const.WhiteColor);
            m_brushHdrText = new SolidBrush(Const.ForeColor);
            m_iconAttributes = new ImageAttributes();
            m_iconAttributes.SetColorKey(Const.WhiteColor, Const.WhiteColor);

        }

        /// <summary>
        /// Reuses the buffer unless it is missing or differs in size from the control, so after a
        /// resize the next paint gets a fresh bitmap.
        /// </summary>
        private void CreateMemoryBitmap()
        {
            if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
            {
                m_bmp = new Bitmap(Width, Height);
            }
        }

        /// <summary>
        /// Hides before raising CloseUp, so handlers see the control already hidden.
        /// </summary>
        private void Close()
        {
            Hide();
            if (CloseUp != null)
                CloseUp(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises DataChanged with empty event arguments.
        /// </summary>
        private void DetailValuesChanged()
        {
            if (DataChanged != null)
                DataChanged(this, EventArgs.Empty);
        }

        //inputBox control
        private void InitTxtInput()
        {
            // The text box keeps its default size and sits at (10,35). Its TextChanged handler is
            // what keeps m_Value and DataChanged in step.
            this.txtInput = new TextBox();
            this.txtInput.Top = Const.InputY;
            this.txtInput.Left = Const.InputX;
            this.Controls.Add(this.txtInput);
            this.txtInput.TextChanged += new EventHandler(txtInput_TextChanged);
            this.txtInput.Visible = true;
         
        }

        private void InitBtnOK()
        {
            // The button sits at (20,55) with its default size. Clicking it only closes the box;
            // callers read the typed text back through Value.
            this.btnOK = new System.Windows.Forms.Button();
            this.btnOK.Text = "Enter";
            this.btnOK.Top = Const.ButtonY;
            this.btnOK.Left = Const.ButtonX;
            this.Controls.Add(this.btnOK);
            this.btnOK.Click += new EventHandler(btnOK_Click);
            this.btnOK.Visible = true;
        }

        /// <summary>
        /// Repaints, copies the text into m_Value and passes the text box's own event arguments on
        /// to DataChanged.
        /// </summary>
        private void txtInput_TextChanged(object sender, System.EventArgs e)
        {
            Invalidate();
            m_Value = txtInput.Text;
            if (DataChanged != null)
                DataChanged(this, e);
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
