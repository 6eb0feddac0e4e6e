/*
 * Exercises the VOEvent Document reader: assigning a message to XML parses it, and the properties
 * then return its values, report optional parts through Exists flags, or throw
 * VOEventFormatException when a value is absent or unusable. Messages in the shape brokers send
 * are corrected before reading, with the coordinate-system ID reordered, units= read as the unit
 * and EventID read as a citation. A message carrying the pre-patched marker is read exactly as
 * given. The tests also cover Julian times, non-UTC time systems, Dec-first names, observatory
 * fallbacks and reuse of one Document.
 */
using System;
using ALRINO.SimpleVOEvent;
using Xunit;

namespace ALRINO.Tests
{
	public class VOEventTests
	{
		// in the shape brokers send: default-namespace root, STC as a namespace attribute,
		// <EventID>, units=, FK5-UTC-GEO
		public const string Message = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<VOEvent xmlns=""http://www.ivoa.net/xml/VOEvent/v1.1"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
  ivorn=""ivo://nasa.gsfc.gcn/SWIFT#BAT_GRB_Pos_123456-789"" role=""observation"" version=""1.1"">
  <Who>
    <AuthorIVORN>ivo://nasa.gsfc.tan/gcn</AuthorIVORN>
    <Author><shortName>VO-GCN</shortName><contactName>Duty Scientist</contactName><contactEmail>duty@example.org</contactEmail></Author>
    <Date>2026-12-14T19:00:05</Date>
    <Description>Who description</Description>
    <Reference name=""gcn"" type=""url"" uri=""http://example.org/gcn""/>
  </Who>
  <What>
    <Param name=""TrigID"" ucd=""meta.id"" value=""123456""/>
    <Param name=""Burst_Inten"" value=""2500"" units=""cts""/>
    <Group name=""Trigger_ID"" type=""flags"">
      <Param name=""GRB_Identified"" value=""true""/>
    </Group>
    <Description>The parameters</Description>
  </What>
  <WhereWhen>
    <ObsDataLocation xmlns=""http://www.ivoa.net/xml/STC/stc-v1.30.xsd"">
      <ObservatoryLocation id=""GEOLUN"">
        <AstroCoordSystem id=""UTC-GEOD-TOPO""/>
        <AstroCoords coord_system_id=""UTC-GEOD-TOPO"">
          <Position3D><Value3><C1>-110.5</C1><C2>31.75</C2><C3>1200</C3></Value3></Position3D>
        </AstroCoords>
      </ObservatoryLocation>
      <ObservationLocation>
        <AstroCoordSystem id=""FK5-UTC-GEO""/>
        <AstroCoords coord_system_id=""FK5-UTC-GEO"">
          <Time><TimeInstant><ISOTime>2026-12-14T18:59:30.50</ISOTime></TimeInstant></Time>
          <Position2D unit=""deg"">
            <Name1>RA</Name1><Name2>Dec</Name2>
            <Value2><C1>123.4567</C1><C2>-45.678</C2></Value2>
            <Error2Radius>0.05</Error2Radius>
          </Position2D>
        </AstroCoords>
      </ObservationLocation>
    </ObsDataLocation>
  </WhereWhen>
  <How><Description>Swift BAT</Description><Reference name=""bat"" type=""url"" uri=""http://example.org/bat""/></How>
  <Why importance=""0.9"" expires=""2026-12-15T00:00:00"">
    <Inference probability=""0.8"" relation=""identified"">
      <Name>GRB 261214A</Name>
      <Concept>process.variation.burst;em.gamma</Concept>
    </Inference>
  </Why>
  <Citations><EventID cite=""followup"">ivo://nasa.gsfc.gcn/SWIFT#BAT_GRB_Pos_123455</EventID></Citations>
  <Description>Root description</Description>
</VOEvent>";

		/// <summary>
		/// Assigning XML is what parses, so a malformed message throws from the assignment itself.
		/// </summary>
		static Document Parse(string xml)
		{
			Document d = new Document();
			d.XML = xml;
			return d;
		}

		[Fact]
		public void BrokerMessageGivesWhatItHolds()
		{
			Document d = Parse(Message);
			Assert.Equal("ivo://nasa.gsfc.gcn/SWIFT#BAT_GRB_Pos_123456-789", d.IVORN);
			Assert.Equal("observation", d.Role);
			Assert.Equal("1.1", d.Version);
			Assert.Equal("Root description", d.Description);
			Assert.True(d.DateExists);
			Assert.Equal(new DateTime(2026, 12, 14, 19, 0, 5), d.Date);
			// The message's Date has no zone but comes back with Kind Utc.
			Assert.Equal(DateTimeKind.Utc, d.Date.Kind);
			Assert.True(d.AuthorExists);
			Assert.Equal("ivo://nasa.gsfc.tan/gcn", d.Author.IVORN);
			Assert.Equal("VO-GCN", d.Author.ShortName);
			Assert.Equal("duty@example.org", d.Author.ContactEmail);
			// A missing text field such as the author's title reads as an empty string, while a
			// missing number such as RA throws (next test).
			Assert.Equal("", d.Author.Title);
			Assert.Equal("Who description", d.WhoDescription);
			Assert.Equal("http://example.org/gcn", d.WhoReference.URI);
			Assert.Equal("Swift BAT", d.HowDescription);
			Assert.Equal("bat", d.HowReference.Name);

			// Position3D gives the observatory: C1 is longitude, C2 latitude and C3 elevation.
			Assert.Equal(-110.5, d.ObsLong);
			Assert.Equal(31.75, d.ObsLat);
			Assert.Equal(1200, d.ObsElev);
			// The message says FK5-UTC-GEO; the correction puts the time system first, while the
			// pre-patched test shows the ID as written.
			Assert.Equal("UTC-FK5-GEO", d.CoordSystemID);
			Assert.Equal(123.4567, d.RA);
			Assert.Equal(-45.678, d.Dec);
			Assert.Equal(0.05, d.ErrorRadius);
			Assert.Equal(new DateTime(2026, 12, 14, 18, 59, 30, 500), d.ObsDateTime);

			Assert.Equal("The parameters", d.ParametersDescription);
			// Only the two Params directly under What count here; the grouped one is reached
			// through ParameterGroups.
			Assert.Equal(2, d.Parameters.Length);
			Assert.Equal("meta.id", d.Parameters[0].UCD);
			Assert.Equal("123456", d.Parameters[0].Value);
			// This is read from the broker's units= attribute only because the correction maps it;
			// with the marker it is empty.
			Assert.Equal("cts", d.Parameters[1].Unit);
			Assert.Equal("Trigger_ID", d.ParameterGroups[0].Name);
			Assert.Equal("flags", d.ParameterGroups[0].Type);
			Assert.Equal("GRB_Identified", d.ParameterGroups[0].Parameters[0].Name);

			Assert.Equal(0.9f, d.Importance);
			Assert.Equal(new DateTime(2026, 12, 15), d.Expires);
			Inference i = d.Inferences[0];
			Assert.Equal(0.8f, i.Probability);
			Assert.Equal("identified", i.Relation);
			Assert.Equal("GRB 261214A", i.Name);
			Assert.Equal("process.variation.burst;em.gamma", i.Concept);
			Assert.Equal("followup", d.Citations[0].Cite);
			Assert.Equal("ivo://nasa.gsfc.gcn/SWIFT#BAT_GRB_Pos_123455", d.Citations[0].IVORN);
		}

		[Fact]
		public void MissingPartsReadAsAbsent()
		{
			Document d = Parse(@"<VOEvent xmlns=""http://www.ivoa.net/xml/VOEvent/v1.1"" ivorn=""ivo://x/y#1"" role=""test"" version=""1.1""><Who/></VOEvent>");
			Assert.Equal("test", d.Role);
			Assert.Equal("", d.Description);
			Assert.False(d.DateExists);
			Assert.False(d.RAExists);
			Assert.False(d.ObsLongExists);
			Assert.False(d.ObsDateTimeExists);
			Assert.False(d.ParametersExists);
			Assert.False(d.CitationsExists);
			Assert.False(d.InferencesExists);
			Assert.False(d.ImportanceExists);
			Assert.False(d.WhoReferenceExists);
			// An absent number or date throws instead of giving a default, so the matching Exists
			// flag has to be checked first.
			Assert.Throws<VOEventFormatException>(() => d.RA);
			Assert.Throws<VOEventFormatException>(() => d.Date);
		}

		[Fact]
		public void PrepatchedMarkerSkipsTheCorrections()
		{
			// Drops the STC default namespace, moves the VOEvent namespace onto a voe prefix and
			// appends the marker, after which the corrected text must equal the input exactly.
			string patched = Message
				.Replace("xmlns=\"http://www.ivoa.net/xml/STC/stc-v1.30.xsd\"", "")
				.Replace("xmlns=\"http://www.ivoa.net/xml/VOEvent/v1.1\"", "xmlns:voe=\"http://www.ivoa.net/xml/VOEvent/v1.1\"")
				.Replace("<VOEvent", "<voe:VOEvent").Replace("</VOEvent", "</voe:VOEvent") + "<!--@@PREPATCHED@@-->";
			Document d = Parse(patched);
			Assert.Equal(patched, d.CorrectedXML);
			Assert.Equal("", d.Parameters[1].Unit);				// units= left alone
			Assert.Equal("FK5-UTC-GEO", d.CoordSystemID);
			Assert.False(d.CitationsExists);					// <EventID> left alone
			Assert.Equal(123.4567, d.RA);
		}

		[Fact]
		public void JulianTimesAndNonUtcTimeSystems()
		{
			// JD 2451545.0 is noon UTC on the first day of 2000, so 0.25 day later is 18:00. MJD
			// is JD minus 2400000.5, so 51544.75 names the same instant.
			string jd = Message.Replace("<ISOTime>2026-12-14T18:59:30.50</ISOTime>", "<JDTime>2451545.25</JDTime>");
			Assert.Equal(new DateTime(2000, 1, 1, 18, 0, 0, DateTimeKind.Utc), Parse(jd).ObsDateTime);
			string mjd = Message.Replace("<ISOTime>2026-12-14T18:59:30.50</ISOTime>", "<MJDTime>51544.75</MJDTime>");
			Assert.Equal(new DateTime(2000, 1, 1, 18, 0, 0, DateTimeKind.Utc), Parse(mjd).ObsDateTime);

			// A TT time system is an error rather than an absent time: even the Exists check
			// throws, and the message names the system.
			Document tt = Parse(Message.Replace("FK5-UTC-GEO", "TT-FK5-TOPO"));
			Exception e = Assert.Throws<VOEventFormatException>(() => tt.ObsDateTimeExists);
			Assert.Contains("TT-", e.Message);
		}

		[Fact]
		public void NamesGiveDecFirst()
		{
			// With Name1 set to Dec, C1 is read as Dec and C2 as RA, so the values swap; names
			// that are neither give no sky position.
			Document d = Parse(Message.Replace("<Name1>RA</Name1><Name2>Dec</Name2>", "<Name1>Dec</Name1><Name2>RA</Name2>"));
			Assert.Equal(-45.678, d.RA);
			Assert.Equal(123.4567, d.Dec);
			Document n = Parse(Message.Replace("<Name1>RA</Name1><Name2>Dec</Name2>", "<Name1>Lon</Name1><Name2>Lat</Name2>"));
			Assert.False(n.RAExists);
			Assert.False(n.DecExists);
		}

		[Fact]
		public void FallbacksAndASecondMessageOnTheSameDocument()
		{
			// Here the observatory is given as Position2D and the FK5-UTC-GEO AstroCoordSystem is
			// removed. Longitude and latitude are still read and elevation is absent. The ID now
			// comes from the AstroCoords coord_system_id, the only place that name remains.
			Document d = Parse(Message
				.Replace("<Position3D><Value3><C1>-110.5</C1><C2>31.75</C2><C3>1200</C3></Value3></Position3D>", "<Position2D><Value2><C1>-110.5</C1><C2>31.75</C2></Value2></Position2D>")
				.Replace("<AstroCoordSystem id=\"FK5-UTC-GEO\"/>", ""));
			Assert.Equal(-110.5, d.ObsLong);
			Assert.Equal(31.75, d.ObsLat);
			Assert.False(d.ObsElevExists);
			Assert.Equal("UTC-FK5-GEO", d.CoordSystemID);

			Assert.Equal(123.4567, d.RA);
			Assert.Equal("VO-GCN", d.Author.ShortName);
			// A second assignment replaces everything read from the first message: a new RA and
			// author, one parameter left, and an elevation again because this message has
			// Position3D.
			d.XML = Message.Replace("<C1>123.4567</C1>", "<C1>200.5</C1>").Replace("VO-GCN", "Other").Replace("<Param name=\"TrigID\" ucd=\"meta.id\" value=\"123456\"/>", "");
			Assert.Equal(200.5, d.RA);
			Assert.Equal("Other", d.Author.ShortName);
			Assert.Single(d.Parameters);
			Assert.Equal(1200, d.ObsElev);
		}

		[Fact]
		public void MalformedMessageRaisesWithInnerMessages()
		{
			Document d = new Document();
			// A non-numeric C1 fails at assignment; the text has a fixed prefix and the inner
			// messages on CRLF-separated lines.
			VOEventFormatException e = Assert.Throws<VOEventFormatException>(() => d.XML = Message.Replace("<C1>123.4567</C1>", "<C1>east</C1>"));
			Assert.StartsWith("Bad VOEvent message (line col): ", e.Message);
			Assert.Contains("\r\n", e.Message);
			// A truncated document also surfaces as exactly VOEventFormatException, not as the XML
			// parser's own exception.
			Assert.Throws<VOEventFormatException>(() => d.XML = "<VOEvent");
		}
	}
}
