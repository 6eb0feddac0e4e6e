/*
 * Reads a text observing plan line by line into a list of Target objects, each carrying its image
 * sets. Read keeps two kinds of state across lines: standing settings (the count, interval,
 * binning and filter lists, subframe and folder) and a pending Target that gathers comments and
 * one-shot directives until a target line claims it. Each line is parsed inside its own try, so a
 * bad line is logged and skipped while parsing goes on. Errors reach the logger only after Init
 * has supplied one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ALRINO.ACP
{
	/// <summary>
	/// One group of exposures of a target: Count images of Interval seconds.
	/// </summary>
	public class ImageSet
	{
		public short Count = 1;
		public float Interval;		// seconds
		public short Binning = 1;
		public string FilterName = "";
		public float SubFrame = 1.0f;	// fraction of the chip, 1 for all of it
	}

	/// <summary>
	/// A target of an observing plan with the directives that preceded it.
	/// </summary>
	public class Target
	{
		public enum TargetType { Radec, Deepsky, Planetary, MpcOrb, Ephemeris, NakedEphemeris, TleElements, GuideCamera, PositionAngle }

		public string Name = "";
		public string TargetLine = "";
		public TargetType Type;
		/// <summary>
		/// RA and Dec stay NaN unless the target line gave coordinates.
		/// </summary>
		public double RA = double.NaN;		// hours
		public double Dec = double.NaN;		// degrees
		public double PA;
		public string Elements = "";
		public List<string> Comments = new List<string>();
		public int Repeat = 1;
		public string Directory = "";
		public List<ImageSet> ImageSets = new List<ImageSet>();
		public float Dither;
		public bool Stack, Calibrate, AutoFocus, OrbTrack, NoPreview, NoSolve, NonImage, AutoGuide, Pointing;
		public int Defocus;
		public List<string> WaitUntil = new List<string>();
		public int WaitFor;			// seconds
		public int WaitInLimits;		// minutes
	}

	/// <summary>
	/// Compiles a text observing plan. Lines starting with ';' are comments, kept with the next
	/// target; '#' lines are directives; any other line is a target: "name", a planet's name, or
	/// "name&lt;tab&gt;RA&lt;tab&gt;Dec[&lt;tab&gt;PA]" with RA in hours and Dec in degrees (decimal or
	/// sexagesimal). #count, #interval, #binning and #filter take comma-separated lists, one entry
	/// an image set, and hold with #subframe and #dir until changed; the other directives apply to
	/// the next target only.
	/// </summary>
	public class Plan
	{
		public delegate void CompilerLogger(string message);

		static readonly string[] Planets = { "Mercury", "Venus", "Moon", "Mars", "Jupiter", "Saturn", "Uranus", "Neptune", "Pluto" };

		private CompilerLogger m_Log;
		private List<Target> m_Targets = new List<Target>();

		public List<Target> Targets { get { return m_Targets; } }

		/// <summary>
		/// Only the logger is kept; with none set, Log drops every message.
		/// </summary>
		public void Init(CompilerLogger logger, string caller)
		{
			m_Log = logger;
		}

		public void Term()
		{
			// Replaces the list, so a list taken earlier from Targets keeps its contents.
			m_Targets = new List<Target>();
		}

		/// <summary>Reads the plan; logs each bad line and returns false if there was one.</summary>
		public bool Read(string path)
		{
			m_Targets.Clear();
			bool ok = true;
			// A null intervals list means no #interval has been seen, which makes targets NonImage
			// with no image sets.
			string[] counts = { "1" }, intervals = null, binnings = { "1" }, filters = { "" };
			float subframe = 1.0f;
			string dir = "";
			// Collects comments and one-shot directives for the target line that comes next.
			Target next = new Target();
			string[] lines = File.ReadAllLines(path);
			for (int n = 1; n <= lines.Length; n++)
			{
				// Trimming first lets indented ';' and '#' lines be recognised.
				string line = lines[n - 1].Trim();
				if (line == "")
					continue;
				try
				{
					if (line.StartsWith(";"))
					{
						next.Comments.Add(line);
						continue;
					}
					if (line.StartsWith("#"))
					{
						// The directive word ends at the first space or tab and is lowercased, so
						// "#COUNT 3" works.
						int sp = line.IndexOfAny(new char[] { ' ', '\t' });
						string word = ((sp < 0) ? line : line.Substring(0, sp)).ToLowerInvariant();
						string arg = (sp < 0) ? "" : line.Substring(sp + 1).Trim();
						switch (word)
						{
							// Lists are checked here so bad entries are reported on the
							// directive's own line; they are parsed again at each target.
							case "#count": counts = List(arg); Number(counts, 1, short.MaxValue); break;
							case "#interval": intervals = List(arg); Number(intervals, 0, 1e6); break;
							case "#binning": binnings = List(arg); Number(binnings, 1, 16); break;
							case "#filter": filters = List(arg); break;
							case "#subframe": subframe = (float)Number(arg, 0.01, 1); break;
							case "#dir": dir = arg; break;
							case "#repeat": next.Repeat = (int)Number(arg, 1, 1000); break;
							// A bare #dither means 1.
							case "#dither": next.Dither = (arg == "") ? 1.0f : (float)Number(arg, 0, 100); break;
							case "#stack": next.Stack = true; break;
							case "#calibrate": next.Calibrate = true; break;
							case "#autofocus": next.AutoFocus = true; break;
							case "#orbtrack": next.OrbTrack = true; break;
							case "#nopreview": next.NoPreview = true; break;
							case "#nosolve": next.NoSolve = true; break;
							case "#autoguide": next.AutoGuide = true; break;
							case "#pointing": next.Pointing = true; break;
							case "#defocus": next.Defocus = (int)Number(arg, -100000, 100000); break;
							case "#waituntil": if (arg == "") throw new FormatException("#waituntil needs a time"); next.WaitUntil.Add(arg); break;
							case "#waitfor": next.WaitFor = (int)Number(arg, 0, 1e6); break;
							case "#waitinlimits": next.WaitInLimits = (int)Number(arg, 0, 1e4); break;
							// Thrown errors are caught below; directives read before this line
							// keep their effect.
							default: throw new FormatException("unknown directive " + word);
						}
						continue;
					}

					// The pending Target is replaced before the line is parsed, so if this line
					// throws, its comments and directives are discarded with it.
					Target t = next;
					next = new Target();
					t.TargetLine = line;
					t.Directory = dir;
					// Fields are split on tabs only, so "M 31" is a single name.
					string[] f = line.Split('\t');
					t.Name = f[0].Trim();
					// Planet names match in any case: "mars" becomes "Mars" and Planetary. A line
					// with exactly two fields throws below.
					if (f.Length == 1)
						t.Type = (Array.IndexOf(Planets, Capital(t.Name)) >= 0) ? Target.TargetType.Planetary : Target.TargetType.Deepsky;
					else if (f.Length >= 3)
					{
						t.Type = Target.TargetType.Radec;
						t.RA = Sexagesimal(f[1], 0, 24);
						t.Dec = Sexagesimal(f[2], -90, 90);
						if (f.Length > 3)
							t.PA = Number(f[3], -360, 360);
					}
					else
						throw new FormatException("a target line is a name, or a name, RA and Dec separated by tabs");
					if (t.Type == Target.TargetType.Planetary)
						t.Name = Capital(t.Name);
					if (intervals == null)
						t.NonImage = true;
					else
					{
						// The longest list sets the number of image sets, and shorter lists repeat
						// their last entry. With counts {5}, intervals {60,120,300} and filters
						// {R,V}, the sets are (5,60,R), (5,120,V) and (5,300,V).
						int sets = Math.Max(Math.Max(counts.Length, intervals.Length), Math.Max(binnings.Length, filters.Length));
						for (int i = 0; i < sets; i++)
						{
							ImageSet s = new ImageSet();
							s.Count = (short)Number(At(counts, i), 1, short.MaxValue);
							s.Interval = (float)Number(At(intervals, i), 0, 1e6);
							s.Binning = (short)Number(At(binnings, i), 1, 16);
							s.FilterName = At(filters, i);
							// Every image set of a target shares the current subframe.
							s.SubFrame = subframe;
							t.ImageSets.Add(s);
						}
					}
					m_Targets.Add(t);
				}
				catch (Exception e)
				{
					Log("ERROR: line " + n + ": \"" + lines[n - 1].Trim() + "\": " + e.Message);
					ok = false;
				}
			}
			return ok;
		}

		private void Log(string message)
		{
			if (m_Log != null)
				m_Log(message);
		}

		static string Capital(string s)
		{
			return (s.Length == 0) ? s : s.Substring(0, 1).ToUpperInvariant() + s.Substring(1).ToLowerInvariant();
		}

		static string[] List(string arg)
		{
			// An empty argument yields one empty entry: an empty filter name for #filter, or a
			// parse error for the numeric lists.
			string[] a = arg.Split(',');
			for (int i = 0; i < a.Length; i++)
				a[i] = a[i].Trim();
			return a;
		}

		// A list shorter than another repeats its last entry.
		static string At(string[] list, int i)
		{
			// Split always returns at least one element, so clamping to the last index is always
			// valid.
			return list[Math.Min(i, list.Length - 1)];
		}

		static void Number(string[] list, double min, double max)
		{
			foreach (string s in list)
				Number(s, min, max);
		}

		static double Number(string s, double min, double max)
		{
			// Uses the invariant culture, so '.' is the decimal separator; text that is not a
			// number throws FormatException. Both bounds are inclusive.
			double d = double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (d < min || d > max)
				throw new FormatException(s + " is outside " + min + " to " + max);
			return d;
		}

		static double Sexagesimal(string s, double min, double max)
		{
			s = s.Trim();
			// Accepts an optional sign followed by one to three numbers separated by colons or
			// whitespace, such as "12:30:45.5" or "-05 20".
			if (!System.Text.RegularExpressions.Regex.IsMatch(s, @"^[-+]?\d+(\.\d+)?([:\s]+\d+(\.\d+)?){0,2}$"))
				throw new FormatException("\"" + s + "\" is not a coordinate");
			// The leading '+' is removed before parsing.
			double d = ALRINO.Scheduler.Sexagesimal.Parse(s.TrimStart('+'));
			if (d < min || d > max)
				throw new FormatException(s + " is outside " + min + " to " + max);
			return d;
		}
	}
}
