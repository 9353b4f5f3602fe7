/*
 * Holds the state of a Windows Forms control: a date kept in a popup day picker, three tab modes,
 * daily totals with their min and max limits, four counters, and the bitmaps, brushes and fonts
 * used to paint them. Each public setter stores its value and calls Invalidate, so any change
 * queues a repaint. The constructor loads the images, sets colour keys for see-through drawing,
 * hooks the picker's events, builds four identical counter menus, runs the Init helpers for the
 * child controls, and works out the hit rectangles for the tabs and state buttons.
 * CreateMemoryBitmap keeps an off-screen bitmap and its Graphics matched to the control's current
 * size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using ObtaNex;

namespace ObtaNex
{
public partial class GoalGauge : System.Windows.Forms.Control
{
  private Bitmap m_bmp;
  private Graphics m_graphics;
  private SolidBrush m_brushFore;
  private SolidBrush m_brushGraphRed;
  private SolidBrush m_brushGraphOrange;
  private SolidBrush m_brushGraphYellow;
  private SolidBrush m_brushGraphGreen;
  private SolidBrush m_brushGraphBlue;
  private SolidBrush m_brushDisabled;
  private SolidBrush m_brushFrame;
  private Pen m_penFrame;
  private Pen m_penGraphRed;
  private Pen m_penGraphOrange;
  private Pen m_penGraphYellow;
  private Pen m_penGraphBlue;
  private Pen m_penGraphGreen;
  private Pen m_penGraphWhite;
  private Font m_labelFont;
  private Font m_smallFont;
  private Font m_smallLabelFont;
  private Font m_medFont;
  private Point[] m_arrowPoints = new Point[3];
  /// <summary>
  /// The Value property reads and writes the date through this popup, so the control's date lives
  /// here and not in a field of this class.
  /// </summary>
  private TodayDayPickerPopup m_TodayDayPicker = new TodayDayPickerPopup();
  private TodayDatePickerFormat m_format = TodayDatePickerFormat.Long;
  /// <summary>
  /// TabName and TabCol are matched by index, and TabCol holds each tab's left x. The constructor
  /// uses TabCol[i + 1] as the right edge of tab i, so both arrays must stay three long to match
  /// m_rcModeButton.
  /// </summary>
  private string[] TabName = {"Today", "Charts", "Progress"};
  private int[] TabCol = {6, 90, 170};
  private Bitmap[] m_modeBitmap;
  private Bitmap[] m_RectButton;
  private Bitmap[] m_StateMenu;
  private Bitmap[] m_Icons;
  /// <summary>
  /// m_GraphData and m_GraphLabel are matched by index, one label per value.
  /// </summary>
  private double[] m_GraphData = new double[3];
  private string[] m_GraphLabel = new string[3];
  private Rectangle[] m_rcModeButton = new Rectangle[3];
  private Rectangle[] m_rcModeStateButton = new Rectangle[2];
  private Bitmap m_colorBars;
  private Bitmap m_colorBars2;
  private Bitmap PieMask;
  private Bitmap SmallPieMask;
  private bool m_loadingGraphData;
  private bool m_GraphDataLoaded = false;
  private bool m_ChartDataLoaded = false;
  private System.Data.DataSet m_chartDataDS;
  private double [ , ] m_chartData = new double[ 16,367 ];
  /// <summary>
  /// Has the same shape as m_chartData, so one index pair addresses both a value and its label.
  /// </summary>
  private string [ , ] m_chartLabels = new string[ 16,367 ];
  /// <summary>
  /// The constructor keys these attributes so that pure white pixels, or pure red pixels for
  /// m_RedBmpAttributes, are left out when an image is drawn with them.
  /// </summary>
  private ImageAttributes m_BmpAttributes;
  private ImageAttributes m_RedBmpAttributes;
  private double m_units;
  private double m_reserve;
  private double m_goal;
  private double m_unitMax;
  private double m_reserveMax;
  private double m_goalMax;
  private double m_goalCals;
  private double m_unitMin;
  private double m_reserveMin;
  private double m_goalMin;
  private double m_CounterC;
  private double m_CounterA;
  private double m_CounterB;
  private double m_CounterD;
  private string[] summary = new string[10];
  private string[] todos = new string[10];
  /// <summary>
  /// Read once, when the control is constructed, so a later change to the setting is not seen by
  /// this instance; the same holds for the three bar settings below.
  /// </summary>
  private bool UseFractions = Global.Settings.GetBool("UseFractionUnits");

      TextBox txtWeight;
      TextBox txtHeartRate;
      TextBox txtSleep;
      TextBox txtBF;

      ContextMenu CounterCMenu = new ContextMenu();
      ContextMenu CounterBMenu = new ContextMenu();
      ContextMenu CounterAMenu = new ContextMenu();
      ContextMenu CounterDMenu = new ContextMenu();

      string m_mainBar = Global.Settings.GetString("MainBar");
      string m_secondaryBar = Global.Settings.GetString("SecondaryBar");
      string m_goalBar = Global.Settings.GetString("GoalBar");
      Headline hLine;
      ComboBox cboDateRange;
      ComboBox cboChartType;
      bool m_loadingChartData;
      ComboBox cboSummaryRange;
      string myscore;

  /// <summary>
  /// Exposed through DisplayMode. The constructor sets it to Const.Mode.TODAY.
  /// </summary>
  private int m_mode;
  
  private int m_modeState;
  
  public event EventHandler FoodButtonClicked;
  
  public event EventHandler ActivityButtonClicked;
  
  public event EventHandler OnlineButtonClicked;

  public event EventHandler DateChanged;
  public event EventHandler DateCloseUp;
  public event EventHandler DateDropDown;
  public event EventHandler OpenInputPanel;
  public event EventHandler CloseInputPanel;
  
  public static DateTime MaxDateTime
  {
    get { return DateTime.MaxValue; }
  }
  
  public static DateTime MinDateTime
  {
    get { return DateTime.MinValue; }
  }
  
  public TodayDatePickerFormat Format
  {
    get { return m_format;  }
    // Invalidate is needed because the format changes the date text that is shown.
    set { m_format = value; Invalidate(); }
  }

  public DateTime Value
  {
    get { return m_TodayDayPicker.Value; }
    set { m_TodayDayPicker.Value = value; }
  }

  public override string Text
  {
    get { 
      // Every format other than Short gives the long date string.
      if ( m_format != TodayDatePickerFormat.Short )
        return Value.ToLongDateString();
      else
        return Value.ToShortDateString();
    }
    // DateTime.Parse uses the current culture. It throws on text it cannot parse, or on null,
    // before the date is changed.
    set { Value = DateTime.Parse( value ); }
  }
  
  public int DisplayMode
  {
    get { return m_mode; }
    set { m_mode = value; Invalidate(); }
  }
  
  private bool GraphDataLoaded
  {
    get { return m_GraphDataLoaded; }
    set { m_GraphDataLoaded = value; Invalidate(); }
  }
  
  private bool ChartDataLoaded
  {
    get { return m_ChartDataLoaded; }
    set { m_ChartDataLoaded = value; Invalidate(); }
  }
  
  public double GoalCals
  {
    get { return m_goalCals; }
    set { m_goalCals = value; Invalidate(); }
  }
  
  public double Units
  {
    get { return m_units; }
    // Negative input is clamped, so setting -5 stores 0. Goal and the min and max properties are
    // stored as given, without clamping.
    set { m_units = value; if ( m_units < 0 ) m_units = 0; Invalidate(); }
  }
  
    public double CounterC
    {
        get { return m_CounterC; }
        // The counters are not clamped, so a negative value is kept.
        set { m_CounterC = value; Invalidate(); }
    }

  public double CounterA
  {
      get { return m_CounterA; }
      set { m_CounterA = value; Invalidate(); }
  }
  public double CounterB
  {
      get { return m_CounterB; }
      set { m_CounterB = value; Invalidate(); }
  }
  public double CounterD
  {
      get { return m_CounterD; }
      set { m_CounterD = value; Invalidate(); }
  }

  public double Reserve
  {
    get { return m_reserve; }
    // Clamped like Units, so any value below zero is stored as 0.
    set { m_reserve = value; if ( m_reserve < 0 ) m_reserve = 0; Invalidate(); }
  }

  public double Goal
  {
    get { return m_goal; }
    set { m_goal = value; Invalidate(); }
  }

  public double UnitMax
  {
    get { return m_unitMax; }
    set { m_unitMax = value; Invalidate(); }
  }
  
  public double ReserveMax
  {
    get { return m_reserveMax; }
    set { m_reserveMax = value; Invalidate(); }
  }
  
  public double GoalMax
  {
    get { return m_goalMax; }
    set { m_goalMax = value; Invalidate(); }
  }
  
  public double UnitMin
  {
    get { return m_unitMin; }
    set { m_unitMin = value; Invalidate(); }
  }

  public double ReserveMin
  {
    get { return m_reserveMin; }
    set { m_reserveMin = value; Invalidate(); }
  }

  public double GoalMin
  {
    get { return m_goalMin; }
    set { m_goalMin = value; Invalidate(); }
  }

  public GoalGauge()
  {
    m_loadingGraphData = false;
    m_loadingChartData = false;

    // Load Images
    m_modeBitmap = new Bitmap[3];
    // Each image is loaded once and kept for the life of the control, indexed by its place in the
    // array.
    m_modeBitmap[ 0 ] = Global.LoadImage( @"mainB01.gif" );
    m_modeBitmap[ 1 ] = Global.LoadImage( @"mainB02.gif" );
    m_modeBitmap[ 2 ] = Global.LoadImage( @"mainB03.gif" );
    
    m_RectButton = new Bitmap[3];
    m_RectButton[ 0 ] = Global.LoadImage( @"btnRectWht01.gif" );
    m_RectButton[ 1 ] = Global.LoadImage( @"btnRectWht02.gif" );
    m_RectButton[ 2 ] = Global.LoadImage( @"btnRectWht03.gif" );
    
    m_StateMenu = new Bitmap[2];
    m_StateMenu[ 0 ] = Global.LoadImage( @"mainM01.gif" );
    m_StateMenu[ 1 ] = Global.LoadImage( @"mainM02.gif" );
    
    // Only slots 4 and 5 are filled here, so slots 0 to 3 stay null after the constructor.
    m_Icons = new Bitmap[6];
    m_Icons[ 4 ] = Global.LoadImage( @"note.gif" );
    m_Icons[ 5 ] = Global.LoadImage( @"sync.gif" );
    
    m_colorBars = Global.LoadImage( @"colorbars.gif" );
    m_colorBars2 = Global.LoadImage( @"colorbars2.gif" );
    PieMask = Global.LoadImage( @"PieMask.gif" );
    SmallPieMask = Global.LoadImage( @"PieMaskSmall.gif" );
    
    m_BmpAttributes = new ImageAttributes();
    // With the low and high key set to the same colour, only that exact colour is made
    // transparent.
    m_BmpAttributes.SetColorKey( Color.White, Color.White );
    
    m_RedBmpAttributes = new ImageAttributes();
    m_RedBmpAttributes.SetColorKey( Color.Red, Color.Red );
    
    // Default settings
    m_mode = Const.Mode.TODAY;
    m_modeState = Const.ModeState.COUNTERS;
    
    // Create the TodayDayPicker
    m_TodayDayPicker.CloseUp += new EventHandler(OnTodayDayPickerCloseUp);
    // The handlers are attached before Format and Value are set below, so the picker is wired
    // before its first date is assigned.
    m_TodayDayPicker.ValueChanged += new EventHandler(OnTodayDayPickerValueChanged);
    
    Format = TodayDatePickerFormat.Short;
    // Starts the control on the current date, with no time part.
    Value = DateTime.Today;

    MenuItem m1 = new MenuItem();
    MenuItem m2 = new MenuItem();
    MenuItem m3 = new MenuItem();
    MenuItem m4 = new MenuItem();
    // In Windows Forms a MenuItem whose text is "-" shows as a separator line. Each counter menu
    // adds its items in the order +1, -1, separator, Reset.
    m4.Text = "-";
    m1.Text = "+1";
    m2.Text = "-1";
    m3.Text = "Reset";

    m1.Click += new EventHandler(addCounterC_Click);
    m2.Click += new EventHandler(subCounterC_Click);
    m3.Click += new EventHandler(resCounterC_Click);

    // The C, B, A and D menus are built the same way and differ only in which counter's handlers
    // they call.
    CounterCMenu.MenuItems.Add(m1);
    CounterCMenu.MenuItems.Add(m2);
    CounterCMenu.MenuItems.Add(m4);
    CounterCMenu.MenuItems.Add(m3);

    MenuItem n1 = new MenuItem();
    MenuItem n2 = new MenuItem();
    MenuItem n3 = new MenuItem();
    MenuItem n4 = new MenuItem();
    n4.Text = "-";
    n1.Text = "+1";
    n2.Text = "-1";
    n3.Text = "Reset";

    n1.Click += new EventHandler(addCounterB_Click);
    n2.Click += new EventHandler(subCounterB_Click);
    n3.Click += new EventHandler(resCounterB_Click);

    CounterBMenu.MenuItems.Add(n1);
    CounterBMenu.MenuItems.Add(n2);
    CounterBMenu.MenuItems.Add(n4);
    CounterBMenu.MenuItems.Add(n3);

    MenuItem o1 = new MenuItem();
    MenuItem o2 = new MenuItem();
    MenuItem o3 = new MenuItem();
    MenuItem o4 = new MenuItem();
    o4.Text = "-";
    o1.Text = "+1";
    o2.Text = "-1";
    o3.Text = "Reset";

    o1.Click += new EventHandler(addCounterA_Click);
    o2.Click += new EventHandler(subCounterA_Click);
    o3.Click += new EventHandler(resCounterA_Click);

    CounterAMenu.MenuItems.Add(o1);
    CounterAMenu.MenuItems.Add(o2);
    CounterAMenu.MenuItems.Add(o4);
    CounterAMenu.MenuItems.Add(o3);

    MenuItem p1 = new MenuItem();
    MenuItem p2 = new MenuItem();
    MenuItem p3 = new MenuItem();
    MenuItem p4 = new MenuItem();
    p4.Text = "-";
    p1.Text = "+1";
    p2.Text = "-1";
    p3.Text = "Reset";

    p1.Click += new EventHandler(addCounterD_Click);
    p2.Click += new EventHandler(subCounterD_Click);
    p3.Click += new EventHandler(resCounterD_Click);

    CounterDMenu.MenuItems.Add(p1);
    CounterDMenu.MenuItems.Add(p2);
    CounterDMenu.MenuItems.Add(p4);
    CounterDMenu.MenuItems.Add(p3);

    // The Init helpers run after the picker and menus are set up, in this fixed order.
    InitHeadLine();
    InitTxtWeight();
    InitTxtHeartRate();
    InitTxtSleep();
    InitTxtBF();
    InitCboDateRange();
    InitCboChartType();
    InitCboSummaryRange();

    // each tab reaches to the next one; the last to the Online button drawn over its right
    for (int i = 0; i < 3; i++)
      m_rcModeButton[i] = new Rectangle(TabCol[i], 0, ((i < 2) ? TabCol[i + 1] : Const.OnlineButton.X) - TabCol[i], 18);
    // The two state buttons sit side by side at Const.blind and are both 20 high. The first is 30
    // wide, and the second starts 30 to the right of it and is 60 wide.
    m_rcModeStateButton[0] = new Rectangle(Const.blind.X, Const.blind.Y, 30, 20);
    m_rcModeStateButton[1] = new Rectangle(Const.blind.X + 30, Const.blind.Y, 60, 20);
  }

  /// <summary>Creates the off-screen bitmap of the control's size and its graphics</summary>
  private void CreateMemoryBitmap()
  {
    // The bitmap is rebuilt only when it is missing or its size no longer matches the control, so
    // repeated calls at the same size reuse it.
    if (m_bmp == null || m_bmp.Width != Width || m_bmp.Height != Height)
    {
      if (m_bmp != null)
      {
        // The Graphics draws onto m_bmp, so it is disposed first. Disposing both before replacing
        // them frees their GDI resources instead of leaving them for the finalizer.
        m_graphics.Dispose();
        m_bmp.Dispose();
      }
      // A zero Width or Height makes the Bitmap constructor throw ArgumentException.
      m_bmp = new Bitmap(Width, Height);
      m_graphics = Graphics.FromImage(m_bmp);
    }
  }
}
}
