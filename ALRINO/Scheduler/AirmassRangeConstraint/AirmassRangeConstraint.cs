/*
 * Checks whether a target's current airmass lies between a minimum and a maximum. Param holds the
 * maximum first and the minimum second, and Host, position and UTC must be set before Allowable
 * runs. A target below the range is vetoed with the time it rises to the maximum's altitude. A
 * target above the range is vetoed with the time it sinks to the minimum's altitude. An in-range
 * target is allowed until it sinks to the maximum's altitude, and bad parameters or unreachable
 * altitudes fail with a logged reason.
 */
using System;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Allows an observation while its airmass (1 / sin Alt, above the horizon) lies between the
    /// minimum and the maximum, given as the parameters Maximum and Minimum in that order.
    /// </summary>
    public class AirmassRangeConstraint : IConstraintPlugIn
    {
        private const int VERSION = 2;

        private string m_Name = "AirmassRange";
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
            get { return "Maximum=double,Minimum=double"; }
        }

        public AirmassRangeConstraint() { } // Constructor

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
            m_EstimatedTime = m_UTC.AddHours(12);
            // When no maximum is given the constraint does not apply, even if a minimum is
            // present.
            if (m_Param[0] == null) return ConstraintResult.Allow;

            // A maximum without a minimum fails.
            if (m_Param[1] == null)
            {
                m_FailureReason = "Missing minimum value.";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            double maximum = Convert.ToDouble(m_Param[0]);
            double minimum = Convert.ToDouble(m_Param[1]);
            // For example, Maximum 2 with Minimum 3 fails, and Maximum 0.9 fails because no
            // altitude reaches it. A minimum of 1 or less passes this check.
            if (maximum < minimum || maximum < 1.0)
            {
                m_FailureReason = "Range error: maximum airmass " + maximum + " is below the minimum " + minimum + " or below 1.";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            // the lowest altitude allowed is where the airmass is the maximum, the highest where it
            // is the minimum
            double altLow = Airmass.AltitudeFor(maximum);
            // A minimum of 1 or less is met at every altitude up to the zenith, so 90 degrees is
            // used as the upper bound.
            double altHigh = (minimum > 1.0) ? Airmass.AltitudeFor(minimum) : 90.0;
            double airmass = Airmass.At(m_Alt);
            // If either host call in this block throws, the check fails and is logged. By
            // contrast, the in-range path below falls back to the twelve-hour default.
            try
            {
                // Airmass above the maximum means the target is too low, so the estimate is when
                // it rises to altLow.
                if (airmass > maximum)
                {
                    m_EstimatedTime = m_Host.RiseTime(m_RA, m_Dec, altLow);
                    m_FailureReason = "Airmass " + airmass.ToString("0.00") + " is above the maximum " + maximum + ".";
                    return ConstraintResult.Veto;
                }
                // Airmass below the minimum means the target is too high, so the estimate is when
                // it sinks to altHigh. For example, a minimum of 1.2 with the current airmass at
                // 1.05 is vetoed here.
                if (airmass < minimum)
                {
                    m_EstimatedTime = m_Host.SetTime(m_RA, m_Dec, altHigh);
                    m_FailureReason = "Airmass " + airmass.ToString("0.00") + " is below the minimum " + minimum + ".";
                    return ConstraintResult.Veto;
                }
            }
            catch (NeverRiseException)
            {
                m_FailureReason = "Target never reaches airmass " + maximum + ".";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            catch (NeverSetException)
            {
                m_FailureReason = "Target never sinks to airmass " + minimum + ".";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            // allowed until the target sinks to the maximum's altitude
            try { m_EstimatedTime = m_Host.SetTime(m_RA, m_Dec, altLow); }
            catch (NeverSetException) { m_EstimatedTime = m_UTC.AddHours(12); }
            catch (NeverRiseException) { m_EstimatedTime = m_UTC.AddHours(12); }
            // Both bounds hold, and the estimate is the time the target sinks to altLow, or twelve
            // hours ahead if the host cannot give one.
            return ConstraintResult.Allow;
        }

        public DateTime EstimatedTime { get { return m_EstimatedTime; } }
        public string FailureReason { get { return m_FailureReason; } }
    }
}
