/*
 * Holds one food's name, description, nutrient amounts, serving weight and units, filled through
 * the constructor or later through get/set properties that only store the value.
 */
namespace ObtaNex
{
    public class FoodPickerItem
    {

        /// <summary>
        /// Setters do no checking, so null or empty strings and any double value are kept as given.
        /// </summary>
        private string m_foodID;
        public string FoodID
        {
            get { return m_foodID; }
            set
            {
                m_foodID = value;
            }
        }

        private double m_Fat;
        public double Fat
        {
            get { return m_Fat; }
            set
            {
                m_Fat = value;
            }
        }

        private double m_GmWt;
        public double GmWt
        {
            get { return m_GmWt; }
            set
            {
                m_GmWt = value;
            }
        }

        private double m_Fiber;
        public double Fiber
        {
            get { return m_Fiber; }
            set
            {
                m_Fiber = value;
            }
        }

        private double m_Cals;
        public double Cals
        {
            get { return m_Cals; }
            set
            {
                m_Cals = value;
            }
        }

        private double m_Carb;
        public double Carb
        {
            get { return m_Carb; }
            set
            {
                m_Carb = value;
            }
        }

        private double m_Protein;
        public double Protein
        {
            get { return m_Protein; }
            set
            {
                m_Protein = value;
            }
        }

        private double m_Sodium;
        public double Sodium
        {
            get { return m_Sodium; }
            set
            {
                m_Sodium = value;
            }
        }

        private double m_Units;
        public double Units
        {
            get { return m_Units; }
            set
            {
                m_Units = value;
            }
        }

        private string m_FoodName;
        public string FoodName
        {
            get { return m_FoodName; }
            set
            {
                m_FoodName = value;
            }
        }

        private string m_GmWtDesc;
        public string GmWtDesc
        {
            get { return m_GmWtDesc; }
            set
            {
                m_GmWtDesc = value;
            }
        }

        private string m_description;
        public string Description
        {
            get { return m_description; }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Arguments are stored through the properties in the order given; six doubles run in a row
        /// from Fat to Sodium, then GmWtDesc, then GmWt and Units, so a swapped pair still compiles
        /// and callers must match this order exactly.
        /// </summary>
        public FoodPickerItem(   
            string FoodID, 
            string Description, 
            string FoodName,
            double Fat,
            double Fiber,
            double Cals,
            double Carb,
            double Protein,
            double Sodium,
            string GmWtDesc,
            double GmWt,
            double Units 
        )
        {
            this.FoodID = FoodID;
            this.Description = Description;
            this.FoodName = FoodName;
            this.Fat = Fat;
            this.Fiber = Fiber;
            this.Cals = Cals;
            this.Carb = Carb;
            this.Protein = Protein;
            this.Sodium = Sodium;
            this.GmWtDesc = GmWtDesc;
            this.GmWt = GmWt;
            this.Units = Units;
        }
    }
}
