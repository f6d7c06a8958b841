using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;

namespace C1.Data.SchemaObjects
{
	/// <summary>
	/// Used to create virtual composite tables. 
	/// </summary>
	public class DataSetDef : Diagram
	{
		#region Fields

		/// <summary>
		/// Each dataset gets its own settings objects. The setters accept any value, including
		/// null, and do not mark the schema dirty.
		/// </summary>
		CacheProperties fCacheProperties = new CacheProperties();
		FieldDefaults fFieldDefaults = new FieldDefaults();
		string fDescription = "";
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of DataSetDef class.
		/// </summary>
		/// <param name="schema">Schema</param>
		public DataSetDef(Schema schema) 
			: base(schema) 
		{
			// Registers itself with the schema. The parameterless constructor does not, so a
			// dataset created that way is not in DataSetDefs until it is added.
			if (this.Schema != null)
				this.Schema.DataSetDefs.Add(this);
		}

		/// <summary>
		/// Initializes a new instance of DataSetDef class.
		/// </summary>
		public DataSetDef() 
		{ 
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the CacheProperties object containing cache settings.
		/// </summary>
		[LocalizedDescription("DataSetDef.CacheProperties", "Gets the CacheProperties object containing cache settings.")]
		public CacheProperties CacheProperties
		{
			get {return fCacheProperties; }
			set {fCacheProperties = value; }
		}

		/// <summary>
		/// Gets the FieldDefaults object containing default settings used for fields accessed through this data set.
		/// </summary>
		[LocalizedDescription("DataSetDef.FieldDefaults", "Gets the FieldDefaults object containing default settings used for fields accessed through this data set.")]
		public FieldDefaults FieldDefaults
		{
			get { return fFieldDefaults; }
			set { fFieldDefaults = value; }
		}
		/// <summary>
		/// Gets or sets a description for the dataset.
		/// </summary>
		[XmlAttribute]
		[LocalizedCategory("Misc")]
		[LocalizedDescription("DataSetDef.Description", "Gets or sets a description for the dataset.")]
		[DefaultValue("")]
		public string Description
		{
			get { return fDescription; }
			set { fDescription = value; SchemaManager.NotifyDirty(Schema); }
		}

		#endregion
	}
}
