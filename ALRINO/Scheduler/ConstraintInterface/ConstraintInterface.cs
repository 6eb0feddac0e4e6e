namespace ALRINO.Scheduler
{
    using System;

    #region IConstraintHost
    /* IConstraintHost defined the interface presented by the scheduler
     * to each plugin.  The plugins are handed the host as the plugin
     * initializes.
     */
    public interface IConstraintHost
    {
        bool Register(IConstraintPlugIn ipi);
        void Log(string message, LogLevel level);

        /// <summary>
        /// Throws NeverRiseException or NeverSetException when no crossing of the given altitude
        /// exists; catch these inside Allowable().
        /// </summary>
        DateTime RiseTime(double RA, double Dec, double Altitude);
        DateTime SetTime(double RA, double Dec, double Altitude);

        void SunEphem(DateTime UtcTime, out double RA, out double Dec);
        void MoonEphem(DateTime UtcTime, out double RA, out double Dec);

        //For Sky Conditions Plug-in
        double SunAltitude { get; }
        double HoursToSunrise { get; }

        bool IsMoonDown { get; }
        double HoursToMoonrise { get; }
        double HoursToMoonset { get; }
        double MoonDistance(double RA, double Dec);
        double MoonPhase { get; }
        double MoonIllumination { get; }
        SkyConditionValue SkyCondition { get; }
    }
    #endregion IConstraintHost

    #region IConstraintPlugIn
    /* IConstraintPlugIn defined the interface each plugin is expected to
     * present.  The host scheduler will load each plugin and communicate
     * to it the host interface which the plugin can use to interrogate
     * the host.
     */
    public interface IConstraintPlugIn
    {
        IConstraintHost Host { set; }
        string Name { get; }
        /// <summary>
        /// Set-only inputs mean the plugin must keep its own copies; the host reads results only
        /// through Allowable(), EstimatedTime and FailureReason.
        /// </summary>
        int Version { get; }
        string ParamSpec { get; } //returns the expected inputs for Param[]

        double RA { set; }
        double Dec { set; }
        double HA { set; }
        double Az { set; }
        double Alt { set; }
        double LST { set; }
        DateTime UTC { set; }
        double Duration { set; } //total hours needed to collect photons with no overheads.
        /// <summary>
        /// Contents and order must match the text returned by ParamSpec.
        /// </summary>
        object[] Param { set; }

        /// <summary>
        /// Call only after Host and all position, time and Param setters have been assigned, since
        /// this reads the values they supplied.
        /// </summary>
        ConstraintResult Allowable();

        DateTime EstimatedTime { get; }
        string FailureReason { get; }
    }

    public enum ConstraintResult
    {
        Allow,
        Veto,
        Fail,
    }

    public enum LogLevel
    {
        Brief = 0, 
        Verbose = 2, 
        Debug = 3
    }
    #endregion IConstraintPlugIn

    #region NeverRiseException
    /// <summary>
    /// Signal that a rise/set time could not be calculated because
    /// the pointing never rises.  If you have properly called
    /// RiseTime or SetTime, you generally do NOT want to let this
    /// exception propogate beyond your Allowable() method.
    /// </summary>
    public class NeverRiseException : ApplicationException
    {
        public NeverRiseException()
            : base()
        {
        }
        public NeverRiseException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Keep the inner exception so the underlying rise/set calculation failure stays visible
        /// when this one is caught or logged.
        /// </summary>
        public NeverRiseException(string message, Exception inner) 
            : base(message, inner)
        {
        }
    }
    #endregion NeverRiseException

    #region NeverSetException
    /// <summary>
    /// Signal that a rise/set time could not be calculated because
    /// the pointing never sets.  If you have properly called
    /// RiseTime or SetTime, you generally do NOT want to let this
    /// exception propogate beyond your Allowable() method.
    /// </summary>
    public class NeverSetException : ApplicationException
    {
        public NeverSetException()
            : base()
        {
        }
        public NeverSetException(string message)
            : base(message)
        {
        }
        /// <summary>
        /// Keep the inner exception so the underlying rise/set calculation failure stays visible
        /// when this one is caught or logged.
        /// </summary>
        public NeverSetException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
    #endregion NeverSetException

    /// <summary>
    /// Numeric values rise with sky quality, from Poor at 0 to Excellent at 3, so a plugin can test
    /// a minimum condition with &gt;=.
    /// </summary>
    public enum SkyConditionValue
    {
        Excellent = 3,
        Good = 2,
        Fair = 1,
        Poor = 0,
    }
}
