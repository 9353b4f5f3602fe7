using System;
using System.Data;
using ObtaNex;

namespace ObtaNex
{
	/// <summary>
	/// Health - Calculations for BMI, BMR and Goal calorie/fat/weight stats
	///   Routines only return new values, they do NOT store calculation results
	/// </summary>
	public class Health
	{
		public Health(){}
		
		private static double m_age;
		private static  double m_BMI;
		private static  double m_BMR;
		private static  double m_tmpW;
		private static double m_Weight;
		private static double m_iBFat;
		private static double m_BFat;
		private static double m_tmpH;
		private static double m_tmpT;
		private static double m_Burned;


		// used to make sure data is refreshed on current day +
		private static DateTime m_lastSetVar;
		/// <summary>
		/// The user the cached values belong to. A change of active user forces a reload.
		/// </summary>
		private static string m_lastSetVarUser;

		/// <summary>Calculate BMI using user data in ActiveUser</summary>
		/// <returns>BMI as double</returns><remarks>Returns 0 if user data could not be loaded</remarks>
		public static double calcBMI()
		{
			// Uses pounds and inches: 150 lbs at 65 in gives 150 * 703 / 4225 = 24.96, returned as
			// 25. Returns 0 when setVars fails.
			if (setVars())
			{
                m_BMI = (Global.ActiveUser.WeightInLbs * 703) / (Global.ActiveUser.HeightInIN * Global.ActiveUser.HeightInIN);
                return Math.Round(m_BMI);
			}
			return 0;
		}
		
		/// <summary>Uses data in ActualData and User record to calculate and return BMR for user</summary>
		/// <returns>Calculated BMR</returns>
		public static double calcBMR()
		{
			//adjust activity calories by 85% + total weight + total height
			if (setVars() && Global.ActiveUser.BMR == 0)
			{
				// Only reached when setVars succeeds and the user has no stored BMR. A nonzero
				// stored BMR, or a setVars failure, returns the stored value instead.
				double WCalcHelper;
				double HCalcHelper;
				double ACalcHelper;
				if (Global.ActiveUser.Gender.ToLower() == "male")
				{
					// male
					WCalcHelper = (m_tmpW * 13.7516);
					HCalcHelper = (m_tmpH * 5.0033);
					ACalcHelper = (m_age * 6.7550);
					m_BMR = 66.4730 + (WCalcHelper + HCalcHelper - ACalcHelper);
                    return m_BMR - 700;
				}
				else
				{
					// female
					WCalcHelper = (m_tmpW * 9.5634);
					HCalcHelper = (m_tmpH * 1.8496);
					ACalcHelper = (m_age * 4.6756);
					m_BMR = 655.0955 + (WCalcHelper + HCalcHelper - ACalcHelper);
                    return m_BMR - 700;
				}
			}
			else
			{
				return Global.ActiveUser.BMR;
			}
		}
        /// <summary>Uses data in ActualData and User record to calculate and return BMR for user</summary>
        /// <returns>Calculated BMR</returns>
        public static double calcBMR(double w, double h, double a, string g)
        {
            // Gender is trimmed and compared in lower case. Anything other than "male" uses the
            // second set of constants, and a null g throws. Male with 80, 180, 30 gives 66.473 +
            // 1100.128 + 900.594 - 202.65 = 1864.545.
            double tBMR = 0;
            double WCalcHelper;
            double HCalcHelper;
            double ACalcHelper;
            if (g.Trim().ToLower() == "male")
            {
                // male
                WCalcHelper = (w * 13.7516);
                HCalcHelper = (h * 5.0033);
                ACalcHelper = (a * 6.7550);
                tBMR = 66.4730 + (WCalcHelper + HCalcHelper - ACalcHelper);
                return tBMR;
            }
            else
            {
                // female
                WCalcHelper = (w * 9.5634);
                HCalcHelper = (h * 1.8496);
                ACalcHelper = (a * 4.6756);
                tBMR = 655.0955 + (WCalcHelper + HCalcHelper - ACalcHelper);
                return tBMR;
            }
        }
		public static bool setVars()
		{
			DataRow dr;
			bool retVal;
			
			try
			{
				{
					// Reloads at most once per calendar day per user. m_lastSetVar starts at
					// DateTime.MinValue, so the first call always loads. It is set only after
					// every read succeeds, so a failed load is retried on the next call.
					if (DateTime.Today.CompareTo(m_lastSetVar.Date) != 0 || m_lastSetVarUser != Global.ActiveUser.ID)
					{
						// A missing row or an unparsable Weight or BFat throws, and the catch
						// turns that into false.
						dr = Global.Data.Local.GetUserWeight(DateTime.Today);
						
						// h and w
						if (Global.Settings.GetBool("Metric"))
						{
							m_tmpH= Global.ActiveUser.HeightInCM; 
							m_tmpW = Global.ActiveUser.WeightInKg;
						}
						else
						{
							m_tmpH = Global.ActiveUser.HeightInCM;
							m_tmpW = Global.ActiveUser.WeightInKg;
						}

						m_Weight = double.Parse(dr["Weight"].ToString());
						m_BFat = double.Parse(dr["BFat"].ToString());
						m_iBFat = Global.ActiveUser.BodyFat; 						
						m_age = Global.ActiveUser.AGE;
						m_lastSetVar = DateTime.Today;
						m_lastSetVarUser = Global.ActiveUser.ID;
					}
					retVal = true;
				}
			}
				catch 
			{
				retVal = false;
			}
			return retVal;
		}

		/// <summary>Uses data in ActualData and User record to calculate and return Current days goal calories</summary>
		/// <param name="weight">Current weight</param>
		/// <returns>Calculated calorie goal</returns>
		public static double calcGoalCals(double weight)
		{
			double calcGoalCals;
			double weightLoss;
			int daysLeft2;
					
			try
			{
				if (Global.ActiveUser.GoalDate.CompareTo(DateTime.Today) > 0)
				{
					weightLoss = weight - Global.ActiveUser.GoalWeight;
					TimeSpan span2 = new TimeSpan();
					span2 = Global.ActiveUser.GoalDate.Subtract(DateTime.Today);
					daysLeft2 = span2.Days;
					// Uses 3500 calories per unit of weight lost: 180 down to 170 over 35 days
					// gives 10 * 3500 / 35 = 1000. A weight below goal gives a negative result,
					// and a goal date not after today gives 0.
					calcGoalCals = (weightLoss * 3500)/daysLeft2;
				}
				else
				{
					calcGoalCals = 0;
				}
				return calcGoalCals;
			}
			catch
			{
				return 0;
			}
		}
   
		/// <summary>Uses data in ActualData and User record to calculate and return Weight Change to date</summary> 
		/// <returns>Calculated change</returns>
		public static double calcWeightChgToDate()
		{
			double weight_Change;
			
			if (setVars())
			{
				double goalWeight = Global.ActiveUser.GoalWeight;
				// Distance from today's logged weight to the goal, in either direction: 172.34
				// against 170 gives 2.3.
				if (goalWeight > m_Weight)
				{
					weight_Change = goalWeight - m_Weight;
				} 
				else 
				{
					weight_Change = m_Weight - goalWeight;
				}
				return Math.Round(weight_Change, 1);
			}
			else
			{
				return 0;
			}
		}
		/// <summary>Uses data in ActualData and User record to calculate and return Fat Change to date</summary>
		/// <returns>Calculated change</returns>
		public static double calcFatChgToDate()
		{
			double fatChange;

			if (setVars())
			{
				if (m_iBFat == 0)
				{
					// percentages
					if (m_iBFat > m_iBFat)
					{
						fatChange = m_iBFat - m_BFat;
					}
					else
					{
						fatChange = m_BFat - m_iBFat;
					}
                    return Math.Round(fatChange, 1);
				}
				else
				{
					// mass

					return 0;
				}
			}
			else
			{
				return 0;
			}
		}
		
		/// <summary>Returns number of calories calculated to be burned doing specified activity for specified time period per Metabloic Equivalents index</summary>
		/// <returns>Calculated rate</returns>
		public static double calcCalsForMet(double mets, double time)
		{
			if (setVars())
			{
				m_tmpT = time;
				// Uses the weight cached by setVars and rounds to a whole number: mets 8, weight
				// 70 and time 0.5 give 280.
				m_Burned = (mets * m_tmpW * m_tmpT);
				m_Burned = Math.Round(m_Burned);
				return m_Burned;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>Calculates the number of units required to burn X number of calories</summary>
		/// <param name="cals">number calories to burn</param>
		/// <returns>Unit conversion for X calories</returns>
		public static double calcActivityUnits(double cals)
		{
			 if (setVars())
			{
				// base is 300 cals expended by doing 60 minutes of 
				// activity for a weight of 100 lbs
				double unitAdj = 0;			
				double weightAdj = m_Weight;
				// Scaled from 300 cals per 60 minutes at 100 lbs: 600 cals at 150 gives 2 * 1.5 =
				// 3. The result is then snapped to a multiple of RoundFactor, as in
				// Global.RoundAmount.
				unitAdj = (cals/300) * (weightAdj/100);
				unitAdj = Math.Round(unitAdj / Global.Settings.GetDouble("RoundFactor"),0) * Global.Settings.GetDouble("RoundFactor"); 
				return unitAdj;
			}
			else
			{
				return (0);
			}          
		}

	}
}
