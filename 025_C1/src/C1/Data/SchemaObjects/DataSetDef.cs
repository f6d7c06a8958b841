using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// DataSetDef is intended for data oriented programs and contains requirements for data sets.
	/// </summary>
	public class DataSetDef : Diagram
	{
		#region internal variables

		/// <summary>
		/// Each data set definition starts with its own cache and field-default settings objects.
		/// </summary>
		CacheProperties cachePropeties = new CacheProperties();
		FieldDefaults fieldDefaults = new FieldDefaults();
		string description = "";

		#endregion

		#region constructor

		/// <summary>
		/// Registers itself in the schema's data set definitions when a schema is given; a null
		/// schema leaves it unregistered.
		/// </summary>
		public DataSetDef(Schema schema) : base(schema)
		{
			if (this.Schema != null)
				this.Schema.DataSetDefs.Add(this);
		}

		// Note: this overload is used only for de-serialization.
		public DataSetDef()
		{
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets the CacheProperties object containing cache settings.
		/// </summary>
		[C1Description("DataSetDef.CacheProperties", "Gets the CacheProperties object containing cache settings.")]
		public CacheProperties CacheProperties 
		{ 
			// The setter does not mark the schema modified, unlike Description.
			get { return cachePropeties; }
			set { cachePropeties = value; }
		}

		/// <summary>
		/// Gets the FieldDefaults object containing default settings used for fields accessed through this data set.
		/// </summary>
		[C1Description("DataSetDef.FieldDefaults", "Gets the FieldDefaults object containing default settings used for fields accessed through this data set.")]
		public FieldDefaults FieldDefaults 
		{ 
			// The setter accepts any object, including null, without marking the schema modified.
			get { return fieldDefaults; }
			set { fieldDefaults = value; }
		}

		/// <summary>
		/// Gets or sets a description for the dataset.
		/// </summary>
		[DefaultValue("")]
		[XmlAttribute()]
		[C1Category("Misc")]
		[C1Description("DataSetDef.Description", "Gets or sets a description for the dataset.")]
		public string Description
		{
			get { return description; }
			// Changing the description marks the owning schema modified.
			set { description = value; SchemaManager.MarkSchemaModified(this.Schema); }
		}
		#endregion
	}
}
