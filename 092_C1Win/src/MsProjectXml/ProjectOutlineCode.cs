using System;

namespace MsProjectXml
{
	[System.Xml.Serialization.XmlType(Namespace = "http://schemas.microsoft.com/project", AnonymousType = true)]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class ProjectOutlineCode : object, System.ComponentModel.INotifyPropertyChanged
	{
		private string guidField;
		private string fieldIDField;
		private string fieldNameField;
		private string aliasField;
		private string phoneticAliasField;
		private ProjectOutlineCodeValues valuesField;
		private bool enterpriseField;
		private bool enterpriseFieldSpecified;
		private string enterpriseOutlineCodeAliasField;
		private bool resourceSubstitutionEnabledField;
		private bool resourceSubstitutionEnabledFieldSpecified;
		private bool leafOnlyField;
		private bool leafOnlyFieldSpecified;
		private bool allLevelsRequiredField;
		private bool allLevelsRequiredFieldSpecified;
		private bool onlyTableValuesAllowedField;
		private bool onlyTableValuesAllowedFieldSpecified;
		private bool showIndentField;
		private bool showIndentFieldSpecified;
		private ProjectOutlineCodeMask[] masksField;

		public string Guid
		{
			get
			{
				return this.guidField;
			}
			set
			{
				this.guidField = value;
				this.RaisePropertyChanged("Guid");
			}
		}

		public string FieldID
		{
			get
			{
				return this.fieldIDField;
			}
			set
			{
				this.fieldIDField = value;
				this.RaisePropertyChanged("FieldID");
			}
		}

		public string FieldName
		{
			get
			{
				return this.fieldNameField;
			}
			set
			{
				this.fieldNameField = value;
				this.RaisePropertyChanged("FieldName");
			}
		}

		public string Alias
		{
			get
			{
				return this.aliasField;
			}
			set
			{
				this.aliasField = value;
				this.RaisePropertyChanged("Alias");
			}
		}

		public string PhoneticAlias
		{
			get
			{
				return this.phoneticAliasField;
			}
			set
			{
				this.phoneticAliasField = value;
				this.RaisePropertyChanged("PhoneticAlias");
			}
		}

		public ProjectOutlineCodeValues Values
		{
			get
			{
				return this.valuesField;
			}
			set
			{
				this.valuesField = value;
				this.RaisePropertyChanged("Values");
			}
		}

		public bool Enterprise
		{
			get
			{
				return this.enterpriseField;
			}
			set
			{
				this.enterpriseField = value;
				this.RaisePropertyChanged("Enterprise");
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool EnterpriseSpecified
		{
			get
			{
				return this.enterpriseFieldSpecified;
			}
			set
			{
				this.enterpriseFieldSpecified = value;
				this.RaisePropertyChanged("EnterpriseSpecified");
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
		public string EnterpriseOutlineCodeAlias
		{
			get
			{
				return this.enterpriseOutlineCodeAliasField;
			}
			set
			{
				this.enterpriseOutlineCodeAliasField = value;
				this.RaisePropertyChanged("EnterpriseOutlineCodeAlias");
			}
		}

		public bool ResourceSubstitutionEnabled
		{
			get
			{
				return this.resourceSubstitutionEnabledField;
			}
			set
			{
				this.resourceSubstitutionEnabledField = value;
				this.RaisePropertyChanged("ResourceSubstitutionEnabled");
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ResourceSubstitutionEnabledSpecified
		{
			get
			{
				return this.resourceSubstitutionEnabledFieldSpecified;
			}
			set
			{
				this.resourceSubstitutionEnabledFieldSpecified = value;
				this.RaisePropertyChanged("ResourceSubstitutionEnabledSpecified");
			}
		}

		public bool LeafOnly
		{
			get
			{
				return this.leafOnlyField;
			}
			set
			{
				this.leafOnlyField = value;
				this.RaisePropertyChanged("LeafOnly");
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool LeafOnlySpecified
		{
			get
			{
				return this.leafOnlyFieldSpecified;
			}
			set
			{
				this.leafOnlyFieldSpecified = value;
				this.RaisePropertyChanged("LeafOnlySpecified");
			}
		}

		public bool AllLevelsRequired
		{
			get
			{
				return this.allLevelsRequiredField;
			}
			set
			{
				this.allLevelsRequiredField = value;
				this.RaisePropertyChanged("AllLevelsRequired");
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool AllLevelsRequiredSpecified
		{
			get
			{
				return this.allLevelsRequiredFieldSpecified;
			}
			set
			{
				this.allLevelsRequiredFieldSpecified = value;
				this.RaisePropertyChanged("AllLevelsRequiredSpecified");
			}
		}

		public bool OnlyTableValuesAllowed
		{
			get
			{
				return this.onlyTableValuesAllowedField;
			}
			set
			{
				this.onlyTableValuesAllowedField = value;
				this.RaisePropertyChanged("OnlyTableValuesAllowed");
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool OnlyTableValuesAllowedSpecified
		{
			get
			{
				return this.onlyTableValuesAllowedFieldSpecified;
			}
			set
			{
				this.onlyTableValuesAllowedFieldSpecified = value;
				this.RaisePropertyChanged("OnlyTableValuesAllowedSpecified");
			}
		}

		public bool ShowIndent
		{
			get
			{
				return this.showIndentField;
			}
			set
			{
				this.showIndentField = value;
				this.RaisePropertyChanged("ShowIndent");
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ShowIndentSpecified
		{
			get
			{
				return this.showIndentFieldSpecified;
			}
			set
			{
				this.showIndentFieldSpecified = value;
				this.RaisePropertyChanged("ShowIndentSpecified");
			}
		}

		[System.Xml.Serialization.XmlArrayItemAttribute("Mask", IsNullable = false)]
		public ProjectOutlineCodeMask[] Masks
		{
			get
			{
				return this.masksField;
			}
			set
			{
				this.masksField = value;
				this.RaisePropertyChanged("Masks");
			}
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
			if ((propertyChanged != null))
			{
				propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
