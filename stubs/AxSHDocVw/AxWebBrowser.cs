// STAND-IN for the web browser control (a renderer that cannot run here): a plain read-only text
// control whose Navigate shows the text of the local page it is given.
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : TextBox
	{
		public AxWebBrowser()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Vertical;
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			string path = Regex.Replace(URL, "^file:/*", "/");
			try
			{
				string html = File.ReadAllText(path);
				html = Regex.Replace(html, @"<(head|script|style)[^>]*>.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
				html = Regex.Replace(html, @"<(br|p|h\d|li|tr|div)\b[^>]*>", "\r\n", RegexOptions.IgnoreCase);
				html = Regex.Replace(html, "<[^>]*>", "");
				html = Regex.Replace(html, @"[ \t]+", " ");
				Text = System.Net.WebUtility.HtmlDecode(Regex.Replace(html, @"(\s*\r?\n)+\s*", "\r\n")).Trim();
			}
			catch (Exception e)
			{
				Text = "Cannot show " + URL + ": " + e.Message;
			}
		}
	}
}
