// The RTML 2.3 classes that Importer reads, in the xsd-generated style of RTML.cs: the elements
// and attributes of an RTML 2.3 document (no target namespace), with a ...Specified flag for each
// optional value.
namespace ALRINO.RTML23
{	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTML {
		
		private RTMLContact ContactField;
		
		private RTMLRequest[] RequestField;
		
		/// <remarks/>
		public RTMLContact Contact {
			get {
				return this.ContactField;
			}
			set {
				this.ContactField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Request")]
		public RTMLRequest[] Request {
			get {
				return this.RequestField;
			}
			set {
				this.RequestField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLContact {
		
		private string UserField;
		
		private string EmailField;
		
		private string OrganizationField;
		
		/// <remarks/>
		public string User {
			get {
				return this.UserField;
			}
			set {
				this.UserField = value;
			}
		}
		
		/// <remarks/>
		public string Email {
			get {
				return this.EmailField;
			}
			set {
				this.EmailField = value;
			}
		}
		
		/// <remarks/>
		public string Organization {
			get {
				return this.OrganizationField;
			}
			set {
				this.OrganizationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequest {
		
		private string IDField;
		
		private string UserNameField;
		
		private string ProjectField;
		
		private System.DateTime TimeStampField;
		
		private string DescriptionField;
		
		private string ObserversField;
		
		private RTMLRequestSchedule ScheduleField;
		
		private RTMLRequestTarget[] TargetField;
		
		private RTMLRequestCorrection CorrectionField;
		
		private bool besteffortsField;
		
		private bool besteffortsFieldSpecified;
		
		/// <remarks/>
		public string ID {
			get {
				return this.IDField;
			}
			set {
				this.IDField = value;
			}
		}
		
		/// <remarks/>
		public string UserName {
			get {
				return this.UserNameField;
			}
			set {
				this.UserNameField = value;
			}
		}
		
		/// <remarks/>
		public string Project {
			get {
				return this.ProjectField;
			}
			set {
				this.ProjectField = value;
			}
		}
		
		/// <remarks/>
		public System.DateTime TimeStamp {
			get {
				return this.TimeStampField;
			}
			set {
				this.TimeStampField = value;
			}
		}
		
		/// <remarks/>
		public string Description {
			get {
				return this.DescriptionField;
			}
			set {
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		public string Observers {
			get {
				return this.ObserversField;
			}
			set {
				this.ObserversField = value;
			}
		}
		
		/// <remarks/>
		public RTMLRequestSchedule Schedule {
			get {
				return this.ScheduleField;
			}
			set {
				this.ScheduleField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Target")]
		public RTMLRequestTarget[] Target {
			get {
				return this.TargetField;
			}
			set {
				this.TargetField = value;
			}
		}
		
		/// <remarks/>
		public RTMLRequestCorrection Correction {
			get {
				return this.CorrectionField;
			}
			set {
				this.CorrectionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool bestefforts {
			get {
				return this.besteffortsField;
			}
			set {
				this.besteffortsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool besteffortsSpecified {
			get {
				return this.besteffortsFieldSpecified;
			}
			set {
				this.besteffortsFieldSpecified = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestSchedule {
		
		private RTMLRequestScheduleTimeRange TimeRangeField;
		
		private int PriorityField;
		
		private bool PriorityFieldSpecified;
		
		private double AirmassField;
		
		private bool AirmassFieldSpecified;
		
		private RTMLRequestScheduleAirmassRange AirmassRangeField;
		
		private double HorizonField;
		
		private bool HorizonFieldSpecified;
		
		private RTMLRequestScheduleHourAngleRange HourAngleRangeField;
		
		private RTMLRequestScheduleMoon MoonField;
		
		private RTMLRequestScheduleSkyCondition SkyConditionField;
		
		private bool SkyConditionFieldSpecified;
		
		/// <remarks/>
		public RTMLRequestScheduleTimeRange TimeRange {
			get {
				return this.TimeRangeField;
			}
			set {
				this.TimeRangeField = value;
			}
		}
		
		/// <remarks/>
		public int Priority {
			get {
				return this.PriorityField;
			}
			set {
				this.PriorityField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool PrioritySpecified {
			get {
				return this.PriorityFieldSpecified;
			}
			set {
				this.PriorityFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public double Airmass {
			get {
				return this.AirmassField;
			}
			set {
				this.AirmassField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool AirmassSpecified {
			get {
				return this.AirmassFieldSpecified;
			}
			set {
				this.AirmassFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public RTMLRequestScheduleAirmassRange AirmassRange {
			get {
				return this.AirmassRangeField;
			}
			set {
				this.AirmassRangeField = value;
			}
		}
		
		/// <remarks/>
		public double Horizon {
			get {
				return this.HorizonField;
			}
			set {
				this.HorizonField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool HorizonSpecified {
			get {
				return this.HorizonFieldSpecified;
			}
			set {
				this.HorizonFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public RTMLRequestScheduleHourAngleRange HourAngleRange {
			get {
				return this.HourAngleRangeField;
			}
			set {
				this.HourAngleRangeField = value;
			}
		}
		
		/// <remarks/>
		public RTMLRequestScheduleMoon Moon {
			get {
				return this.MoonField;
			}
			set {
				this.MoonField = value;
			}
		}
		
		/// <remarks/>
		public RTMLRequestScheduleSkyCondition SkyCondition {
			get {
				return this.SkyConditionField;
			}
			set {
				this.SkyConditionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool SkyConditionSpecified {
			get {
				return this.SkyConditionFieldSpecified;
			}
			set {
				this.SkyConditionFieldSpecified = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestScheduleTimeRange {
		
		private System.DateTime EarliestField;
		
		private System.DateTime LatestField;
		
		/// <remarks/>
		public System.DateTime Earliest {
			get {
				return this.EarliestField;
			}
			set {
				this.EarliestField = value;
			}
		}
		
		/// <remarks/>
		public System.DateTime Latest {
			get {
				return this.LatestField;
			}
			set {
				this.LatestField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestScheduleAirmassRange {
		
		private double MaximumField;
		
		private double MinimumField;
		
		/// <remarks/>
		public double Maximum {
			get {
				return this.MaximumField;
			}
			set {
				this.MaximumField = value;
			}
		}
		
		/// <remarks/>
		public double Minimum {
			get {
				return this.MinimumField;
			}
			set {
				this.MinimumField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestScheduleHourAngleRange {
		
		private double EastField;
		
		private double WestField;
		
		/// <remarks/>
		public double East {
			get {
				return this.EastField;
			}
			set {
				this.EastField = value;
			}
		}
		
		/// <remarks/>
		public double West {
			get {
				return this.WestField;
			}
			set {
				this.WestField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestScheduleMoon {
		
		private double DistanceField;
		
		private bool DistanceFieldSpecified;
		
		private double WidthField;
		
		private bool WidthFieldSpecified;
		
		private bool DownField;
		
		private bool DownFieldSpecified;
		
		/// <remarks/>
		public double Distance {
			get {
				return this.DistanceField;
			}
			set {
				this.DistanceField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DistanceSpecified {
			get {
				return this.DistanceFieldSpecified;
			}
			set {
				this.DistanceFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public double Width {
			get {
				return this.WidthField;
			}
			set {
				this.WidthField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool WidthSpecified {
			get {
				return this.WidthFieldSpecified;
			}
			set {
				this.WidthFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		public bool Down {
			get {
				return this.DownField;
			}
			set {
				this.DownField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DownSpecified {
			get {
				return this.DownFieldSpecified;
			}
			set {
				this.DownFieldSpecified = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestTarget {
		
		private string NameField;
		
		private string IDField;
		
		private string DescriptionField;
		
		private object ItemField;
		
		private ItemChoiceType ItemElementNameField;
		
		private double PositionAngleField;
		
		private bool PositionAngleFieldSpecified;
		
		private RTMLRequestTargetPicture[] PictureField;
		
		private uint countField;
		
		private bool countFieldSpecified;
		
		private float intervalField;
		
		private bool intervalFieldSpecified;
		
		private float toleranceField;
		
		private bool toleranceFieldSpecified;
		
		private float timefromprevField;
		
		private bool timefromprevFieldSpecified;
		
		private float tolfromprevField;
		
		private bool tolfromprevFieldSpecified;
		
		private bool autofocusField;
		
		private bool autofocusFieldSpecified;
		
		/// <remarks/>
		public string Name {
			get {
				return this.NameField;
			}
			set {
				this.NameField = value;
			}
		}
		
		/// <remarks/>
		public string ID {
			get {
				return this.IDField;
			}
			set {
				this.IDField = value;
			}
		}
		
		/// <remarks/>
		public string Description {
			get {
				return this.DescriptionField;
			}
			set {
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Coordinates", typeof(RTMLRequestTargetCoordinates))]
		[System.Xml.Serialization.XmlElementAttribute("OrbitalElements", typeof(string))]
		[System.Xml.Serialization.XmlElementAttribute("Planet", typeof(string))]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
		public object Item {
			get {
				return this.ItemField;
			}
			set {
				this.ItemField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public ItemChoiceType ItemElementName {
			get {
				return this.ItemElementNameField;
			}
			set {
				this.ItemElementNameField = value;
			}
		}
		
		/// <remarks/>
		public double PositionAngle {
			get {
				return this.PositionAngleField;
			}
			set {
				this.PositionAngleField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool PositionAngleSpecified {
			get {
				return this.PositionAngleFieldSpecified;
			}
			set {
				this.PositionAngleFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Picture")]
		public RTMLRequestTargetPicture[] Picture {
			get {
				return this.PictureField;
			}
			set {
				this.PictureField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public uint count {
			get {
				return this.countField;
			}
			set {
				this.countField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool countSpecified {
			get {
				return this.countFieldSpecified;
			}
			set {
				this.countFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public float interval {
			get {
				return this.intervalField;
			}
			set {
				this.intervalField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool intervalSpecified {
			get {
				return this.intervalFieldSpecified;
			}
			set {
				this.intervalFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public float tolerance {
			get {
				return this.toleranceField;
			}
			set {
				this.toleranceField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool toleranceSpecified {
			get {
				return this.toleranceFieldSpecified;
			}
			set {
				this.toleranceFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public float timefromprev {
			get {
				return this.timefromprevField;
			}
			set {
				this.timefromprevField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool timefromprevSpecified {
			get {
				return this.timefromprevFieldSpecified;
			}
			set {
				this.timefromprevFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public float tolfromprev {
			get {
				return this.tolfromprevField;
			}
			set {
				this.tolfromprevField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool tolfromprevSpecified {
			get {
				return this.tolfromprevFieldSpecified;
			}
			set {
				this.tolfromprevFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool autofocus {
			get {
				return this.autofocusField;
			}
			set {
				this.autofocusField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool autofocusSpecified {
			get {
				return this.autofocusFieldSpecified;
			}
			set {
				this.autofocusFieldSpecified = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestTargetCoordinates {
		
		private double RightAscensionField;
		
		private double DeclinationField;
		
		/// <remarks/>
		public double RightAscension {
			get {
				return this.RightAscensionField;
			}
			set {
				this.RightAscensionField = value;
			}
		}
		
		/// <remarks/>
		public double Declination {
			get {
				return this.DeclinationField;
			}
			set {
				this.DeclinationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestTargetPicture {
		
		private string NameField;
		
		private string DescriptionField;
		
		private uint BinningField;
		
		private string FilterField;
		
		private float ItemField;
		
		private ItemChoiceType1 ItemElementNameField;
		
		private float[] ItemsField;
		
		private ItemsChoiceType[] ItemsElementNameField;
		
		private uint countField;
		
		private bool countFieldSpecified;
		
		private bool autostackField;
		
		private bool autostackFieldSpecified;
		
		/// <remarks/>
		public string Name {
			get {
				return this.NameField;
			}
			set {
				this.NameField = value;
			}
		}
		
		/// <remarks/>
		public string Description {
			get {
				return this.DescriptionField;
			}
			set {
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		public uint Binning {
			get {
				return this.BinningField;
			}
			set {
				this.BinningField = value;
			}
		}
		
		/// <remarks/>
		public string Filter {
			get {
				return this.FilterField;
			}
			set {
				this.FilterField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ExposureTime", typeof(float))]
		[System.Xml.Serialization.XmlElementAttribute("LimitingMagnitude", typeof(float))]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
		public float Item {
			get {
				return this.ItemField;
			}
			set {
				this.ItemField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public ItemChoiceType1 ItemElementName {
			get {
				return this.ItemElementNameField;
			}
			set {
				this.ItemElementNameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("DecOffset", typeof(float))]
		[System.Xml.Serialization.XmlElementAttribute("Dither", typeof(float))]
		[System.Xml.Serialization.XmlElementAttribute("RaOffset", typeof(float))]
		[System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemsElementName")]
		public float[] Items {
			get {
				return this.ItemsField;
			}
			set {
				this.ItemsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ItemsElementName")]
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public ItemsChoiceType[] ItemsElementName {
			get {
				return this.ItemsElementNameField;
			}
			set {
				this.ItemsElementNameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public uint count {
			get {
				return this.countField;
			}
			set {
				this.countField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool countSpecified {
			get {
				return this.countFieldSpecified;
			}
			set {
				this.countFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool autostack {
			get {
				return this.autostackField;
			}
			set {
				this.autostackField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool autostackSpecified {
			get {
				return this.autostackFieldSpecified;
			}
			set {
				this.autostackFieldSpecified = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class RTMLRequestCorrection {
		
		private bool zeroField;
		
		private bool zeroFieldSpecified;
		
		private bool darkField;
		
		private bool darkFieldSpecified;
		
		private bool flatField;
		
		private bool flatFieldSpecified;
		
		private bool fixPixField;
		
		private bool fixPixFieldSpecified;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool zero {
			get {
				return this.zeroField;
			}
			set {
				this.zeroField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool zeroSpecified {
			get {
				return this.zeroFieldSpecified;
			}
			set {
				this.zeroFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool dark {
			get {
				return this.darkField;
			}
			set {
				this.darkField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool darkSpecified {
			get {
				return this.darkFieldSpecified;
			}
			set {
				this.darkFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool flat {
			get {
				return this.flatField;
			}
			set {
				this.flatField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool flatSpecified {
			get {
				return this.flatFieldSpecified;
			}
			set {
				this.flatFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public bool fixPix {
			get {
				return this.fixPixField;
			}
			set {
				this.fixPixField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool fixPixSpecified {
			get {
				return this.fixPixFieldSpecified;
			}
			set {
				this.fixPixFieldSpecified = value;
			}
		}
	}
}
