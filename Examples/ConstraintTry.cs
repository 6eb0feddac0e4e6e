// Example: does the scheduler's part for one constraint plug-in and no more. It loads
// ConstraintPlugIns/<Name>Constraint.dll, hands the plug-in a host whose sky values come from the
// command line, sets the target and Param, and prints what Allowable() says.
//   mono ConstraintTry.exe <Name> key=value ...
// keys: ra dec alt lst (hours or degrees), utc, param (comma-separated, empty for null),
//   moondist phase moondown hrsrise hrsset sky (Poor, Fair, Good, Excellent), rise set (UTC, or never)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using ALRINO.Scheduler;

/// <summary>
/// A command-line host that gives one constraint plug-in the sky values it asks for and prints what
/// the plug-in decides, so a plug-in can be tried without the scheduler. Every host member reads
/// its answer from the key=value pairs in a; a key that is missing reads as 0.
/// </summary>
class ConstraintTry : IConstraintHost
{
	/// <summary>
	/// Command-line values keyed by the text before the first '='. A key given twice keeps its last
	/// value.
	/// </summary>
	Dictionary<string, string> a = new Dictionary<string, string>();

	string Get(string key, string dflt) { return a.ContainsKey(key) ? a[key] : dflt; }
	/// <summary>
	/// A key that is missing reads as "0", so any sky value that is not given becomes zero.
	/// </summary>
	double Num(string key) { return double.Parse(Get(key, "0"), CultureInfo.InvariantCulture); }
	/// <summary>
	/// Returns the rise or set time for key. A value of "never", or a missing key, throws
	/// NeverRiseException when rise is true and NeverSetException otherwise, which is how the host
	/// says a body never crosses the altitude.
	/// </summary>
	DateTime Time(string key, bool rise)
	{
		string v = Get(key, "never");
		if (v == "never")
		{
			if (rise) throw new NeverRiseException("never rises");
			throw new NeverSetException("never sets");
		}
		return DateTime.Parse(v, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Registration is accepted and nothing is recorded.
	/// </summary>
	public bool Register(IConstraintPlugIn ipi) { return true; }
	public void Log(string message, LogLevel level) { Console.WriteLine("log (" + level + "): " + message); }
	public DateTime RiseTime(double RA, double Dec, double Altitude) { return Time("rise", true); }
	public DateTime SetTime(double RA, double Dec, double Altitude) { return Time("set", false); }
	public void SunEphem(DateTime UtcTime, out double RA, out double Dec) { RA = Num("sunra"); Dec = Num("sundec"); }
	public void MoonEphem(DateTime UtcTime, out double RA, out double Dec) { RA = Num("moonra"); Dec = Num("moondec"); }
	public double SunAltitude { get { return Num("sunalt"); } }
	public double HoursToSunrise { get { return Num("hrssunrise"); } }
	public bool IsMoonDown { get { return bool.Parse(Get("moondown", "false")); } }
	/// <summary>
	/// A value of "never" throws, as in Time. A key that is missing reads as "" here, so it does
	/// not throw and Num returns 0.
	/// </summary>
	public double HoursToMoonrise { get { if (Get("hrsrise", "") == "never") throw new NeverRiseException(); return Num("hrsrise"); } }
	public double HoursToMoonset { get { if (Get("hrsset", "") == "never") throw new NeverSetException(); return Num("hrsset"); } }
	public double MoonDistance(double RA, double Dec) { return Num("moondist"); }
	public double MoonPhase { get { return Num("phase"); } }
	public double MoonIllumination { get { return Num("illum"); } }
	/// <summary>
	/// The name given must match a SkyConditionValue member, and the match is case-sensitive. A
	/// missing key gives Good.
	/// </summary>
	public SkyConditionValue SkyCondition { get { return (SkyConditionValue)Enum.Parse(typeof(SkyConditionValue), Get("sky", "Good")); } }

	/// <summary>
	/// Converts one comma-separated param value to the type named in its spec, which is in
	/// Name=type form. For example, "Label=string(20)" has the length cut off, leaving "string",
	/// and "Condition=sky" parses to a byte. Empty text gives null, and a type that is not known
	/// keeps the text as it is.
	/// </summary>
	static object Typed(string text, string spec)
	{
		if (text == "") return null;
		switch (spec.Split('=')[1].Split('(')[0].Trim().ToLower())
		{
			case "integer": return int.Parse(text);
			case "double": return double.Parse(text, CultureInfo.InvariantCulture);
			case "bool": return bool.Parse(text);
			case "sky": return byte.Parse(text);
			default: return text;
		}
	}

	/// <summary>
	/// args[0] is the plug-in name and the remaining args are key=value pairs. For example,
	/// "param=45,3" stores "45,3" under "param", because the value is everything after the first
	/// '='.
	/// </summary>
	static void Main(string[] args)
	{
		ConstraintTry host = new ConstraintTry();
		for (int i = 1; i < args.Length; i++)
			host.a[args[i].Split('=')[0]] = args[i].Substring(args[i].IndexOf('=') + 1);
		string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
		// The DLL is looked for in a ConstraintPlugIns folder beside this executable.
		Assembly asm = Assembly.LoadFrom(Path.Combine(Path.Combine(dir, "ConstraintPlugIns"), args[0] + "Constraint.dll"));
		foreach (Type t in asm.GetTypes())
		{
			// Every type in the DLL that implements IConstraintPlugIn is created and tried in
			// turn.
			if (!typeof(IConstraintPlugIn).IsAssignableFrom(t)) continue;
			IConstraintPlugIn p = (IConstraintPlugIn)Activator.CreateInstance(t);
			// Host is assigned before the target, UTC and Param are set and before Allowable is
			// called.
			p.Host = host;
			p.RA = host.Num("ra");
			p.Dec = host.Num("dec");
			p.Alt = host.Num("alt");
			p.LST = host.Num("lst");
			p.UTC = DateTime.Parse(host.Get("utc", "2026-12-14T22:00:00"), CultureInfo.InvariantCulture);
			// Param gets one slot per spec. Specs with no matching value get null, so an empty or
			// missing param makes the first slot null as well. For example, the specs
			// "A=double,B=double" with param "2" give { 2.0, null }.
			string[] specs = p.ParamSpec.Split(',');
			string[] vals = host.Get("param", "").Split(',');
			object[] param = new object[specs.Length];
			for (int i = 0; i < specs.Length; i++)
				param[i] = Typed(i < vals.Length ? vals[i] : "", specs[i]);
			p.Param = param;
			Console.WriteLine(p.Name + ": " + p.Allowable());
			// "s" prints the time in sortable ISO 8601 form.
			Console.WriteLine("EstimatedTime: " + p.EstimatedTime.ToString("s"));
			Console.WriteLine("FailureReason: " + p.FailureReason);
		}
	}
}
