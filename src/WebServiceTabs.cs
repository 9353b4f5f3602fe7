/*
 * Draws a three-tab panel (Download, Upload, Misc.) on an offscreen bitmap and hosts two custom
 * list boxes, one for downloads and one for uploads. OnMouseDown changes the active tab in m_mode
 * and handles clicks on the two buttons of the active tab. Each button click sets the matching
 * type field, relabels the list and its context-menu item, and raises a public event. OnPaint then
 * composes the tab images, buttons and tab captions. It shows only the list that belongs to the
 * active tab and hides the other. The context-menu items raise InstallMenu or UploadMenu, but only
 * while the matching list has a selected item.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObtaNex
{
	public partial class WebServiceTabs : Control
	{

		/// <summary>
		/// Layout and style constants in control-pixel coordinates. The Download and Upload button
		/// pairs use identical rectangles, so a click at one spot means different things depending
		/// on m_mode.
		/// </summary>
		private class Const
		{
			public const string FontName = "Arial";
			public const float FontSize = 8f;
			public const float SmallFontSize = 6f;
			public const float MediumFontSize = 7f;

			public static Point blind = new Point(4,5);

			public static Color BorderColor = Color.FromArgb(154, 202, 153);


            public static Rectangle GetMenusButton = new Rectangle(10, 35, 110, 18);
            public static Rectangle GetActivitiesButton = new Rectangle(128, 35, 110, 18);
            /// <summary>
            /// List area for the download list: it starts at y 55, just below the buttons that end
            /// at 35 + 18 = 53, and it is 103 pixels tall.
            /// </summary>
            public static Rectangle DLListArea = new Rectangle(10, 55, 230, 103);

            public static Rectangle MyMenusButton = new Rectangle(10, 35, 110, 18);
            public static Rectangle MyActivitiesButton = new Rectangle(128, 35, 110, 18);
            /// <summary>
            /// Same origin and width as DLListArea but 108 pixels tall.
            /// </summary>
            public static Rectangle ULListArea = new Rectangle(10, 55, 230, 108);

            public static Rectangle SummaryRangeBox = new Rectangle(10, 55, 146, 24);
			}

        /// <summary>
        /// 0 selects the menu view and 1 the activities view; the mouse handler writes only these
        /// two values.
        /// </summary>
        private int m_downloadType = 0; //onlinemenu, onlinecategory
        private int m_uploadType = 0;   //mymenu, mycategory

        /// <summary>
        /// The setter repaints, but OnPaint calls DisplayDownloadList only while the list is
        /// hidden. A list that is already visible therefore keeps its old label until it is hidden
        /// and shown again.
        /// </summary>
        public int DownloadType
        {
            get { return m_downloadType; }
            set
            {
                m_downloadType = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Same pattern as DownloadType: the label is refreshed through DisplayUploadList only when
        /// the upload list becomes visible again.
        /// </summary>
        public int UploadType
        {
            get { return m_uploadType; }
            set
            {
                m_uploadType = value;
                Invalidate();
            }
        }
        private Bitmap m_bmp;
        private Graphics m_graphics;
        private SolidBrush m_brushFore;
        private SolidBrush m_brushDisabled;
        private SolidBrush m_brushFrame;
        private Pen m_penFrame;

        private Font m_labelFont;
        private Font m_smallFont;
        private Font m_smallLabelFont;
        private Font m_medFont;
        
        /// <summary>
        /// Tab captions, indexed by m_mode; TabCol holds each caption's x position, and all three
        /// are drawn at y 3.
        /// </summary>
        private string[] TabName = { "Download", "Upload", "Misc." };
        private int[] TabCol = {6, 90, 170};

        /// <summary>
        /// Hit areas for the three tabs, tested in OnMouseDown. A default zero-size Rectangle
        /// contains no point, so an entry is only clickable once it has a nonzero size.
        /// </summary>
        private Rectangle[] m_rcModeButton = new Rectangle[3];

        private MenuItem logDownload;
        private MenuItem logUpload;
        private ContextMenu DLContext;
        private ContextMenu ULContext;

        /// <summary>
        /// One full-size image per tab, indexed by m_mode; each is stretched over the whole control
        /// when drawn.
        /// </summary>
        private Bitmap[] m_modeBitmap;
        private Bitmap[] m_RectButton;

		public WebServiceTabs()
		{
            m_modeBitmap = new Bitmap[3];
            m_modeBitmap[0] = Global.LoadImage("DLB01.gif");
            m_modeBitmap[1] = Global.LoadImage("DLB02.gif");
            m_modeBitmap[2] = Global.LoadImage("DLB03.gif");

            m_RectButton = new Bitmap[3];
            m_RectButton[0] = Global.LoadImage("btnRectWht01.gif");
            m_RectButton[1] = Global.LoadImage("btnRectWht04.gif");
            m_RectButton[2] = Global.LoadImage("btnRectWht03.gif");

            // RedKey is the reference bitmap transparant
            m_BmpAttributes = new System.Drawing.Imaging.ImageAttributes();
            // Color key for white pixels; the drawing in OnPaint uses the red-keyed attributes
            // instead.
            m_BmpAttributes.SetColorKey(Color.White, Color.White);

            m_RedBmpAttributes = new System.Drawing.Imaging.ImageAttributes();
            // Pixels that are exactly red become transparent, so the tab images can be stacked on
            // top of each other.
            m_RedBmpAttributes.SetColorKey(Color.Red, Color.Red);

            m_mode = 0;

            // The lists must exist before the context menus are attached to them just below.
            InitDownloadList();
            InitUploadList();
            
            DLContext = new ContextMenu();
            logDownload = new MenuItem();
            DLContext.MenuItems.Add(logDownload);
            logDownload.Enabled = true;
            logDownload.Text = "Download Menu";
            logDownload.Click += new EventHandler(logDownload_Click);
            lstDownloads.ContextMenu = DLContext;

            ULContext = new ContextMenu();
            logUpload = new MenuItem();
            ULContext.MenuItems.Add(logUpload);
            logUpload.Enabled = true;
            // Initial caption; DisplayUploadList and the upload buttons replace it with sharing
            // texts.
            logUpload.Text = "Download Menu";
            logUpload.Click += new EventHandler(logUpload_Click);
            lstUploads.ContextMenu = ULContext;
        }

        /// <summary>
        /// Draws the tabs, buttons and list of the current mode
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // OnPaint draws into m_graphics and finally copies m_bmp to the screen in one call.
            // Together with the empty OnPaintBackground, this avoids drawing in visible stages.
            CreateMemoryBitmap();
            CreateGdiObjects();

            // Fills with the parent's color so that areas made transparent by the red key show the
            // parent's background.
            m_graphics.Clear(Parent.BackColor);
            string sText;

            switch (m_mode)
            {
                case 0:
                    // Hides the upload list from inside painting, so a tab switch hides the other
                    // list on the next repaint.
                    lstUploads.Hide();

                    // The two inactive tab images are drawn first and the active one last, so the
                    // active tab ends up on top wherever the images overlap.
                    m_graphics.DrawImage(m_modeBitmap[1],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    m_graphics.DrawImage(m_modeBitmap[2],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    m_graphics.DrawImage(m_modeBitmap[m_mode],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);

                    m_graphics.DrawImage(m_RectButton[1], Const.GetMenusButton,
                                        0, 0,
                                        Const.GetMenusButton.Width,
                                        Const.GetMenusButton.Height,
                                        GraphicsUnit.Pixel, 
                                        m_RedBmpAttributes);
                    sText = "Get Menu List";
                    // Centers the caption inside the button using integer division. For example, a
                    // 70x13 text in GetMenusButton lands at x = 10 + (55 - 35) = 30 and y = 35 +
                    // (9 - 6) = 38.
                    m_graphics.DrawString(sText, m_labelFont, m_brushFore,
                        Const.GetMenusButton.X + (Const.GetMenusButton.Width / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Width / 2),
                        Const.GetMenusButton.Y + (Const.GetMenusButton.Height / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Height / 2));

                    m_graphics.DrawImage(m_RectButton[1], Const.GetActivitiesButton,
                                        0, 0,
                                        Const.GetActivitiesButton.Width,
                                        Const.GetActivitiesButton.Height,
                                        GraphicsUnit.Pixel, 
                                        m_RedBmpAttributes);
                    sText = "Get Activities";
                    m_graphics.DrawString(sText, m_labelFont, m_brushFore,
                        Const.GetActivitiesButton.X + (Const.GetActivitiesButton.Width / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Width / 2),
                        Const.GetActivitiesButton.Y + (Const.GetActivitiesButton.Height / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Height / 2));

                    // Showing the list only when it is hidden keeps repeated repaints from
                    // repositioning it and rewriting its label each time.
                    if (!lstDownloads.Visible)
                    {
                        DisplayDownloadList();
                    }
                    break;

                case 1:
                    lstDownloads.Hide();

                    m_graphics.DrawImage(m_modeBitmap[0],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    m_graphics.DrawImage(m_modeBitmap[2],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    m_graphics.DrawImage(m_modeBitmap[m_mode],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);

                    m_graphics.DrawImage(m_RectButton[1], Const.MyMenusButton,
                                       0, 0,
                                       Const.MyMenusButton.Width,
                                       Const.MyMenusButton.Height,
                                       GraphicsUnit.Pixel, 
                                       m_RedBmpAttributes);
                    sText = "My Menus";
                    m_graphics.DrawString(sText, m_labelFont, m_brushFore,
                        Const.MyMenusButton.X + (Const.MyMenusButton.Width / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Width / 2),
                        Const.MyMenusButton.Y + (Const.MyMenusButton.Height / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Height / 2));

                    m_graphics.DrawImage(m_RectButton[1], Const.MyActivitiesButton,
                                       0, 0,
                                       Const.MyActivitiesButton.Width,
                                       Const.MyActivitiesButton.Height,
                                       GraphicsUnit.Pixel, 
                                       m_RedBmpAttributes);
                    sText = "My Activities";
                    m_graphics.DrawString(sText, m_labelFont, m_brushFore,
                        Const.MyActivitiesButton.X + (Const.MyActivitiesButton.Width / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Width / 2),
                        Const.MyActivitiesButton.Y + (Const.MyActivitiesButton.Height / 2 - m_graphics.MeasureString(sText, m_labelFont).ToSize().Height / 2));

                    if (!lstUploads.Visible)
                    {
                        DisplayUploadList();
                    }
                    break;

                // The Misc. tab has no buttons or list, so both lists are hidden and only the tab
                // images are drawn.
                case 2:
                    lstUploads.Hide();
                    lstDownloads.Hide();

                    m_graphics.DrawImage(m_modeBitmap[0],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    m_graphics.DrawImage(m_modeBitmap[1],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    m_graphics.DrawImage(m_modeBitmap[m_mode],
                           new Rectangle(0, 0, Width, Height),
                           0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_RedBmpAttributes);
                    break;

            }

             //Tab Names
            for (int i = 0; i < 3; i++)
            {
                // Only the active tab's caption uses the foreground brush; the others use the gray
                // disabled brush.
                m_graphics.DrawString(TabName[i], m_labelFont,
                           (i == m_mode) ? m_brushFore : m_brushDisabled,
                             TabCol[i], 3);
            }
            // Copies the composed bitmap to the screen at the control's origin.
            e.Graphics.DrawImage(m_bmp, 0, 0);
        }

        /// <summary>
        /// Suppresses background painting
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Selects a tab or handles a button press
        /// </summary>
        /// <param name="e">MouseEventArgs</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // Mode
            for (int i = 0; i < 3; i++)
            {
                // If the click falls inside several hit areas, the last matching index wins. Only
                // the Download and Upload tabs play a sound.
                if (m_rcModeButton[i].Contains(e.X, e.Y))
                {
                    m_mode = i;
                    switch (i)
                    {
                        case 0:
                            Global.PlaySound("downloads.wav");
                            break;

                        case 1:
                            Global.PlaySound("uploads.wav");
                            break;
                    }
                }
            }
            // Button hit-testing uses the mode as updated by the loop above. A click that selects
            // a tab is also checked against that tab's button rectangles.
            switch (m_mode)
            {
                case 0:
                    // GetMenusButton
                    if (Const.GetMenusButton.Contains(e.X, e.Y))
                    {
                        // Sets the field directly rather than through DownloadType. It updates the
                        // list label and menu text right away because DisplayDownloadList will not
                        // run while the list is visible.
                        m_downloadType = 0;
                        lstDownloads.SetLogName = "Online Menus:";
                        logDownload.Text = "Download Menu";
                        // The event is raised only when a handler is attached; subscribers receive
                        // this control and empty arguments.
                        if (this.GetMenusButtonClicked != null)
                            GetMenusButtonClicked(this, System.EventArgs.Empty);
                    }
                    // GetActivitiesButton
                    if (Const.GetActivitiesButton.Contains(e.X, e.Y))
                    {
                        m_downloadType = 1;
                        lstDownloads.SetLogName = "Online Activities:";
                        logDownload.Text = "Download Category";
                        if (this.GetActivitiesButtonClicked != null)
                            GetActivitiesButtonClicked(this, System.EventArgs.Empty);
                    }
                    // Only the tab-specific refresh; the Invalidate at the end of the method
                    // repaints for every mode, including Misc. and plain tab clicks.
                    Invalidate();
                    break;

                case 1:
                    // MyMenusButton
                    if (Const.MyMenusButton.Contains(e.X, e.Y))
                    {
                        m_uploadType = 0;
                        lstUploads.SetLogName = "My Menus:";
                        logUpload.Text = "Share This Menu";
                        if (this.MyMenusButtonClicked != null)
                            MyMenusButtonClicked(this, System.EventArgs.Empty);
                    }
                    // MyActitiesButton
                    if (Const.MyActivitiesButton.Contains(e.X, e.Y))
                    {
                        m_uploadType = 1;
                        lstUploads.SetLogName = "My Activities:";
                        logUpload.Text = "Share This Category";
                        if (this.MyActivitiesButtonClicked != null)
                            MyActivitiesButtonClicked(this, System.EventArgs.Empty);
                    }
                    Invalidate();
                    break;

                case 2:
                    break;

            }
            // Repaints after any click, so a tab change takes effect even when no button was hit.
            Invalidate();
        }

        /// <summary>
        /// Initializes GDI objects
        /// </summary>
        private void CreateGdiObjects()
        {
            // Frame brush and pen are created once and keep the first WindowFrame system color.
            if (null == m_brushFrame)
                m_brushFrame = new SolidBrush(SystemColors.WindowFrame);

            if (null == m_penFrame)
                m_penFrame = new Pen(SystemColors.WindowFrame);

            // m_brushFore
            if (null == m_brushFore || m_brushFore.Color != this.ForeColor)
            {
                if (null != m_brushFore)
                    m_brushFore.Dispose();
                m_brushFore = new SolidBrush(this.ForeColor);
            }

            // m_brushDisabled
            if (null == m_brushDisabled)
                m_brushDisabled = new SolidBrush(SystemColors.GrayText);
            
            // All four fonts are created together, so the null check on m_labelFont alone decides
            // whether any of them exists.
            if (null == m_labelFont)
            {
                m_labelFont = new Font(Const.FontName, Const.FontSize, FontStyle.Bold);
                m_smallLabelFont = new Font(Const.FontName, Const.FontSize, FontStyle.Regular);
                m_smallFont = new Font(Const.FontName, Const.SmallFontSize, FontStyle.Regular);
                m_medFont = new Font(Const.FontName, Const.MediumFontSize, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Creates the download list hidden; OnPaint positions and shows it when the Download tab
        /// is active.
        /// </summary>
        private void InitDownloadList()
        {
            lstDownloads = new CustomListBoxControl();
            lstDownloads.ClearList();
            lstDownloads.BackColor = System.Drawing.Color.FromArgb(154, 202, 153);
            // Added as a child control, so the list paints itself over the area of the bitmap
            // copied by OnPaint.
            Controls.Add(lstDownloads);
            lstDownloads.Visible = false;
        }

        /// <summary>
        /// Same setup as the download list but with its own background color and the ImageColor and
        /// DisplayData settings.
        /// </summary>
        private void InitUploadList()
        {
            lstUploads = new CustomListBoxControl();
            lstUploads.ClearList();
            lstUploads.BackColor = System.Drawing.Color.FromArgb(59, 179, 195);
            lstUploads.ImageColor = 1;
            lstUploads.DisplayData = false;
            Controls.Add(lstUploads);
            lstUploads.Visible = false;
        }

        private void DisplayDownloadList()
        {

            // Any DownloadType other than 0 is treated as the activities view.
            if (m_downloadType == 0)
            {
                lstDownloads.SetLogName = "Online Menus:";
                logDownload.Text = "Download Menu";
            }
            else
            {
                lstDownloads.SetLogName = "Online Activities:";
                logDownload.Text = "Download Category";
            }

            // Bounds are copied from DLListArea each time the list is shown, so changing that
            // constant moves the list.
            lstDownloads.Left = Const.DLListArea.Left;
            lstDownloads.Top = Const.DLListArea.Top;
            lstDownloads.Width = Const.DLListArea.Width;
            lstDownloads.Height = Const.DLListArea.Height;
            lstDownloads.Show();
        }

        private void DisplayUploadList()
        {
            // Any UploadType other than 0 is treated as the activities view. The menu texts set
            // here are shorter than the ones set by the upload buttons in OnMouseDown.
            if (m_uploadType == 0)
            {
                lstUploads.SetLogName = "My Menus:";
                logUpload.Text = "Share Menu";
            }
            else
            {
                lstUploads.SetLogName = "My Activities:";
                logUpload.Text = "Share Category";
            }

            // Positions the upload list from ULListArea before showing it.
            lstUploads.Left = Const.ULListArea.Left;
            lstUploads.Top = Const.ULListArea.Top;
            lstUploads.Width = Const.ULListArea.Width;
            lstUploads.Height = Const.ULListArea.Height;
            lstUploads.Show();
        }

        private void logDownload_Click(object sender, EventArgs e)
        {
            // A SelectedItemIndex of -1 or less means no selection, and the event is then not
            // raised; handlers read the selection from lstDownloads themselves.
            if (lstDownloads.SelectedItemIndex > -1 && this.InstallMenu != null)
                InstallMenu(this, System.EventArgs.Empty);
        }

        private void logUpload_Click(object sender, EventArgs e)
        {
            // Same guard as logDownload_Click, applied to the upload list and the UploadMenu
            // event.
            if (lstUploads.SelectedItemIndex > -1 && this.UploadMenu != null)
                UploadMenu(this, System.EventArgs.Empty);
        }

        public event EventHandler UploadMenu;
        public event EventHandler InstallMenu;
        
        public event EventHandler GetMenusButtonClicked;
        public event EventHandler GetActivitiesButtonClicked;
        public event EventHandler MyMenusButtonClicked;
        public event EventHandler MyActivitiesButtonClicked;

        /// <summary>
        /// Public so that owners can fill the lists and read the selection when InstallMenu or
        /// UploadMenu is raised.
        /// </summary>
        public CustomListBoxControl lstDownloads;
        public CustomListBoxControl lstUploads;

        private System.Drawing.Imaging.ImageAttributes m_BmpAttributes;
        private System.Drawing.Imaging.ImageAttributes m_RedBmpAttributes;
        /// <summary>
        /// Active tab: 0 Download, 1 Upload, 2 Misc.; it indexes TabName, TabCol and m_modeBitmap.
        /// </summary>
        private int m_mode;
}

}
