using System;
using System.Globalization;

namespace ALRINO.Profile
{
	/// <summary>
	/// A store of settings kept as entries grouped into sections. Typed reads fall back to the
	/// given default when the entry is missing or its text does not convert.
	/// </summary>
	public abstract class Profile
	{
		/// <summary>
		/// The stored text of an entry, or null when the entry is missing.
		/// </summary>
		public abstract string GetText(string section, string entry);

		/// <summary>
		/// Stores the value as text; a null value removes the entry.
		/// </summary>
		public abstract void SetValue(string section, string entry, object value);

		public string GetValue(string section, string entry, string defaultValue)
		{
			string s = GetText(section, entry);
			return (s == null) ? defaultValue : s;
		}

		public int GetValue(string section, string entry, int defaultValue)
		{
			int v;
			return int.TryParse(GetText(section, entry), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public double GetValue(string section, string entry, double defaultValue)
		{
			double v;
			return double.TryParse(GetText(section, entry), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public bool GetValue(string section, string entry, bool defaultValue)
		{
			bool v;
			return bool.TryParse(GetText(section, entry), out v) ? v : defaultValue;
		}
	}
}
