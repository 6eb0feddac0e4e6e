/*
 * Checks whether a target's current altitude meets a minimum elevation given as the first
 * parameter, acting as a plug-in for a scheduler host. The host assigns target coordinates, time
 * and parameters through the setters, then calls Allowable. Allowable returns Allow, Veto or Fail
 * and stores an estimated time and failure reason, which the host reads back through the getters.
 */
using System;
using ALRINO.Scheduler;

namespace ALRINO.Scheduler
{
	public class HorizonConstraint : IConstraintPlugIn
	{
		private const int VERSION = 2;

		private IConstraintHost m_Host;
		private double m_RA;
		private double m_Dec;
		private double m_HA;
		private double m_Az;
		private double m_Alt;
		private double m_LST;
		private DateTime m_UTC;
		private double m_Duration;
		private object[] m_Param;
		private string m_Name = "Horizon";
		private DateTime m_EstimatedTime;
		private string m_FailureReason;
		
		public string ParamSpec
		{
			// Declares a single integer parameter; Allowable reads it as the first element of
			// Param.
			get {return "MinElevation=integer";}
		}

		public HorizonConstraint()
		{
		}

		public int Version
		{
			get
			{
				return VERSION;
			}
		}

		public string Name
		{
			get
			{
				return m_Name;
			}
		}

		public IConstraintHost Host
		{
			set
			{
				m_Host = value;
				// Assigning Host registers this plug-in with it at once, so the value must be
				// non-null.
				m_Host.Register(this);
			}
		}

		public double RA
		{
			set
			{
				m_RA = value;
			}
		}

		public double Dec
		{
			set
			{
				m_Dec = value;
			}
		}

		public double HA
		{
			set {m_HA = value;}
		}

		public double Az
		{
			set
			{
				m_Az = value;
			}
		}

		public double Alt
		{
			set
			{
				m_Alt = value;
			}
		}

		public double LST
		{
			set {m_LST = value;}
		}

		public DateTime UTC
		{
			set
			{
				m_UTC = value;
			}
		}

		public double Duration
		{
			set {m_Duration = value;}
		}

		public object[] Param
		{
			set
			{
				m_Param = value;
			}
		}

		public ConstraintResult Allowable()
		{
			m_FailureReason = "";
			// Default set first so every return path, including the allowed one, leaves a
			// time 12 hours past UTC.
			m_EstimatedTime = m_UTC.AddHours(12);
			// A null limit means no elevation check, so the target is allowed with the 12-hour
			// default.
			if (m_Param[0] == null)
				return ConstraintResult.Allow;

			// This unboxing requires the boxed value to be exactly an int.
			int elevation = (int)(m_Param[0]);
			// Altitude is rounded up before comparing, so 29.2 becomes 30 and passes a limit of
			// 30.
			double currentAlt = System.Math.Ceiling(m_Alt);
			if (currentAlt >= elevation)
			{
				try
				{
					// While above the limit, EstimatedTime is when the target will drop below it.
					m_EstimatedTime = m_Host.SetTime(m_RA,m_Dec,elevation);
				}
				catch (NeverSetException)
				{
					m_EstimatedTime = m_UTC.AddHours(12);
				}
				catch (NeverRiseException)
				{
					//should never get here
					m_FailureReason = "Target will never rise above specified elevation";
					m_Host.Log("["+m_Name+"] (should never happen!) "+m_FailureReason,LogLevel.Brief);
					return ConstraintResult.Fail;
				}
				return ConstraintResult.Allow;
			}
			//else not above elevation now
			try
			{
				// Below the limit, EstimatedTime becomes the rise time and Veto tells the
				// host to wait until then.
				m_EstimatedTime = m_Host.RiseTime(m_RA,m_Dec,elevation);
			}
			catch (NeverRiseException)
			{
				m_FailureReason = "Target will never rise above specified elevation";
				m_Host.Log("["+m_Name+"] "+m_FailureReason,LogLevel.Brief);
				return ConstraintResult.Fail;
			}
			catch (NeverSetException)
			{
				m_EstimatedTime = m_UTC.AddHours(12);
				m_Host.Log("["+m_Name+"] (should never happen!) got NeverSetException!",LogLevel.Brief);
				return ConstraintResult.Allow;
			}
			// Veto means "not yet", while Fail above means the target never reaches the limit.
			return ConstraintResult.Veto;
		}

		public System.DateTime EstimatedTime
		{
			get
			{
				return m_EstimatedTime;
			}
		}

		public string FailureReason
		{
			get
			{
				return m_FailureReason;
			}
		}		
	}
}
