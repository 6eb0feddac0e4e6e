/*
 * Parses VOEvent XML text into a read-only object model of plain values. Setting Document.XML
 * patches known malformed constructs in the text, deserializes the result with XmlSerializer into
 * the generated VOEvent classes, and clears every cached value. During that set, unknown nodes and
 * attributes are passed on through the UnknownNode and UnknownAttribute events. After that, each
 * XExists getter reads its value from the model on demand and caches it in a field whose sentinel
 * means "not yet read". The matching X getter returns the cached value or throws
 * VOEventFormatException. XML must be set before any other Document property is read, because all
 * of them dereference the deserialized model.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text.RegularExpressions;

namespace ALRINO.SimpleVOEvent
{
	#region internal classes

	/// <summary>
	/// Immutable copy of one What/Param element, built by Document.ConvertParams with every missing
	/// attribute replaced by an empty string.
	/// </summary>
	public class Parameter
	{
		public Parameter(string name, string ucd, string value, string unit, string url)
		{
			_name = name;
			_ucd = ucd;
			_value = value;
			_unit = unit;
			_url = url;
		}

		private string _name;
		public string Name
		{
			get { return _name; }
		}
		

		private string _ucd;
		public string UCD
		{
			get { return _ucd; }
		}

		private string _value;
		public string Value
		{
			get { return _value; }
		}

		private string _unit;
		public string Unit
		{
			get { return _unit; }
		}

		private string _url;
		public string URL
		{
			get { return _url; }
		}
	}
	/// <summary>
	/// Immutable copy of one What/Group element. Parameters is null when the group had no Param
	/// children, because ConvertParams returns null for a null array.
	/// </summary>
	public class ParameterGroup
	{
		public ParameterGroup(string gName, string gType, string gDesc, Parameter[] gParams)
		{
			_name = gName;
			_type = gType;
			_desc = gDesc;
			_params = gParams;
		}

		private string _name;
		public string Name
		{
			get { return _name; }
		}

		private string _type;
		public string Type
		{
			get { return _type; }
		}

		private string _desc;
		public string Description
		{
			get { return _desc; }
		}

		private Parameter[] _params;
		public Parameter[] Parameters
		{
			get { return _params; }
		}
	}
	/// <summary>
	/// Pairs a cited event IVORN with its cite type, stored as the enum name text, for example
	/// "followup".
	/// </summary>
	public class Citation
	{
		public Citation(string cite, string ivorn)
		{
			_cite = cite;
			_ivorn = ivorn;
		}
		private string _cite;

		public string Cite
		{
			get { return _cite; }
		}
		private string _ivorn;

		public string IVORN
		{
			get { return _ivorn; }
		}
	}
	/// <summary>
	/// Immutable copy of one Why/Inference element. Probability is valid only when
	/// ProbabilityExists is true; otherwise the stored value is NaN and the getter throws.
	/// </summary>
	public class Inference
	{
		public Inference(Boolean probEx, float prob, string rel, string name, string con, string desc)
		{
			_probEx = probEx;
			_prob = prob;
			_rel = rel;
			_name = name;
			_con = con;
			_desc = desc;
		}

		private Boolean _probEx;
		public Boolean ProbabilityExists
		{
			get { return _probEx; }
		}

		private float _prob;
		public float Probability
		{
			get
			{
				// Stops callers from reading the NaN placeholder that Document.InferencesExists
				// stores when no probability was given.
				if (!_probEx)
					throw new VOEventFormatException("Inference probably does not exist");
				return _prob;
			}
		}

		private string _rel;
		public string Relation
		{
			get { return _rel; }
		}

		private string _con;
		public string Concept
		{
			get { return _con; }
		}

		private string _name;
		public string Name
		{
			get { return _name; }
		}

		private string _desc;
		public string Description
		{
			get { return _desc; }
		}
	}
	public class Author
	{
		/// <summary>
		/// Gives every field an empty string, so no getter on a default Author returns null.
		/// </summary>
		public Author()
		{
			_ivorn = "";
			_title = "";
			_shortName = "";
			_logoURL = "";
			_contName = "";
			_contEmail = "";
			_contPhone = "";
			_contrib = "";
		}
		public Author(string ivorn, string title, string shortName, string logoURL, string contName, string contEmail, string contPhone, string contrib)
		{
			_ivorn = ivorn;
			_title = title;
			_shortName = shortName;
			_logoURL = logoURL;
			_contName = contName;
			_contEmail = contEmail;
			_contPhone = contPhone;
			_contrib = contrib;
		}

		private string _ivorn;
		public string IVORN
		{
			get { return _ivorn; }
		}

		private string _title;
		public string Title
		{
			get { return _title; }
		}

		private string _shortName;
		public string ShortName
		{
			get { return _shortName; }
		}

		private string _logoURL;
		public string LogoURL
		{
			get { return _logoURL; }
		}

		private string _contName;
		public string ContactName
		{
			get { return _contName; }
		}

		private string _contEmail;
		public string ContactEmail
		{
			get { return _contEmail; }
		}

		private string _contPhone;
		public string ContactPhone
		{
			get { return _contPhone; }
		}

		private string _contrib;
		public string Contributor
		{
			get { return _contrib; }
		}
	}
	/// <summary>
	/// Immutable copy of a Who or How Reference element, with any missing name, type or uri stored
	/// as an empty string.
	/// </summary>
	public class Reference
	{
		public Reference(string name, string type, string uri)
		{
			_name = name;
			_type = type;
			_uri = uri;
		}

		private string _name;
		public string Name
		{
			get { return _name; }
		}

		private string _type;
		public string Type
		{
			get { return _type; }
		}

		private string _uri;
		public string URI
		{
			get { return _uri; }
		}
	}
	
	#endregion internal classes

	/// <summary>
	/// Signals both unparsable input from the XML setter and reads of values that are absent from
	/// the message.
	/// </summary>
	public class VOEventFormatException : ApplicationException
	{
		public VOEventFormatException(string message) : base(message) { }
	}
	
	/// <summary>
	/// Wraps one parsed VOEvent message. Extracted values are cached per message and cleared
	/// whenever XML is set successfully.
	/// </summary>
	public class Document
	{
		public Document()
		{
		}
		#region XML input and extraction

		/// <summary>
		/// Deserialized model of the corrected text. Every accessor below reads from it.
		/// </summary>
		private ALRINO.VOEvent.VOEvent _VO;
		private string _xml = "";
		private string _corrXML = "";

		public string XML
		{
			get { return _xml; }
			set
			{
				// _xml keeps the caller's text unchanged, and _corrXML receives the patches below.
				// Text that carries the PREPATCHED marker comment is deserialized exactly as
				// given.
				_xml = _corrXML = value;

				if (!_xml.Contains("<!--@@PREPATCHED@@-->"))
				{
					// preemptive manipulation 
					// because the VOEvent schema has created a stub-up...

					// in Swift and Fermi messages, the STC is specified as a namespace attribute, but that's wrong
					_corrXML = _corrXML.Replace("xmlns=\"http://www.ivoa.net/xml/STC/stc-v1.30.xsd\"", "");

					// the VOEvent namespace is declared as the default namespace,
					// so bind it to the "voe" prefix instead
					_corrXML = _corrXML.Replace("xmlns=\"http://www.ivoa.net/xml/VOEvent/v1.1\"", "xmlns:voe=\"http://www.ivoa.net/xml/VOEvent/v1.1\"");

					// and put only the root element into that namespace
					_corrXML = _corrXML.Replace("<VOEvent", "<voe:VOEvent");
					// Closing tags are renamed as well, or the start and end tag names would no
					// longer match and deserialization would fail.
					_corrXML = _corrXML.Replace("</VOEvent", "</voe:VOEvent");

					// correct some errors in the xmlschemaLocation attribute
					_corrXML = _corrXML.Replace(@"xsi:schemaLocation=""http://www.ivoa.net/xml/VOEvent/v1.1http://www.ivoa.net/xml/VOEvent/VOEvent-v1.1.xsd""",
						@"xsi:schemaLocation=""http://www.ivoa.net/xml/VOEvent/v1.1 http://www.ivoa.net/xml/VOEvent/VOEvent-v1.1.xsd""");

					// there can't be a Citations element unless it has a subelement
					// (that's how xml schema works, but the rest-generators don't know that, make it valid)
					_corrXML = _corrXML.Replace("<Citations/>", "");
					// Both spellings of the empty element are removed.
					_corrXML = _corrXML.Replace("<Citations />", "");

					// some are specifying the coord system as being FK5-UTC-GEO which is wrong, coordsystems are UTC-FK5-GEO...
					_corrXML = _corrXML.Replace("FK5-UTC-GEO", "UTC-FK5-GEO");

					// <EventID> is wrong, it's <EventIVORN>
					_corrXML = _corrXML.Replace("<EventID", "<EventIVORN");
					// The start and end tags are renamed together so the element stays well
					// formed.
					_corrXML = _corrXML.Replace("</EventID", "</EventIVORN");

					// <Name> should not have a subdescription element
					Regex reDescName = new Regex(@"<Name>\s*(<Description>.*</Description>)\s*</Name>", RegexOptions.Singleline);
					// With Singleline the inner .* can span lines, and the whole Description
					// element takes the place of the Name element that wrapped it.
					_corrXML = reDescName.Replace(_corrXML, @"$1");

					// <Param> can have a units attribute but should be unit
					_corrXML = _corrXML.Replace("units=\"", "unit=\"");

					// <AstroCoordSystem ID=""> should be <AstroCoordSystem id=""> because it's an xml:id.
					_corrXML = _corrXML.Replace("<AstroCoordSystem ID=", "<AstroCoordSystem id=");

					// <Instrument> is malformed (DataRate can have an empty attribute)
					Regex reInstru = new Regex(@"<Instrument>.*</Instrument>", RegexOptions.Singleline);
					// The match is greedy across lines, so everything from the first Instrument
					// start tag to the last Instrument end tag is removed.
					_corrXML = reInstru.Replace(_corrXML, "");

					// CATOT message ISOTime elements can be YYYYMMDD
					// this filters that out
					if (_corrXML.Contains("ivorn=\"ivo://nvo.caltech.edu/voeventnet#catot"))
					{
						// The pattern matches the whole text, so Replace returns only the captured
						// content of the last ISOTime element, and a string without a dash is
						// taken as a compact date.
						Regex reIsoTime = new Regex(@".*<ISOTime>(.*)</ISOTime>.*", RegexOptions.Singleline);
						String timeIso = reIsoTime.Replace(_corrXML, @"$1");
						if (!timeIso.Contains("-"))
						{
							// Example: "20080115" becomes "2008-01-15T00:00:00". Content shorter
							// than eight characters makes Substring throw here, before the try
							// block, so that exception reaches the caller as it is.
							String timeIsoCorr = timeIso.Substring(0, 4) + "-" + timeIso.Substring(4, 2) + "-" + timeIso.Substring(6, 2) + "T00:00:00";
							reIsoTime = new Regex(@"<ISOTime>(.*)</ISOTime>", RegexOptions.Singleline);
							// The replacement spans from the first ISOTime start tag to the last
							// end tag and writes the rebuilt value there.
							_corrXML = reIsoTime.Replace(_corrXML, "<ISOTime>" + timeIsoCorr + "</ISOTime>");
						}
					}
				}
				
				// I need to record unknown nodes that I find...
				// in a message with a supposedly fixed (updatable?) schema, that's interesting?
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(VOEvent.VOEvent));
				// Both handlers run during Deserialize and pass the notices on to this Document's
				// public events.
				ser.UnknownNode += new System.Xml.Serialization.XmlNodeEventHandler(ser_UnknownNode);
				ser.UnknownAttribute += new XmlAttributeEventHandler(ser_UnknownAttribute);
				try
				{
					XmlTextReader reader = new XmlTextReader(new StringReader(_corrXML));
					// With no resolver, external DTDs and entities referenced by the text are not
					// fetched.
					reader.XmlResolver = null;
					_VO = (VOEvent.VOEvent)ser.Deserialize(reader);
					// What was read from the previous message goes with it.
					_Date = _ObsDate = DateTime.MinValue;
					_Long = _Lat = _Elev = _RA = _DE = _ErrorRad = double.NaN;
					_coordSys = "?";
					_Author = null;
					_WhoRef = _HowRef = null;
					_Params = null;
					_ParamGrps = null;
					_Cites = null;
					_Infs = null;
				}
				catch (Exception ex)
				{
					// XmlSerializer usually wraps the parser error, which carries the line and
					// position, as an inner exception. Each inner message is appended on its own
					// line so that detail is kept.
					string message = "Bad VOEvent message (line col): " + ex.Message;
					while (ex.InnerException != null)
					{
						ex = ex.InnerException;
						message += "\r\n" + ex.Message;
					}

					throw new VOEventFormatException(message);
				}
			}
		}
		//ReadOnly
		public VOEvent.VOEvent XMLModel
		{
			get { return _VO; }
		}
		public string CorrectedXML
		{
			get { return _corrXML; }
		}

		#endregion XML input and extraction

		public string IVORN { get { return _VO.ivorn; } }
		/// <summary>
		/// The role enum value is returned as its name.
		/// </summary>
		public string Role { get { return _VO.role.ToString(); } }
		public string Version { get { return _VO.version; } }
		/// <summary>
		/// An empty string stands for both a missing Description element and one with no text.
		/// </summary>
		public string Description { get { return (_VO.Description == null || _VO.Description.Value == null) ? "" : _VO.Description.Value; } }

		/// <summary>Message timestamp</summary>
		private DateTime _Date = DateTime.MinValue;
		/// <summary>
		/// DateTime.MinValue in _Date means "not read yet". Any exception while walking Who, such
		/// as a missing Who element, is reported as absent.
		/// </summary>
		public bool DateExists
		{
			get
			{
				if (_Date != DateTime.MinValue) return true;
				try
				{
					if (_VO.Who.DateSpecified)
					{
						// SpecifyKind only labels the value as UTC; it does not shift the clock
						// time.
						_Date = DateTime.SpecifyKind(_VO.Who.Date, DateTimeKind.Utc);
						return true;
					}
					return false;
				}
				catch (Exception) { return false; }
			}
		}
		public DateTime Date
		{
			get
			{
				if (DateExists)
					return _Date;
				throw new VOEventFormatException("Date cannot be found. You should first check DateTimeExists");
			}
		}

		public event UnknownNodeHandler UnknownNode;
		public event UnknownAttributeHandler UnknownAttribute;
		
		/// <summary>Client-specific rank of message importance</summary>
		public bool ImportanceExists
		{
			// Not cached. A missing Why element throws NullReferenceException, and that is
			// reported as absent.
			get { try { return _VO.Why.importanceSpecified; } catch (Exception) { return false; } }
		}
		public float Importance
		{
			get
			{
				if (!ImportanceExists)
					throw new VOEventFormatException("Importance cannot be found. You should first check ImportanceExists");
				return _VO.Why.importance;
			}
		}
		
		/// <summary>Suggested event expiry date</summary>
		public bool ExpiresExists
		{
			get { try { return _VO.Why.expiresSpecified; } catch (Exception) { return false; } }
		}
		public DateTime Expires
		{
			get
			{
				if (!ExpiresExists)
					throw new VOEventFormatException("Expires cannot be found. You should first check ExpiresExists");
				// The expiry is labelled as UTC without any conversion.
				return DateTime.SpecifyKind(_VO.Why.expires, DateTimeKind.Utc);
			}
		}

		private Author _Author;
		/// <summary>
		/// Returns true whenever Who exists, even with no Author element: each missing part then
		/// becomes an empty string, and the IVORN comes from Who/AuthorIVORN.
		/// </summary>
		public bool AuthorExists
		{
			get
			{
				if (_VO.Who == null) return false;
				if (_Author != null) return true;
				try
				{
					VOEvent.Author a = _VO.Who.Author;
					this._Author = new Author(
						(_VO.Who.AuthorIVORN != null) ? _VO.Who.AuthorIVORN.Value : "",
						(a != null && a.title != null) ? a.title : "",
						(a != null && a.shortName != null) ? a.shortName : "",
						(a != null && a.logoURL != null) ? a.logoURL : "",
						(a != null && a.contactName != null) ? a.contactName : "",
						(a != null && a.contactEmail != null) ? a.contactEmail : "",
						(a != null && a.contactPhone != null) ? a.contactPhone : "",
						(a != null && a.contributor != null) ? a.contributor : ""
					);
					return true;
				}
				catch (Exception) { _Author = null; return false; }
			}
		}
		public Author Author
		{
			get
			{
				if (!AuthorExists)
					throw new VOEventFormatException("Author info cannot be found. You should first check AuthorExists");
				return _Author; 
			}
		}
		
		/// <summary>Telescope position (or ReferencePosition)</summary>
		private double _Long = double.NaN;
		/// <summary>
		/// NaN in _Long means "not read yet". The 3D observatory position is preferred, and its
		/// first coordinate is taken as longitude.
		/// </summary>
		public bool ObsLongExists
		{
			get
			{
				if (!double.IsNaN(_Long)) return true;
				try
				{
					if (_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D != null &&
						_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D.Value3.C1 != null)
					{
						_Long = _VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D.Value3.C1.Value;
						return true;
					}
					// The 2D position is used only when there is no 3D one. Any other null along
					// either path throws and is reported as absent.
					if (_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position2D.Value2.C1 != null)
					{
						_Long = _VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position2D.Value2.C1.Value;
						return true;
					}
					return false;
				}
				catch(Exception)
				{ return false; }
			}
		}
		public double ObsLong
		{
			get
			{
				if (!ObsLongExists)
					throw new VOEventFormatException("Obs Longitude cannot be found. You should first check ObsLongExists");
				return _Long;
			}
		}
		private double _Lat = double.NaN;
		/// <summary>
		/// Mirrors ObsLongExists, taking the second coordinate of the 3D position first and then of
		/// the 2D one.
		/// </summary>
		public bool ObsLatExists
		{
			get
			{
				if (!double.IsNaN(_Lat)) return true;
				try
				{
					if (_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D != null &&
						_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D.Value3.C2 != null)
					{
						_Lat = _VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D.Value3.C2.Value;
						return true;
					}
					if (_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position2D.Value2.C2 != null)
					{
						_Lat = _VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position2D.Value2.C2.Value;
						return true;
					}
					return false;
				}
				catch(Exception)
				{ return false; }
			}
		}
		public double ObsLat
		{
			get
			{
				if (!ObsLatExists)
					throw new VOEventFormatException("Obs Latitude cannot be found. You should first check ObsLatExists");
				return _Lat;
			}
		}
		private double _Elev = double.NaN;
		/// <summary>
		/// Only a 3D observatory position has an elevation. Without one, the exception from the
		/// null Position3D is reported as absent.
		/// </summary>
		public bool ObsElevExists
		{
			get
			{
				if (!double.IsNaN(_Elev)) return true;
				try
				{
					if (_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D.Value3.C3 != null)
					{
						_Elev = _VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.Position3D.Value3.C3.Value;
						return true;
					}
					return false;
				}
				catch(Exception)
				{ return false; }
			}
		}
		public double ObsElev
		{
			get
			{
				if (!ObsElevExists)
					throw new VOEventFormatException("Obs Elevation cannot be found. You should first check ObsElevExists");
				return _Elev;
			}
		}

		/// <summary>Detected source position</summary>
		private double _RA = double.NaN;
		/// <summary>
		/// The source position comes from ObservationLocation, not ObservatoryLocation. With no
		/// axis names, RA is the first coordinate. With names such as ("Dec", "RA"), it is taken
		/// from the second.
		/// </summary>
		public bool RAExists
		{
			get
			{
				if (!double.IsNaN(_RA)) return true;
				try
				{
					VOEvent.Position2D pos2d = _VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoords.Position2D;
					// A null Name1 is treated as RA on the first axis.
					if (pos2d.Name1 == null || pos2d.Name1 == "RA")
						_RA = pos2d.Value2.C1.Value;
					else if (pos2d.Name2 == "RA")
						_RA = pos2d.Value2.C2.Value;
					else
						return false;
					return true;
				}
				catch(Exception)
				{ return false; }
			}
		}
		public double RA
		{
			get
			{
				if (RAExists)
					return _RA;
				throw new VOEventFormatException("RA cannot be found. You should first check RAExists");
			}
		}

		/// <summary>Declination</summary>
		private double _DE = double.NaN;
		/// <summary>
		/// Mirrors RAExists. With no axis names, Dec is the second coordinate. With Name1 "Dec", it
		/// is taken from the first.
		/// </summary>
		public bool DecExists
		{
			get
			{
				if (!double.IsNaN(_DE)) return true;
				try
				{
					VOEvent.Position2D pos2d = _VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoords.Position2D;
					if (pos2d.Name1 == "Dec")
						_DE = pos2d.Value2.C1.Value;
					else if (pos2d.Name2 == null || pos2d.Name2 == "Dec")
						_DE = pos2d.Value2.C2.Value;
					else
						return false;
					return true;
				}
				catch(Exception)
				{ return false; }
			}
		}
		public double Dec
		{
			get
			{
				if (DecExists)
					return _DE;
				throw new VOEventFormatException("Dec cannot be found. You should first check DecExists");
			}
		}
		
		/// <summary>Radius of location uncertainty (arcs)</summary>
		private double _ErrorRad = double.NaN;
		/// <summary>
		/// A null Error2Radius is reported as absent rather than as zero.
		/// </summary>
		public bool ErrorRadiusExists
		{
			get
			{
				if (!double.IsNaN(_ErrorRad)) return true;
				try
				{
					VOEvent.Position2D pos2d = _VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoords.Position2D;
					if (pos2d.Error2Radius == null)
						return false;
					_ErrorRad= pos2d.Error2Radius.Value;
					return true;
				}
				catch(Exception)
				{ return false; }
			}
		}
		public double ErrorRadius
		{
			get
			{
				if (ErrorRadiusExists)
					return _ErrorRad;
				throw new VOEventFormatException("Error2Radius cannot be found. You should first check ErrorRadiusExists");
			}
		}

		/// <summary>URN for coordinate system detailed in STC</summary>
		private string _coordSys = "?";
		/// <summary>
		/// "?" in _coordSys means "not read yet". Candidates are tried in order: the observation
		/// AstroCoordSystem id, then the observation AstroCoords coord_system_id, then the
		/// observatory one.
		/// </summary>
		public bool CoordSystemIDExists
		{
			get
			{
				if (_coordSys != "?") return true;
				try
				{
					if (_VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoordSystem != null &&
						_VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoordSystem.id != null)
					{
						_coordSys = _VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoordSystem.id;
						return true;
					}
					if (_VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoords.coord_system_id != null)
					{
						_coordSys = _VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoords.coord_system_id;
						return true;
					}
					if (_VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.coord_system_id != null)
					{
						_coordSys = _VO.WhereWhen.ObsDataLocation.ObservatoryLocation.AstroCoords.coord_system_id;
						return true;
					}
				}
				catch (Exception) { }
				return false;
			}
		}
		public string CoordSystemID
		{
			get
			{
				if (CoordSystemIDExists)
					return _coordSys;
				throw new VOEventFormatException("CoordSystemID cannot be found. You should first check CoordSystemIDExists");
			}
		}

		/// <summary>Midpoint of detected source position search region [TT]</summary>
		private DateTime _ObsDate = DateTime.MinValue;
		/// <summary>
		/// The time system is the first three characters of the coordinate system ID, for example
		/// "UTC" from "UTC-FK5-GEO". This is why the setter rewrites FK5-UTC-GEO. A non-UTC prefix
		/// throws out of this getter, because that check sits outside the try.
		/// </summary>
		public bool ObsDateTimeExists
		{
			get
			{
				if (_ObsDate != DateTime.MinValue) return true;
				
				// try and extract it
				string tSys = (CoordSystemIDExists) ? CoordSystemID.Substring(0, 3) : "UTC";
				if (tSys != "UTC")
					throw new VOEventFormatException("Time system not UTC (" + tSys + " not supported yet)" );

				// jd stays at 0.0 only when a path below returns or throws before the conversion.
				double jd = 0.0;
				VOEvent.TimeInstant ti;
				try
				{
					ti = _VO.WhereWhen.ObsDataLocation.ObservationLocation.AstroCoords.Time.TimeInstant;
					if (ti.ISOTime != null)
					{
						_ObsDate = DateTime.SpecifyKind(ti.ISOTime.Value, DateTimeKind.Utc);
						return true;
					}
					// JD is used before MJD. MJD is shifted by 2400000.5, so MJD 51544.0 becomes
					// JD 2451544.5.
					if (ti.JDTime != null)
						jd = ti.JDTime.Value;
					else if (ti.MJDTime != null)
						jd = ti.MJDTime.Value + 2400000.5;
					else
						throw new VOEventFormatException("TimeInstant is not ISO, JD, or MJD");
				}
				catch (Exception) { return false;} // treat any exception as just not found

				// convert JD to .NET DateTime
				// see: http://en.wikipedia.org/wiki/Julian_day
				// and: http://en.wikipedia.org/wiki/DateTime
				// based on this test: JD 2451544.5 (http://aa.usno.navy.mil/data/docs/JulianDate.php) == 2000-01-01T00:00:00Z  (.NET Tick 630822816000000000)
				long ticks = (long)(6.30822816E17 + TimeSpan.TicksPerDay * (jd - 2451544.5));
				_ObsDate = new DateTime(ticks, DateTimeKind.Utc);
				return true;
			}
		}
		public DateTime ObsDateTime
		{
			get
			{
				if (ObsDateTimeExists)
					return _ObsDate;
				throw new VOEventFormatException("TimeInstant cannot be found. You should first check ObsDateTimeExists");
			}
		}

		/// <summary>Description of Who subelements</summary>
		public String WhoDescription
		{
			get
			{
				try
				{
					// A missing Who element throws, and that is reported as an empty string.
					return (_VO.Who.Description == null) ? "" : _VO.Who.Description.Value;
				} catch (Exception)
				{ return ""; }
			}
		}
		
		/// <summary>Who-Reference (causal reference to message that generated this event, possibly with modification)</summary>
		private Reference _WhoRef;
		/// <summary>
		/// A missing Reference element makes r.name throw NullReferenceException, and that is
		/// reported as absent.
		/// </summary>
		public bool WhoReferenceExists
		{
			get
			{
				if (_WhoRef != null) return true;
				try
				{
					VOEvent.Reference r = _VO.Who.Reference;
					_WhoRef = new Reference(
						(r.name != null) ? r.name : "",
						(r.type != null) ? r.type : "",
						(r.uri != null) ? r.uri : ""
					);
					return true;
				}
				catch (Exception) { return false; }
			}
		}
		public Reference WhoReference
		{
			get
			{
				if (WhoReferenceExists)
					return _WhoRef;
				throw new VOEventFormatException("Who-Reference cannot be found. You should first check WhoReferenceAvailable?");
			}
		}

		/// <summary>Description of How subelements</summary>
		public String HowDescription
		{
			get
			{
				try
				{
					return (_VO.How.Description == null) ? "" : _VO.How.Description.Value;
				}
				catch (Exception)
				{ return "";}
			}
		}

		/// <summary>How-Reference (causal reference to message that generated this event, possibly with modification)</summary>
		private Reference _HowRef;
		/// <summary>
		/// Mirrors WhoReferenceExists for the How element.
		/// </summary>
		public bool HowReferenceExists
		{
			get
			{
				if (_HowRef != null) return true;
				try
				{
					VOEvent.Reference r = _VO.How.Reference;
					_HowRef = new Reference(
						(r.name != null) ? r.name : "",
						(r.type != null) ? r.type : "",
						(r.uri != null) ? r.uri : ""
					);
					return true;
				}
				catch (Exception) { return false; }
			}
		}
		public Reference HowReference
		{
			get
			{
				if (HowReferenceExists)
					return _HowRef;
				throw new VOEventFormatException("How-Reference cannot be found. You should first check HowReferenceAvailable?");
			}
		}

		/// <summary>Description of What (i.e. description of Param elements)</summary>
		public String ParametersDescription
		{
			get
			{
				try
				{
					// Only the first of the What Description elements is returned.
					return (_VO.What.Description == null) ? "": _VO.What.Description[0].Value;
				}
				catch (Exception)
				{ return ""; }
			}
		}

		/// <summary>What parameters (alert properties, read-only)</summary>
		private Parameter[] _Params;
		public bool ParametersExists
		{
			get
			{
				// An empty Param array converts to an empty array, so this returns true with no
				// parameters. Only a missing Param array gives false.
				if (_Params != null) return true;
				try
				{
					this._Params = this.ConvertParams(_VO.What.Param);
					return (this._Params != null);
				}
				catch (Exception)
				{ return false; }
			}
		}
		public Parameter[] Parameters
		{
			get
			{
				if (ParametersExists)
					return _Params;
				throw new VOEventFormatException("Parameters cannot be found. You should first check ParametersExists");
			}
		}
		
		/// <summary>Custom groupings of What parameters</summary>
		private ParameterGroup[] _ParamGrps;
		public bool ParameterGroupsExists
		{
			get
			{
				if (_ParamGrps != null) return true;
				try
				{
					if (_VO.What.Group == null)
					{
						return false;
					}
					// Each group's own Param array is converted. A group without a Description
					// gets an empty string, and only the first Description is used for a group
					// that has several.
					ParameterGroup[] groups = new ParameterGroup[_VO.What.Group.Length];
					for (int i = 0; i < groups.Length; i++)
					{
						groups[i] = new ParameterGroup(
							(_VO.What.Group[i].name != null) ? _VO.What.Group[i].name : "",
							(_VO.What.Group[i].type != null) ? _VO.What.Group[i].type : "",
							(_VO.What.Group[i].Description != null) ? _VO.What.Group[i].Description[0].Value : "",
							this.ConvertParams(_VO.What.Group[i].Param)
						);
					}
					this._ParamGrps = groups;
					return true;
				}
				catch (Exception)
				{
					// Discards any partly built result so that a later call tries the conversion
					// again.
					this._ParamGrps = null;
					return false;
				}
			}
		}
		public ParameterGroup[] ParameterGroups
		{
			get
			{
				if (ParameterGroupsExists)
					return _ParamGrps;
				throw new VOEventFormatException("No parameter groups can be found. You should first check ParameterGroupsExist");
			}
		}
		
		/// <summary>References to other VOEvents</summary>
		private Citation[] _Cites;
		public bool CitationsExists
		{
			get
			{
				if (_Cites != null) return true;
				try
				{
					if (_VO.Citations == null)
					{
						return false;
					}
					// A Citations element with no EventIVORN children gives a null array, and the
					// Length access throws, which is reported as absent.
					VOEvent.IVORN[] eids = _VO.Citations.EventIVORN;
					_Cites = new Citation[eids.Length];
					for (int i = 0; i < _Cites.Length; i++)
					{
						// The cite enum is stored as its name text.
						_Cites[i] = new Citation(eids[i].cite.ToString(), eids[i].Value);
					}
					return true;
				}
				catch(Exception)
				{
					return false;
				}
			}
		}
		public Citation[] Citations
		{
			get
			{
				if (CitationsExists)
					return _Cites;
				throw new VOEventFormatException("No citations can be found. You should first check CitationsExist");
			}
		}

		/// <summary>Inferences derived when generating this alert</summary>
		private Inference[] _Infs;
		public bool InferencesExists
		{
			get
			{
				if (_Infs != null) return true;
				try
				{
					if (_VO.Why.Inference == null)
					{
						return false;
					}
					VOEvent.Inference[] infs = _VO.Why.Inference;
					_Infs = new Inference[_VO.Why.Inference.Length];
					for(int i=0; i<_Infs.Length; i++)
					{
						bool probEx = infs[i].probabilitySpecified;
						// NaN is stored only as a placeholder. Inference.Probability refuses to
						// return it because probEx is false.
						float prob = (probEx) ? infs[i].probability : float.NaN;
						_Infs[i] = new Inference(
							probEx,
							prob,
							(infs[i].relation != null) ? infs[i].relation : "",
							(infs[i].Name != null) ? infs[i].Name : "",
							(infs[i].Concept != null) ? infs[i].Concept : "",
							(infs[i].Description != null) ? infs[i].Description.Value : ""
						);
					}
					return true;
				}
				catch (Exception) { return false; }
			}
		}
		public Inference[] Inferences
		{
			get
			{
				if (InferencesExists)
					return _Infs;
				throw new VOEventFormatException("No Inferences can be found. You should first check InferencesExist");
			}
		}

		// internal conversion
		private Parameter[] ConvertParams(VOEvent.Param[] p)
		{
			// A null array maps to null, which the callers read as "no parameters". Each present
			// element becomes a Parameter, with missing attributes stored as empty strings.
			if (p == null) return null;
			Parameter[] parameters = new Parameter[p.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				parameters[i] = new Parameter(
					(p[i].name != null) ? p[i].name : "",
					(p[i].ucd != null) ? p[i].ucd : "",
					(p[i].value != null) ? p[i].value : "",
					(p[i].unit != null) ? p[i].unit : "",
					(p[i].url != null) ? p[i].url : ""
				);
			}
			return parameters;
		}
		
		// callbacks
		private void ser_UnknownNode(object sender, System.Xml.Serialization.XmlNodeEventArgs e)
		{
			// The handler returns early when nothing is subscribed. xsi:schemaLocation is not
			// passed on, and any text is appended after a tab.
			if (UnknownNode == null) return;
			if (e.Name != "xsi:schemaLocation")
			{
				string message = e.Name;
				if (e.Text != null && e.Text != "")
					message += "\t" + e.Text;
				UnknownNode(this, message);
			}
		}
		private void ser_UnknownAttribute(object sender, XmlAttributeEventArgs e)
		{
			// Same filter and message format as ser_UnknownNode, using the attribute's name and
			// value.
			if (e.Attr.Name != "xsi:schemaLocation")
			{
				if (UnknownAttribute == null) return;
				string message = e.Attr.Name;
				if (e.Attr.Value != null && e.Attr.Value != "")
					message += "\t" + e.Attr.Value;
				UnknownAttribute(this, message);
			}
		}

	}

	/// <summary>
	/// Both events pass the sending Document and a "name&lt;TAB&gt;text" message, with the tab part
	/// omitted when the text is empty.
	/// </summary>
	public delegate void UnknownNodeHandler(object sender, string message);
	public delegate void UnknownAttributeHandler(object sender, string message);
}
