/*
 * Checks whether a target's current airmass is at or below a maximum, and estimates when that will
 * change. The caller sets Host, the position values, UTC and Param before calling Allowable.
 * Allowable reads the first parameter and logs through the host. It returns Allow with the time
 * the target sinks to the limit, Veto with the time it rises to it, or Fail when the limit is
 * invalid or the target never gets high enough.
 */
using System;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Allows an observation while its airmass (1 / sin Alt, above the horizon) is at or below the
    /// limit given as the first parameter.
    /// </summary>
    public class AirMassConstraint : IConstraintPlugIn
    {
        private const int VERSION = 2;

        private string m_Name = "AirMass";
        private string m_FailureReason;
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
        private Object[] m_Param;

        public string ParamSpec
        {
            get { return "MaxAirmass=double"; }
        }

        public AirMassConstraint() { } // Constructor

        public int Version { get { return VERSION; } }
        public string Name { get { return m_Name; } }
        public IConstraintHost Host { set { m_Host = value; m_Host.Register(this); } }
        public double RA { set { m_RA = value; } }
        public double Dec { set { m_Dec = value; } }
        public double HA { set { m_HA = value; } }
        public double Az { set { m_Az = value; } }
        public double Alt { set { m_Alt = value; } }
        public double LST { set { m_LST = value; } }
        public DateTime UTC { set { m_UTC = value; } }
        public double Duration { set { m_Duration = value; } }
        public Object[] Param { set { m_Param = value; } }

        public ConstraintResult Allowable()
        {
            m_FailureReason = "";
            // This is the default estimate of twelve hours ahead. It is kept when no limit is
            // given or when the host reports that the target never sets.
            m_EstimatedTime = m_UTC.AddHours(12);
            // A null limit means the constraint does not apply, so the observation is always
            // allowed.
            if (m_Param[0] == null) return ConstraintResult.Allow;

            double limit = Convert.ToDouble(m_Param[0]);
            // By 1 / sin Alt, the airmass is 1 at the zenith and higher everywhere else. A limit
            // such as 0.8 can never be met, so it fails and is logged.
            if (limit < 1.0)
            {
                m_FailureReason = "Airmass limit " + limit + " is below 1.";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            // The altitude matching the limit is the threshold passed to the host's rise and set
            // calculations.
            double altLimit = Airmass.AltitudeFor(limit);
            double airmass = Airmass.At(m_Alt);
            if (airmass <= limit)
            {
                // allowed until the target sinks to the limit's altitude
                try { m_EstimatedTime = m_Host.SetTime(m_RA, m_Dec, altLimit); }
                catch (NeverSetException) { m_EstimatedTime = m_UTC.AddHours(12); }
                catch (NeverRiseException) { m_EstimatedTime = m_UTC.AddHours(12); }
                return ConstraintResult.Allow;
            }
            // The target is currently too low. The estimate becomes the time it rises to the limit
            // altitude, and if it never rises that high the check fails outright.
            try
            {
                m_EstimatedTime = m_Host.RiseTime(m_RA, m_Dec, altLimit);
            }
            catch (NeverRiseException)
            {
                m_FailureReason = "Target never reaches airmass " + limit + ".";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            catch (NeverSetException)
            {
                m_EstimatedTime = m_UTC.AddHours(12);
            }
            // A veto records its reason but, unlike a failure, is not logged.
            m_FailureReason = "Airmass " + airmass.ToString("0.00") + " is above the limit " + limit + ".";
            return ConstraintResult.Veto;
        }

        public DateTime EstimatedTime { get { return m_EstimatedTime; } }
        public string FailureReason { get { return m_FailureReason; } }
    }
}
