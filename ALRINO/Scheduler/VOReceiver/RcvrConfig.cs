/*
 * Holds the receiver's settings as properties whose getters and setters go straight to an XML
 * profile, so the object keeps no copy of any value. The constructor finds the application folder
 * and opens the profile file there. Only when that file did not yet exist does it fill the profile
 * with each property's [DefaultValue] through reflection. Attributes on each property drive a
 * property grid: category, display name, description and PropertyOrder, which PropertySorter uses
 * through the class-level TypeConverter to order the rows. LogLevelConverter turns the LogLevel
 * enum into a fixed drop-down of its names.
 */
using System;
using System.Collections;
using System.IO;
using ALRINO;
using ALRINO.Profile;
using System.ComponentModel;
using System.Reflection;
using System.Globalization;

namespace ALRINO.Scheduler
{
	/// <summary>
	/// RcvrConfig contains the settings for the VOEvent Receiver. It is a .NET object that may
	/// be manipulated directly in a WinForms PropertyGrid or from a config file. The VOEvent 
	/// Receiver must have only a single instance of the RcvrConfig class, stored as an object 
	/// in the MainForm.
	/// </summary>
	[DefaultProperty("MaximumAge")]
    [TypeConverter(typeof(PropertySorter))]
    public class RcvrConfig 
	{
		// top-level profile section names
		const string m_sectObs      = "observability";
		/// <summary>
		/// These section names group the keys in the profile; the filter and pre-patcher both use
		/// the keys "executable path" and "arguments", and only their section names keep them
		/// apart.
		/// </summary>
		const string m_sectRcvr     = "receiver";
		const string m_sectFilter   = "filter";
		const string m_sectPatcher  = "pre-patcher";
		const string m_sectReq      = "observing request";
		const string m_sectEmail    = "email alerts";

		// main form (the receiver object itself)
		private MainForm  frmMain;

		// private members
		private ALRINO.Profile.Xml P;		// XML profile for receiver setup (name = exe + .xml)
		/// <summary>
		/// Holds the entry assembly's full location only until the constructor trims it down to a
		/// folder.
		/// </summary>
		private String m_AppPath = "";	// application path (including executable name)
		/// <summary>
		/// Built from the SystemRoot environment variable when the instance is created; if that
		/// variable is unset, the concatenation yields just \system32.
		/// </summary>
		private String m_Sys32 = System.Environment.GetEnvironmentVariable("SystemRoot") + @"\system32";

		/// <summary>
		/// RcvrConfig constructor - reads the configuration file for the
		/// receiver, from the executable name + ".xml"; if the file doesn't exist, it
		/// is created. If an invalid value is read from the file, it is reset to its 
		/// default value when the config is created.
		/// </summary>
		/// <param name="frm">Pointer to the main form, which will create the config</param>
		public RcvrConfig(MainForm frm) 
		{
			frmMain = frm;

			// get the application path - we know it's VOReceiver\bin, so we can clean that up.
			m_AppPath = System.Reflection.Assembly.GetEntryAssembly().Location;
			// Example: a location of C:\A\VOReceiver\bin\Debug\VOReceiver.exe puts i at the start
			// of \VOReceiver\bin\, and the Remove below leaves C:\A, so the config file becomes
			// C:\A\VOReceiver.exe.xml.
			int i = m_AppPath.LastIndexOf(@"\VOReceiver\bin\");

			// if not there (for test builds, etc.) then look for last folder
			if (i == -1) {
				// Without that marker the cut falls at the last separator, so only the executable
				// name is dropped and the path is the executable's own folder.
				i = m_AppPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
			}

			m_AppPath = m_AppPath.Remove(i, m_AppPath.Length - i);

			// read the XML config file (if it exists), or create it
			string strConfigFile = m_AppPath + "\\VOReceiver.exe.xml";

			if (!File.Exists(strConfigFile)) {
				// P must be assigned before SetDefaults, because every setter that reflection
				// calls writes through P. A new file gets every default written, while an existing
				// file is opened without any value being changed.
				P = new Xml(strConfigFile);
				SetDefaults();
			} else {
				P = new Xml(strConfigFile);
			}
		}

		/// <summary>
		/// Set the default property values using an object reflector and the [DefaultValue]
		/// attribute associated with each property.
		/// </summary>
		public void SetDefaults() 
		{
			// GetProperties returns the public properties, Path among them; Path has no
			// [DefaultValue], so the loop never tries to set that read-only property.
			System.Reflection.PropertyInfo[] props = this.GetType().GetProperties();

			// extract the [DefaultValue] properties, if any
			for (int i=0; i<props.Length; i++) 
			{
				object[] attribs = props[i].GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), false);

				if (attribs.Length > 0) 
				{
					System.ComponentModel.DefaultValueAttribute defaultVal = (
						System.ComponentModel.DefaultValueAttribute)attribs[0];

					// This calls the property's setter, so each default goes through the same
					// profile write as a grid edit. The attribute value must match the property
					// type, e.g. the int 60 for MaximumAge and the enum value Verbose for
					// LogLevel, or SetValue throws.
					props[i].SetValue(this, defaultVal.Value, null);
				}
			}
		}

		#region Accessors -- General

		/// <summary>
		/// Path - READ ONLY; can't be shown or changed!
		/// </summary>
		[Browsable(false)]
		public String Path 
		{
			get {return m_AppPath;} // read only
		}

		#endregion

		#region Accessors - Observability tab
		//
		// Observability settings

		[PropertyOrder(12)]
        [Description("The VOEvent must be for a time within this value (minutes) of the current time (default = 60).")]
        [DefaultValue(60)]
		[Category("1. Observability")]
        [DisplayName("Maximum Age")]
		public int MaximumAge
		{
			// The literal passed to GetValue repeats the [DefaultValue] of 60; SetDefaults uses
			// the attribute and the getter uses this argument, so the two must be changed together
			// (the same holds for each property below).
			get { return P.GetValue(m_sectObs, "maximum age", 60); }
			set { P.SetValue(m_sectObs, "maximum age", value); }
		}
		#endregion

        #region Accessors - Observability Requests

        [PropertyOrder(20)]
        [Description("RTML file (in the Scheduler\\ReceiverData folder) describing the observations to be made of the event (default = DefaultObsRequest.rtml). This may be overridden by the Event Filter which may specify alternate observing plans for certain VOEvent messages.")]
        [DefaultValue("DefaultObsRequest.rtml")]
		[Category("2. Observing Requests")]
        [DisplayName("RTML Template")]
		public String RTMLTemplate
		{
			get { return P.GetValue(m_sectReq, "rtml template", "DefaultObsRequest.rtml"); }
			set { P.SetValue(m_sectReq, "rtml template", value); }
		}
		#endregion

		#region Accessors - Contacting Center tab
		//
		// IVO identity 
		[DefaultValue("com.alrino.acps")]
        [DisplayName("IVO Identity")]
        [Description("Your unique IVO identity: either your first initial, last name (e.g. jdoe) or the REVERSED domain name of your observatory (e.g. com.alrino.obs1, can be a com.my-sky domain). DO NOT USE COMMERCIAL/PUBLIC DOMAIN NAMES!")]
        [Category("3. Receiver")]
		[PropertyOrder(50)]
		public String IvoIdentity 
		{
			get { return P.GetValue(m_sectRcvr, "ivo identity" , "com.alrino.acps"); }
			set { P.SetValue(m_sectRcvr, "ivo identity" , value); }
		}

		//
		// Contact email 
		[Description("Your primary email address. The IVOA or DC-3 Dreams may use this for technical or administrative communication.")]
		[DisplayName("Contact Email")]
		[Category("3. Receiver")]
		[DefaultValue("your@email.here")]
		[PropertyOrder(51)]
		public String ContactEmail 
		{
			get { return P.GetValue(m_sectRcvr, "contact email", "your@email.here"); }
			set { P.SetValue(m_sectRcvr, "contact email", value); }
		}

		[Description("The host name or IP address of the VOEvent broker (default estar6.astro.ex.ac.uk).")]
		[DisplayName("Broker Address")]
		[Category("3. Receiver")]
		[DefaultValue("estar6.astro.ex.ac.uk")]
		[PropertyOrder(52)]
		public String BrokerAddress 
		{
			get { return P.GetValue(m_sectRcvr, "broker address", "estar6.astro.ex.ac.uk"); }
			set { P.SetValue(m_sectRcvr, "broker address", value); }
		}

		[Description("The IP port number of the VOEvent broker (default 8099).")]
		[DisplayName("Broker Port")]
		[Category("3. Receiver")]
		[DefaultValue(8099)]
		[PropertyOrder(53)]
		public int BrokerPort 
		{
			get { return P.GetValue(m_sectRcvr, "broker port", 8099); }
			set { P.SetValue(m_sectRcvr, "broker port", value); }
		}

        [Description("The logging level for the receiver (default Verbose)")]
        [DisplayName("Log Level")]
        [TypeConverter(typeof(LogLevelConverter))]
        [Category("3. Receiver")]
        [DefaultValue(LogLevel.Verbose)]
        [PropertyOrder(54)]
        public LogLevel LogLevel
        {
            // The level is stored as an integer. The string default "1" becomes 1 through
            // Convert.ToInt32, which casts to Verbose (Brief 0, Verbose 1, Debug 2) and matches
            // the [DefaultValue]. A stored number outside 0–2 still casts, to an unnamed LogLevel.
            get { return (LogLevel) Convert.ToInt32(P.GetValue(m_sectRcvr, "log level", "1")); }
            // Written as its int, so the profile holds the number and not the name.
            set { P.SetValue(m_sectRcvr, "log level", (int)value); }
        }

        /// <summary>
        /// Lets the grid show LogLevel by name and offer a list of the three levels instead of free
        /// text.
        /// </summary>
        internal class LogLevelConverter : StringConverter
        {
            private static TypeConverter.StandardValuesCollection logLevels = new TypeConverter.StandardValuesCollection(
                new LogLevel[] { LogLevel.Brief, LogLevel.Verbose, LogLevel.Debug });

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                if (destinationType == typeof(string))
                    return true;
                return base.CanConvertTo(context, destinationType);
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                // A LogLevel becomes its enum name, e.g. "Debug"; other values and target types go
                // to the base StringConverter.
                if (destinationType == typeof(string) && value is LogLevel)
                    return ((LogLevel)value).ToString();
                return base.ConvertTo(context, culture, value, destinationType);
            }

            public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type sourceType)
            {
                if (sourceType == typeof(string)) 
                    return true;
                return base.CanConvertFrom(ctx, sourceType);
            }

            public override object ConvertFrom(ITypeDescriptorContext ctx, CultureInfo culture, object value)
            {
                // Enum.Parse here is case-sensitive and also accepts a numeric string; a name that
                // is not in LogLevel throws ArgumentException.
                if (value is string)
                    return Enum.Parse(typeof(LogLevel), (string) value);
                return base.ConvertFrom(ctx, culture, value);
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                // true means show a combobox
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                // true will limit to list. false will show the list, but allow free-form entry
                return true;
            }

            public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                // One shared collection serves every grid; its order (Brief, Verbose, Debug) is
                // the order of the drop-down.
                return logLevels;
            }

        }
        #endregion

        #region Accessors - VOEvent Filter Tab
        //
        // Filter executable name (WSH or other)

        [PropertyOrder(60)]
		[Category("4. VOEvent Filter")]
        [DisplayName("Executable path")]
        [Description("Path and name of executable for event filter. This may be a specific executable or cscript.exe to use a script for the filter. Will look first in the Scheduler\\ReceiverData folder, then in the windows 'system32' folder (e.g., for cscript.exe)")]
		[DefaultValue("cscript.exe")]
		public string FilterExecutable
		{
			get { return P.GetValue(m_sectFilter, "executable path", "cscript.exe"); }
			set { P.SetValue(m_sectFilter, "executable path", value); }
		}
		//
		// Filter script - the name of the script to be run by cscript

		[DefaultValue("DefaultEventFilter.js")]
        [DisplayName("Command Line Arguments")]
        [Description("Arguments passed to the event filter program. If using cscript.exe to run a script as the filter, include the script name as the first (or only) argument. Current directory is set to the Scheduler\\ReceiverData folder.")]
        [PropertyOrder(62)]
		[Category("4. VOEvent Filter")]
		public String FilterArguments
		{
			get { return P.GetValue(m_sectFilter, "arguments", "DefaultEventFilter.js"); }
			// An empty entry is passed to SetValue as null rather than as an empty string, as the
			// pre-patcher setters below also do.
			set { P.SetValue(m_sectFilter, "arguments", (value=="")?null:value); }
		}

		#endregion

		#region Accessors - XML Pre-Patcher
		//
		// pre-patcher executable

		[DefaultValue("")]
        [PropertyOrder(70)]
        [DisplayName("Executable path")]
		[Description("Path and name of executable for XML pre-patcher (default \"\"). This may be a specific executable or cscript.exe to use a script for the pre-patcher. Will look first in the Scheduler\\ReceiverData folder, then in the windows 'system32' folder (e.g., for cscript.exe)")]
		[Category("5. VOEvent XML Pre-Patcher")]
		public string PatcherExecutable
		{
			get { return P.GetValue(m_sectPatcher, "executable path", ""); }
			// The [DefaultValue("")] that SetDefaults applies comes through this setter, so even
			// the initial default reaches SetValue as null.
			set { P.SetValue(m_sectPatcher, "executable path", (value=="")?null:value); }
		}
		//
		// pre-patcher script - the name of the script to be run by cscript

		[Category("5. VOEvent XML Pre-Patcher")]
		[PropertyOrder(72)]
        [DisplayName("Command Line Arguments")]
		[Description("Arguments passed to the event pre-patcher program (default \"\"). If using cscript.exe to run a script as the pre-patcher, include the script name as the first (or only) argument. Current directory is set to the Scheduler\\ReceiverData folder.")]
		[DefaultValue("")]
		public String PatcherArguments
		{
			get { return P.GetValue(m_sectPatcher, "arguments", ""); }
			set { P.SetValue(m_sectPatcher, "arguments", (value=="")?null:value); }
		}
		#endregion

		#region Accessors - Notifications tab
		//
		// Email notifications

		[DefaultValue(false)]
		[Category("6. Email Alerts")]
		[PropertyOrder(80)]
        [DisplayName("Send Email Alerts")]
        [Description("If set to True, an email will be sent for each observable VOEvent (default = false)")]
		public bool EnableEmailAlerts
		{
			get { return P.GetValue(m_sectEmail, "enable emails", false); }
			set { P.SetValue(m_sectEmail, "enable emails", value); }
		}
		#endregion
	}

	/// <summary>
	/// Gives the grid the object's properties ordered by PropertyOrder and then by name; it takes
	/// effect because RcvrConfig names it as its TypeConverter.
	/// </summary>
	public class PropertySorter : ExpandableObjectConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // TypeDescriptor gathers the descriptors, filtered by whatever attributes the grid
            // passes in.
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, attributes);
            
            ArrayList orderedProperties = new ArrayList();
            foreach (PropertyDescriptor pd in pdc)
            {
                Attribute attribute = pd.Attributes[typeof(PropertyOrderAttribute)];
                if (attribute != null)
                {
                    PropertyOrderAttribute poa = (PropertyOrderAttribute)attribute;
                    
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, poa.Order));
                }
                else
                {
                    // Properties without PropertyOrder get order 0, so they sort ahead of every
                    // ordered property here, whose orders start at 12.
                    orderedProperties.Add(new PropertyOrderPair(pd.Name, 0));
                }

            }

            // ArrayList.Sort uses PropertyOrderPair.CompareTo: e.g. MaximumAge (12) comes before
            // RTMLTemplate (20), and BrokerAddress (52) before BrokerPort (53).
            orderedProperties.Sort();

            ArrayList propertyNames = new ArrayList();
            foreach (PropertyOrderPair pair in orderedProperties)
            {
                propertyNames.Add(pair.Name);
            }

            // The name array lists every collected property, so pdc.Sort places each descriptor in
            // the computed order.
            return pdc.Sort((string[]) propertyNames.ToArray(typeof(string)));
        }
    }

    /// <summary>
    /// Allowed only on properties; lower numbers come first in the grid, and equal numbers fall
    /// back to name order.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute: Attribute
    {
        private int _order;

        public PropertyOrderAttribute(int order)
        {
            _order = order;
        }

        public int Order
        {
            get { return _order; }
        }
    }

    /// <summary>
    /// Pairs a property name with its order so ArrayList.Sort can rank the names.
    /// </summary>
    public class PropertyOrderPair: IComparable
    {
        private int _order;
        private string _name;

        public string Name
        {
            get { return _name; }
        }

        public PropertyOrderPair(string name, int order)
        {
            _order = order;
            _name = name;
        }

        #region IComparable Members

        /// <summary>
        /// Lower order ranks first, and equal orders compare names with String.Compare, which is
        /// culture-sensitive. obj must be a PropertyOrderPair: any other type makes the cast throw
        /// InvalidCastException, and null makes the field access throw NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            int otherOrder = ((PropertyOrderPair) obj)._order;

            if (otherOrder == _order)
            {
                string otherName = ((PropertyOrderPair)obj)._name;

                return String.Compare(_name, otherName);
            }
            else if (otherOrder > _order)
                return -1;
            else
                return 1;
        }

        #endregion
    }

}
