/*
 * Reads and writes named values in one XML file of sections and entries. Each call re-reads the
 * whole file through Load and finds the section and then the entry through Find. SetValue saves
 * the file after every change, so the only state kept between calls is the path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ALRINO.Profile
{
	/// <summary>
	/// A profile kept in one XML file:
	/// &lt;profile&gt;&lt;section name="..."&gt;&lt;entry name="..."&gt;value&lt;/entry&gt;&lt;/section&gt;&lt;/profile&gt;.
	/// The file is created on the first write.
	/// </summary>
	public class Xml : Profile
	{
		private string m_Path;

		public Xml(string path)
		{
			m_Path = path;
		}

		/// <summary>
		/// When the file is missing this returns a document that holds only the profile root, so
		/// nothing reaches disk until SetValue saves.
		/// </summary>
		private XmlDocument Load()
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(m_Path))
				doc.Load(m_Path);
			else
				doc.AppendChild(doc.CreateElement("profile"));
			return doc;
		}

		/// <summary>
		/// Only direct children are searched and the first match wins, so a later element with the
		/// same name is never read or changed.
		/// </summary>
		private static XmlElement Find(XmlNode parent, string tag, string name)
		{
			foreach (XmlNode n in parent.ChildNodes)
				if (n is XmlElement && n.Name == tag && ((XmlElement)n).GetAttribute("name") == name)
					return (XmlElement)n;
			return null;
		}

		public override string GetText(string section, string entry)
		{
			XmlElement s = Find(Load().DocumentElement, "section", section);
			XmlElement e = (s == null) ? null : Find(s, "entry", entry);
			return (e == null) ? null : e.InnerText;
		}

		public override void SetValue(string section, string entry, object value)
		{
			XmlDocument doc = Load();
			XmlElement s = Find(doc.DocumentElement, "section", section);
			XmlElement e = (s == null) ? null : Find(s, "entry", entry);
			// A null value removes the entry and leaves its section in place even when it becomes
			// empty. If there is nothing to remove, the method returns before saving.
			if (value == null)
			{
				if (e == null)
					return;
				s.RemoveChild(e);
			}
			else
			{
				if (s == null)
				{
					s = doc.CreateElement("section");
					s.SetAttribute("name", section);
					doc.DocumentElement.AppendChild(s);
				}
				if (e == null)
				{
					e = doc.CreateElement("entry");
					e.SetAttribute("name", entry);
					s.AppendChild(e);
				}
				// The invariant culture keeps the written form fixed: 1.5 is always stored as
				// "1.5", whatever the machine's culture.
				e.InnerText = Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			doc.Save(m_Path);
		}
	}
}
