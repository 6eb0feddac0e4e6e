/*
 * Tests the XML settings store, the scheduler's sun-down altitude setting, and sexagesimal parsing
 * and formatting. Values are stored by section and entry, and each test uses a fresh temp file
 * name. The culture test swaps the thread culture and always restores it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using ALRINO.Profile;
using ALRINO.Scheduler;
using Xunit;

namespace ALRINO.Tests
{
	public class ProfileTests
	{
		static string TempFile()
		{
			// Only builds a unique name; the file does not exist yet.
			return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
		}

		[Fact]
		public void ValuesWrittenReadBackAfterReopening()
		{
			string f = TempFile();
			// Creating an Xml object does not create the file; the first SetValue does.
			Assert.False(File.Exists(f));
			Xml p = new Xml(f);
			p.SetValue("receiver", "broker port", 8099);
			p.SetValue("receiver", "broker address", "localhost");
			p.SetValue("email alerts", "enable emails", true);
			p.SetValue("engine", "sun down altitude", -15.5);
			Assert.True(File.Exists(f));

			// A second object reads the values back from disk. The type of the default argument
			// decides the typed overload, and 0d below asks for a double.
			Xml q = new Xml(f);
			Assert.Equal(8099, q.GetValue("receiver", "broker port", 0));
			Assert.Equal("localhost", q.GetValue("receiver", "broker address", ""));
			Assert.True(q.GetValue("email alerts", "enable emails", false));
			Assert.Equal(-15.5, q.GetValue("engine", "sun down altitude", 0d));
			File.Delete(f);
		}

		[Fact]
		public void MissingOrUnreadableEntriesGiveDefaultsAndNullRemoves()
		{
			string f = TempFile();
			Xml p = new Xml(f);
			Assert.Equal("dflt", p.GetValue("a", "b", "dflt"));
			Assert.Equal(7, p.GetValue("a", "b", 7));
			// Reading missing entries gives the defaults and still writes no file.
			Assert.False(File.Exists(f));

			p.SetValue("a", "b", "not a number");
			// A stored string that cannot be read as the requested type gives back the default.
			Assert.Equal(7, p.GetValue("a", "b", 7));
			Assert.True(p.GetValue("a", "b", true));

			// Setting null removes the entry, which a new object reading the file confirms.
			p.SetValue("a", "b", null);
			Assert.Equal("gone", new Xml(f).GetValue("a", "b", "gone"));
			File.Delete(f);
		}

		[Fact]
		public void SunDownAltComesFromSchedulerFileOrDefaultsToMinus12()
		{
			// Scheduler.exe.xml sits beside the test assembly, and it is deleted first so the
			// built-in default shows.
			string f = Path.Combine(Path.GetDirectoryName(typeof(ProfileTests).Assembly.Location), "Scheduler.exe.xml");
			File.Delete(f);
			Assert.Equal(-12d, new SchedulerConfig().SunDownAlt);
			// The value is written as an integer and read back as a double.
			new Xml(f).SetValue("engine", "sun down altitude", -18);
			Assert.Equal(-18d, new SchedulerConfig().SunDownAlt);
			File.Delete(f);
		}
	}

	public class SexagesimalTests
	{
		[Fact]
		public void ParseTakesAnySeparatorsAndSignsTheWholeValue()
		{
			Assert.Equal(12.5, Sexagesimal.Parse("12:30:00"));
			Assert.Equal(12.5, Sexagesimal.Parse("12h 30m 00s"));
			// The sign covers the whole value: " -10 30 " gives -10.5, not -9.5.
			Assert.Equal(-10.5, Sexagesimal.Parse(" -10 30 "));
			Assert.Equal(1 + 1 / 60.0 + 1.5 / 3600, Sexagesimal.Parse("01:01:01.5"), 9);
			// Blank or unreadable input gives 0.
			Assert.Equal(0, Sexagesimal.Parse("   "));
			Assert.Equal(0, Sexagesimal.Parse("abc"));
		}

		[Fact]
		public void FormatSignsTheWholeValueAndCarriesSixtySeconds()
		{
			Assert.Equal("-10:30:00", Sexagesimal.FormatHMS(-10.5));
			Assert.Equal("05:04:03.20", Sexagesimal.FormatHMS(5 + 4 / 60.0 + 3.2 / 3600, 2));
			// At two decimals, 59.996 s rounds to 60.00 and carries up to 13:00:00.00.
			Assert.Equal("13:00:00.00", Sexagesimal.FormatHMS(12 + 59 / 60.0 + 59.996 / 3600, 2));
			// With no decimals, 59.9 s carries up to 24:00:00 rather than wrapping to zero.
			Assert.Equal("24:00:00", Sexagesimal.FormatHMS(23 + 59 / 60.0 + 59.9 / 3600));
			Assert.Equal("123° 45' 00\" ", Sexagesimal.FormatDMS(123.75));
		}

		[Fact]
		public void DecimalSecondsKeepTheirPointWhereDecimalsTakeAComma()
		{
			CultureInfo was = Thread.CurrentThread.CurrentCulture;
			// The de-DE culture uses a comma as its decimal separator, but seconds must still be
			// parsed and written with a point.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.Equal(1 + 1 / 60.0 + 1.5 / 3600, Sexagesimal.Parse("01:01:01.5"), 9);
				Assert.Equal("05:04:03.20", Sexagesimal.FormatHMS(5 + 4 / 60.0 + 3.2 / 3600, 2));
			}
			finally
			{
				// The thread's culture is restored in the finally block so later tests on this
				// thread keep their own culture.
				Thread.CurrentThread.CurrentCulture = was;
			}
		}
	}
}
