/*
 * Checks the RTML importer end to end against a database opened with a chosen set of constraint
 * plug-ins. One import must yield a single user, two projects, plans, observations, image sets and
 * typed constraint values. A repeat import must reuse the user and the named project, and a
 * failure part way must leave no rows and no open transaction. ConnectWithPlugIns passes the kept
 * plug-ins to TestInstall.Connect as "Name:ParamSpec" strings, so a test can drop one to make the
 * import fail.
 */
using System;
using System.IO;
using System.Linq;
using ALRINO.RTML23;
using ALRINO.Scheduler;
using Xunit;

namespace ALRINO.Tests
{
	public class RtmlImportTests
	{
		public static readonly IConstraintPlugIn[] PlugIns = { new HorizonConstraint(), new MoonAvoidConstraint(), new HourAngleConstraint(),
			new SkyConditionConstraint(), new MoonDownConstraint(), new AirMassConstraint(), new AirmassRangeConstraint(), new TimeRangeConstraint() };

		public static Database ConnectWithPlugIns(Func<IConstraintPlugIn, bool> which = null)
		{
			// A null filter keeps all eight plug-ins; a dropped one never appears in the list
			// Connect receives.
			return TestInstall.Connect(PlugIns.Where(which ?? (p => true)).Select(p => p.Name + ":" + p.ParamSpec).ToArray());
		}

		static string Data(string name) { return Path.Combine(TestInstall.Here, "Data", name); }

		[Fact]
		public void ImportWritesUserProjectPlansObservationsImageSetsAndConstraints()
		{
			Database db = ConnectWithPlugIns();
			Importer imp = new Importer(db);
			imp.Import(Data("Import.rtml"));

			User u = (User)db.Users().Cast<User>().Single();
			Assert.Equal("Alice", u.Name);
			Assert.Equal("RTML-imported observatory user", u.Organization);
			db.CurrentUser = u.ID;
			Project[] prj = db.Projects().Cast<Project>().ToArray();
			// The second project's name is the current UTC date as yyyy-MM-dd followed by " UTC",
			// so the expected value is computed at run time.
			Assert.Equal(new[] { "SurveyOne", DateTime.UtcNow.ToString("yyyy-MM-dd") + " UTC" }, prj.Select(p => p.Name));
			Assert.Equal("Alice Observer", prj[0].ContactName);
			Assert.Equal("Bob, Carol", prj[0].Observers);

			Plan s = (Plan)prj[0].Plans[0];
			Assert.Equal("req-1a", s.Name);
			Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), s.TimeStamp);
			Assert.True(s.RunAtTime);
			Assert.Equal(new DateTime(2026, 12, 15, 1, 0, 0), s.Latest);
			Assert.Equal(3, s.BasePriority);
			Assert.True(s.BestEfforts);
			Assert.Equal("First request", s.Description);
			Plan s2 = (Plan)prj[1].Plans[0];
			Assert.Equal("Request 2", s2.Name);
			Assert.False(s2.TimeStampValid);
			Assert.Equal("Vesta elements", ((Observation)s2.Observations[0]).Elements);

			Observation[] o = s.Observations.Cast<Observation>().ToArray();
			Assert.Equal(new[] { "M 42-1", "M 42-2", "M 42-3", "Mars" }, o.Select(x => x.Name));
			// Each expected tolerance is a fifth of its spacing: 1800 gives 360 and 900 gives 180,
			// with 0 for the first observation.
			Assert.Equal(new[] { 0, 1800, 1800, 900 }, o.Select(x => x.TimeFromPrevious));
			Assert.Equal(new[] { 0, 360, 360, 180 }, o.Select(x => x.TimingTolerance));
			Assert.Equal(new[] { 1, 1, 1, 4 }, o.Select(x => x.SetCount));
			Assert.Equal(10.0, o[0].RA, 9);
			Assert.Equal(-5.5, o[0].Dec);
			Assert.Equal(12.5, o[0].PA);
			Assert.True(o[0].AutoFocus);
			Assert.Equal("Mars", o[3].Planet);
			Assert.Equal("T2", o[3].Description.Replace("RTML Target ID: ", ""));

			// ParamValue arrays are compared element by element with their boxed types, so an int
			// 25 would not equal a double 25.0.
			Assert.Equal(new object[] { 2.5 }, o[0].Constraints["AirMass"].ParamValue);
			Assert.Equal(new object[] { 2.2, 1.1 }, o[0].Constraints["AirmassRange"].ParamValue);
			Assert.Equal(new object[] { 25 }, o[0].Constraints["Horizon"].ParamValue);
			Assert.Equal(new object[] { -3.0, 3.5 }, o[1].Constraints["HourAngle"].ParamValue);
			Assert.Equal(new object[] { 40, 3 }, o[2].Constraints["MoonAvoid"].ParamValue);
			Assert.Equal(new object[] { true }, o[3].Constraints["MoonDown"].ParamValue);
			Assert.Equal(new object[] { (byte)2 }, o[3].Constraints["SkyCondition"].ParamValue);
			Assert.False(o[0].Constraints["TimeRange"].Active);

			Image[] im = o[0].Images.Cast<Image>().ToArray();
			Assert.Equal(new[] { "Rframes", "deep" }, im.Select(i => i.Name));
			Assert.Equal(new short[] { 2, 1 }, im.Select(i => i.RepeatCount));
			Assert.Equal(new[] { true, false }, im.Select(i => i.AutoStack));
			Assert.Equal(new short[] { 1, 2 }, im.Select(i => i.Binning));
			Assert.Equal(60f, im[0].ExposureInterval);
			Assert.Equal(18.5f, im[1].LimitingMagnitude);
			Assert.Equal(5f, im[0].Dither);
			Assert.True(im[0].Bias && im[0].Dark && !im[0].Flat && im[0].HotPix);

			// again: the user and the named project are reused
			new Importer(db).Import(Data("Import.rtml"));
			Assert.Single(db.Users());
			Assert.Equal(2, ((Project)db.Projects()[0]).Plans.Count);
			db.Disconnect();
		}

		[Fact]
		public void FileFailingPartWayLeavesNothingBehind()
		{
			// Without the AirMass plug-in the sample's AirMass constraint cannot be stored, so the
			// import throws part way and the checks below show that nothing it wrote remains.
			Database db = ConnectWithPlugIns(p => p.Name != "AirMass");
			Assert.ThrowsAny<Exception>(() => new Importer(db).Import(Data("Import.rtml")));
			Assert.Empty(db.Users());
			Assert.Empty(db.Plans());

			// a document with no request commits nothing and leaves no transaction open
			string empty = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rtml");
			File.WriteAllText(empty, "<RTML version=\"2.3\"><Contact><User>x</User></Contact></RTML>");
			new Importer(db).Import(empty);
			// This pair would fail if the import had left a transaction open.
			db.BeginTransaction();
			db.RollbackTransaction();
			// Assert.Throws needs exactly Exception here, not a subclass.
			Assert.Throws<Exception>(() => new Importer().Import(empty));
			db.Disconnect();
		}
	}
}
