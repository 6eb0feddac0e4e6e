using System;
using ChangeEventArgs = ALRINO.Scheduler.Database.ChangeEventArgs;
using System.Windows.Forms;
using ALRINO;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Signature of the change event that remote subscribers attach to.
    /// </summary>
    public delegate void DatabaseChangeEventHandler(object sender, ChangeEventArgs e);

    /// <summary>
    /// The IPC address at which the scheduler serves ISchedulerRemote.
    /// </summary>
    public static class SchedulerRemoteAddress
    {
        public const string Url = "ipc://ACPSchedulerIpc/SchedulerRemote";
    }

    /// <summary>
    /// Contract the scheduler service exposes to remote clients; every member runs on the server
    /// side.
    /// </summary>
    public interface ISchedulerRemote
    {
        // Publish database-change events from the server to remote-client subscribers
        // Caution: this is a thirdparty semantic since it delivers inter-AppDomain located events
        event DatabaseChangeEventHandler OnDatabaseChange;

        // This property indicates the status of the dispatcher thread and is used to indicate
        // in the UI (including remotes sessions) the status by controlling the status icon
        bool DispatcherEnabled { get; }

        // allows queries to determine if license is multi-user
        // also added for the benefit of web pages
        bool MultiUserLicense { get; }

        /// <summary>
        /// Clients should read time from this clock, in UTC, rather than their own machine clock.
        /// </summary>
        DateTime ClockUtcNow { get; }

        // Used to ascertain that the coordinate is observable given the visibility constraint
        // in the FilterDoc.  Horizon model is also taken into account.
        bool IsObservable(double RA, double Dec, DateTime UtcDate);

        /// <summary>
        /// Inverse of the sky conversion, taking horizon coordinates at a UTC instant; results
        /// return through the out parameters.
        /// </summary>
        void AltAzToRaDec(double Alt, double Az, DateTime UtcDate, out double RA, out double Dec);

        // Causes the main dispatch thread interrupt/cancel sleep
        void InterruptDispatcher(bool StopRunningPlans);

        // In support of scheduler UI alerts
        void PopTrayBalloon(string title, string msg, ToolTipIcon icon);

        // In support of a remote log
        void Log(string message);

        // In support of modeling horizon from hard disk database
        float GetHorizon(double az);

        // Allows one scheduler instance to send an email using its own Tx/Rx configuration
        void SendEmail(string subj, string msg);
    }
}
