using System;

namespace ObtaNex
{
	/// <summary>
	/// One entry of the food log as FoodLogControl shows it
	/// </summary>
	public class FoodLogItem
	{
		private string m_logID;
		private int m_mealID;
		private string m_foodID;
		private string m_description;
		private string m_portion;
		private double m_qty;
		private double m_units;

		public string LogID { get { return m_logID; } }
		public int MealID { get { return m_mealID; } }
		public string FoodID { get { return m_foodID; } }
		public string Description { get { return m_description; } }
		/// <summary>Serving text, such as "1 cup"</summary>
		public string Portion { get { return m_portion; } }
		public double Qty { get { return m_qty; } }
		/// <summary>Units of one serving, in the user's unit type</summary>
		public double Units { get { return m_units; } }

		/// <summary>
		/// Values are stored as given and exposed read-only. Units holds the figure from whichever
		/// column the user's unit type selected.
		/// </summary>
		public FoodLogItem(string LogID, int MealID, string FoodID, string Description, string Portion, double Qty, double Units, double ReserveUnits, DateTime LogDate)
		{
			m_logID = LogID;
			m_mealID = MealID;
			m_foodID = FoodID;
			m_description = Description;
			m_portion = Portion;
			m_qty = Qty;
			m_units = Units;
		}
	}
}
