using System;

namespace ALRINO.Scheduler {
	/// <summary>
	/// This Constraint allows the scheduling of observations during moondown.
	/// </summary>
	public class MoonDownConstraint : IConstraintPlugIn {
		#region Private Members
		private const int VERSION = 2;
		private string m_Name = "MoonDown";
		private DateTime m_EstimatedTime;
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
		#endregion Private Members

		#region Constructor/Destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public MoonDownConstraint() {
		}
		#endregion Constructor/Destructor

		#region IConstraintPlugIn Members
		/// <summary>
		///  Gets the current version of MoonDownConstraint object
		/// </summary>
		public int Version {
			get { return VERSION; }
		}

		/// <summary>
		/// Gets the Name of this constraint.
		/// </summary>
		public string Name {
			get { return m_Name; }
		}

		/// <summary>
		/// Sets the ConstraintHost for (this) Constraint
		/// </summary>
		public IConstraintHost Host {
			set {
				m_Host = value;
				// The host is stored before Register is called, so the plug-in holds its host by
				// the time it is registered.
				m_Host.Register(this);
			}
		}

		/// <summary>
		/// Sets the RA to test against
		/// </summary>
		public double RA {
			set {
				m_RA = value;
			}
		}

		/// <summary>
		/// Sets the Declination to test against
		/// </summary>
		public double Dec {
			set {
				m_Dec = value;
			}
		}

		/// <summary>
		/// Sets the Hour Angle to test against
		/// </summary>
		public double HA {
			set {
				m_HA = value;
			}
		}

		/// <summary>
		/// Sets the Azimuth to test against
		/// </summary>
		public double Az {
			set {
				m_Az = value;
			}
		}

		/// <summary>
		/// Sets the Altitude to test against
		/// </summary>
		public double Alt {
			set {
				m_Alt = value;
			}
		}

		/// <summary>
		/// Sets the Local Siderial Time to test against
		/// </summary>
		public double LST {
			set {
				m_LST = value;
			}
		}

		/// <summary>
		/// Sets the UTC time to test against
		/// </summary>
		public DateTime UTC {
			set {
				m_UTC = value;
			}
		}

		/// <summary>
		/// Sets the duration of the observation
		/// </summary>
		public double Duration {
			set {
				m_Duration = value;
			}
		}

		/// <summary>
		/// Sets the Parameters to test against
		/// </summary>
		public object[] Param {
			set {
				m_Param = value;
			}
		}

		/// <summary>
		/// If this constraint indicates this is a valid target
		/// </summary>
		/// <returns>Allow if valid, Veto otherwise</returns>
		public ConstraintResult Allowable() {
			// The fallback is set before any early return, so EstimatedTime always moves to twelve
			// hours past the UTC under test, even when the constraint is switched off.
			m_EstimatedTime = m_UTC.AddHours(12);

			// Only a null first parameter is checked; a parameter of false still applies the moon
			// test. An empty or unset array throws here.
			if( m_Param[0] == null ) {
				return ConstraintResult.Allow; // Always allow if NULL
			}

			// The answer is Allow only while the Moon is down, so the next change is moonrise; while
			// it is up, the next change is moonset.
			if( m_Host.IsMoonDown == true ) {
				// Moon is Down
				try {
					// With UTC 20:00 and 3.5 hours to moonrise, the estimate is 23:30 the same
					// day.
					m_EstimatedTime = m_UTC.AddHours(m_Host.HoursToMoonrise);
				} catch( NeverRiseException ) {
					// A Moon that never rises leaves the answer unchanged, so the estimate falls
					// back to twelve hours ahead.
					m_EstimatedTime = m_UTC.AddHours( 12 );
				}
				return ConstraintResult.Allow;
			} else {
				// Moon is up
				try {
					m_EstimatedTime = m_UTC.AddHours(m_Host.HoursToMoonset);
				} catch( NeverSetException ) {
					m_EstimatedTime = m_UTC.AddHours( 12 );
				}				
				return ConstraintResult.Veto;
			}
		}

		/// <summary>
		/// Gets the estimated time at which the result of this constraint may change
		/// </summary>
		public DateTime EstimatedTime {
			get { return m_EstimatedTime; }
		}

		/// <summary>
		/// Gets the specification string of this plug-in
		/// </summary>
		public string ParamSpec {
			// The one parameter is read from Param[0] in Allowable.
			get { return "MoonDown=bool"; }
		}

		/// <summary>
		/// Gets the string that explains, in plain language, why this object failed
		/// constraint testing.
		/// </summary>
		public string FailureReason {
			get {				
				return "";
			}
		}
		#endregion IConstraintPlugIn Members

	}
}
