/*
 * Exercises Database against a test install, with constraint plug-ins described by strings such as
 * Moon and Sky. The tests cover connecting and version checks, constraint values stored in
 * per-plug-in tables, adding, updating and deleting objects with resequencing and cascades, an XML
 * export that imports back to identical text, transactions, and the queries the scheduling engine
 * relies on. Each test opens its own connection and disconnects at the end.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using ALRINO.Scheduler;
using Xunit;

namespace ALRINO.Tests
{
	public class DatabaseTests
	{
		/// <summary>
		/// Written as plug-in name, ':', then Name=type pairs. The types double, sky, string, bool
		/// and integer show as Decimal, Sky, String, True/False and Integer. A string type may
		/// carry a length in brackets.
		/// </summary>
		const string Moon = "MoonAvoid:Distance=double,Width=double";
		const string Sky = "SkyCondition:Condition=sky,Label=string(20),Strict=bool,Count=integer";

		static User NewUser(Database db, string name)
		{
			User u = new User(name, db);
			db.CurrentUser = u.ID;
			return u;
		}

		[Fact]
		public void ConnectFindsVersionUserAndConstraintsFromPlugInNames()
		{
			Database db = TestInstall.Connect(Moon, Sky);
			Assert.True(db.Version >= 1.8f);
			// A fresh install has no user, so CurrentUser is 0. After a user has been made,
			// reconnecting picks that user.
			Assert.Equal(0, db.CurrentUser);
			Assert.Equal(2, db.NumConstraints);
			int m = Array.IndexOf(db.ConstraintNames, "MoonAvoid");
			int s = Array.IndexOf(db.ConstraintNames, "SkyCondition");
			Assert.Equal(new[] { "Distance", "Width" }, db.ConstraintParamNames[m]);
			Assert.Equal(new[] { "Decimal", "Decimal" }, db.ConstraintParamTypeStrings[m]);
			Assert.Equal(new[] { "Sky", "String", "True/False", "Integer" }, db.ConstraintParamTypeStrings[s]);
			Assert.Equal(typeof(byte), db.ConstraintParamTypes[s][0]);

			int id = new User("Somebody", db).ID;
			db.Disconnect();
			db.Connect();
			Assert.Equal(id, db.CurrentUser);
			db.Disconnect();
		}

		[Fact]
		public void ConnectRefusesOldVersionMissingTableAndMissingInstall()
		{
			// This install's plug-in has no constraint table, so Connect fails while
			// ConnectNoConstraints succeeds.
			string dir = TestInstall.Create("Nothing");
			Database db = new Database();
			// a plug-in with no <Name>_Constraint table
			Assert.ThrowsAny<Exception>(() => db.Connect());

			db.ConnectNoConstraints();
			// A stored version below the supported one is refused with the message checked below.
			db.Command.CommandText = "UPDATE Constants SET Version = 1.7;";
			db.SafeExecuteNonQuery(db.Command);
			db.Disconnect();
			Exception e = Assert.ThrowsAny<Exception>(() => new Database().ConnectNoConstraints());
			Assert.Equal("Database version mismatch", e.Message);

			// With the install folder gone, connecting fails.
			Directory.Delete(dir, true);
			Assert.ThrowsAny<Exception>(() => new Database().ConnectNoConstraints());
		}

		[Fact]
		public void ConstraintValuesAreStoredUpdatedAndRemoved()
		{
			Database db = TestInstall.Connect(Moon, Sky);
			db.CreateExtensionTable("MoonAvoid", "Distance=double");	// exists already: unchanged
			NewUser(db, "Obs");
			Plan p = db.AddNewPlan(db.AddNewProject().ID);
			Observation o = db.AddNewObservation(p.ID);

			Constraint moon = o.Constraints["MoonAvoid"];
			// A constraint stays inactive until its values are set.
			Assert.False(moon.Active);
			moon.SetParamValue(0, 30.5);
			moon.SetParamValue(1, 2.0);
			Constraint sky = o.Constraints["SkyCondition"];
			sky.SetParamValue(0, (byte)2);
			// The apostrophe must survive the save.
			sky.SetParamValue(1, "it's clear");
			sky.SetParamValue(2, true);
			sky.SetParamValue(3, 7);
			o.Update(false);

			Observation again = db.Observation(o.ID);
			Assert.Equal(new object[] { 30.5, 2.0 }, again.Constraints["MoonAvoid"].ParamValue);
			Assert.Equal(new object[] { (byte)2, "it's clear", true, 7 }, again.Constraints["SkyCondition"].ParamValue);

			again.Constraints["MoonAvoid"].SetParamValue(0, 45.0);
			// DBNull clears a value, and the constraint becomes inactive again.
			again.Constraints["SkyCondition"].SetParamValue(0, DBNull.Value);
			again.Update(false);
			// The first object is stale until it is refreshed.
			o.Refresh();
			Assert.Equal(45.0, o.Constraints["MoonAvoid"].ParamValue[0]);
			Assert.False(o.Constraints["SkyCondition"].Active);

			// the values go with their observation
			db.DeleteObservation(o);
			db.Command.CommandText = "SELECT Count(*) FROM MoonAvoid_Constraint;";
			Assert.Equal(0, (int)db.SafeExecuteScalar(db.Command));
			db.Disconnect();
		}

		[Fact]
		public void ObjectsAreAddedUpdatedRefreshedAndDeletedWithResequencingAndCascade()
		{
			Database db = TestInstall.Connect();
			// Names are trimmed, and making a user with an existing name returns that user's ID.
			User u = NewUser(db, "  Smith ");
			Assert.Equal("Smith", u.Name);
			Assert.Equal(u.ID, new User("Smith", db).ID);
			u.Email = "s@example.org";
			u.Update();

			Project r = db.AddNewProject();
			Assert.Equal("New Project", r.Name);
			r.Name = "Quote \"and\" 'apostrophe'";
			r.Disabled = true;
			r.Update();
			Assert.Equal(r.Name, db.Project(r.ID).Name);
			Assert.True(db.Project(r.ID).Disabled);

			Plan p = db.AddNewPlan(r.ID);
			p.Earliest = new DateTime(2026, 12, 14, 20, 30, 15);
			p.BasePriority = 3;
			p.Priority = 2.5;
			p.BestEfforts = true;
			p.Update(false);
			Plan p2 = db.Plan(p.ID);
			Assert.Equal(new DateTime(2026, 12, 14, 20, 30, 15), p2.Earliest);
			// Setting Earliest marks it valid. Latest was never set, so it stays invalid.
			Assert.True(p2.EarliestValid);
			Assert.False(p2.LatestValid);
			Assert.Equal(2.5, p2.Priority);
			Assert.True(p2.BestEfforts);
			p.Name = "unsaved";
			// Refresh throws away the unsaved name.
			p.Refresh();
			Assert.Equal("New Plan", p.Name);

			Observation[] obs = Enumerable.Range(0, 3).Select(i => db.AddNewObservation(p.ID)).ToArray();
			Assert.Equal(new short[] { 0, 1, 2 }, obs.Select(o => o.Sequence));
			// A new observation gets 600 as its default time from previous.
			Assert.Equal(600, obs[1].Plan.Observations.Cast<Observation>().ElementAt(1).TimeFromPrevious);
			Image[] imgs = Enumerable.Range(0, 3).Select(i => db.AddNewImage(obs[2].ID)).ToArray();
			imgs[1].ExposureInterval = 30.5f;
			imgs[1].RepeatCount = 4;
			imgs[1].Update(false);
			// 30.5 s × 4 repeats = 122, so the two image sets left at their defaults add nothing.
			Assert.Equal(122, obs[2].TotalImageTime);

			db.DeleteImage(imgs[0]);
			Assert.Equal(new short[] { 0, 1 }, obs[2].Images.Cast<Image>().Select(i => i.Sequence));
			Assert.Equal(imgs[1].ID, ((Image)obs[2].Images[0]).ID);

			// Deleting the first observation resequences the rest from 0. The new first
			// observation's time from previous becomes 0.
			db.DeleteObservation(obs[0]);
			ArrayList left = p.Observations;
			Assert.Equal(new[] { obs[1].ID, obs[2].ID }, left.Cast<Observation>().Select(o => o.ID));
			Assert.Equal(new short[] { 0, 1 }, left.Cast<Observation>().Select(o => o.Sequence));
			Assert.Equal(0, ((Observation)left[0]).TimeFromPrevious);
			Assert.Equal(2, p.ObservationCount);

			// a lookup that fails is not taken for a missing user
			db.Command.CommandText = "UPDATE SavedQueries SET SQL = ? WHERE Name = ?;";
			db.Command.Parameters.AddWithValue("SQL", "SELECT ID, Name, NULL, Email FROM User_ WHERE Name = ?1;");
			db.Command.Parameters.AddWithValue("Name", "SelectUserByName");
			db.SafeExecuteNonQuery(db.Command);
			db.Command.Parameters.Clear();
			Assert.ThrowsAny<Exception>(() => new User("Smith", db));
			Assert.Single(db.Users());

			// Deleting a user also removes their projects, plans and image sets.
			db.DeleteUser(u);
			Assert.Empty(db.Users());
			Assert.Empty(db.Plans());
			db.Command.CommandText = "SELECT Count(*) FROM Image_;";
			Assert.Equal(0, (int)db.SafeExecuteScalar(db.Command));
			db.Disconnect();
		}

		[Fact]
		public void ExportThenImportGivesTheSameData()
		{
			// where decimals take a comma: the SQL and the file still take a point
			CultureInfo was = Thread.CurrentThread.CurrentCulture;
			// de-DE writes decimals with a comma.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Database db = TestInstall.Connect(Moon);
				User u = NewUser(db, "Exporter");
				u.Organization = "Obs & Co";
				u.Update();
				Project r = db.AddNewProject();
				r.Name = "Survey";
				r.Update();
				Plan p = db.AddNewPlan(r.ID);
				p.Name = "";
				p.Priority = 2.5;
				p.Latest = new DateTime(2026, 1, 2, 3, 4, 5);
				p.Update(false);
				Observation o = db.AddNewObservation(p.ID);
				o.Name = "M31";
				o.RA = 0.712;
				o.Dec = 41.27;
				// The value is changed after the first save, so the export has to show the updated
				// row.
				o.Constraints["MoonAvoid"].SetParamValue(0, 24.5);
				o.Constraints["MoonAvoid"].SetParamValue(1, 3.0);
				o.Update(false);
				o.Constraints["MoonAvoid"].SetParamValue(0, 25.5);
				o.Update(false);
				Image im = db.AddNewImage(o.ID);
				im.Filter = "R";
				im.ExposureInterval = 60.5f;
				im.Update(false);

				string first = Export(db);
				Assert.Contains("<Distance type=\"Decimal\" column=\"1\">25.5</Distance>", first);
				Assert.Contains("<ExposureInterval>60.50</ExposureInterval>", first);
				db.DeleteUser(u);
				Assert.Empty(db.Users());

				// Each User element is imported into a new user, which is made current first.
				XmlTextReader x = new XmlTextReader(new StringReader(first));
				x.WhitespaceHandling = WhitespaceHandling.Significant;
				while (x.Read())
					if (x.NodeType == XmlNodeType.Element && x.Name == "User")
					{
						User n = new User(db);
						db.CurrentUser = n.ID;
						n.ImportXml(x);
					}
				// The second export must match the first character for character.
				Assert.Equal(first, Export(db));
				db.Disconnect();
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = was;
			}
		}

		/// <summary>
		/// Wraps the export in the SchedulerData root element, as the browser's files do.
		/// </summary>
		static string Export(Database db)
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xw = new XmlTextWriter(sw);
			xw.WriteStartElement("SchedulerData");
			db.ExportXml(xw);
			xw.WriteEndElement();
			xw.Close();
			return sw.ToString();
		}

		[Fact]
		public void TransactionsCommitAndRollBack()
		{
			Database db = TestInstall.Connect(Moon);
			NewUser(db, "T");
			db.BeginTransaction();
			Project r = db.AddNewProject();
			Observation o = db.AddNewObservation(db.AddNewPlan(r.ID).ID);
			o.Constraints["MoonAvoid"].SetParamValue(0, 10.0);
			o.Constraints["MoonAvoid"].SetParamValue(1, 1.0);
			o.Update(false);
			// The rollback also undoes the constraint row. A commit with no open transaction
			// throws, and so does a nested begin.
			db.RollbackTransaction();
			Assert.Empty(db.Projects());
			Assert.Throws<ApplicationException>(() => db.CommitTransaction());

			db.BeginTransaction();
			Assert.Throws<ApplicationException>(() => db.BeginTransaction());
			db.AddNewProject();
			db.CommitTransaction();
			Assert.Single(db.Projects());
			db.Disconnect();
		}

		[Fact]
		public void SchedulerEngineCallsWorkOnRowsMade()
		{
			Database db = TestInstall.Connect();
			User u = NewUser(db, "Engine");
			Project r = db.AddNewProject();
			Plan[] p = Enumerable.Range(0, 6).Select(i => db.AddNewPlan(r.ID)).ToArray();
			DateTime now = new DateTime(2026, 12, 14, 22, 0, 0);
			for (int i = 0; i < 6; i++)
			{
				// Status is set to the loop index, so p[2] is Running. Base priorities run from 2
				// to 7, and only the plan at index 1 gets a deferral that has already expired.
				p[i].Status = (Plan.StatusValue)i;
				p[i].BasePriority = (short)(i + 2);
				if (i == 1)
					p[i].DeferralExpires = now.AddMinutes(-1);
				p[i].Update(false);
			}
			Assert.Equal(new[] { p[2].ID }, db.Plans(Plan.StatusValue.Running).Cast<Plan>().Select(x => x.ID));
			Assert.Equal(5, db.PlansExcept(Plan.StatusValue.Running).Count);
			Assert.Equal(1, db.NumRunningPlans);
			Assert.Empty(db.DirtyPlanIDs);
			// A plan's ID shows up in DirtyPlanIDs only after UpdateStatus is called on it.
			p[0].UpdateStatus();
			Assert.Equal(new[] { p[0].ID }, db.DirtyPlanIDs.Cast<int>());

			Observation o = db.AddNewObservation(p[2].ID);
			o.Status = Observation.StatusValue.Running;
			o.StartTime = now;
			o.EstimatedTime = 90;
			o.Update(false);
			Database.ObsNominalTimes t = (Database.ObsNominalTimes)db.NominalTimesForRunningObservations().Cast<object>().Single();
			Assert.Equal(o.Name, t.ObservationName);
			// The end time is the start time plus EstimatedTime in seconds: 90 here.
			Assert.Equal(now.AddSeconds(90), t.EndTime);

			Observation a = db.AddNewObservation(p[0].ID);
			a.AcquireNow = true;
			a.Update(false);
			Assert.Equal(a.ID, db.ObservationToAcquire.ID);

			// pending (2) and deferred (3): minimum goes to 1, mean to 2
			db.NormalizePriorities();
			Assert.Equal(1.0, db.Plan(p[0].ID).Priority, 6);
			Assert.Equal(3.0, db.Plan(p[1].ID).Priority, 6);

			Assert.Equal(1, db.MarkDeferredPlansPending(now));
			Assert.Equal(2, db.MarkUncompletedPlansPending());	// Running, Failed
			Assert.Equal(new[] { Plan.StatusValue.Pending, Plan.StatusValue.Pending, Plan.StatusValue.Pending, Plan.StatusValue.Completed, Plan.StatusValue.Pending, Plan.StatusValue.Disabled },
				p.Select(x => db.Plan(x.ID).Status).ToArray());
			// Only the one Completed plan is deleted.
			Assert.Equal(1, db.DeleteCompletedPlans());
			db.Disconnect();
		}
	}
}
