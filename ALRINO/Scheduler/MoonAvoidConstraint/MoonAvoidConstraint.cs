/*
 * Vetoes a scheduler target that sits too close to the Moon, with the required separation
 * shrinking as the Moon moves away from full. The host supplies Param and the other inputs through
 * the setters, then calls Allowable, which asks the host for Moon distance and phase. Host must be
 * set first because Allowable calls back into it.
 */
using System;

namespace ALRINO.Scheduler
{
    public class MoonAvoidConstraint : IConstraintPlugIn
    {
        private const int VERSION = 2;
        private const double SYNODIC_MONTH = 29.530589;	// Days from one new Moon to the next

        private string m_Name = "MoonAvoid";
        private string m_FailureReason;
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
            // Allowable reads Distance from Param[0] and Width from Param[1].
            get { return "Distance=integer,Width=integer"; }
        }

        public MoonAvoidConstraint() { } // Constructor

        public int Version { get { return VERSION; } }
        public string Name { get { return m_Name; } }
        /// <summary>
        /// Setting Host also registers this instance with that host.
        /// </summary>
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
            // Cleared at the start of each call so an earlier message isn't reported after a pass.
            m_FailureReason = "";
            // With no Distance the constraint is switched off and every target passes. A Distance
            // without a Width is a setup error, so it returns Fail rather than Veto.
            if (m_Param[0] == null) return ConstraintResult.Allow;

            if (m_Param[1] == null)
            {
                m_FailureReason = "Missing width value.";
                m_Host.Log("[" + m_Name + "] " + m_FailureReason, LogLevel.Brief);
                return ConstraintResult.Fail;
            }

            double distance = m_Host.MoonDistance(m_RA, m_Dec);
            // The casts expect boxed ints in Param; any other boxed type throws
            // InvalidCastException.
            int maxDistance = (int)m_Param[0];
            int width = (int)m_Param[1];
            // Required separation is a Lorentzian in the Moon's age centred on full Moon (phase
            // 0.5): it equals maxDistance there and halves when the Moon is width days from full.
            // Example: maxDistance 60, width 5 at phase 0.25 (7.4 days from full) gives
            // 60 / (1 + 2.18) = 18.9.
            double limitDistance = maxDistance / (1.0 + Math.Pow((0.5 - m_Host.MoonPhase) * SYNODIC_MONTH / width, 2.0));

            // A plain separation shortfall returns Veto and leaves FailureReason empty.
            if (distance >= limitDistance)
            {
                return ConstraintResult.Allow;
            }
            else
            {
                return ConstraintResult.Veto;
            }
        }

        /// <summary>
        /// Always reports half a day after the UTC value that was set.
        /// </summary>
        public DateTime EstimatedTime { get { return m_UTC.AddDays(0.5); } }
        public string FailureReason { get { return m_FailureReason; } }
    }
}
