using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ALRINO.Scheduler
{
    /// <summary>
    /// <para>Static utility class for converting between sexagesimal strings in the format
    /// "123:45:56.7" and double values. In formatted strings, the format 123:45:56.7 is
    /// HHH:MM:SS.SS. If DecimalDigits is 0, then the string will look like "123:45:56".</para>
    /// <para>There is no RA or Dec specific method, so caller is responsible for handling
    /// the differences (e.g., RA is expressed in hours, so it must be multiplied/divided by
    /// 15 (degrees per hour) when being formatted or parsed.</para>
    /// </summary>
    public class Sexagesimal
    {
        private Sexagesimal()
        {
        }

		/// <summary>
		/// Parse the string and extract up to three sexagesimal fields, with a decimal
		/// allowed in the lowest record
		/// </summary>
		/// <param name="SexagesimalString">Sexagesimal representation to parse</param>
		/// <returns>Value in decimal degrees</returns>
		public static double Parse(string SexagesimalString)
		{
			//
			// This will handle the incoming sexagesimal string
			//

			string s = SexagesimalString.Trim();
			// Blank or whitespace-only input parses as zero rather than throwing.
			if (s == "")
				return 0;

			// is there a minus sign? if so, we'll remember, strip it off and multiply the result
			int minusSign = 1;
			if (s[0] == '-') 
			{
				minusSign = -1;
				s = s.Substring(1);
			}

			// Any run of non-digit, non-dot characters acts as a separator, so "12:30:00", "12h
			// 30m 00s" and "12 30 00" all parse alike; a fourth field is ignored.
			Regex Parser = new Regex("[0-9\\.]+");
			MatchCollection M = Parser.Matches(s);
			if (M.Count==0)
				return 0;

			double Value = Convert.ToDouble(M[0].Value, CultureInfo.InvariantCulture);

			if (M.Count>1)
			{
				Value+=Convert.ToDouble(M[1].Value, CultureInfo.InvariantCulture)/60;
				if (M.Count>2)
					Value+=Convert.ToDouble(M[2].Value, CultureInfo.InvariantCulture)/3600;
			}
			// The sign is applied to the whole sum, so "-10:30" gives -10.5, not -9.5.
			return Value*minusSign;
		}

		/// <summary>
		/// Generic formatting
		/// </summary>
		/// <param name="Value">Sexagesimal value to be formatted, in decimal degrees</param>
		/// <param name="Delimiter1">Delimiter for minutes field (e.g., "h ")</param>
		/// <param name="Delimiter2">Delimiter for seconds field (e.g., "m ")</param>
		/// <param name="Delimiter3">Seconds field unit (e.g., "s ")</param>
		/// <param name="DecimalDigits">Number of decimal digits to include in seconds field</param>
		/// <returns>Value expressed as a string with the indicated delimiters and precision</returns>
        public static string Format(double Value, string Delimiter1, string Delimiter2, string Delimiter3, int DecimalDigits)
        {
            int Sign = 1;
            if (Value<0)
            {
                Sign=-1;
                Value=-Value;
            }
            // The magnitude is split after the sign is removed, so negatives floor toward zero;
            // e.g. 10.5 gives HH=10, MM=30, d1=0.
            int HH = (int)Math.Floor(Value);
            double d = (Value-HH)*60;
            int MM = (int)Math.Floor(d);

            double d1=(d-MM)*60;
            
            String f = "00";
            if (DecimalDigits>0)
            {
                f+='.';
                for (int i=0;i<DecimalDigits;i++)
                    f+='0';
            }

            String s = d1.ToString(f, CultureInfo.InvariantCulture);

            // Rounding the seconds can give "60", e.g. 59.996 with two digits; that carries into
            // minutes and, at MM=60, into hours. Hours are not wrapped, so 23:59:59.999 can become
            // 24:00:00.
            if (s.Substring(0,2)=="60")
            {
                d1 = 0;
                s = d1.ToString(f, CultureInfo.InvariantCulture) ;
                MM++;
                if (MM==60)
                {
                    MM = 0;
                    HH = HH+1;
                }
            }


            // Hours are at least two digits; a value of 100 or more prints all its digits.
            String hh = HH.ToString("00");
            if (Sign<0)
                hh = "-"+hh;
            return hh+Delimiter1+MM.ToString("00")+Delimiter2+s+Delimiter3;
        }

		/// <summary>
		/// Format as HH:MM:SS or HH:MM:SS.ss
		/// </summary>
		/// <param name="Value">Value in decimal degrees</param>
		/// <param name="DecimalDigits">Number of decimal digits, 0 = none</param>
		/// <returns>Formatted time string</returns>
        public static string FormatHMS(double Value, int DecimalDigits)
        {
            return Format(Value,":", ":","",DecimalDigits);
        }

		/// <summary>
		/// Format as HH:MM:SS (no decimals)
		/// </summary>
		/// <param name="Value">Value in decimal degrees</param>
		/// <returns>Formatted time string</returns>
        public static string FormatHMS(double Value)
        {
            return Format(Value,":", ":","",0);
        }

		/// <summary>
		/// Format as DDD° MM' SS" or DDD° MM' SS.ss"
		/// </summary>
		/// <param name="Value">Value in decimal degrees</param>
		/// <param name="DecimalDigits">Number of decimal digits</param>
		/// <returns>Formatted angle string</returns>
        public static string FormatDMS(double Value, int DecimalDigits)
        {
            return Format(Value,"° ", "' ","\" ", DecimalDigits);
        }

		/// <summary>
		/// Format as DDD° MM' SS" (no decimals)
		/// </summary>
		/// <param name="Value">Value in decimal degrees</param>
		/// <returns>Formatted angle string</returns>
        public static string FormatDMS(double Value)
        {
            return Format(Value,"° ", "' ","\" ",0);
        }

    }
}
