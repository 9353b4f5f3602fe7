/*
 * A four-tab Windows Forms control that paints its whole face into an off-screen bitmap and copies
 * that bitmap to the screen in OnPaint. The tabs are 0 menu, 1 food, 2 meal and quantity, and 3
 * search, and m_mode chooses which layered background, button faces and child controls are shown.
 * OnMouseDown first hit-tests the tabs and may switch mode, then handles the buttons of the mode
 * now in effect. Three popup pickers for menu, food and meal are parented to the top-level form on
 * first use, placed under the control and toggled; their ValueChanged and CloseUp handlers copy
 * the selection into the Selected* fields and re-raise events. Picking a food rebuilds the
 * quantity list from its portion weight, and in mode 2 the paint multiplies the chosen quantity by
 * the nutrient named by the user's unit type. The ID "00000000" marks a placeholder menu or food
 * meaning nothing is chosen yet, and several actions refuse to run while it is present.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using System.Drawing.Imaging;

namespace ObtaNex
{
	/// <summary>
	/// A custom control.
	/// </summary>
	public partial class MenuFoodPicker : System.Windows.Forms.Control
	{
		#region Class Variables
		/// <summary>
		/// Fixed pixel layout for the control's face: tab label columns, button rectangles,
		/// drop-down strip width and text truncation limits. OnPaint draws from these, and the
		/// buttons that OnMouseDown tests against Const use the same rectangles, so moving one
		/// moves both its drawing and its hit area.
		/// </summary>
		private class Const
		{
			// constant used for creating fonts
			public const string	FontName = "Arial";				// font name, size
			public const float	FontSize = 8f;					// font name, size
			public const float	SmallFontSize = 7f;				// font name, size
			public const float UnitFontSize = 9f; // font name, size
			public const float UnitlblFontSize = 6f; // font name, size

			/// <summary>
			/// Width and height of the drop-down triangle; CalcArrowPoints centres this 8 by 4
			/// arrow inside the 35-pixel drop-down strip.
			/// </summary>
			public static Size DropArrowSize = new Size(8, 4);

			public static Point MenuModeButtonLoc = new Point(13,3);
			public static Point FoodModeButtonLoc = new Point(57,3);
			public static Point QtyModeButtonLoc = new Point(106,3);
			public static Point SearchModeButtonLoc = new Point(149,3);

			public static Size MenuModeButtonSize = new Size(40,15);
			public static Size FoodModeButtonSize = new Size(45, 15);
			public static Size QtyModeButtonSize = new Size(38, 15);
			public static Size SearchModeButtonSize = new Size(42, 15);

			/// <summary>
			/// Menu selector face in mode 0; its right 35 pixels (DropDownButtonSize) form the
			/// drop-down strip.
			/// </summary>
			public static Rectangle MenuButton = new Rectangle(9,18,131,17);
			/// <summary>
			/// Food selector face in mode 1, 32 high so the name and the description line both fit,
			/// with an orange nutrient-value box drawn just left of its drop-down strip.
			/// </summary>
			public static Rectangle FoodButton = new Rectangle(9,20,131,32);
			/// <summary>
			/// Bounds copied onto the search TextBox by InitTxtFind.
			/// </summary>
			public static Rectangle SearchTxtBox = new Rectangle(33, 24, 100, 20);

			public static Rectangle MealButton = new Rectangle(9, 44, 131, 14);

			/// <summary>
			/// Go! button in mode 3, just right of the search box; a click here can raise GoSearch.
			/// </summary>
			public static Rectangle GoSearchButton = new Rectangle(135, 24, 30, 18);

			/// <summary>
			/// Add button in mode 2; it only raises AddFoodItem once a real food and a meal are
			/// chosen.
			/// </summary>
			public static Rectangle AddFoodButton = new Rectangle(152, 20, 49, 35);
			public static Rectangle NewFoodButton = new Rectangle(143, 20, 49, 35);

			/// <summary>
			/// New and Edit buttons of mode 0, both 32 wide; clicks ask for confirmation before
			/// raising NewMenuItem or EditMenuItem.
			/// </summary>
			public static Rectangle NewMenuButton = new Rectangle(143, 18, 15 + 17, 17);
			public static Rectangle EditMenuButton = new Rectangle(177, 18, 32, 17);
			
			/// <summary>
			/// Width of the drop-down strip at the right end of each selector, used both for
			/// drawing the strip and for placing the arrow.
			/// </summary>
			public static int DropDownButtonSize = 35;

			/// <summary>
			/// Left edge and width of the quantity spinner; PortionPointsBox is the left edge of
			/// the pink 40-pixel box that shows the portion points.
			/// </summary>
			public static int qtyBoxCol = 50;
			public static int qtyBoxSize = 100;
			public static int PortionPointsBox = 30;

			/// <summary>
			/// Character limits for names drawn on the faces; a longer string is cut and given
			/// "...", so a 40-character food name shows its first 35 characters plus the dots.
			/// </summary>
			public static int DescriptionTextLimit = 35;
			public static int MealTextLimit = 25;
			
			//mode strings
			public static string[] TabName = new string[]{"Menu", "Food", "Meal", "Search"};
			/// <summary>
			/// X positions of the four tab labels, indexed the same way as TabName and m_mode.
			/// </summary>
			public static int[] TabCol = new int[]{12, 61, 110, 154};
		}
		#endregion

		#region Gdi objects
		private Bitmap m_bmp;
		private Graphics m_graphics;
		private SolidBrush m_brushFore;
		private SolidBrush m_brushDisabled;
		private SolidBrush m_brushFrame;
		private System.Drawing.Pen m_penFrame;
		private Font m_labelFont;
		private System.Drawing.Font m_unitFont;
		private System.Drawing.Font m_unitlblFont;
		private System.Drawing.Font m_smallFont;
		private Font m_smallLabelFont;
		#endregion
		
		#region Pictures
		/// <summary>
		/// One background per mode, indexed by m_mode; each paint stacks all four, drawing the
		/// active one last.
		/// </summary>
		private Bitmap[] m_modeBitmap;
		private Bitmap RedButton;
		private Bitmap OrangeButton;
		private Bitmap YellowButton;
		private Bitmap MagentaButton;
		ImageAttributes m_BmpAttributes;
		#endregion
		
		/// <summary>
		/// Current tab: 0 menu, 1 food, 2 meal and quantity, 3 search. Several handlers set it
		/// directly rather than through DisplayMode, so each of them invalidates or refreshes on
		/// its own.
		/// </summary>
		private int m_mode;
		/// <summary>
		/// Read once when the control is built; it decides whether portion points keep one decimal
		/// place or are rounded to whole numbers.
		/// </summary>
		private bool UseFractions = Global.Settings.GetBool("UseFractionUnits");
		/// <summary>
		/// Hit areas for the four tabs, tested in index order by OnMouseDown.
		/// </summary>
		private Rectangle[] m_rcModeButton = new Rectangle[4];
		private Rectangle m_rcMenuButton = new Rectangle();
		private Rectangle m_rcFoodButton = new Rectangle();
		private Rectangle m_rcMealButton = new Rectangle();
		private Rectangle m_rcAddFoodButton = new Rectangle();
		private Rectangle m_rcGoSearchButton = new Rectangle();
		private Rectangle m_rcNewFoodButton = new Rectangle();
		private Rectangle m_rcEditMenuButton = new Rectangle();
		private Rectangle m_rcNewMenuButton = new Rectangle();
		public MenuPickerPopup m_menuPicker = new MenuPickerPopup();
		/// <summary>
		/// Placeholder selection; the ID "00000000" is what the Edit, New food and empty-food-list
		/// checks treat as no menu chosen.
		/// </summary>
		public MenuPickerItem SelectedMenuItem = new MenuPickerItem("00000000", "A Menu.", "Click Here To Select", 0, 0);
		public FoodPickerPopup m_foodPicker = new FoodPickerPopup();
		/// <summary>
		/// Placeholder food; its ID "00000000" makes the Add button in mode 2 refuse to run.
		/// </summary>
		public FoodPickerItem SelectedFoodItem = new FoodPickerItem("00000000", "Food Item.", "Tap Here To Select A", 0, 0, 0, 0, 0, 0, "none", 0, 0);
		/// <summary>
		/// Three vertices of the drop-down triangle, refilled by CalcArrowPoints for the current
		/// mode at the start of each paint.
		/// </summary>
		private Point[] m_arrowPoints = new Point[3];
		/// <summary>
		/// Read-only quantity spinner whose items are PortionPercent multipliers built by
		/// SetupQtyBox; it becomes a child of this control only when mode 2 is painted or clicked,
		/// or the food list closes.
		/// </summary>
		public DomainUpDown m_qtyBox = new DomainUpDown();
		public MealPickerPopup m_mealPicker = new MealPickerPopup();
		/// <summary>
		/// Placeholder meal; the name "Meal?", compared case-insensitively, means no meal has been
		/// chosen and blocks Add.
		/// </summary>
		public MealPickerItem SelectedMeal =new MealPickerItem("Meal?", "", 0);
		/// <summary>
		/// Replaced by the TextBox that InitTxtFind builds during construction.
		/// </summary>
		public TextBox m_txtFind = new TextBox();
		
		/// <summary>
		/// Set from outside through FoodIsLoading; only used to pick the message shown when the
		/// food list is empty.
		/// </summary>
		public bool m_foodLoading = false;
        
		public event EventHandler FoodValueChanged;

		public event EventHandler CloseUpFood;

		public event EventHandler DropDownFood;
		
		public event EventHandler AddFoodItem;

		public event EventHandler NewFoodItem;

		public event EventHandler DeleteFoodItem;

		public event EventHandler EditFoodItem;

		public event EventHandler openSip;

		public event EventHandler closeSip;

		public event EventHandler MenuValueChanged;

		public event EventHandler CloseUpMenu;
        
		public event EventHandler DropDownMenu;
		
		public event EventHandler NewMenuItem;

		public event EventHandler EditMenuItem;

		public event EventHandler MealValueChanged;
		
		public event EventHandler CloseUpMeal;
		
		public event EventHandler DropDownMeal;

		public event EventHandler GoSearch;

		#region Public Methods and Properties
		/// <summary>
		/// Delegates to the menu picker, so Text below also reports the menu picker's value rather
		/// than a caption.
		/// </summary>
		public string Value 
		{
			get
			{
				return m_menuPicker.Value;
			}
		}

		/// <summary>
		/// Switches tab from outside; setting it repaints but plays no sound and closes no popups,
		/// unlike a tab click, which also hides the popups of the other modes.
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

		public bool FoodIsLoading 
		{
			get
			{
				return m_foodLoading;
			}
			set
			{
				m_foodLoading = value;
			}
		}
		
		/// <summary>
		/// Read-only override with no setter; its result follows Value.
		/// </summary>
		public override string Text 
		{
			get
			{
				return Value.ToString();
			}
		}

		#region Constructor
		// constructor
		public MenuFoodPicker() 
		{
			// The spinner is configured and its selection handler wired before SetupQtyBox fills
			// it. It is not added to Controls here; OnPaint, OnMouseDown and OnFoodPickerCloseUp
			// add it when it is needed.
			m_qtyBox.Visible = true;
			m_qtyBox.Left = Const.qtyBoxCol;
			m_qtyBox.Top = 23;
			m_qtyBox.Text = "";
			m_qtyBox.Width = Const.qtyBoxSize;
			m_qtyBox.ReadOnly = true;
			m_qtyBox.BackColor = System.Drawing.Color.Red;
			m_qtyBox.ForeColor = System.Drawing.Color.Yellow;
			m_qtyBox.SelectedItemChanged +=new EventHandler(m_qtyBox_SelectedItemChanged);
			
			// SetupQtyBox reads SelectedFoodItem, which the field initializer has already set to
			// the placeholder before this body runs.
			SetupQtyBox();
			// The meal list is fixed: SetupMeals adds six entries once, here.
			SetupMeals();

			// wire event handlers
			m_menuPicker.CloseUp += new EventHandler(OnMenuPickerCloseUp);
			m_menuPicker.ValueChanged += new EventHandler(OnMenuPickerValueChanged);

			m_foodPicker.CloseUp += new EventHandler(OnFoodPickerCloseUp);
			m_foodPicker.ValueChanged += new EventHandler(OnFoodPickerValueChanged);
			m_foodPicker.DeleteFood += new EventHandler(OnFoodPickerDelete);
			m_foodPicker.EditFood += new EventHandler(OnFoodPickerEdit);

			m_mealPicker.CloseUp += new EventHandler(m_mealPicker_CloseUp);
			m_mealPicker.ValueChanged += new EventHandler(m_mealPicker_ValueChanged);

			//load mode back ground
			m_modeBitmap = new Bitmap[4];
			// The index must match m_mode, so these four images stay in tab order.
			m_modeBitmap[0] = ObtaNex.Global.LoadImage("ModeF0.gif");
			m_modeBitmap[1] =  ObtaNex.Global.LoadImage("ModeF1.gif");
			m_modeBitmap[2] =  ObtaNex.Global.LoadImage("ModeF2.gif");
			m_modeBitmap[3] =  ObtaNex.Global.LoadImage("ModeF3.gif");
			RedButton =  ObtaNex.Global.LoadImage("redbutton.gif");
			OrangeButton =  ObtaNex.Global.LoadImage("orangebutton.gif");
			YellowButton =  ObtaNex.Global.LoadImage("yellowbutton.gif");
			MagentaButton =  ObtaNex.Global.LoadImage("magentabutton.gif");

			//image atributes creates a transparent pixel so that background shows through
			m_BmpAttributes = new ImageAttributes();
			m_BmpAttributes.SetColorKey(Color.White, Color.White);
			m_mode = 0;
			// Runs last, replacing the TextBox made by the field initializer with one that is
			// positioned, hidden and hooked up.
			InitTxtFind();
		}
		#endregion

		#region OnPaint
		/// <summary>
		/// Draws everything through m_graphics and copies m_bmp to the screen in a single DrawImage
		/// at the end, so the screen receives the finished frame in one step. Each mode case hides
		/// the child controls that don't belong to it, stacks the three inactive backgrounds and
		/// then the active one, and draws that mode's buttons; the tab labels go on last for every
		/// mode.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) 
		{
			// m_graphics and the brushes must exist before any of the drawing below uses them.
			CreateMemoryBitmap();
			CreateGdiObjects();
			// Clearing to the parent's colour makes the areas left transparent by the white colour
			// key match the surrounding form; this needs Parent to be set.
			m_graphics.Clear(Parent.BackColor);
			// Arrow vertices depend on the mode; mode 3 has no case in CalcArrowPoints and keeps
			// the previous points, but it draws no arrow.
			CalcArrowPoints(m_mode);
			
			switch (m_mode)
			{
					//Only draw Menu Button
				case 0:
					m_qtyBox.Visible = false;
					m_txtFind.Visible = false;

					// The inactive backgrounds go first and the active one is drawn after them, so
					// it sits on top while white pixels let the layers beneath show.
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[3], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[3].Width, m_modeBitmap[3].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					
					//draw backround mode and all tabs
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);
				
					//Draw the Menu Item Button
					SolidBrush FillMenuButtonBrush = new SolidBrush(Color.FromArgb(250, 246, 197));
					m_graphics.FillRectangle(FillMenuButtonBrush, Const.MenuButton);
					m_graphics.DrawRectangle(m_penFrame, Const.MenuButton);
					m_graphics.DrawString(SelectedMenuItem.MenuName, m_labelFont, m_brushFore, Const.MenuButton.X + 4, Const.MenuButton.Y);
					m_graphics.DrawString(SelectedMenuItem.Description, m_smallFont, m_brushDisabled, Const.MenuButton.X + 4, Const.MenuButton.Y + 8);
			
					//Draw the drop down button
					Rectangle rcDropDownButton = new Rectangle(Const.MenuButton.X + Const.MenuButton.Width - Const.DropDownButtonSize, Const.MenuButton.Y, Const.DropDownButtonSize, Const.MenuButton.Height);
					
					// The strip outlined here is the right 35 pixels of the menu face: x 105 to
					// 140, y 18, height 17.
					m_graphics.DrawRectangle(m_penFrame, rcDropDownButton);
					m_graphics.FillPolygon(new SolidBrush(Color.BurlyWood), m_arrowPoints);
			
					//New item button
					m_graphics.DrawImage(YellowButton, Const.NewMenuButton, 0, 0, YellowButton.Width, YellowButton.Height, GraphicsUnit.Pixel, m_BmpAttributes);
					// Centres the caption: X = button left + (button width − text width) / 2, so a
					// 20-pixel-wide word on the 32-wide button at x 143 starts at x 149.
					m_graphics.DrawString("New", m_labelFont, m_brushFore, Const.NewMenuButton.X + (Const.NewMenuButton.Width - m_graphics.MeasureString("New", m_labelFont).Width) / 2, Const.NewMenuButton.Y + 5);

					//Edit item Button
					m_graphics.DrawImage(YellowButton, Const.EditMenuButton, 0, 0, YellowButton.Width, YellowButton.Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawString("Edit", m_labelFont, m_brushFore, Const.EditMenuButton.X + (Const.EditMenuButton.Width - m_graphics.MeasureString("Edit", m_labelFont).Width) / 2, Const.EditMenuButton.Y + 5);
					break;

					//Draw Food Button
				case 1:
					m_qtyBox.Visible = false;
					m_txtFind.Visible = false;
					//draw backround mode and all tabs
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[3], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[3].Width, m_modeBitmap[3].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);
				
					//Draw the Food Item Button
					SolidBrush FillFoodButtonBrush = new SolidBrush(Color.FromArgb(240, 209, 173));
					m_graphics.FillRectangle(FillFoodButtonBrush, Const.FoodButton);
			
					// Truncated to DescriptionTextLimit characters plus "..." so the text stays on
					// the face.
					string ShortFoodName = SelectedFoodItem.FoodName;
					if (ShortFoodName.Length > Const.DescriptionTextLimit)
					{
						ShortFoodName = ShortFoodName.Substring(0, Const.DescriptionTextLimit) + "...";
					}

					m_graphics.DrawString(ShortFoodName, m_labelFont, m_brushFore, Const.FoodButton.X + 4, Const.FoodButton.Y);
					
					string ShortDescription = SelectedFoodItem.Description;
					if (ShortDescription.Length > Const.DescriptionTextLimit)
					{
						ShortDescription =  ShortDescription.Substring(0, Const.DescriptionTextLimit) + "...";
					}

					m_graphics.DrawString(ShortDescription, m_smallFont, m_brushDisabled, Const.FoodButton.X + 4, Const.FoodButton.Y + 8);
					
					//Draw the drop down button
					rcDropDownButton = new Rectangle(Const.FoodButton.X + Const.FoodButton.Width - Const.DropDownButtonSize, Const.FoodButton.Y, Const.DropDownButtonSize, Const.FoodButton.Height);
					
					m_graphics.DrawRectangle(m_penFrame, rcDropDownButton);
					m_graphics.FillPolygon(new SolidBrush(Color.Brown), m_arrowPoints);
			
					//Draw Unit Background
					rcDropDownButton.Offset(-(Const.DropDownButtonSize + 5), 0);					
					// After the 40-pixel shift left, widening by 5 on each side gives the orange
					// value box x 60 to 105, 45 wide, right beside the drop-down strip at 105 to
					// 140.
					rcDropDownButton.Inflate(5, 0); 
					m_graphics.FillRectangle(new SolidBrush(Color.Orange), rcDropDownButton);
					
					double val = 0;
					
					// The nutrient shown follows the active user's UnitType, compared in lower
					// case; any other value leaves val at 0.
					switch (Global.ActiveUser.UnitType.ToLower()) 
					{
						case "unit" :
						{
							val = SelectedFoodItem.Units;
							break;
						}
						case "calorie" :
						{
							val = SelectedFoodItem.Cals;
							break;
						}
						case "carb" :
						{
							val = SelectedFoodItem.Carb;
							break;
						}
						case "fat" :
						{
							val = SelectedFoodItem.Fat;
							break;
						}
						case "fiber" :
						{
							val = SelectedFoodItem.Fiber;
							break;
						}
					}
					// Rounded to a whole number. The X works out to 140 − (35 + 22 + half the text
					// width), centring the text near x 83, the middle of the orange box; the
					// integer halves drop odd pixels.
					string tmpUnits = Convert.ToString(Math.Round(val, 0));
					m_graphics.DrawString(tmpUnits, m_unitFont, m_brushFore, Const.FoodButton.X + Const.FoodButton.Width - (Const.DropDownButtonSize + rcDropDownButton.Width / 2 + m_graphics.MeasureString(tmpUnits,  m_unitFont).ToSize().Width / 2), Const.FoodButton.Y + 2);						
					
					//New item button
					m_graphics.DrawImage(OrangeButton, Const.NewFoodButton, 0, 0, OrangeButton.Width, OrangeButton.Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawString("New", m_labelFont, m_brushFore, Const.NewFoodButton.X + (Const.NewFoodButton.Width - m_graphics.MeasureString("New", m_labelFont).Width) / 2, Const.NewFoodButton.Y + 5);

					m_graphics.DrawRectangle(m_penFrame, Const.FoodButton);
					break;
					
    					//Draw Quantity Box And Meal Button	
				case 2:
					//draw background mode and all tabs
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[3], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[3].Width, m_modeBitmap[3].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);
				
					// Added lazily: the spinner becomes a child of this control the first time
					// mode 2 is painted.
					if (m_qtyBox.Parent == null)
					{
						Controls.Add(m_qtyBox);
					}
					m_qtyBox.Visible = true;
					m_txtFind.Visible = false;
				
					//Draw Quantity Box
					Rectangle rcQtyBox = new Rectangle(Const.PortionPointsBox, 23, 40, 19);
					// Pink points box at x 30, y 23, 40 by 19; the value sits at its top and the
					// unit abbreviation 11 pixels lower.
					m_graphics.FillRectangle(new SolidBrush(Color.Pink), rcQtyBox);
				
					// Assumes SetupQtyBox has left an item selected; the selected
					// PortionPercent.Value is the portion multiplier.
					PortionPercent item1 = (PortionPercent) m_qtyBox.Items[m_qtyBox.SelectedIndex];
					double val1 = 0;
						
					switch (Global.ActiveUser.UnitType.ToLower()) 
					{
						case "unit" :
						{
							val1 = SelectedFoodItem.Units;
							break;
						}
						case "calorie" :
						{
							val1 = SelectedFoodItem.Cals;
							break;
						}
						case "carb" :
						{
							val1 = SelectedFoodItem.Carb;
							break;
						}
						case "fat" :
						{
							val1 = SelectedFoodItem.Fat;
							break;
						}
						case "fiber" :
						{
							val1 = SelectedFoodItem.Fiber;
							break;
						}
					}
					// Points = nutrient value × multiplier, kept to one decimal when UseFractions
					// is on and to whole numbers otherwise. Example: Units 2.3 at quantity 0.75
					// gives 1.725, shown as 1.7 or as 2.
					double PortionPoints1 = Math.Round(val1 * item1.Value, UseFractions ? 1 : 0);
					string PortionPoints = Convert.ToString(PortionPoints1);
					//Calculate X position for portion points for center of box
					int intPointPos = rcQtyBox.X + (rcQtyBox.Width / 2);
					
					// Both strings are centred on intPointPos, the box's middle at x 50, by
					// subtracting half their measured width.
					m_graphics.DrawString(PortionPoints, m_unitFont, m_brushFore, intPointPos - m_graphics.MeasureString(PortionPoints, m_unitFont).Width / 2, rcQtyBox.Y);
					m_graphics.DrawRectangle(m_penFrame, rcQtyBox);
				
					//Draw "Pts"
					string strPts = m_foodPicker.m_unitAbrev;
					// The label under the points is the food picker's unit abbreviation.
					m_graphics.DrawString(m_foodPicker.m_unitAbrev, m_unitlblFont, m_brushFore, intPointPos - m_graphics.MeasureString(strPts, m_unitlblFont).Width / 2, rcQtyBox.Y + 11);
					
					//Draw Meal Button
					m_graphics.FillRectangle(new SolidBrush(Color.Pink), m_rcMealButton);
		 
					// Meal names longer than 25 characters are cut and given "...".
					string strMeal = SelectedMeal.MealName;
					if (strMeal.Length > Const.MealTextLimit)
					{
						strMeal = strMeal.Substring(0, Const.MealTextLimit) + "...";
					}
		
					m_graphics.DrawString(strMeal, m_smallLabelFont, m_brushFore, Const.MealButton.X + 4, Const.MealButton.Y + 4);
			
					//Draw the drop down button
					rcDropDownButton = new Rectangle(Const.MealButton.X + Const.MealButton.Width - Const.DropDownButtonSize, Const.MealButton.Y, Const.DropDownButtonSize, Const.MealButton.Height);
					
					m_graphics.DrawRectangle(m_penFrame, rcDropDownButton);
					m_graphics.FillPolygon(new SolidBrush(Color.DarkRed), m_arrowPoints);
					m_graphics.DrawRectangle(m_penFrame, Const.MealButton);
			
					//Draw Add Food Item Button
					m_graphics.DrawImage(RedButton, Const.AddFoodButton, 0, 0, RedButton.Width, RedButton.Height, GraphicsUnit.Pixel, m_BmpAttributes);
					// Add is the one caption here drawn in white, on the red button image.
					m_graphics.DrawString("Add", m_labelFont, new SolidBrush(Color.White), Const.AddFoodButton.X + (Const.AddFoodButton.Width - m_graphics.MeasureString("Add", m_labelFont).Width) / 2, Const.AddFoodButton.Y + 5);

					// Forces the spinner to redraw now, as part of this paint.
					m_qtyBox.Refresh();
					break;
					
						//Draw Search Screen	
				case 3:
					// Only the spinner is hidden here; the search box is attached and shown
					// further down.
					m_qtyBox.Visible = false;
					//draw background mode and all tabs
					m_graphics.DrawImage(m_modeBitmap[0], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[0].Width, m_modeBitmap[0].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[1], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[1].Width, m_modeBitmap[1].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[2], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[2].Width, m_modeBitmap[2].Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawImage(m_modeBitmap[m_mode], new Rectangle(0, 0, Width, Height), 0, 0, m_modeBitmap[m_mode].Width, m_modeBitmap[m_mode].Height, GraphicsUnit.Pixel, m_BmpAttributes);
				
					if (m_txtFind.Parent == null)
					{
						Controls.Add(m_txtFind);
					}
					m_txtFind.Visible = true;

					// Fixed label just left of the search box, which starts at x 33.
					m_graphics.DrawString("Find:", m_labelFont, m_brushFore, 17, 28);

					//Draw Go Search Button
					m_graphics.DrawImage(MagentaButton, Const.GoSearchButton, 0, 0, MagentaButton.Width, MagentaButton.Height, GraphicsUnit.Pixel, m_BmpAttributes);
					m_graphics.DrawString("Go!", m_labelFont, new SolidBrush(Color.White), Const.GoSearchButton.X + (Const.GoSearchButton.Width - m_graphics.MeasureString("Go!", m_labelFont).Width) / 2, Const.GoSearchButton.Y + 5);

					break;
			}
				
			//Draw Tabs
			int IndexS;
			// Drawn for every mode; the active tab uses the foreground brush and the rest the grey
			// disabled brush.
			for (IndexS = 0; IndexS < 4; IndexS++)
			{
				m_graphics.DrawString(Const.TabName[IndexS], m_labelFont, (IndexS == m_mode)? m_brushFore: m_brushDisabled, Const.TabCol[IndexS], 3);
			}

			// This single copy, together with the empty OnPaintBackground, means each frame
			// reaches the screen complete.
			e.Graphics.DrawImage(m_bmp, 0, 0);

		}
		#endregion

		/// <summary>
		/// Left empty because OnPaint covers the whole area by copying the bitmap, so erasing first
		/// would only add a flash of background.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) 
		{
			// do nothing
		}

		#region OnMouseDown
		/// <summary>
		/// Two passes per click. First the tab hit areas are tested, and a hit switches m_mode and
		/// plays that tab's sound. Then the switch runs on the mode now in effect, closing the
		/// other modes' popups and testing that mode's buttons, so a click that changes tab is also
		/// checked against the new tab's buttons in the same call.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			//CHECK TO SEE WICH TABW AS SELECTED
			int i;
			// All four tabs are tested without breaking, so if hit areas overlapped the last match
			// would win.
			for (i = 0; i < 4; i++)
			{
				if (m_rcModeButton[i].Contains(e.X,e.Y))
				{
					m_mode = i;
					Invalidate();
					switch (i)
					{
							//CHANGING TO MENU TAB
						case 0:
							Global.PlaySound("selectmenu.wav");
							break;
							//CHANGING TO FOOD TAB
						case 1:
							Global.PlaySound("selectfooditem.wav");
							break;
							//CHANGING TO MEAL TAB
						case 2:
							Global.PlaySound("selectmeal.wav");
							break;
							//CHANGING TO SEARCH TAB
						case 3:
							Global.PlaySound("search.wav");
							break;
					}
				}
			}

			switch(m_mode)
			{
					//Handle mode = Menu
				case 0:
					// Menu tab: the food and meal popups are closed before any button is tested.
					m_foodPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					m_mealPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					//User clicked on the dropdown button. display the pickerdropdown
					if (m_rcMenuButton.Contains(e.X, e.Y))							
					{
						// remove the control from the main form (.NETCF bug workaround)
						if (m_menuPicker.Parent == null)
						{
							 TopLevelControl.Controls.Add(m_menuPicker);
						}
			
						// Popup anchor: 10 pixels in from the control's left and 7 above its
						// bottom, in the parent's client coordinates.
						Point m_loc = new Point(Left + 10, Bottom - 7);
						Point loc = Parent.PointToScreen(Parent.Location);
						Point pt1 = TopLevelControl.PointToScreen(Parent.Location);
		
						// The two screen points differ by the offset between the parent's client
						// origin and the top-level client origin, so this shift moves the anchor
						// into top-level coordinates, where the popup is parented.
						m_loc.Offset((loc.X - pt1.X), (loc.Y - pt1.Y));

						// adjust if the drop down is off the bottom of the screen
						if (m_loc.Y + m_menuPicker.Size.Height > TopLevelControl.ClientRectangle.Height) 
						{
							// Flip above the control. Example: anchor Y 200, control height 60 and
							// popup height 100 in a 268-high client give 300 > 268, so Y = 200 −
							// 162 = 38. A negative result instead pins the popup to the bottom of
							// the client area.
							m_loc.Y = m_loc.Y - (Height + m_menuPicker.Size.Height + 2);
							if (m_loc.Y < 0)
							{
								m_loc.Y = TopLevelControl.ClientRectangle.Height - m_menuPicker.Size.Height;
							}
						}
			
						// adjust if the drop down is off the right of the screen
						if (m_loc.X + m_menuPicker.Size.Width > TopLevelControl.ClientRectangle.Width)
						{
							m_loc.X = TopLevelControl.ClientRectangle.Width - m_menuPicker.Size.Width;
						}
			
						// Passing the inverse of the current visibility toggles the popup; the two
						// checks below raise DropDownMenu or CloseUpMenu depending on which way it
						// went.
						m_menuPicker.Display(!m_menuPicker.Visible, m_loc.X, m_loc.Y, BackColor, ForeColor);
						if (m_menuPicker.Visible && DropDownMenu!=null)
						{
							DropDownMenu(this, EventArgs.Empty);
						}

						if (!m_menuPicker.Visible && CloseUpMenu!=null)
						{
							CloseUpMenu(this, EventArgs.Empty);
						}
					}
					
					//user clicked on NEW button, show add menu popup screen form
					if (Const.NewMenuButton.Contains(e.X, e.Y))
					{
						// The question defaults to No (Button2), so accepting the default raises
						// nothing.
						if(MessageBox.Show("Would You Like To Add A New Menu?","Add New Menu", MessageBoxButtons.YesNo,  MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes)
						{
							if (NewMenuItem!=null)
							{
								NewMenuItem(this, EventArgs.Empty);
								
							}
						}
					}

					//user clicked on Edit button, edit menu popup screen is opened
					if (Const.EditMenuButton.Contains(e.X, e.Y))
					{
						// Editing needs a real menu: both the placeholder ID and an empty ID are
						// refused with a message.
						if(SelectedMenuItem.MenuID!="00000000" && SelectedMenuItem.MenuID!="")
						{
						
							if(MessageBox.Show("Would You Like To Edit this Menu?","Edit Menu", MessageBoxButtons.YesNo,  MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes)
							{
								Global.PlaySound("edit.wav");
								if (EditMenuItem!=null)
								{
									EditMenuItem(this, EventArgs.Empty);

								}
							}
						
						}
						else
						{
							MessageBox.Show("Select a Menu Item First?","Select a Menu", MessageBoxButtons.OK,  MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							
						}	

					}

					// Repaints after every menu-mode click, since this click may have changed the
					// tab.
					Invalidate();
					break;

					//Handle mode = Food
				case 1:
					// Food tab: the menu and meal popups are closed before any button is tested.
					m_menuPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					m_mealPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					
					if (m_rcFoodButton.Contains(e.X, e.Y))							
					{
						// The list opens only when it has items; otherwise a message explains why,
						// checked in this order: no menu chosen, foods still loading, menu empty.
						if (m_foodPicker.Count > 0)
						{ 
							// remove the control from the main form (.NETCF bug workaround)
							if (m_foodPicker.Parent == null)
							{
								TopLevelControl.Controls.Add(m_foodPicker);
							}
			
							Point m_loc = new Point(Left + 10, Bottom - 7);
							Point loc = Parent.PointToScreen(Parent.Location);
							Point pt1 = TopLevelControl.PointToScreen(Parent.Location);
		
							m_loc.Offset((loc.X - pt1.X), (loc.Y - pt1.Y));

							// adjust if the drop down is off the bottom of the screen
							if (m_loc.Y + m_foodPicker.Size.Height > TopLevelControl.ClientRectangle.Height) 
							{
								m_loc.Y = m_loc.Y - (Height + m_foodPicker.Size.Height + 2);
								if (m_loc.Y < 0)
								{
									m_loc.Y = TopLevelControl.ClientRectangle.Height - m_foodPicker.Size.Height;
								}
							}
			
							// adjust if the drop down is off the right of the screen
							if (m_loc.X + m_foodPicker.Size.Width > TopLevelControl.ClientRectangle.Width)
							{
								m_loc.X = TopLevelControl.ClientRectangle.Width - m_foodPicker.Size.Width;
							}
			
							m_foodPicker.Display(!m_foodPicker.Visible, m_loc.X, m_loc.Y, BackColor, ForeColor);
							if (m_foodPicker.Visible && DropDownFood!=null)
							{
								DropDownFood(this, EventArgs.Empty);
							}

							if (!m_foodPicker.Visible && CloseUpFood!=null)
							{
								CloseUpFood(this, EventArgs.Empty);
							}
						} 
						else 
						{
							if (SelectedMenuItem.MenuID == "00000000")
							{
								MessageBox.Show("Select a Menu First!","Menu?", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							} 
							else if (m_foodLoading)
							{
								MessageBox.Show("Food Items Loading!","Loading!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							}
							else
							{
								MessageBox.Show("There Are No Food Items In This Menu!","Empty!", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							}
						}
					}
					
					// A new food needs a real menu, and the question names the menu the item will
					// join.
					if (Const.NewFoodButton.Contains(e.X, e.Y))
					{

						if (SelectedMenuItem.MenuID == "00000000")
						{
							MessageBox.Show("Select a Menu First!","Menu?", MessageBoxButtons.OK,  MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
						} 
						else
						{
														
							if(MessageBox.Show("Would You Like To Add A New Item To The " + SelectedMenuItem.MenuName + " Menu?","Add New Food", MessageBoxButtons.YesNo,  MessageBoxIcon.Question, MessageBoxDefaultButton.Button2)==DialogResult.Yes)
							{
								if (NewFoodItem!=null)
								{
									NewFoodItem(this, EventArgs.Empty);

								}
							}
						}
					}
					Invalidate();
					break;
					
				//Handle mode = Meal
				case 2:
					// Meal tab: the food and menu popups are closed before any button is tested.
					m_foodPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					m_menuPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					if (m_rcMealButton.Contains(e.X, e.Y))							
					{
						if (m_mealPicker.Count > 0)
						{ 
							// remove the control from the main form (.NETCF bug workaround)
							if (m_mealPicker.Parent == null)
							{
								TopLevelControl.Controls.Add(m_mealPicker);
							}
			
							Point m_loc = new Point(Left + 10, Bottom - 7);
							Point loc = Parent.PointToScreen(Parent.Location);
							Point pt1 = TopLevelControl.PointToScreen(Parent.Location);
		
							m_loc.Offset((loc.X - pt1.X), (loc.Y - pt1.Y));

							// adjust if the drop down is off the bottom of the screen
							if (m_loc.Y + m_mealPicker.Size.Height > TopLevelControl.ClientRectangle.Height) 
							{
								m_loc.Y = m_loc.Y - (Height + m_mealPicker.Size.Height + 2);
								if (m_loc.Y < 0)
								{
									m_loc.Y = TopLevelControl.ClientRectangle.Height - m_mealPicker.Size.Height;
								}
							}
			
							// align the drop down with the right edge of the meal button
							m_loc.X = m_rcMealButton.Left + m_rcMealButton.Width - m_mealPicker.Size.Width;
			
							// Toggles the meal popup the same way as the menu popup, then raises
							// DropDownMeal or CloseUpMeal to match.
							m_mealPicker.Display(!m_mealPicker.Visible, m_loc.X, m_loc.Y, BackColor, ForeColor);
							if (m_mealPicker.Visible && DropDownMeal != null)
							{
								DropDownMeal(this, EventArgs.Empty);
							}

							if (!m_mealPicker.Visible && CloseUpMeal!=null)
							{
								CloseUpMeal(this, EventArgs.Empty);
							}
						} 
						else 
						{
							// With an empty meal list a message appears only while no food is
							// chosen; with a real food nothing happens.
							if (SelectedFoodItem.FoodID == "00000000")
							{
								MessageBox.Show("Select a Food Item First!","Food?", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							} 
						}
					}
					// On every click in this mode the spinner is attached if needed and shown.
					if (m_qtyBox.Parent == null)
					{
						Controls.Add(m_qtyBox);
					}
					m_qtyBox.Visible = true;
					// Add requires a real food and a meal other than the "Meal?" placeholder; each
					// refusal shows a message and returns at once.
					if (Const.AddFoodButton.Contains(e.X, e.Y))
					{
						if (SelectedFoodItem.FoodID == "00000000")
						{
							MessageBox.Show("Select a Food Item First!","Menu?", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							return;
						}
						if (SelectedMeal.MealName.ToLower() != "meal?")
						{
							if (AddFoodItem!=null)
							{
								AddFoodItem(this, EventArgs.Empty);
								return;
							}
						}
						else
						{
							MessageBox.Show("Select a Meal First!","Which Meal?", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							return;		
						}
					}

					break;
					
					//Handle mode = Search
				case 3:
					// Search tab: all three popups are closed, and focusing the search box runs
					// its GotFocus handler, which can raise openSip.
					m_foodPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					m_menuPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);
					m_mealPicker.Display(false, 0, 0, this.BackColor, this.ForeColor);

					if (m_txtFind.Parent == null)
					{
						Controls.Add(m_txtFind);
					}
					m_txtFind.Visible = true;
					m_txtFind.Focus();

					if (Const.GoSearchButton.Contains(e.X, e.Y))
					{
						// An empty search string is refused before GoSearch is considered.
						if (m_txtFind.Text == "")
						{
							MessageBox.Show("Enter a Search String First!","Search For?", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
							return;
						}
						else
						{
							if (GoSearch!=null)
							{
								// With a GoSearch handler attached, the food selection is reset to
								// a search placeholder before the event is raised, so the handlers
								// start with no food chosen.
								SelectedFoodItem = new FoodPickerItem("00000000", "From Search Results.", "Tap Here To Select", 0, 0, 0, 0, 0, 0, "none", 0, 0);
								ObtaNex.Global.PlaySound("searching.wav");
								GoSearch(this, EventArgs.Empty);

							}
						}
					}
					
					break;
			}
		}
		#endregion
		
		#region OnMenuPicker Events
		//fired when the menupicker is closed up
		private void OnMenuPickerCloseUp(object sender, EventArgs e)
		{
			// Closing the menu list replaces the food with a placeholder naming that menu, since
			// the food list depends on the menu; with FLogAutoAdvance on it also moves to the food
			// tab. Refresh repaints at once instead of waiting for the next paint message.
			if (CloseUpMenu != null)
			{
				CloseUpMenu(this, EventArgs.Empty);
			}
			SelectedFoodItem = new FoodPickerItem("00000000", "Food from " + SelectedMenuItem.MenuName, "Click Here To Select", 0, 0, 0, 0, 0, 0, "none", 0, 0);
			//Check autoadvance setting, if enabled then advance to food loag
			if (Global.Settings.GetBool("FLogAutoAdvance"))
			{
				m_mode = 1;
				Global.PlaySound("selectfooditem.wav");
			}
			Refresh();
			if (CloseUpMenu != null)
			{
				CloseUpMenu(this, EventArgs.Empty);
			}
		}
		#endregion

		#region OnMenuPickerValueChanged
		// whenever the value of the picker changes
		private void OnMenuPickerValueChanged(object sender, EventArgs e) 
		{
			// Stores the picker's selection and repaints at once before MenuValueChanged handlers
			// run; they receive the picker's own event args.
			SelectedMenuItem = m_menuPicker.SelectedItem;
			Invalidate();
			Refresh();
			if (MenuValueChanged != null)
			{
				MenuValueChanged(this, e);
			}
		}
		#endregion

		#region OnFoodPicker Events
		//fired when the foodpicker is closed up
		private void OnFoodPickerCloseUp(object sender, EventArgs e)
		{
			// After the food list closes, FLogAutoAdvance moves to the meal tab. The spinner is
			// attached and shown here, and OnPaint hides it again if the mode is not 2.
			if (CloseUpFood!=null)
			{
				CloseUpFood(this, EventArgs.Empty);
			}

			//Check autoadvance setting, if enabled then advance to food loag
			if (Global.Settings.GetBool("FLogAutoAdvance"))
			{
				Global.PlaySound("selectmeal.wav");
				m_mode = 2;
			}

			if (m_qtyBox.Parent == null)
			{
				Controls.Add(m_qtyBox);
			}
			m_qtyBox.Visible = true;
			Invalidate();
		}
		#endregion

		#region OnFoodPickerValueChanged
		// whenever the value of the picker changes
		private void OnFoodPickerValueChanged(object sender, EventArgs e) 
		{
			// SetupQtyBox runs after the new food is stored, because it builds the quantity labels
			// from that food's GmWt and GmWtDesc.
			SelectedFoodItem = m_foodPicker.SelectedItem;
			SetupQtyBox();
			Invalidate();
			if (FoodValueChanged != null)
			{
				FoodValueChanged(this, e);
			}
		}
		#endregion

		#region OnFoodPickerDelete
		// whenever the picker asks to delete a food item
		private void OnFoodPickerDelete(object sender, EventArgs e) 
		{
			// The delete sound plays only when a handler is attached to receive the request.
			if (DeleteFoodItem != null)
			{
				DeleteFoodItem(this, e);
				Global.PlaySound("delete.wav");
			}
		}
		#endregion
		
		// whenever the picker asks to edit a food item
		private void OnFoodPickerEdit(object sender, EventArgs e) 
		{
			// As with delete, the edit sound plays only when an EditFoodItem handler is attached.
			if (EditFoodItem  != null)
			{
				EditFoodItem(this, e);
				Global.PlaySound("edit.wav");
			}
		}

		/// <summary>
		/// Rebuilds the 40 quantity choices for SelectedFoodItem. For i from 9 down to 0 it adds
		/// i+1, i+0.75, i+0.5 and i+0.25, giving values 10, 9.75, …, 1, 0.75, 0.5, 0.25 in that
		/// order. Each label is the multiplier times GmWt followed by GmWtDesc; whole amounts are
		/// not rounded, fractional ones are rounded to two decimals. Any exception goes to
		/// Global.HandleError instead of propagating.
		/// </summary>
		private void SetupQtyBox()
		{
			try 
			{
				if (SelectedFoodItem != null) 
				{
					Hashtable fractions = new Hashtable();
					fractions.Add("1/2", 0.5);
					fractions.Add("3/4", 0.75);
					fractions.Add("1/4", 0.25);
			
					m_qtyBox.SelectedIndex = -1;
					m_qtyBox.Items.Clear();
			
					PortionPercent item;
			
					for(int i=9; i>-1;i--)
					{
						item = new PortionPercent();
						// Example: GmWt 30 and GmWtDesc "g" give "300 g" for i = 9 and "30 g" for
						// i = 0.
						item.Name = Convert.ToString((i+1) * SelectedFoodItem.GmWt) + " " + SelectedFoodItem.GmWtDesc;
						item.Value = i+1;
						m_qtyBox.Items.Add(item);
						
						item = new PortionPercent();
						// With GmWt 30 and i = 0 this label reads "22.5 g", the 0.75 portion.
						item.Name = string.Format("{0} {1}", Math.Round(SelectedFoodItem.GmWt * 0.75 + i * SelectedFoodItem.GmWt, 2), SelectedFoodItem.GmWtDesc);
						item.Value = i + 0.75;
						m_qtyBox.Items.Add(item);
				
						item = new PortionPercent();
						item.Name = string.Format("{0} {1}", Math.Round(SelectedFoodItem.GmWt * 0.5 + i * SelectedFoodItem.GmWt, 2), SelectedFoodItem.GmWtDesc);
						item.Value = i + 0.5;
						m_qtyBox.Items.Add(item);
						
						item = new PortionPercent();
						item.Name = string.Format("{0} {1}", Math.Round(SelectedFoodItem.GmWt * 0.25 + i * SelectedFoodItem.GmWt, 2), SelectedFoodItem.GmWtDesc);
						item.Value = i + 0.25;
						m_qtyBox.Items.Add(item);
					}
					m_qtyBox.SelectedIndex = 0;
					// The last whole portion sits four from the end: 40 items give index 36, value
					// 1, so a newly picked food starts at one portion.
					m_qtyBox.SelectedIndex = m_qtyBox.Items.Count - 4;
				}
				return;	
				
			}
			catch(Exception e) 
			{
				Global.HandleError(this, e);
			}
		}

		/// <summary>
		/// Restores the initial food placeholder; the quantity list is left as it was.
		/// </summary>
		public void ResetFoodItem()
		{
			SelectedFoodItem = new FoodPickerItem("00000000", "Food Item.", "Tap Here To Select A", 0, 0, 0, 0, 0, 0, "none", 0, 0);
			Invalidate();
		}

		/// <summary>
		/// Restores the menu placeholder and repaints at once; the food selection is left
		/// untouched.
		/// </summary>
		public void ResetMenuItem()
		{
			SelectedMenuItem = new MenuPickerItem("00000000", "A Menu.", "Click Here To Select", 0, 0);
			Refresh();
		}

		#region SetupMeals
		/// <summary>
		/// Fixed meal list; the third argument numbers the meals 1 to 6 from Breakfast to Snack.
		/// </summary>
		private void SetupMeals() 
		{
			MealPickerItem mealItem = new MealPickerItem("Breakfast", "(1) First Meal of day", 1);
			m_mealPicker.AddItem(mealItem);

			mealItem = new MealPickerItem("Brunch", "(2) Mid Morning Snack", 2);
			m_mealPicker.AddItem(mealItem);

			mealItem = new MealPickerItem("Lunch", "(3) Mid Day Meal", 3);
			m_mealPicker.AddItem(mealItem);

			mealItem = new MealPickerItem("Afternoon", "(4) Mid afternoon Snack", 4);
			m_mealPicker.AddItem(mealItem);

			mealItem = new MealPickerItem("Dinner", "(5) Evening Meal", 5);
			m_mealPicker.AddItem(mealItem);

			mealItem = new MealPickerItem("Snack", "(6) Desert or Treat", 6);
			m_mealPicker.AddItem(mealItem);	
		}
		#endregion

		#region CalcArrowPoints
		/// <summary>
		/// Places an 8 by 4 downward triangle centred in the 35-pixel drop-down strip of the
		/// current mode's selector. For the menu face (x 9, y 18, 131 by 17): X0 = 140 − 8 − (17 −
		/// 4) = 119 and Y0 = (17 − 4 + 1) / 2 + 18 = 25, giving (119,25), (127,25) and the tip
		/// (123,29) inside the strip at 105 to 140. Modes other than 0 to 2 leave the points
		/// unchanged.
		/// </summary>
		private void CalcArrowPoints(int mode)
		{
			switch (mode)
			{
				case 0:
					// calculate the arrow placement
					m_arrowPoints[0].X = Const.MenuButton.X + Const.MenuButton.Width - Const.DropArrowSize.Width - (Const.DropDownButtonSize / 2 - Const.DropArrowSize.Width / 2);
					m_arrowPoints[0].Y = (Const.MenuButton.Height - Const.DropArrowSize.Height + 1) / 2 + Const.MenuButton.Y;
					m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
					m_arrowPoints[1].Y = m_arrowPoints[0].Y;
					m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width / 2;
					m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;

					break;
				case 1:
					// calculate the arrow placement
					m_arrowPoints[0].X = Const.FoodButton.X + Const.FoodButton.Width - Const.DropArrowSize.Width - (Const.DropDownButtonSize / 2 - Const.DropArrowSize.Width / 2);
					m_arrowPoints[0].Y = (Const.FoodButton.Height - Const.DropArrowSize.Height + 1) / 2 + Const.FoodButton.Y;
					m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
					m_arrowPoints[1].Y = m_arrowPoints[0].Y;
					m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width / 2;
					m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;

					break;
				case 2:
					// calculate the arrow placement
					m_arrowPoints[0].X = Const.MealButton.X + Const.MealButton.Width - Const.DropArrowSize.Width - (Const.DropDownButtonSize / 2 - Const.DropArrowSize.Width / 2);
					m_arrowPoints[0].Y = (Const.MealButton.Height - Const.DropArrowSize.Height + 1) / 2 + Const.MealButton.Y;
					m_arrowPoints[1].X = m_arrowPoints[0].X + Const.DropArrowSize.Width;
					m_arrowPoints[1].Y = m_arrowPoints[0].Y;
					m_arrowPoints[2].X = m_arrowPoints[0].X + Const.DropArrowSize.Width / 2;
					m_arrowPoints[2].Y = m_arrowPoints[0].Y + Const.DropArrowSize.Height;
					break;
			}
		}
		#endregion

		#region CreateGdiObjects
		/// <summary>
		/// Creates the frame brush, frame pen and grey brush once. Only the foreground brush is
		/// rebuilt, whenever it no longer matches ForeColor, so a changed ForeColor shows on the
		/// next paint.
		/// </summary>
		private void CreateGdiObjects() 
		{
			if (m_brushFrame == null) 
					m_brushFrame = new SolidBrush(SystemColors.WindowFrame);
			if (m_penFrame == null) 
					m_penFrame = new Pen(SystemColors.WindowFrame);
			if (m_brushFore == null || m_brushFore.Color != ForeColor) 
				m_brushFore = new SolidBrush(ForeColor);
			if (m_brushDisabled == null)
				m_brushDisabled = new SolidBrush(SystemColors.GrayText);
		}
		#endregion
		
		#region SetupDropDowns
		/// <summary>
		/// A new quantity changes the portion points drawn in mode 2, so the face is repainted.
		/// </summary>
		private void m_qtyBox_SelectedItemChanged(object sender, EventArgs e)
		{
			Invalidate();
		}
		#endregion

		#region OnMealPicker Events
		//fired when the mealpicker is closed up
		private void m_mealPicker_CloseUp(object sender, EventArgs e)
		{
			// Closing the meal list always returns to the meal tab, whether or not auto-advance is
			// on.
			if (CloseUpMeal != null)
			{
				CloseUpMeal(this, EventArgs.Empty);
			}

			m_mode = 2;
			Invalidate();
		}
		#endregion

		#region InitTxtFind
		/// <summary>
		/// Builds the search box, wires its text and focus handlers, adds it to this control
		/// hidden, and sizes it from Const.SearchTxtBox; OnPaint and OnMouseDown show it only in
		/// mode 3.
		/// </summary>
		private void InitTxtFind()
		{
			m_txtFind = new TextBox();
			m_txtFind.TextAlign = HorizontalAlignment.Center;
			this.Controls.Add(m_txtFind);
			m_txtFind.TextChanged +=new EventHandler(m_txtFind_TextChanged);
			m_txtFind.GotFocus += new EventHandler(m_txtFind_GotFocus);
			m_txtFind.LostFocus += new EventHandler(m_txtFind_LostFocus);

			m_txtFind.Visible = false;
			m_txtFind.Text = "";
			m_txtFind.Left = Const.SearchTxtBox.Left;
			m_txtFind.Top = Const.SearchTxtBox.Top;
			m_txtFind.Width = Const.SearchTxtBox.Width;
			m_txtFind.Height = Const.SearchTxtBox.Height;
		}
		#endregion

		/// <summary>
		/// Clears the meal choice back to the "Meal?" placeholder and returns to the menu tab,
		/// repainting at once; the menu and food selections are kept.
		/// </summary>
		public void ResetControl()
		{
			m_mealPicker.SelectedIndex = -1;
			SelectedMeal = new MealPickerItem("Meal?", "", 0);
			m_mode = 0;
			Refresh();
		}

		#region OnMealPicker Events
		// whenever the value of the picker changes
		private void m_mealPicker_ValueChanged(object sender, EventArgs e) 
		{
			SelectedMeal = m_mealPicker.SelectedItem;
			Invalidate();
			if (MealValueChanged != null)
			{
				MealValueChanged(this, e);
			}
		}
		#endregion

		#region InitTxtFind
		private void m_txtFind_TextChanged(object sender, EventArgs e)
		{
			
		}
		#endregion

		private void m_txtFind_GotFocus(object sender, EventArgs e)
		{
			// Both the select-all and raising openSip happen only when an openSip handler is
			// attached.
			if (openSip != null)
			{
				m_txtFind.SelectAll();
				openSip(this, EventArgs.Empty);
			}
		}
		private void m_txtFind_LostFocus(object sender, EventArgs e)
		{
			// Raised on every focus loss, so the closeSip handler may be called even when openSip
			// was not.
			if (closeSip != null)
			{
				closeSip(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
