/*
 * Holds one meal entry for MealPickerPopup: a name drawn as the bold first line of a row, a
 * description drawn under it, and the integer the popup's Value property returns.
 */
namespace ObtaNex
{
    public class MealPickerItem
    {
        private int m_value;

        private string m_MealName;
        private string m_description;

        public int MealValue
        {
            get { return m_value; }
            set { m_value = value; }
        }

       
        public string MealName
        {
            get { return m_MealName;  }
            set 
            {
                m_MealName = value; }
        }

        public string MealDescription
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public MealPickerItem(string Name, string Description, int Value)
        {
            MealName = Name;
            MealDescription = Description;
            MealValue = Value;
        }
    }
}
