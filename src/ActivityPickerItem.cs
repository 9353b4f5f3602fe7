/*
 * Holds one choosable activity definition: identifier, name, description, intensity factor, type,
 * icon and three type-dependent values. It is filled entirely through its constructor or its
 * properties, and it has no behavior of its own.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace ObtaNex
{
	public class ActivityPickerItem
	{
		string m_activityID;
		string m_ActivityName;
		string m_description;
		double m_BFactor;
		double m_Intensity;
		
		double m_AIcon;
		double m_AType;
		double m_VarA;
		double m_VarB;
		double m_VarC;



		//------------
		public string ActivityID
		{
			get{  return m_activityID; }
			set{  
				m_activityID = value; }
		}		
		
			public double BFactor
		{
			get
			{  
				return m_BFactor;	}

			set
			{  
		
				m_BFactor = value; 
			}
		}

	
		public double AIcon
		{
			get{  return m_AIcon; }
			set{  
				m_AIcon = value; }
		}

		public double AType
		{
			get{  return m_AType; }
			set{  
				m_AType = value; }
		}


		public double VarA
		{
			get{  return m_VarA; }
			set{  
				m_VarA = value; }
		}

		
		public double VarB
		{
			get{  return m_VarB; }
			set{  
				m_VarB = value; }
		}
		
		
		public double VarC
		{
			get{  return m_VarC; }
			set{  
				m_VarC = value; }
		}
	
	
		

		public string ActivityName
		{
			get{  return m_ActivityName; }
			set{  
				m_ActivityName = value; }
		}

		public string Description
		{
			get{  return m_description; }
			set{  
				m_description = value; }
		}


		//コンストラクタ
		//--Exercise--
		public ActivityPickerItem(String ActivityID, String Description, String ActivityName, double BFactor, double AType , double AIcon
			, double VarA, double VarB, double VarC) 
		{
			this.ActivityID=ActivityID;
			this.Description=Description;
			this.ActivityName = ActivityName;
			this.BFactor = BFactor;
			this.AType = AType;
			this.AIcon=AIcon;
			this.VarA=VarA;
			this.VarB=VarB;
			this.VarC=VarC;

		}

	}


}
