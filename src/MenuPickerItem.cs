namespace ObtaNex
{
	/// <summary>
	/// A menu in the menu picker: a food group, as a category is an activity group
	/// </summary>
	public class MenuPickerItem : CategoryPickerItem
	{
		public MenuPickerItem(string MenuID, string Description, string MenuName, int ItemCount, int UnitAvg)
			: base(MenuID, Description, MenuName, ItemCount, UnitAvg)
		{
		}

		/// <summary>
		/// Read-only aliases over the base CategoryID and CategoryName, so menu code can use its
		/// own terms.
		/// </summary>
		public string MenuID { get { return CategoryID; } }

		public string MenuName { get { return CategoryName; } }
	}
}
