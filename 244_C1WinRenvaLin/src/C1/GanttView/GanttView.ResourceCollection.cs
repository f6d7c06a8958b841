using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.RenvaLin;
using C1.Win.RenvaLin.Localization;
using C1.MisaVia;

namespace C1.GanttView
{
	#region ResourceMappingCollection

	/// <summary>
	/// Holds mapping information for resource properties.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ResourceMappingCollection : MappingCollectionBase<Resource>
	{	
		private Dictionary<MappingInfo, string> _caps = new Dictionary<MappingInfo, string>();

		/// <summary>
		/// Creates a new instance of ResourceMappingCollection class using default mapping names for specific resource fields.
		/// </summary>
		public ResourceMappingCollection()
			: base()
		{
			_caps.Add(IdMapping, DesignStrings.IdMapping);
			_caps.Add(IndexMapping, DesignStrings.IndexMapping);

			// The ID mapping is created with a default of -1, while the other resource mappings
			// are optional.
			_caps.Add(ResourceID = Add(typeof(Resource), typeof(int), "ResourceID", true, -1), DesignStrings.ResourceID);
			_caps.Add(Name = Add(typeof(Resource), "Name", false, ""), DesignStrings.Name);
			_caps.Add(Notes = Add(typeof(Resource), typeof(string), "Notes", false, ""), DesignStrings.Notes);
			_caps.Add(ResourceType = Add(typeof(Resource), typeof(Win.RenvaLin.ResourceType), "ResourceType", false, Win.RenvaLin.ResourceType.Work), DesignStrings.ResourceType);
			_caps.Add(Cost = Add(typeof(Resource), typeof(decimal), "Cost", false, decimal.Zero), DesignStrings.Cost);
			_caps.Add(UnitOfMeasure = Add(typeof(Resource), typeof(string), "UnitOfMeasure", false, ""), DesignStrings.UnitOfMeasure);
		}

		protected override bool ReadObject(Resource resource, object boundObject, bool raiseChanged)
		{
			bool changed = false;

			if (ResourceID.IsMapped)
			{
				int id = (int)ResourceID.GetPropertyValue(boundObject);
				// An ID of 0 is not applied, so the resource keeps the ID it already had.
				if (id != 0)
				{
					// The assignment runs inside the comparison, so the old value is read before
					// it is replaced; changed turns true only when they differ.
					changed |= resource.ID != (resource.ID = id);
				}
			}
			if (Name.IsMapped)
			{
				changed |= resource.Name != (resource.Name = (string)Name.GetPropertyValue(boundObject));
			}
			if (Notes.IsMapped)
			{
				changed |= resource.Notes != (resource.Notes = (string)Notes.GetPropertyValue(boundObject));
			}
			if (ResourceType.IsMapped)
			{
				// The cast needs the field value to already be a ResourceType; ReadObject does no
				// string or number conversion here.
				changed |= resource.ResourceType != (resource.ResourceType = (Win.RenvaLin.ResourceType)ResourceType.GetPropertyValue(boundObject));
			}
			if (Cost.IsMapped)
			{
				// The field value must already be a boxed decimal; a boxed double or int would
				// make this unboxing cast throw.
				changed |= resource.Cost != (resource.Cost = (decimal)Cost.GetPropertyValue(boundObject));
			}
			if (UnitOfMeasure.IsMapped)
			{
				changed |= resource.UnitOfMeasure != (resource.UnitOfMeasure = (string)UnitOfMeasure.GetPropertyValue(boundObject));
			}

			// The collected change flag goes to the base class, which decides what to do with
			// raiseChanged.
			return base.ReadObject(resource, boundObject, raiseChanged, changed);
		}

		protected override void WriteObject(Resource resource, object boundObject)
		{
			// The base values are written first, then the resource's own values.
			base.WriteObject(resource, boundObject);
			// ID and Name are written with no IsMapped check, unlike the optional fields below;
			// behaviour for unmapped entries rests with MappingInfo.
			ResourceID.SetPropertyValue(boundObject, resource.ID);
			Name.SetPropertyValue(boundObject, resource.Name);
			if (Notes.IsMapped)
			{
				Notes.SetPropertyValue(boundObject, resource.Notes); 
			}
			if (ResourceType.IsMapped)
			{
				ResourceType.SetPropertyValue(boundObject, resource.ResourceType);
			}
			if (Cost.IsMapped)
			{
				Cost.SetPropertyValue(boundObject, resource.Cost);
			}
			if (UnitOfMeasure.IsMapped)
			{
				UnitOfMeasure.SetPropertyValue(boundObject, resource.UnitOfMeasure);
			}
		}

		/// <summary>
		/// Allows the ID property of the resource to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceID", "Allows the ID property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo ResourceID { get; internal set; }

		/// <summary>
		/// Allows the Name property of the resource to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceName", "Allows the Name property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo Name { get; internal set; }

		/// <summary>
		/// Allows the Notes property of the resource to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceNotes", "Allows the Notes property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo Notes { get; internal set; }

		/// <summary>
		/// Allows the ResourceType property of the resource to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceType", "Allows the ResourceType property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo ResourceType { get; internal set; }

		/// <summary>
		/// Allows the Cost property of the resource to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceCost", "Allows the Cost property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo Cost { get; internal set; }

		/// <summary>
		/// Allows the UnitOfMeasure property of the resource to be bound to appropriate field in the data source.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceUnitOfMeasure", "Allows the UnitOfMeasure property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo UnitOfMeasure { get; internal set; }
		
		internal Dictionary<MappingInfo, string> Captions
		{
			get { return _caps; }
		}
	}
	#endregion

	#region ResourceStorage
	/// <summary>
	/// The <see cref="ResourceStorage"/> class manages resources associated with the <see cref="RenvaLin"/> control.
	/// This class manages (loading, grouping, saving, etc.) <see cref="Resource"/> objects.
	/// </summary>
	public class ResourceStorage:
		BaseStorage<Resource, ResourceMappingCollection>, IMappingCollection
	{
		#region Ctors

		protected internal ResourceStorage(StorageComponent storage, RenvaLin control) : base(storage)
		{
			// The storage works on the project's own resource collection, so changes made through
			// binding show up in that project.
			Objects = control.Project.Resources;
		}
		#endregion

		Dictionary<MappingInfo, string> IMappingCollection.Captions
		{
			get { return Mappings.Captions; }
		}

		string IMappingCollection.Caption
		{
			get { return "Resource"; }
		}
	}
	#endregion
}
