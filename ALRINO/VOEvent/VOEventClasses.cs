namespace ALRINO.VOEvent
{
	using System.Xml.Serialization;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class What
	{
		
		private Param[] paramField;
		
		private Group[] groupField;
		
		private Description[] descriptionField;
		
		private Reference[] referenceField;
		
		[System.Xml.Serialization.XmlElementAttribute("Param", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Param[] Param
		{
			get
			{
				return this.paramField;
			}
			set
			{
				this.paramField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("Group", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Group[] Group
		{
			get
			{
				return this.groupField;
			}
			set
			{
				this.groupField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("Description", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Description[] Description
		{
			get
			{
				return this.descriptionField;
			}
			set
			{
				this.descriptionField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("Reference", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public Reference[] Reference
		{
			get
			{
				return this.referenceField;
			}
			set
			{
				this.referenceField = value;
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public enum angleUnitTypes
	{
		
		/// <remarks/>
		deg,
		
		/// <remarks/>
		rad,
		
		/// <remarks/>
		h,
		
		/// <remarks/>
		arcmin,
		
		/// <remarks/>
		arcsec,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public enum citeTypes
	{
		
		/// <remarks/>
		followup,
		
		/// <remarks/>
		supersedes,
		
		/// <remarks/>
		retraction,
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ivoa.net/xml/VOEvent/v1.1")]
	public class Author
	{
		
		private string titleField;
		
		private string shortNameField;
		
		private string logoURLField;
		
		private string contactNameField;

		private string contactEmailField;

		private string contactPhoneField;
		
		private string contributorField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string title
		{
			get
			{
				return this.titleField;
			}
			set
			{
				this.titleField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string shortName
		{
			get
			{
				return this.shortNameField;
			}
			set
			{
				this.shortNameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string logoURL
		{
			get
			{
				return this.logoURLField;
			}
			set
			{
				this.logoURLField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string contactName
		{
			get
			{
				return this.contactNameField;
			}
			set
			{
				this.contactNameField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string contactEmail
		{
			get
			{
				return this.contactEmailField;
			}
			set
			{
				this.contactEmailField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string contactPhone
		{
			get
			{
				return this.contactPhoneField;
			}
			set
			{
				this.contactPhoneField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string contributor
		{
			get
			{
				return this.contributorField;
			}
			set
			{
				this.contributorField = value;
			}
		}
	}
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.w3.org/1999/xlink")]
	public enum CoordinateSystemType
	{
		
		/// <remarks/>
		simple,
		
		/// <remarks/>
		extended,
		
		/// <remarks/>
		locator,
		
		/// <remarks/>
		arc,
		
		/// <remarks/>
		resource,
		
		/// <remarks/>
		title,
	}
}
