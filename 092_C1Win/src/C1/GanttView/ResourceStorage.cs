using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.MisaVia;
using C1.Win.RenvaLin;
using C1.Win.RenvaLin.Localization;
using C1.Util.Licensing;
using DesignStrings = C1.Win.RenvaLin.Localization.Strings.DesignStrings;
using Resource = C1.Win.RenvaLin.Resource;
#if(WIN)
using System.Drawing.Design;
using System.Windows.Forms.Design;

#endif


#if (WinFX|| Silverlight || GRAPECITY)
using System.Windows;
using System.Windows.Controls;
#endif

#if !(WinFX) && !(Android) && !(iOS) && !(UWP)
#elif(WPF || Android || iOS || UWP)
using Colors = Windows.UI.Colors;
#else
using System.Windows.Media;
#endif


#if ASPNET
using System.Web.UI.Design;
#endif

namespace C1.GanttView
{
	internal class ValueLabelAttribute : Attribute
	{
		internal virtual bool IsEnabled
		{
			get { return false; }
		}

		internal virtual string GetLabel(object value)
		{
			return null;
		}

		internal virtual void SetLabel(object value, string label)
		{
		}
	}

	[ToolboxItem(false)]
	public class ResourceMappingCollection : MappingCollectionBase<Resource>
	{
		Dictionary<MappingInfo, string> _captions = new Dictionary<MappingInfo, string>();
		/// <summary>
		/// Создает экземпляр класса ResourceMappingCollection.
		/// </summary>
		public ResourceMappingCollection() :
			base()
		{
			_captions.Add(IdMapping, DesignStrings.IdMapping);
			_captions.Add(IndexMapping, DesignStrings.IndexMapping);
			
			_captions.Add(ResourceID = Add(typeof(Resource), typeof(int), "ResourceID", true, -1), DesignStrings.ResourceID);
			_captions.Add(Name = Add(typeof(Resource), "Name", false, ""), DesignStrings.Name);
			_captions.Add(Notes = Add(typeof(Resource), typeof(string), "Notes", false, ""), DesignStrings.Notes);
			_captions.Add(ResourceType = Add(typeof(Resource), typeof(C1.Win.RenvaLin.ResourceType), "ResourceType", false,0),DesignStrings.ResourceType);
			_captions.Add(Cost = Add(typeof(Resource), typeof(Decimal), "Cost", false,(decimal)0),DesignStrings.Cost);
			_captions.Add(UnitOfMeasure = Add(typeof(Resource), typeof(string), "UnitOfMeasure", false, ""),DesignStrings.UnitOfMeasure);

		}
		protected override bool ReadObject(Resource resource, object boundObject, bool raiseChanged)
		{
			bool propertyChanged = false;

			if (ResourceID.IsMapped)
			{
				// Update property only if this mapping is mapped
				int value = (int)ResourceID.GetPropertyValue(boundObject);
				if (value != 0)
					propertyChanged |= resource.ID != (resource.ID = value);
			}

			if (Name.IsMapped)
			{
				propertyChanged |= resource.Name != (resource.Name = (string)Name.GetPropertyValue(boundObject));
			}
			
			if (Notes.IsMapped)
			{
				propertyChanged |= resource.Notes != (resource.Notes = (string)Notes.GetPropertyValue(boundObject));
			}
			
			if (ResourceType.IsMapped)
			{
				propertyChanged |= resource.ResourceType != (resource.ResourceType = (C1.Win.RenvaLin.ResourceType)ResourceType.GetPropertyValue(boundObject));
			}
			
			if (Cost.IsMapped)
			{
				propertyChanged |= resource.Cost != (resource.Cost = (decimal)Cost.GetPropertyValue(boundObject));
			}
			
			if (UnitOfMeasure.IsMapped)
			{
				propertyChanged |= resource.UnitOfMeasure != (resource.UnitOfMeasure = (string)UnitOfMeasure.GetPropertyValue(boundObject));
			}
			
			return base.ReadObject(resource, boundObject, raiseChanged, propertyChanged);
		}


		/// <summary>
		/// Writes to the bound object.
		/// </summary>
		/// <param name="boundObject">The object to be written.</param>
		protected override void WriteObject(Resource resource, object boundObject)
		{
			base.WriteObject(resource, boundObject);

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
		/// Represents the ID property of the resource
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceID", "Allows the ID property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo ResourceID { get; internal set; }
		/// <summary>
		/// Represents the property name of the resource
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Mapping.ResourceName", "Allows the Name property of the resource to be bound to appropriate field in the data source.")]
		[C1Category("Mapping")]
		public MappingInfo Name { get; internal set; }
		/// <summary>
		/// Represents the property Notes of the resource
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		[C1Description("Mapping.ResourceNotes", "Allows the Notes property of the resource to be bound to appropriate field in the data source.")]
		public MappingInfo Notes { get; internal set; }

		/// <summary>
		/// Represents the property ResourceType of the resource
		/// </summary>
		[C1Description("Mapping.ResourceType", "Allows the ResourceType property of the resource to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		public MappingInfo ResourceType { get; internal set; }
		/// <summary>
		/// Represents the property Cost of the resource
		/// </summary>
		[C1Description("Mapping.ResourceCost", "Allows the Cost property of the resource to be bound to appropriate field in the data source.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Category("Mapping")]
		public MappingInfo Cost { get; internal set; }
		/// <summary>
		/// Represents the property UnitOfMeasure of the resource
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1Description("Mapping.ResourceUnitOfMeasure", "Allows the UnitOfMeasure property of the resource to be bound to appropriate field in the data source.")]
		[C1Category("Mapping")]
		public MappingInfo UnitOfMeasure { get; internal set; }

		internal Dictionary<MappingInfo, string> Captions { get { return _captions; } }
	}

	public class ResourceStorage : BaseStorage<Resource, ResourceMappingCollection>, GanttStorage
	{
		protected internal ResourceStorage(StorageComponent storage, RenvaLin control)
			: base(storage)
		{
			Objects = control.Project.Resources;
		}

		Dictionary<MappingInfo, string> GanttStorage.Captions { get { return Mappings.Captions; } }
		string GanttStorage.EntityName { get { return "Resource"; } }
	}
}
