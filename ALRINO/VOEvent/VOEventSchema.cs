// The VOEvent 1.1 schema classes (with the STC parts that messages carry) that VOEventParser.cs
// reads, in the style of the xsd-generated VOEventClasses.cs.
namespace ALRINO.VOEvent
{
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1", IsNullable=false)]
	public class VOEvent
	{
		
		private Who WhoField;
		
		private What WhatField;
		
		private WhereWhen WhereWhenField;
		
		private How HowField;
		
		private Why WhyField;
		
		private Citations CitationsField;
		
		private Description DescriptionField;
		
		private string ivornField;
		
		private roleValues roleField;
		
		private string versionField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Who Who
		{
			get
			{
				return this.WhoField;
			}
			set
			{
				this.WhoField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public What What
		{
			get
			{
				return this.WhatField;
			}
			set
			{
				this.WhatField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public WhereWhen WhereWhen
		{
			get
			{
				return this.WhereWhenField;
			}
			set
			{
				this.WhereWhenField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public How How
		{
			get
			{
				return this.HowField;
			}
			set
			{
				this.HowField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Why Why
		{
			get
			{
				return this.WhyField;
			}
			set
			{
				this.WhyField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Citations Citations
		{
			get
			{
				return this.CitationsField;
			}
			set
			{
				this.CitationsField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Description Description
		{
			get
			{
				return this.DescriptionField;
			}
			set
			{
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
		public string ivorn
		{
			get
			{
				return this.ivornField;
			}
			set
			{
				this.ivornField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public roleValues role
		{
			get
			{
				return this.roleField;
			}
			set
			{
				this.roleField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string version
		{
			get
			{
				return this.versionField;
			}
			set
			{
				this.versionField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public enum roleValues
	{
		
		/// <remarks/>
		observation,
		
		/// <remarks/>
		prediction,
		
		/// <remarks/>
		utility,
		
		/// <remarks/>
		test,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Who
	{
		
		private IVORN AuthorIVORNField;
		
		private System.DateTime DateField;
		
		private bool DateFieldSpecified;
		
		private Author AuthorField;
		
		private Description DescriptionField;
		
		private Reference ReferenceField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public IVORN AuthorIVORN
		{
			get
			{
				return this.AuthorIVORNField;
			}
			set
			{
				this.AuthorIVORNField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public System.DateTime Date
		{
			get
			{
				return this.DateField;
			}
			set
			{
				this.DateField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DateSpecified
		{
			get
			{
				return this.DateFieldSpecified;
			}
			set
			{
				this.DateFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Author Author
		{
			get
			{
				return this.AuthorField;
			}
			set
			{
				this.AuthorField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Description Description
		{
			get
			{
				return this.DescriptionField;
			}
			set
			{
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Reference Reference
		{
			get
			{
				return this.ReferenceField;
			}
			set
			{
				this.ReferenceField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class IVORN
	{
		
		private citeTypes citeField;
		
		private string ValueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public citeTypes cite
		{
			get
			{
				return this.citeField;
			}
			set
			{
				this.citeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute(DataType="anyURI")]
		public string Value
		{
			get
			{
				return this.ValueField;
			}
			set
			{
				this.ValueField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Description
	{
		
		private string ValueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value
		{
			get
			{
				return this.ValueField;
			}
			set
			{
				this.ValueField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Reference
	{
		
		private string nameField;
		
		private string typeField;
		
		private string uriField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
		public string uri
		{
			get
			{
				return this.uriField;
			}
			set
			{
				this.uriField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class WhereWhen
	{
		
		private ObsDataLocation ObsDataLocationField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ObsDataLocation ObsDataLocation
		{
			get
			{
				return this.ObsDataLocationField;
			}
			set
			{
				this.ObsDataLocationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class ObsDataLocation
	{
		
		private ObservatoryLocation ObservatoryLocationField;
		
		private ObservationLocation ObservationLocationField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ObservatoryLocation ObservatoryLocation
		{
			get
			{
				return this.ObservatoryLocationField;
			}
			set
			{
				this.ObservatoryLocationField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ObservationLocation ObservationLocation
		{
			get
			{
				return this.ObservationLocationField;
			}
			set
			{
				this.ObservationLocationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class ObservatoryLocation
	{
		
		private AstroCoordSystem AstroCoordSystemField;
		
		private AstroCoords AstroCoordsField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AstroCoordSystem AstroCoordSystem
		{
			get
			{
				return this.AstroCoordSystemField;
			}
			set
			{
				this.AstroCoordSystemField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AstroCoords AstroCoords
		{
			get
			{
				return this.AstroCoordsField;
			}
			set
			{
				this.AstroCoordsField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class ObservationLocation
	{
		
		private AstroCoordSystem AstroCoordSystemField;
		
		private AstroCoords AstroCoordsField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AstroCoordSystem AstroCoordSystem
		{
			get
			{
				return this.AstroCoordSystemField;
			}
			set
			{
				this.AstroCoordSystemField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public AstroCoords AstroCoords
		{
			get
			{
				return this.AstroCoordsField;
			}
			set
			{
				this.AstroCoordsField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class AstroCoordSystem
	{
		
		private string idField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class AstroCoords
	{
		
		private Time TimeField;
		
		private Position2D Position2DField;
		
		private Position3D Position3DField;
		
		private string coord_system_idField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Time Time
		{
			get
			{
				return this.TimeField;
			}
			set
			{
				this.TimeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Position2D Position2D
		{
			get
			{
				return this.Position2DField;
			}
			set
			{
				this.Position2DField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Position3D Position3D
		{
			get
			{
				return this.Position3DField;
			}
			set
			{
				this.Position3DField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string coord_system_id
		{
			get
			{
				return this.coord_system_idField;
			}
			set
			{
				this.coord_system_idField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Time
	{
		
		private TimeInstant TimeInstantField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public TimeInstant TimeInstant
		{
			get
			{
				return this.TimeInstantField;
			}
			set
			{
				this.TimeInstantField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class TimeInstant
	{
		
		private ISOTime ISOTimeField;
		
		private DoubleValue JDTimeField;
		
		private DoubleValue MJDTimeField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public ISOTime ISOTime
		{
			get
			{
				return this.ISOTimeField;
			}
			set
			{
				this.ISOTimeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue JDTime
		{
			get
			{
				return this.JDTimeField;
			}
			set
			{
				this.JDTimeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue MJDTime
		{
			get
			{
				return this.MJDTimeField;
			}
			set
			{
				this.MJDTimeField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class ISOTime
	{
		
		private System.DateTime ValueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute(DataType="dateTime")]
		public System.DateTime Value
		{
			get
			{
				return this.ValueField;
			}
			set
			{
				this.ValueField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class DoubleValue
	{
		
		private double ValueField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public double Value
		{
			get
			{
				return this.ValueField;
			}
			set
			{
				this.ValueField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Position2D
	{
		
		private string Name1Field;
		
		private string Name2Field;
		
		private Value2 Value2Field;
		
		private DoubleValue Error2RadiusField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name1
		{
			get
			{
				return this.Name1Field;
			}
			set
			{
				this.Name1Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name2
		{
			get
			{
				return this.Name2Field;
			}
			set
			{
				this.Name2Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Value2 Value2
		{
			get
			{
				return this.Value2Field;
			}
			set
			{
				this.Value2Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue Error2Radius
		{
			get
			{
				return this.Error2RadiusField;
			}
			set
			{
				this.Error2RadiusField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Value2
	{
		
		private DoubleValue C1Field;
		
		private DoubleValue C2Field;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue C1
		{
			get
			{
				return this.C1Field;
			}
			set
			{
				this.C1Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue C2
		{
			get
			{
				return this.C2Field;
			}
			set
			{
				this.C2Field = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Position3D
	{
		
		private Value3 Value3Field;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Value3 Value3
		{
			get
			{
				return this.Value3Field;
			}
			set
			{
				this.Value3Field = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Value3
	{
		
		private DoubleValue C1Field;
		
		private DoubleValue C2Field;
		
		private DoubleValue C3Field;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue C1
		{
			get
			{
				return this.C1Field;
			}
			set
			{
				this.C1Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue C2
		{
			get
			{
				return this.C2Field;
			}
			set
			{
				this.C2Field = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DoubleValue C3
		{
			get
			{
				return this.C3Field;
			}
			set
			{
				this.C3Field = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class How
	{
		
		private Description DescriptionField;
		
		private Reference ReferenceField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Description Description
		{
			get
			{
				return this.DescriptionField;
			}
			set
			{
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Reference Reference
		{
			get
			{
				return this.ReferenceField;
			}
			set
			{
				this.ReferenceField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Why
	{
		
		private Inference[] InferenceField;
		
		private float importanceField;
		
		private bool importanceFieldSpecified;
		
		private System.DateTime expiresField;
		
		private bool expiresFieldSpecified;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Inference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Inference[] Inference
		{
			get
			{
				return this.InferenceField;
			}
			set
			{
				this.InferenceField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public float importance
		{
			get
			{
				return this.importanceField;
			}
			set
			{
				this.importanceField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool importanceSpecified
		{
			get
			{
				return this.importanceFieldSpecified;
			}
			set
			{
				this.importanceFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public System.DateTime expires
		{
			get
			{
				return this.expiresField;
			}
			set
			{
				this.expiresField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool expiresSpecified
		{
			get
			{
				return this.expiresFieldSpecified;
			}
			set
			{
				this.expiresFieldSpecified = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Inference
	{
		
		private string NameField;
		
		private string ConceptField;
		
		private Description DescriptionField;
		
		private float probabilityField;
		
		private bool probabilityFieldSpecified;
		
		private string relationField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Name
		{
			get
			{
				return this.NameField;
			}
			set
			{
				this.NameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Concept
		{
			get
			{
				return this.ConceptField;
			}
			set
			{
				this.ConceptField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Description Description
		{
			get
			{
				return this.DescriptionField;
			}
			set
			{
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public float probability
		{
			get
			{
				return this.probabilityField;
			}
			set
			{
				this.probabilityField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool probabilitySpecified
		{
			get
			{
				return this.probabilityFieldSpecified;
			}
			set
			{
				this.probabilityFieldSpecified = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string relation
		{
			get
			{
				return this.relationField;
			}
			set
			{
				this.relationField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Citations
	{
		
		private IVORN[] EventIVORNField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("EventIVORN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public IVORN[] EventIVORN
		{
			get
			{
				return this.EventIVORNField;
			}
			set
			{
				this.EventIVORNField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Param
	{
		
		private string nameField;
		
		private string ucdField;
		
		private string valueField;
		
		private string unitField;
		
		private string urlField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string ucd
		{
			get
			{
				return this.ucdField;
			}
			set
			{
				this.ucdField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string unit
		{
			get
			{
				return this.unitField;
			}
			set
			{
				this.unitField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
		public string url
		{
			get
			{
				return this.urlField;
			}
			set
			{
				this.urlField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Group
	{
		
		private Param[] ParamField;
		
		private Description[] DescriptionField;
		
		private string nameField;
		
		private string typeField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Param", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Param[] Param
		{
			get
			{
				return this.ParamField;
			}
			set
			{
				this.ParamField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Description[] Description
		{
			get
			{
				return this.DescriptionField;
			}
			set
			{
				this.DescriptionField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}
	}
}
