using System;
using System.Data.OleDb;
using System.IO;
using ALRINO.Scheduler;
using Microsoft.Win32;
using Xunit;

// The install path is kept in the registry, which every test shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALRINO.Tests
{
	/// <summary>
	/// An install folder of the test's own: a database made from the shipped schema, plug-in file
	/// names in ConstraintPlugIns/, and the registry's InstallPath pointing at it.
	/// </summary>
	static class TestInstall
	{
		public static string Here { get { return Path.GetDirectoryName(typeof(TestInstall).Assembly.Location); } }

		public static string Create(params string[] plugIns)
		{
			string dir = Path.Combine(Path.GetTempPath(), "alrino-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(dir, "ConstraintPlugIns"));
			JetEngine.CreateDatabase(Path.Combine(dir, "SchedulerData.mdb"), Path.Combine(Here, "SchedulerData.sql"));
			foreach (string p in plugIns)
				File.WriteAllBytes(Path.Combine(dir, "ConstraintPlugIns", p + "Constraint.dll"), new byte[0]);
			using (RegistryKey k = Registry.LocalMachine.CreateSubKey(Database.RegistryKey))
				k.SetValue("InstallPath", dir);
			return dir;
		}

		/// <summary>
		/// A connected database with the extension tables of the given "Name:Spec" constraints.
		/// </summary>
		public static Database Connect(params string[] constraints)
		{
			string[] names = Array.ConvertAll(constraints, c => c.Split(':')[0]);
			Create(names);
			Database db = new Database();
			db.ConnectNoConstraints();
			foreach (string c in constraints)
				db.CreateExtensionTable(c.Split(':')[0], c.Split(':')[1]);
			db.Disconnect();
			db.Connect();
			return db;
		}
	}
}
