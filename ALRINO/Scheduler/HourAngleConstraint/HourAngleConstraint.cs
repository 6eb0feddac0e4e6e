using System;
using System.Xml.Serialization;

namespace ALRINO.Scheduler
{
    public class HourAngleConstraint : IConstraintPlugIn
    {
        private const int VERSION = 2;
        private const double SIDRATE = 0.9972695677;		// Sidereal rate in H:M:S per solar time H:M:S
        #region state

        private IConstraintHost m_Host;

        private string m_Name = "HourAngle";
        private double m_RA;
        private double m_Dec;
        private double m_HA;
        private double m_Az;
        private double m_Alt;
        private double m_LST;
        private System.DateTime m_UTC;
        private double m_Duration;
        private object[] m_Param;
        private System.DateTime m_EstimatedTime;
        private string m_FailureReason;
        public string ParamSpec
        {
            get
            {
                return ("EastLimit=double,WestLimit=double");
            }
        }
        #endregion state
        #region properties

        public HourAngleConstraint()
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

        /// <summary>
        /// Registers this plug-in with the host as soon as the host is assigned, so the value must
        /// not be null.
        /// </summary>
        public IConstraintHost Host
        {
            set
            {
                m_Host = value;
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
            set
            {
                m_HA = value;
            }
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
            set
            {
                m_LST = value;
            }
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
            set
            {
                m_Duration = value;
            }
        }
        public object[] Param
        {
            set
            {
                m_Param = value;
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// Maps an hour value into -12..+12 with one correction, so input must lie within -36..+36.
        /// Both +12 and -12 are left as they are.
        /// </summary>
        private double Range12(double val)
        {
            if (val > 12.0)
            {
                val -= 24.0;
            }
            if (val < (-12.0))
            {
                val += 24.0;
            }
            return val;
        }
        /// <summary>
        /// Maps an hour value into 0..24 (excluding 24) with one correction, so input must lie
        /// within -24..+48.
        /// </summary>
        private double Range24(double val)
        {
            if (val >= 24.0)
            {
                val -= 24.0;
            }
            if (val < 0.0)
            {
                val += 24.0;
            }
            return val;
        }
        public ConstraintResult Allowable()
        {
            m_FailureReason = "";
            // If nothing sets an earlier time, the next change is placed 12 hours past m_UTC.
            m_EstimatedTime = m_UTC.AddHours(12.0);				// Way into the future by default
            // Both parameters must be present in the array; only a null entry marks a limit as
            // unset.
            if (m_Param[0] == null && m_Param[1] == null)
            {
                return ConstraintResult.Allow;			// No limits specified! Give the green light
            }

            // Hour angle is LST minus RA, in hours; e.g. LST 1.0 and RA 23.0 give -22.0, which
            // becomes +2.0.
            double ha = Range12(m_LST - m_RA);

            //	Pick up HA angles in range -12 .. +12, standard for hour angle (-12 <=> 12)
            double l_haEast;
            if (m_Param[0] == null)		// If not specified, just pass on 12AM
            {
                // With only a west limit, east is set 12 hours before it but not past -12, so a
                // west limit of 3.0 gives an east limit of -9.0 and one of -3.0 gives -12.0.
                l_haEast = Math.Max(((double)m_Param[1]) - 12.0, -12.0);
            }
            else
            {
                l_haEast = Range12(((double)m_Param[0]));		// East limit
            }
            double l_haWest;
            if (m_Param[1] == null)	// If not specified, just pass on 12AM
            {
                // With only an east limit, west is set 12 hours after it but not past 12, so an
                // east limit of -4.0 gives a west limit of 8.0 and one of 2.0 gives 12.0.
                l_haWest = Math.Min(((double)m_Param[0]) + 12.0, 12.0);
            }
            else
            {
                l_haWest = Range12(((double)m_Param[1]));		// West limit
            }
            // The window may not wrap through 12h; the west limit must exceed the east limit after
            // both are mapped into -12..+12.
            if (l_haWest <= l_haEast)
            {
                m_FailureReason = "Range error: West HA is less than east HA.";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }

            //	Run the test as to whether we are OK to GO or need to WAIT
            if ((ha >= l_haEast) && (ha <= l_haWest))
            {
                double rangeHourAngle = Range24(l_haWest - ha);
                // Solar hours until the hour angle advances by rangeHourAngle sidereal hours; 2.0
                // sidereal hours gives about 1.9945 solar hours from m_UTC.
                m_EstimatedTime = m_UTC.AddHours(rangeHourAngle * SIDRATE);	// Constraint will pass HA less SIDRATE hours from now
                return ConstraintResult.Allow;
            }
            else
            {
                // Hours until the target reaches the east limit; an ha past the west limit wraps
                // through 24 to the next crossing.
                double rangeHourAngle = Range24(l_haEast - ha);
                m_EstimatedTime = m_UTC.AddHours(rangeHourAngle * SIDRATE);	// Constraint will pass HA less SIDRATE hours from now
                return ConstraintResult.Veto;
            }
        }

        public DateTime EstimatedTime
        {
            get
            {
                return m_EstimatedTime;
            }
        }
        #endregion methods

        public string FailureReason
        {
            get { return m_FailureReason; }
        }
    }
}
