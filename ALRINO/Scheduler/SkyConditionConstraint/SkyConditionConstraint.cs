using System;
namespace ALRINO.Scheduler {
    /// <summary>
    /// Implement sky condition constraint.  This constraint allows scheduling only
    /// under specified sky conditions.  There are four codes:
    /// 
    /// 0 CLR: (Sky Brightness = 100%):  No moon, no clouds, moonless twilight.
    /// 1 GRY: (Sky Brightness = 20-30%) Clear with some moon or twilight, grey 
    ///         clouds.
    /// 2 BRT: (Sky Brightness = 10-20%) Full moon, gibbous, thin clouds, with 
    ///         twilight.
    /// 3 BK:  (Sky Brightness = <10%) Night
    /// 
    /// The required condition is given as the first parameter and is an integer
    /// from the codes above.
    /// </summary>
    public class SkyConditionConstraint : IConstraintPlugIn {
        private const int VERSION = 2;
      
        public string ParamSpec { get { return "Condition=Sky"; } }

        private string m_Name = "SkyCondition";
        /// <summary>
        /// Return the version number, 2.
        /// </summary>
        public int Version { get {return VERSION ;} }
        /// <summary>
        /// Return this constraint's description.
        /// </summary>
        public string Name { get {return m_Name ;} }

        private IConstraintHost m_Host;
        public SkyConditionConstraint() {}
        /// <summary>
        /// Set the host interface object.  Register this constraint with the
        /// specified host.
        /// </summary>
        public IConstraintHost Host {
            set { 
                m_Host = value;	
                // Registration happens on every assignment, so setting Host twice registers this
                // instance twice.
                m_Host.Register(this);
            }
        }

        private double m_RA;
        public double RA { set { m_RA = value;}}

        private double m_Dec;
        public double Dec{ set { m_Dec = value;}}

        private double m_HA;
        public double HA{ set { m_HA = value;}}

        private double m_Az;
        public double Az{ set { m_Az = value;}}

        private double m_Alt;
        public double Alt{ set { m_Alt = value;}}

        private double m_LST;
        public double LST{ set { m_LST = value;}}

        private DateTime m_UTC;
        public DateTime UTC{ set { m_UTC = value;}}

        private double m_Duration;
        public double Duration{ set { m_Duration = value;}}

        private object[] m_Param;
        public object[] Param { set { m_Param = value;}}
      
        /// <summary>
        /// Check whether this constraint holds for the host's current sky
        /// condition.  Returns Allow if no condition is specified or the host
        /// sky condition code is at least the specified code, otherwise Veto.
        /// </summary>
        public ConstraintResult Allowable() {
            // Cleared on every call so a reason from an earlier evaluation never leaks into this
            // one; this code never sets it to anything non-empty, even on Veto.
            m_FailureReason = "";
            // Default estimate when the constraint does not apply or already holds: 12 hours after
            // the evaluation time set through UTC. For example, UTC 20:00 gives 08:00 the next
            // day.
            m_EstimatedTime = m_UTC.AddHours(12);
            // Param must be set and non-empty before Allowable is called, or indexing element 0
            // throws. A null first parameter means no condition was requested, so scheduling is
            // always allowed.
            if (m_Param[0]==null) return ConstraintResult.Allow;
            // Requires Host to have been set first; the host's sky condition is compared as its
            // integer code.
            int cond = (int)m_Host.SkyCondition;
            // A host code equal to or above the required code passes. Convert.ToInt32 throws if
            // the parameter is not numeric text or a convertible number.
            if (cond>=Convert.ToInt32(m_Param[0])) return 
                ConstraintResult.Allow;
            // Sky condition not met, try again in an hour.
            m_EstimatedTime = m_UTC.AddHours(1);
            // The estimate is now one hour after UTC, for example 20:00 becomes 21:00.
            return ConstraintResult.Veto;
        }
        /// <summary>
        /// Returns the time at which the constraint could become true.  If 
        /// not applicable, returns 12 hours later than constraint evaluation 
        /// time.
        /// </summary>
        public DateTime EstimatedTime { get { return m_EstimatedTime; } }
        /// <summary>
        /// If the evaluation was false, FailureReason contains a brief 
        /// description of why it was false.
        /// </summary>
        public string FailureReason {get { return m_FailureReason;}}
        private DateTime m_EstimatedTime;
        private string m_FailureReason;
    }
}
