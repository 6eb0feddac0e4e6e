using System;
using System.Collections.Generic;
using ALRINO.Scheduler;
using Xunit;

namespace ALRINO.Tests
{
	/// <summary>
	/// The scheduler's side of a plug-in, with sky values a test sets.
	/// </summary>
	class TestHost : IConstraintHost
	{
		/// <summary>
		/// RiseTime and SetTime ignore position and altitude, so every query gets the same answer.
		/// </summary>
		public DateTime? Rise, Set;			// null: never rises / never sets
		public bool MoonDown, MoonNeverRises, MoonNeverSets;
		/// <summary>
		/// ToMoonrise and ToMoonset are in hours. Phase also serves as MoonIllumination.
		/// </summary>
		public double ToMoonrise, ToMoonset, Distance, Phase;
		public SkyConditionValue Sky = SkyConditionValue.Good;
		public List<string> Logged = new List<string>();
		public List<IConstraintPlugIn> Registered = new List<IConstraintPlugIn>();

		/// <summary>
		/// Records the plug-in and always accepts it. The horizon test uses this list to check that
		/// the plug-in registered itself.
		/// </summary>
		public bool Register(IConstraintPlugIn ipi) { Registered.Add(ipi); return true; }
		public void Log(string message, LogLevel level) { Logged.Add(message); }
		public DateTime RiseTime(double RA, double Dec, double Altitude) { if (Rise == null) throw new NeverRiseException(); return Rise.Value; }
		public DateTime SetTime(double RA, double Dec, double Altitude) { if (Set == null) throw new NeverSetException(); return Set.Value; }
		/// <summary>
		/// The sun and moon positions are fixed at zero, and the sun altitude and hours to sunrise
		/// are constant, so it is always the same point in the night.
		/// </summary>
		public void SunEphem(DateTime UtcTime, out double RA, out double Dec) { RA = Dec = 0; }
		public void MoonEphem(DateTime UtcTime, out double RA, out double Dec) { RA = Dec = 0; }
		public double SunAltitude { get { return -30; } }
		public double HoursToSunrise { get { return 6; } }
		public bool IsMoonDown { get { return MoonDown; } }
		public double HoursToMoonrise { get { if (MoonNeverRises) throw new NeverRiseException(); return ToMoonrise; } }
		public double HoursToMoonset { get { if (MoonNeverSets) throw new NeverSetException(); return ToMoonset; } }
		public double MoonDistance(double RA, double Dec) { return Distance; }
		public double MoonPhase { get { return Phase; } }
		public double MoonIllumination { get { return Phase; } }
		public SkyConditionValue SkyCondition { get { return Sky; } }
	}

	public class PlugInTests
	{
		static readonly DateTime Utc = new DateTime(2026, 12, 14, 22, 0, 0);
		/// <summary>
		/// Later is three and a half hours after Utc, and the tests use it as the rise or set time.
		/// </summary>
		static readonly DateTime Later = new DateTime(2026, 12, 15, 1, 30, 0);

		/// <summary>
		/// Sets up the host, RA 3 h, Dec 20°, the altitude, the fixed UTC and the parameters before
		/// calling Allowable, and returns its result.
		/// </summary>
		static ConstraintResult Run(IConstraintPlugIn p, TestHost h, double alt, params object[] param)
		{
			p.Host = h;
			p.RA = 3;
			p.Dec = 20;
			p.Alt = alt;
			p.UTC = Utc;
			p.Param = param;
			return p.Allowable();
		}

		[Fact]
		public void HorizonAllowsAboveVetoesBelowAndFailsWhenNeverRising()
		{
			HorizonConstraint p = new HorizonConstraint();
			TestHost h = new TestHost { Set = Later, Rise = Later };
			// A single null is wrapped in an array. A bare null would be taken as the whole params
			// array instead of one missing value.
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 10, new object[] { null }));
			Assert.Same(p, h.Registered[0]);
			// An altitude of 29.2 passes a 30° limit, and the estimate is the host's set time.
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 29.2, 30));		// rounded up
			Assert.Equal(Later, p.EstimatedTime);
			h.Set = null;
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 40, 30));
			// If the target never sets, the estimate is capped at 12 hours after UTC.
			Assert.Equal(Utc.AddHours(12), p.EstimatedTime);
			// Below the limit the estimate becomes the rise time.
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 10, 30));
			Assert.Equal(Later, p.EstimatedTime);
			h.Rise = null;
			// If the target never rises, the result is Fail with a reason, and one message is
			// logged.
			Assert.Equal(ConstraintResult.Fail, Run(p, h, 10, 30));
			Assert.Equal("Target will never rise above specified elevation", p.FailureReason);
			Assert.Single(h.Logged);
		}

		[Fact]
		public void MoonAvoidWidensWithPhase()
		{
			MoonAvoidConstraint p = new MoonAvoidConstraint();
			TestHost h = new TestHost { Distance = 50, Phase = 0.5 };
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 40, null, null));
			// Giving a distance without a width fails.
			Assert.Equal(ConstraintResult.Fail, Run(p, h, 40, 60, null));
			Assert.Equal("Missing width value.", p.FailureReason);
			// Here the moon is 50° away with Phase 0.5.
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 40, 60, 1));		// full: 60 needed
			h.Phase = 0.25;
			h.Distance = 15;
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 40, 60, 5));		// 7.4 days from full: 18.9 needed
			h.Distance = 20;
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 40, 60, 5));
			// When allowed, the estimate is half a day ahead.
			Assert.Equal(Utc.AddDays(0.5), p.EstimatedTime);
		}

		[Fact]
		public void HourAngleWindowGoWaitAndRangeError()
		{
			HourAngleConstraint p = new HourAngleConstraint();
			TestHost h = new TestHost();
			// LST is a plug-in property, set before Run. With RA 3 that gives HA -2.
			p.LST = 1;
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 40, null, null));
			// RA 3, LST 1: HA -2
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 40, -3.0, 1.0));
			// Inside the window, the estimate is when HA reaches the west limit: from -2 to 1 is 3
			// hours of HA, scaled by the factor.
			Assert.Equal(Utc.AddHours(3 * 0.9972695677), p.EstimatedTime);
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 40, -1.0, 2.0));
			// East of the window, it waits 1 hour of HA to reach -1.
			Assert.Equal(Utc.AddHours(1 * 0.9972695677), p.EstimatedTime);
			// past the west limit: wait for the next east crossing, through 24 h
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 40, -5.0, -3.0));
			// Reaching -5 again from -2 means going on to 19, which is 21 hours.
			Assert.Equal(Utc.AddHours(21 * 0.9972695677), p.EstimatedTime);
			// east limit only: west is 12 h later, but not past 12 h; west only: east likewise
			Assert.Equal(ConstraintResult.Allow, Run(p, h, 40, -4.0, null));
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 40, 2.0, null));
			// With only an east limit of 2, it waits 4 hours of HA from -2.
			Assert.Equal(Utc.AddHours(4 * 0.9972695677), p.EstimatedTime);
			Assert.Equal(ConstraintResult.Veto, Run(p, h, 40, null, -3.0));
			// With only a west limit of -3, the east limit stops at -12 rather than -15. Going
			// from -2 to -12 + 24 = 12 takes 14 hours.
			Assert.Equal(Utc.AddHours(14 * 0.9972695677), p.EstimatedTime);
			Assert.Equal(ConstraintResult.Fail, Run(p, h, 40, 2.0, 1.0));
			Assert.Equal("Range error: West HA is less than east HA.", p.FailureReason);
		}

		[Fact]
		public void SkyConditionAndMoonDown()
		{
			SkyConditionConstraint s = new SkyConditionConstraint();
			TestHost h = new TestHost { Sky = SkyConditionValue.Fair };
			Assert.Equal(ConstraintResult.Allow, Run(s, h, 40, new object[] { null }));
			// The host reports Fair. A byte parameter of 1 allows with a 12-hour estimate, and 2
			// vetoes with a retry an hour later.
			Assert.Equal(ConstraintResult.Allow, Run(s, h, 40, (byte)1));
			Assert.Equal(Utc.AddHours(12), s.EstimatedTime);
			Assert.Equal(ConstraintResult.Veto, Run(s, h, 40, (byte)2));
			Assert.Equal(Utc.AddHours(1), s.EstimatedTime);

			MoonDownConstraint m = new MoonDownConstraint();
			h = new TestHost { MoonDown = true, ToMoonrise = 3.5, ToMoonset = 2 };
			Assert.Equal(ConstraintResult.Allow, Run(m, h, 40, new object[] { null }));
			Assert.Equal(ConstraintResult.Allow, Run(m, h, 40, true));
			// With the moon down, the estimate is moonrise, 3.5 hours away. If the moon never
			// rises, it is capped at 12 hours.
			Assert.Equal(Utc.AddHours(3.5), m.EstimatedTime);
			h.MoonNeverRises = true;
			Assert.Equal(ConstraintResult.Allow, Run(m, h, 40, true));
			Assert.Equal(Utc.AddHours(12), m.EstimatedTime);
			h.MoonDown = false;
			Assert.Equal(ConstraintResult.Veto, Run(m, h, 40, true));
			// With the moon up, the veto lasts until moonset, 2 hours away, or 12 hours if the
			// moon never sets.
			Assert.Equal(Utc.AddHours(2), m.EstimatedTime);
			h.MoonNeverSets = true;
			Assert.Equal(ConstraintResult.Veto, Run(m, h, 40, true));
			Assert.Equal(Utc.AddHours(12), m.EstimatedTime);
		}

		[Fact]
		public void AirMassLimitAndRange()
		{
			AirMassConstraint a = new AirMassConstraint();
			TestHost h = new TestHost { Rise = Later, Set = Later };
			Assert.Equal(ConstraintResult.Allow, Run(a, h, 10, new object[] { null }));
			// At 31° the airmass is under the limit of 2.0, and the estimate is the set time.
			Assert.Equal(ConstraintResult.Allow, Run(a, h, 31, 2.0));			// airmass 1.94
			Assert.Equal(Later, a.EstimatedTime);
			// At 29° the target is over the limit, so the estimate is the rise time and the reason
			// mentions the limit.
			Assert.Equal(ConstraintResult.Veto, Run(a, h, 29, 2.0));
			Assert.Equal(Later, a.EstimatedTime);
			Assert.Contains("above the limit", a.FailureReason);
			Assert.Equal(ConstraintResult.Veto, Run(a, h, -5, 2.0));			// below the horizon
			// A limit of 0.5, under 1, fails.
			Assert.Equal(ConstraintResult.Fail, Run(a, h, 31, 0.5));
			h.Rise = null;
			// If the target never rises, this fails even though the limit is valid.
			Assert.Equal(ConstraintResult.Fail, Run(a, h, 10, 2.0));

			AirmassRangeConstraint r = new AirmassRangeConstraint();
			h = new TestHost { Rise = Later, Set = Later.AddHours(1) };
			Assert.Equal(ConstraintResult.Allow, Run(r, h, 10, null, null));
			// AirmassRange needs both values. The first must be the larger (the most airmass
			// allowed) and the second the smaller.
			Assert.Equal(ConstraintResult.Fail, Run(r, h, 40, 2.0, null));
			Assert.Equal(ConstraintResult.Fail, Run(r, h, 40, 1.2, 2.0));
			Assert.Equal(ConstraintResult.Allow, Run(r, h, 40, 2.0, 1.2));		// airmass 1.56
			// At 20° the airmass is over 2.0, so it waits for the rise time.
			Assert.Equal(ConstraintResult.Veto, Run(r, h, 20, 2.0, 1.2));		// too low: wait to rise
			Assert.Equal(Later, r.EstimatedTime);
			// At 80° the airmass is under 1.2, so it waits for the set time, one hour after Later.
			Assert.Equal(ConstraintResult.Veto, Run(r, h, 80, 2.0, 1.2));		// too high: wait to sink
			Assert.Equal(Later.AddHours(1), r.EstimatedTime);
			h.Set = null;
			// If the target must sink but never sets, the result is Fail.
			Assert.Equal(ConstraintResult.Fail, Run(r, h, 80, 2.0, 1.2));
		}

		[Fact]
		public void TimeRangeWrapsPastMidnight()
		{
			TimeRangeConstraint t = new TimeRangeConstraint();
			TestHost h = new TestHost();
			// Both times missing allows, but only one given fails.
			Assert.Equal(ConstraintResult.Allow, Run(t, h, 40, null, null));
			Assert.Equal(ConstraintResult.Fail, Run(t, h, 40, 20.0, null));
			// The UTC time of 22 h is inside 20–23, so it is allowed until 23 h the same day.
			Assert.Equal(ConstraintResult.Allow, Run(t, h, 40, 20.0, 23.0));	// UTC 22 h
			Assert.Equal(Utc.Date.AddHours(23), t.EstimatedTime);
			// A window of 1–5 is vetoed until 1 h the next day.
			Assert.Equal(ConstraintResult.Veto, Run(t, h, 40, 1.0, 5.0));
			Assert.Equal(Utc.Date.AddDays(1).AddHours(1), t.EstimatedTime);
			// A window of 21–2 wraps past midnight, so it is allowed until 2 h the next day.
			Assert.Equal(ConstraintResult.Allow, Run(t, h, 40, 21.0, 2.0));
			Assert.Equal(Utc.Date.AddDays(1).AddHours(2), t.EstimatedTime);
			// A window of 23–2 is vetoed until 23 h today.
			Assert.Equal(ConstraintResult.Veto, Run(t, h, 40, 23.0, 2.0));
			Assert.Equal(Utc.Date.AddHours(23), t.EstimatedTime);
		}

		[Fact]
		public void EachParamSpecBecomesATable()
		{
			// The types list must stay in the same order as RtmlImportTests.PlugIns.
			IConstraintPlugIn[] all = RtmlImportTests.PlugIns;
			Database db = RtmlImportTests.ConnectWithPlugIns();
			string[] types = { "Integer", "Integer,Integer", "Decimal,Decimal", "Sky", "True/False", "Decimal", "Decimal,Decimal", "Decimal,Decimal" };
			for (int i = 0; i < all.Length; i++)
			{
				int c = Array.IndexOf(db.ConstraintNames, all[i].Name);
				Assert.Equal(types[i], string.Join(",", db.ConstraintParamTypeStrings[c]));
				// The name before '=' in the first ParamSpec entry must become the first parameter
				// name.
				Assert.Equal(all[i].ParamSpec.Split(',')[0].Split('=')[0], db.ConstraintParamNames[c][0]);
			}
			db.Disconnect();
		}
	}
}
