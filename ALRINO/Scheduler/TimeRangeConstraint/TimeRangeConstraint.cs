/*
 * Decides whether an observation may run at the host-supplied UTC by testing its hour of day
 * against the Early/Late window in Param. The host sets Host, which registers the plug-in, and the
 * input setters. It then calls Allowable, which refreshes FailureReason and EstimatedTime for the
 * host to read afterwards.
 */
using System;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Allows an observation while the UTC hour of day lies between the parameters Early and Late
    /// (hours, 0 to 24); a range whose Early is after its Late wraps past midnight.
    /// </summary>
    public class TimeRangeConstraint : IConstraintPlugIn
    {
        private const int VERSION = 2;

        private string m_Name = "TimeRange";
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
            get { return "Early=double,Late=double"; }
        }

        public TimeRangeConstraint() { } // Constructor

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

        // The first time after UTC at which the clock shows the given hour of day.
        private DateTime Next(double hour)
        {
            DateTime t = m_UTC.Date.AddHours(hour);
            // Equal to now counts as past. At UTC 22:00 with hour 6, today's 06:00 is not after
            // now, so the result is tomorrow 06:00.
            return (t <= m_UTC) ? t.AddDays(1) : t;
        }

        public ConstraintResult Allowable()
        {
            m_FailureReason = "";
            // This 12-hour default is what remains when Early is null.
            m_EstimatedTime = m_UTC.AddHours(12);
            // With no Early value the window is off, so every time is allowed.
            if (m_Param[0] == null) return ConstraintResult.Allow;

            // A missing Late returns Fail and is logged, unlike the silent Veto for an
            // out-of-range hour.
            if (m_Param[1] == null)
            {
                m_FailureReason = "Missing late value.";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }
            double early = Convert.ToDouble(m_Param[0]);
            double late = Convert.ToDouble(m_Param[1]);
            double hour = m_UTC.TimeOfDay.TotalHours;
            // Both bounds are inclusive. With Early 22 and Late 4, hour 23 is inside but hour 12
            // meets neither test and is vetoed.
            bool inside = (early <= late) ? (hour >= early && hour <= late) : (hour >= early || hour <= late);
            if (inside)
            {
                // Inside the window, the estimate is the window's next end. Outside it, the
                // estimate is the next start.
                m_EstimatedTime = Next(late);
                return ConstraintResult.Allow;
            }
            m_EstimatedTime = Next(early);
            m_FailureReason = "UTC " + m_UTC.ToString("HH:mm") + " is outside the time range " + early + " to " + late + " h.";
            return ConstraintResult.Veto;
        }

        public DateTime EstimatedTime { get { return m_EstimatedTime; } }
        public string FailureReason { get { return m_FailureReason; } }
    }
}
