using System;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// Airmass arithmetic of the AirMass and AirmassRange plug-ins, compiled into both.
    /// </summary>
    internal static class Airmass
    {
        /// <summary>
        /// The airmass at an altitude in degrees; infinite at or below the horizon.
        /// </summary>
        public static double At(double alt)
        {
            return (alt > 0) ? 1.0 / Math.Sin(alt * Math.PI / 180.0) : double.PositiveInfinity;
        }

        /// <summary>
        /// The altitude in degrees at which the airmass equals the given value (at least 1).
        /// </summary>
        public static double AltitudeFor(double airmass)
        {
            return Math.Asin(1.0 / airmass) * 180.0 / Math.PI;
        }
    }
}
