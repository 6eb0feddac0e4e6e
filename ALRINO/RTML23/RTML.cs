using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using ALRINO.Scheduler;

namespace ALRINO.RTML23
{
	[Guid("C8382DB9-CD24-4cbd-B674-8DE34E882DD5")]
	public interface _Importer
	{
		Database DB { get; set; }
		void Import( string RtmlFile );
	}

	[Guid("A58B4004-505F-31D1-BCBC-595B57C3BF65")]
	[ClassInterface( ClassInterfaceType.None )]
	public class Importer : _Importer
	{
		private Database m_DB;
		private ArrayList m_Users;
		private ArrayList m_Projects;
		private ArrayList m_Plans;

		private string SafeName( string n )
		{
			return Regex.Replace( n, @"[\@\.\,\!\\]", "" ).Trim();
		}

		public Importer()
		{
			m_Users = new ArrayList();
			m_Projects = new ArrayList();
			m_Plans = new ArrayList();
		}

		public Importer( Database DB )
		{
			m_DB = DB;
			m_Users = new ArrayList();
			m_Projects = new ArrayList();
			m_Plans = new ArrayList();
		}

		public Database DB
		{
			get { return m_DB; }
			set { m_DB = value; }
		}

		public ArrayList Users
		{
			get { return m_Users; }
		}

		public ArrayList Projects
		{
			get { return m_Projects; }
		}

		public ArrayList Plans
		{
			get { return m_Plans; }
		}

		public void Import( String RtmlFile )
		{
			if ( m_DB == null )
				throw new Exception( "Database property has not been set" );

			try
			{
				m_DB.BeginTransaction();

				RTML rtml;
				XmlSerializer S;
				using ( TextReader reader = new StreamReader( RtmlFile ) )
				{
					S = new XmlSerializer( typeof( RTML ) );
					XmlReaderSettings settings = new XmlReaderSettings();
					settings.DtdProcessing = DtdProcessing.Ignore;
					settings.XmlResolver = null;
					rtml = ( RTML ) S.Deserialize( XmlReader.Create( reader, settings ) );
					reader.Close();
				}

				if ( rtml.Request == null )
				{
					m_DB.CommitTransaction();
					return;
				}

				User u;
				Project p;
				Plan s;
				Observation o;
				Image i;
				string projectname;
				int planNum = 0;
				bool exists;
				ArrayList existingUsers;

				foreach ( RTMLRequest request in rtml.Request )
				{
					// Add a User if this one doesn't already exist

					exists = false;
					existingUsers = m_DB.Users();
					foreach ( User eu in existingUsers )
					{
						if ( eu.Name == request.UserName )
						{
							exists = true;
							break;
						}
					}

					u = new User( request.UserName, m_DB );
					if ( !exists )
					{
						u.Organization = "RTML-imported observatory user";
						u.Email = "unknown";
						u.Update();
					}

					m_DB.CurrentUser = u.ID;

					exists = false;
					foreach ( User iu in m_Users )
					{
						if ( iu.Name == u.Name )
						{
							exists = true;
							break;
						}
					}
					if ( !exists )
						m_Users.Add( u );

					// Create a Project
					p = null;

					if ( request.Project != null )
						projectname = SafeName( request.Project );
					else
						projectname = DateTime.UtcNow.ToString( "yyyy-MM-dd" ) + " UTC";

					foreach ( Project ep in m_DB.Projects() )
					{
						if ( ep.Name == projectname )
							p = ep;
					}

					if ( p == null )
					{
						p = m_DB.AddNewProject();
						p.Name = SafeName( projectname );
						p.Description = "Project created from imported RTML.";
						p.ContactName = rtml.Contact.User;
						p.ContactEmail = rtml.Contact.Email;
						p.ContactOrganization = rtml.Contact.Organization;
						p.Observers = request.Observers;
						p.Update();
					}

					exists = false;
					foreach ( Project ip in m_Projects )
					{
						if ( ip.Name == p.Name )
						{
							exists = true;
							break;
						}
					}
					if ( !exists )
						m_Projects.Add( p );

					++planNum;
					s = m_DB.AddNewPlan( p.ID );
					if ( request.ID != null )
						s.Name = SafeName( request.ID );
					else
						s.Name = "Request " + planNum;

					if ( request.TimeStamp < DateTime.Parse( "1/1/1900" ) )
						s.TimeStampValid = false;
					else
						s.TimeStamp = request.TimeStamp;

					s.BasePriority = 0;
					if ( request.Schedule != null )
                    {
						if ( request.Schedule.TimeRange != null )
						{
							if ( request.Schedule.TimeRange.Earliest < DateTime.Parse( "1/1/1900" ) )
								s.EarliestValid = false;
							else
								s.Earliest = request.Schedule.TimeRange.Earliest;
							if ( request.Schedule.TimeRange.Latest < DateTime.Parse( "1/1/1900" ) )
								s.LatestValid = false;
							else
								s.Latest = request.Schedule.TimeRange.Latest;
							if ( s.EarliestValid && s.LatestValid &&
								s.Earliest == s.Latest )
								s.RunAtTime = true;
						}
						if ( request.Schedule.PrioritySpecified )
							s.BasePriority = ( short ) request.Schedule.Priority;
					}

					if ( request.Description != null )
						s.Description = request.Description;

					if ( request.besteffortsSpecified )
						s.BestEfforts = request.bestefforts;

					s.Update( false );
					m_Plans.Add( s );

					if ( request.Target != null )
                    {
						// Make a ALRINO Observation out of every Target within the RTML Request

						short seq = 0;
						foreach ( RTMLRequestTarget rtarg in request.Target )
                        {
							if ( !rtarg.timefromprevSpecified )
                            {
								rtarg.timefromprev = 0f;
								rtarg.timefromprevSpecified = true;
							}
							if ( rtarg.timefromprev < 0.0 )
								rtarg.timefromprev = 0f;
							if ( !rtarg.tolfromprevSpecified )
                            {
								rtarg.tolfromprev = 0f;
								rtarg.tolfromprevSpecified = true;
							}
							if ( rtarg.tolfromprev < 0.0 )
								rtarg.tolfromprev = 0f;
							if ( !rtarg.countSpecified )
                            {
								rtarg.count = 1;
								rtarg.countSpecified = true;
							}
							if ( rtarg.count < 1 )
								rtarg.count = 1;
							if ( !rtarg.intervalSpecified )
                            {
								rtarg.interval = 0f;
								rtarg.intervalSpecified = true;
							}
							if ( rtarg.interval < 0.0 )
								rtarg.interval = 0f;
							if ( !rtarg.toleranceSpecified )
                            {
								rtarg.tolerance = 0.15f * rtarg.interval;
								rtarg.toleranceSpecified = true;
							}
							if ( rtarg.tolerance < 0.0 )
								rtarg.tolerance = 0f;
							if ( !rtarg.autofocusSpecified )
                            {
								rtarg.autofocus = false;
								rtarg.autofocusSpecified = true;
							}

							uint number;
							if ( rtarg.count > 1 && rtarg.interval == 0.0 )
								number = 1;
							else
								number = rtarg.count;

							for ( int c = 0; c < number; ++c )
                            {
								o = m_DB.AddNewObservation( s.ID );
								if ( number > 1 )
									o.Name = SafeName( rtarg.Name ) + "-" + ( c + 1 );
								else
									o.Name = SafeName( rtarg.Name );

								if ( rtarg.Description != null )
									o.Description = rtarg.Description;
								else if ( rtarg.ID != null )
									o.Description = "RTML Target ID: " + rtarg.ID;
								else
									o.Description = "RTML Target";

								if ( rtarg.PositionAngleSpecified )
									o.PA = rtarg.PositionAngle;
								else
									o.PA = 0.0;

								o.Sequence = seq++;
								if ( c == 0 )
                                {
									if ( rtarg.count > 1 && rtarg.interval == 0.0 )
										o.SetCount = ( int ) rtarg.count;

									if ( o.Sequence > 0 )
                                    {
										if ( rtarg.timefromprev == 0.0 )
										{
											o.TimeFromPrevious = 0;
											o.TimingTolerance = 0;
											o.ImmediatelyAfterPrevious = true;
										}
										else
                                        {
											o.TimeFromPrevious = ( int ) ( rtarg.timefromprev * 3600.0 );
											o.TimingTolerance = ( int ) ( rtarg.tolfromprev * 3600.0 );
										}
									}
								}
								else if ( rtarg.interval == 0.0 )
									o.ImmediatelyAfterPrevious = true;
								else
                                {
									o.TimeFromPrevious = ( int ) ( rtarg.interval * 3600.0 );
									o.TimingTolerance = ( int ) ( rtarg.tolerance * 3600.0 );
								}

								o.AutoFocus = rtarg.autofocus;

								switch ( rtarg.ItemElementName )
                                {
								case ItemChoiceType.Coordinates:
									o.RA = ( ( RTMLRequestTargetCoordinates ) rtarg.Item ).RightAscension / 15.0;
									o.Dec = ( ( RTMLRequestTargetCoordinates ) rtarg.Item ).Declination;
									break;
								
								case ItemChoiceType.OrbitalElements:
									o.Elements = ( string ) rtarg.Item;
									break;
								
								case ItemChoiceType.Planet:
									o.Planet = ( string ) rtarg.Item;
									break;
								}

								if ( request.Schedule != null )
                                {
									if ( request.Schedule.AirmassSpecified )
										o.Constraints[ "AirMass" ].ParamValue[ 0 ] = request.Schedule.Airmass;

									if ( request.Schedule.AirmassRange != null )
                                    {
										o.Constraints[ "AirmassRange" ].ParamValue[ 0 ] = request.Schedule.AirmassRange.Maximum;
										o.Constraints[ "AirmassRange" ].ParamValue[ 1 ] = request.Schedule.AirmassRange.Minimum;
									}

									if ( request.Schedule.HorizonSpecified )
										o.Constraints[ "Horizon" ].ParamValue[ 0 ] = request.Schedule.Horizon;

									if ( request.Schedule.HourAngleRange != null )
                                    {
										o.Constraints[ "HourAngle" ].ParamValue[ 0 ] = request.Schedule.HourAngleRange.East;
										o.Constraints[ "HourAngle" ].ParamValue[ 1 ] = request.Schedule.HourAngleRange.West;
									}

									if ( request.Schedule.Moon != null )
                                    {
										if ( request.Schedule.Moon.DistanceSpecified && request.Schedule.Moon.WidthSpecified )
                                        {
											o.Constraints[ "MoonAvoid" ].ParamValue[ 0 ] = request.Schedule.Moon.Distance;
											o.Constraints[ "MoonAvoid" ].ParamValue[ 1 ] = request.Schedule.Moon.Width;
										}
										if ( request.Schedule.Moon.DownSpecified )
											o.Constraints[ "MoonDown" ].ParamValue[ 0 ] = request.Schedule.Moon.Down;
									}

									if ( request.Schedule.SkyConditionSpecified )
                                    {
										switch ( request.Schedule.SkyCondition )
                                        {
										case RTMLRequestScheduleSkyCondition.Excellent:
											o.Constraints[ "SkyCondition" ].ParamValue[ 0 ] = ( byte ) 3;
											break;
										case RTMLRequestScheduleSkyCondition.Good:
											o.Constraints[ "SkyCondition" ].ParamValue[ 0 ] = ( byte ) 2;
											break;
										case RTMLRequestScheduleSkyCondition.Fair:
											o.Constraints[ "SkyCondition" ].ParamValue[ 0 ] = ( byte ) 1;
											break;
										case RTMLRequestScheduleSkyCondition.Poor:
											o.Constraints[ "SkyCondition" ].ParamValue[ 0 ] = ( byte ) 0;
											break;
										default:
											break;
										}
									}
								}

								o.Update( false );

								if ( rtarg.Picture != null )
                                {
									// Create a ALRINO Image from every RTMLRequestTargetPicture within this RTMLRequestTarget

									foreach ( RTMLRequestTargetPicture pic in rtarg.Picture )
                                    {
										i = m_DB.AddNewImage( o.ID );
										i.Name = SafeName( pic.Name );
										i.Description = pic.Description;

										if ( pic.countSpecified )
											i.RepeatCount = ( short ) pic.count;
										else
											i.RepeatCount = 1;

										if ( pic.autostackSpecified && i.RepeatCount > 1 )
											i.AutoStack = pic.autostack;
										else
											i.AutoStack = false;

										i.Binning = ( short ) pic.Binning;
										if ( i.Binning == 0 )
											i.Binning = 1;

										i.Filter = pic.Filter;

										switch ( pic.ItemElementName )
                                        {
										case ItemChoiceType1.ExposureTime:
											i.ExposureInterval = ( float ) pic.Item;
											break;
										case ItemChoiceType1.LimitingMagnitude:
											i.LimitingMagnitude = ( float ) pic.Item;
											break;
										}

										if ( pic.ItemsElementName != null )
                                        {
											for ( int o2 = 0; o2 < pic.ItemsElementName.Length; ++o2 )
                                            {
												if ( pic.ItemsElementName[ o2 ] == ItemsChoiceType.Dither )
                                                {
													i.Dither = pic.Items[ o2 ];
												}
											}
										}

										if ( request.Correction != null )
                                        {
											if ( request.Correction.zeroSpecified )
												i.Bias = request.Correction.zero;
											if ( request.Correction.darkSpecified )
												i.Dark = request.Correction.dark;
											if ( request.Correction.flatSpecified )
												i.Flat = request.Correction.flat;
											if ( request.Correction.fixPixSpecified )
												i.HotPix = request.Correction.fixPix;
										}

										i.Update( false );
									}
								}
							}
						}
					}
				}

				m_DB.CommitTransaction();
			}
			catch ( Exception )
			{
				m_DB.RollbackTransaction();
				throw;
			}
		}
	}

	//
	// This source code was auto-generated by xsd, Version=2.0.50727.42.
	//


	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum RTMLRequestScheduleSkyCondition {
		
		/// <remarks/>
		Excellent,
		
		/// <remarks/>
		Good,
		
		/// <remarks/>
		Fair,
		
		/// <remarks/>
		Poor,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum ItemsChoiceType {
		
		/// <remarks/>
		DecOffset,
		
		/// <remarks/>
		Dither,
		
		/// <remarks/>
		RaOffset,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum ItemChoiceType1 {
		
		/// <remarks/>
		ExposureTime,
		
		/// <remarks/>
		LimitingMagnitude,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum ItemChoiceType {
		
		/// <remarks/>
		Coordinates,
		
		/// <remarks/>
		OrbitalElements,
		
		/// <remarks/>
		Planet,
	}
}
