// STAND-IN for the NOVAS astrometry component that the receiver calls for topocentric events.
// Computed, and no more: a star's J2000 position precessed to the equator of the date (IAU 1976),
// and the diurnal parallax of the observing site (its geocentric position on the rotating Earth).
// No nutation, aberration, light deflection, proper motion or refraction.
using System;

namespace NOVAS
{
	/// <summary>A position vector (AU) whose RA (hours) and Dec (degrees) follow x, y and z.</summary>
	public class PositionVector
	{
		public double x, y, z;

		public PositionVector(double x, double y, double z) { this.x = x; this.y = y; this.z = z; }

		public double RightAscension
		{
			get { double ra = Math.Atan2(y, x) * 12.0 / Math.PI; return (ra < 0) ? ra + 24.0 : ra; }
		}

		public double Declination
		{
			get { return Math.Atan2(z, Math.Sqrt(x * x + y * y)) * 180.0 / Math.PI; }
		}
	}

	public interface site
	{
		double Latitude { get; set; }	// degrees, north positive
		double Longitude { get; set; }	// degrees, east positive
		double Height { get; set; }		// metres
	}

	public class siteClass : site
	{
		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public double Height { get; set; }
	}

	public interface star
	{
		double RightAscension { get; set; }	// J2000, hours
		double Declination { get; set; }	// J2000, degrees
		PositionVector GetAstrometricPosition(double tjd);
		PositionVector GetTopocentricPosition(double tjd, site site, bool refraction);
	}

	public class starClass : star
	{
		const double Distance = 206264806.2;	// AU: no parallax given, as for a star 1000 pc away
		const double Rad = Math.PI / 180.0;

		public double RightAscension { get; set; }
		public double Declination { get; set; }

		public PositionVector GetAstrometricPosition(double tjd)
		{
			double a = RightAscension * 15.0 * Rad, d = Declination * Rad;
			return new PositionVector(Distance * Math.Cos(d) * Math.Cos(a), Distance * Math.Cos(d) * Math.Sin(a), Distance * Math.Sin(d));
		}

		public PositionVector GetTopocentricPosition(double tjd, site site, bool refraction)
		{
			PositionVector p = Precess(GetAstrometricPosition(tjd), tjd);
			// the site's geocentric position on the equator of date (WGS84 ellipsoid), in AU
			double t = tjd - 2451545.0;
			double lst = (280.46061837 + 360.98564736629 * t + site.Longitude) * Rad;
			double lat = site.Latitude * Rad, f = 1.0 / 298.257223563, re = 6378.137, au = 149597870.7;
			double c = 1.0 / Math.Sqrt(Math.Cos(lat) * Math.Cos(lat) + (1 - f) * (1 - f) * Math.Sin(lat) * Math.Sin(lat));
			double s = (1 - f) * (1 - f) * c, h = site.Height / 1000.0;
			double rc = (re * c + h) * Math.Cos(lat) / au, rz = (re * s + h) * Math.Sin(lat) / au;
			return new PositionVector(p.x - rc * Math.Cos(lst), p.y - rc * Math.Sin(lst), p.z - rz);
		}

		/// <summary>From the J2000 equator to the equator of the date (IAU 1976 angles).</summary>
		static PositionVector Precess(PositionVector v, double tjd)
		{
			double t = (tjd - 2451545.0) / 36525.0, sec = Rad / 3600.0;
			double zeta = (2306.2181 + (0.30188 + 0.017998 * t) * t) * t * sec;
			double z = (2306.2181 + (1.09468 + 0.018203 * t) * t) * t * sec;
			double theta = (2004.3109 - (0.42665 + 0.041833 * t) * t) * t * sec;
			double cz = Math.Cos(zeta), sz = Math.Sin(zeta), cZ = Math.Cos(z), sZ = Math.Sin(z), ct = Math.Cos(theta), st = Math.Sin(theta);
			return new PositionVector(
				(cz * ct * cZ - sz * sZ) * v.x + (-sz * ct * cZ - cz * sZ) * v.y + (-st * cZ) * v.z,
				(cz * ct * sZ + sz * cZ) * v.x + (-sz * ct * sZ + cz * cZ) * v.y + (-st * sZ) * v.z,
				(cz * st) * v.x + (-sz * st) * v.y + ct * v.z);
		}
	}
}
