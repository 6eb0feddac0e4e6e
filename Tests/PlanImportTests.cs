/*
 * Checks how plan files are read and how they are imported. The first test runs the plan reader on
 * its own and checks the targets, image sets and directives it builds, then feeds it a malformed
 * plan and counts the errors. The other two tests drive the import form through its private click
 * handlers by reflection. Before each compile they queue the file path and then "Open" on the
 * Browser harness. Afterwards they read back the projects, plans, observations and images stored
 * for the observer.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ALRINO.Scheduler;
using Xunit;
using Target = ALRINO.ACP.Target;

namespace ALRINO.Tests
{
	public class PlanImportTests
	{
		/// <summary>
		/// Resolves a file in the Data folder under the test install root.
		/// </summary>
		static string Data(string name) { return Path.Combine(TestInstall.Here, "Data", name); }

		/// <summary>
		/// Each call makes its own uniquely named temp folder, so a file can keep the exact name
		/// given. The import names the project after the file, so Survey.plan becomes the project
		/// "Survey" further down.
		/// </summary>
		static string Write(string name, string text)
		{
			string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			File.WriteAllText(Path.Combine(dir, name), text);
			return Path.Combine(dir, name);
		}

		[Fact]
		public void PlanCompilesToTargetsImageSetsAndDirectives()
		{
			ALRINO.ACP.Plan p = new ALRINO.ACP.Plan();
			string log = "";
			// Each logged message ends with a newline so the error lines can be counted later. The
			// same log string is passed as the assertion message on the next line, so a failed
			// Read shows what was logged.
			p.Init(m => log += m + "\n", "test");
			Assert.True(p.Read(Data("Survey.plan")), log);
			Assert.Equal(new[] { "M 42", "NGC 891", "Mars", "M 999" }, p.Targets.Select(t => t.Name));
			Target m42 = p.Targets[0], ngc = p.Targets[1];
			Assert.Equal(Target.TargetType.Radec, m42.Type);
			// 5:35:17 becomes 5 + 35/60 + 17/3600 decimal hours, compared to nine decimal places.
			Assert.Equal(5 + 35 / 60.0 + 17 / 3600.0, m42.RA, 9);
			// The minus sign applies to the whole of -5:23:28, not just to its degrees.
			Assert.Equal(-(5 + 23 / 60.0 + 28 / 3600.0), m42.Dec, 9);
			Assert.Equal(10, m42.PA);
			Assert.Equal(2, m42.Comments.Count);
			Assert.True(m42.NoPreview && m42.NoSolve && !ngc.NoPreview);
			// The four assertions read across the two image sets: the first has 2 frames of 60 s
			// at binning 1 through R, and the second has 3 frames of 30 s at binning 2 through V.
			Assert.Equal(new short[] { 2, 3 }, m42.ImageSets.Select(s => s.Count));
			Assert.Equal(new float[] { 60, 30 }, m42.ImageSets.Select(s => s.Interval));
			Assert.Equal(new short[] { 1, 2 }, m42.ImageSets.Select(s => s.Binning));
			Assert.Equal(new[] { "R", "V" }, m42.ImageSets.Select(s => s.FilterName));
			Assert.Equal(0.5f, m42.ImageSets[0].SubFrame);
			// M 42 comes before any #dir directive, so its directory stays empty.
			Assert.Equal("", m42.Directory);

			Assert.Equal(3, ngc.Repeat);
			Assert.Equal("/data/G001", ngc.Directory);
			Assert.True(ngc.AutoFocus && ngc.Calibrate);
			Assert.Equal(2.5f, ngc.Dither);
			Assert.Equal(2, ngc.ImageSets.Count);			// image set directives hold
			Assert.Equal(Target.TargetType.Planetary, p.Targets[2].Type);
			// #dir carries forward to later targets, so Mars keeps NGC 891's folder.
			Assert.Equal("/data/G001", p.Targets[2].Directory);
			Assert.Equal(1, p.Targets[2].Repeat);			// others apply once
			// M 999 stays a deep-sky target with NaN coordinates because its name could not be
			// resolved.
			Assert.Equal(Target.TargetType.Deepsky, p.Targets[3].Type);
			Assert.True(double.IsNaN(p.Targets[3].RA));
			Assert.Equal(60, p.Targets[3].WaitFor);

			// The faulty lines are an unknown directive, an RA of 25 h, a target line that is
			// short a field, and a non-numeric interval. Each should log one ERROR line, four in
			// all, and Read should return false.
			string bad = Write("bad.plan", "#count 2\n#frobnicate\nX\t25:00:00\t10\nY\t1:00\nZ\t1\t2\n#interval abc\n");
			log = "";
			Assert.False(p.Read(bad));
			Assert.Equal(4, log.Split('\n').Count(l => l.StartsWith("ERROR")));
			// Only one target survives the bad lines.
			Assert.Single(p.Targets);
			Assert.True(p.Targets[0].NonImage);					// no #interval: nothing to take
		}

		/// <summary>
		/// Only private instance methods are searched. A public name gives null, and the Invoke
		/// call then throws.
		/// </summary>
		static object Call(object o, string m, params object[] a) { return o.GetType().GetMethod(m, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, a); }
		/// <summary>
		/// Reads a private instance field of type T, such as the form's controls.
		/// </summary>
		static T Get<T>(object o, string f) { return (T)o.GetType().GetField(f, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o); }

		/// <summary>
		/// Queues the plan path and then "Open" on the harness, in that order, and then calls the
		/// private compile handler.
		/// </summary>
		static void Compile(Browser b, ImportPlanForm f, string plan)
		{
			b.Answers.Enqueue(plan);
			b.Answers.Enqueue("Open");
			Call(f, "btnCompile_Click", f, EventArgs.Empty);
		}

		[Fact]
		public void CompiledPlanImportsAsAProjectForTheObserver()
		{
			using (Browser b = new Browser())
			{
				// An observer is added and selected first, so the imported project has an owner.
				b.Click("mnuAddNewUser_Click");
				b.SelectObserver(1);
				ImportPlanForm f = new ImportPlanForm(b.Form);
				f.Show();
				// The shared plan is copied to a temp folder, and the same copy is compiled again
				// further down to test the duplicate-name check.
				string plan = Write("Survey.plan", File.ReadAllText(Data("Survey.plan")));
				Compile(b, f, plan);
				TextBox log = Get<TextBox>(f, "txtLog");
				// M 999, whose lookup failed, is left out, so only 3 of the 4 targets are used.
				Assert.Contains("Will use 3 targets out of 4", log.Text);
				Assert.Contains("\"M 999\" failed Deep Sky Catalog lookup", log.Text);
				Assert.True(Get<Button>(f, "btnImport").Enabled);
				Call(f, "btnImport_Click", f, EventArgs.Empty);
				Assert.Contains("imported successfully", log.Text);

				Database db = b.Db;
				// Projects are read as the first user, who is the observer added above.
				db.CurrentUser = ((User)db.Users()[0]).ID;
				Project pr = (Project)db.Projects().Cast<Project>().Single();
				Assert.Equal("Survey", pr.Name);
				Plan[] plans = pr.Plans.Cast<Plan>().ToArray();
				// NGC 891 had #repeat 3, so it becomes three plans labelled "k of 3".
				Assert.Equal(new[] { "M 42", "NGC 891 (1 of 3)", "NGC 891 (2 of 3)", "NGC 891 (3 of 3)", "Mars" }, plans.Select(x => x.Name));
				// the comments above a target set its plan's priority
				Assert.Equal(new short[] { 3, 3, 3, 3, 3 }, plans.Select(x => x.BasePriority));
				Observation m42 = (Observation)plans[0].Observations[0];
				// MoonAvoid takes the values 30 and 2 from the constraint comments above M 42,
				// while AirMass stays inactive for M 42.
				Assert.Equal(new object[] { 30, 2 }, m42.Constraints["MoonAvoid"].ParamValue);
				Assert.False(m42.Constraints["AirMass"].Active);
				Observation ngc = (Observation)plans[1].Observations[0];
				Assert.Equal(new object[] { 2.0 }, ngc.Constraints["AirMass"].ParamValue);	// later comments add to earlier ones
				Assert.Equal(new object[] { 30, 2 }, ngc.Constraints["MoonAvoid"].ParamValue);
				Assert.True(ngc.AutoFocus);
				Assert.Equal("Mars", ((Observation)plans[4].Observations[0]).Planet);
				// Each image is named after its filter, and its Description carries the target's
				// flags as directive text.
				Image[] im = m42.Images.Cast<Image>().ToArray();
				Assert.Equal(new[] { "R", "V" }, im.Select(i => i.Name));
				Assert.Equal("#nopreview #nosolve #subframe 0.5", im[0].Description);
				Assert.Equal(new short[] { 2, 3 }, im.Select(i => i.RepeatCount));
				Image n0 = (Image)ngc.Images[0];
				Assert.Equal("#subframe 0.5", n0.Description);
				// #calibrate on NGC 891 turns on all four calibration flags on its images.
				Assert.True(n0.Bias && n0.Dark && n0.Flat && n0.HotPix);
				Assert.Equal("/data/G001", n0.Directory);
				Assert.Equal(2.5f, n0.Dither);

				// the tree shows the new project for that observer
				Assert.Equal("Survey", b.Tree.Nodes[0].Text);

				// a name already used is refused
				Compile(b, f, plan);
				// Importing the same plan again is refused, so there is still only one project.
				Call(f, "btnImport_Click", f, EventArgs.Empty);
				Assert.Contains("has the same name as", log.Text);
				Assert.Single(db.Projects());
				f.Close();
			}
		}

		[Fact]
		public void GridModeAndBadConstraints()
		{
			using (Browser b = new Browser())
			{
				b.Click("mnuAddNewUser_Click");
				b.SelectObserver(1);
				ImportPlanForm f = new ImportPlanForm(b.Form);
				f.Show();
				Compile(b, f, Write("Grid.plan", "#dir /data/G001\n#interval 30\nA1\t1:00:00\t10\n#repeat 2\nA2\t1:10:00\t10\n#dir /data/G002\nB1\t2:00:00\t20\n"));
				// Grid mode is switched on after compiling and before importing.
				Get<CheckBox>(f, "chkPossMode").Checked = true;
				Call(f, "btnImport_Click", f, EventArgs.Empty);
				TextBox log = Get<TextBox>(f, "txtLog");
				Assert.Contains("imported successfully", log.Text);
				Database db = b.Db;
				db.CurrentUser = ((User)db.Users()[0]).ID;
				Plan[] grids = ((Project)db.Projects()[0]).Plans.Cast<Plan>().ToArray();
				// In grid mode each #dir becomes one plan, named after the last folder in the
				// path.
				Assert.Equal(new[] { "G001", "G002" }, grids.Select(x => x.Name));
				Observation[] obs = grids[0].Observations.Cast<Observation>().ToArray();
				Assert.Equal(new[] { "A1", "A2", "A2" }, obs.Select(o => o.Name));
				// Within a grid every observation after the first follows the previous one
				// immediately, and A2 appears twice because of #repeat 2.
				Assert.Equal(new[] { false, true, true }, obs.Select(o => o.ImmediatelyAfterPrevious));
				// Grid images get #nopreview #nosolve even though the plan never asked for them.
				Assert.Equal("#nopreview #nosolve", ((Image)obs[0].Images[0]).Description);

				// The plan has a non-numeric horizon value and an unknown constraint name. Both
				// are logged, compilation fails, and the Import button stays disabled.
				Compile(b, f, Write("Bad.plan", "; ACPS horizon = abc\n; ACPS colour = red\n#interval 10\nM 1\t1:00:00\t10\n"));
				Assert.Contains("\"M 1\" preceded by bad constraint", log.Text);
				Assert.Contains("colour is not a recognized constraint", log.Text);
				Assert.Contains("Constraint compilation failed", log.Text);
				Assert.False(Get<Button>(f, "btnImport").Enabled);
				f.Close();
			}
		}
	}
}
