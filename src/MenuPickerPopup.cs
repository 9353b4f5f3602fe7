namespace ObtaNex
{
	/// <summary>
	/// Drop-down list of menus: the category picker's list holding MenuPickerItems
	/// </summary>
	public class MenuPickerPopup : CategoryPickerPopup
	{
		public MenuPickerPopup() {}

		public new MenuPickerItem SelectedItem
		{
			get
			{
				MenuPickerItem item = base.SelectedItem as MenuPickerItem;
				// Never returns null. When no menu is selected, a new placeholder item asking for
				// a click is built on each call.
				return (item != null) ? item : new MenuPickerItem("00000000", "A Menu.", "Click Here To Select", 0, 0);
			}
		}
	}
}
