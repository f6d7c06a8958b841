using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace C1.Web.Mvc
{
	/// <summary>
	///Defines properties for setting the appearance of the fonts.
	/// </summary>
	public interface IBarcodeFont
	{
		/// <summary>
		/// Gets or sets the font family for the barcode control.
		/// </summary>
		string FontFamily { get; set; }

		/// <summary>
		/// Gets or sets the font style for the barcode control.
		/// </summary>
		string FontStyle { get; set; }

		/// <summary>
		/// Gets or sets the font weight for the barcode control.
		/// </summary>
		string FontWeight { get; set; }

		/// <summary>
		/// Gets or sets the text decoration for the barcode control.
		/// </summary>
		string TextDecoration { get; set; }

		/// <summary>
		/// Gets or sets the text alignment for the barcode control.
		/// </summary>
		string TextAlign { get; set; }

		/// <summary>
		/// Gets or sets the font size for the barcode control.
		/// </summary>
		string FontSize { get; set; }
	}

	/// <summary>
	/// Provides the name of the containing property.
	/// </summary>
	public interface IC1Property
	{
		/// <summary>
		/// Gets or sets the name of the containing property.
		/// </summary>
		string C1Property { get; set; }
	}

	/// <summary>
	/// Defines the wrapper interfaces to access the collection.
	/// </summary>
	/// <typeparam name="T">The item type to be accessed.</typeparam>
	internal interface ICollectionView<T> : IEnumerable<T>
	{
		/// <summary>
		/// Gets the collection of items after sorting, grouping, and filtering.
		/// </summary>
		IEnumerable<T> Items { get; }

		/// <summary>
		/// Gets or sets the original collection.
		/// </summary>
		IEnumerable<T> SourceCollection { get; set; }

		/// <summary>
		/// Gets the descriptions of the sort.
		/// </summary>
		IList<SortDescription> SortDescriptions { get; }

		/// <summary>
		/// Gets the descriptions of the group.
		/// </summary>
		IList<GroupDescription> GroupDescriptions { get; }

		/// <summary>
		/// Gets or sets the callback used to determine if an item is suitable for inclusion in the view.
		/// </summary>
		Predicate<T> Filter { get; set; }

		/// <summary>
		/// Refreshes the data from the data source.
		/// </summary>
		void Refresh();

		/// <summary>
		/// Gets or sets the number of records to be skipped.
		/// </summary>
		int Skip { get; set; }

		/// <summary>
		/// Gets or sets the maximum number of records to be included.
		/// </summary>
		int? Top { get; set; }
	}

	/// <summary>
	/// Interface that denotes the control supports a value which is kept in sync
	/// with the content of the control.
	/// </summary>
	public interface IControlValue
	{
		/// <summary>
		/// Gets or sets the value of the control.
		/// </summary>
		[Serialization.C1Ignore]
		[Browsable(false)]
		string ControlValue
		{
			// The value travels as a string whatever the control's own value type is, so callers
			// convert to and from text.
			get;
			set;
		}

		/// <summary>
		/// Correct the value of the Id property since the Hidden input name is not compatible with ASP .NET Core.
		/// </summary>
		void CorrectIdForAspnetCore();
	}

	/// <summary>
	/// Provides the information of DbContext type.
	/// </summary>
	public interface IDbContextHolder
	{
		/// <summary>
		/// Gets or sets the type of the DbContext. It will be specified automatically in the Select Model dialog.
		/// </summary>
		IModelTypeDescription DbContextType { get; set; }
	}

	/// <summary>
	/// Defines the interface to provide the DbContext types and the model types.
	/// </summary>
	public interface IDbContextProvider
	{
		/// <summary>
		/// Gets all DbContexts in the current code.
		/// </summary>
		IList<IModelTypeDescription> DbContextTypes { get; }

		/// <summary>
		/// Gets all candidate models types of the specified dbContext.
		/// Returns all model types of this solution if it's the generic version.
		/// </summary>
		IList<IModelTypeDescription> ModelTypes { get; }

		/// <summary>
		/// Gets the entity name of the specified model type registered in the DbContext type.
		/// </summary>
		string GetEntitySetName(IModelTypeDescription dbContext, IModelTypeDescription modelType);
	}

	/// <summary>
	/// Provides the binding support for ASP.Net MVC.
	/// </summary>
	public interface IDefaultDbContextProvider : IBindingHolder, IDbContextHolder, IModelTypeHolder
	{
		/// <summary>
		/// Gets the dictionary that contains the names of entity types and types of the properties that represent the primary keys of those types.
		/// </summary>
		IDictionary<string, string> PrimaryKeys { get; }
	}

	/// <summary>
	/// Marks a control that can carry extenders. The interface is internal, so only this assembly
	/// can implement it.
	/// </summary>
	internal interface IExtendable
	{
		/// <summary>
		/// Read-only property: callers add or remove items in the list but cannot replace the list.
		/// </summary>
		IList<Extender> Extenders { get; }
	}
	/// <summary>
	/// Provides the ItemsSource binding information.
	/// </summary>
	/// <typeparam name="T">The types to be accessed by the ItemsSource.</typeparam>
	public interface IItemsSourceBindingHolder<T> : IBindingHolder, IDbContextHolder, IModelTypeHolder
	{
		/// <summary>
		/// Gets the item source which will be binded by the control to retrieve items.
		/// </summary>
		IItemsSource<T> ItemsSource { get; }
	}

	/// <summary>
	/// Defines the basic interface containing the type and property information.
	/// </summary>
	public interface IModelTypeDescription
	{
		/// <summary>
		/// Gets the full type name.
		/// </summary>
		string TypeName { get; }

		/// <summary>
		/// Gets the short type name, e.g. NorthwindEntities for NorthwindEntities.
		/// </summary>
		string ShortTypeName { get; }

		/// <summary>
		/// Gets the display name.
		/// </summary>
		string DisplayName { get; }

		/// <summary>
		/// Gets the properties.
		/// </summary>
		IList<PropertyDescription> Properties { get; }
	}

	/// <summary>
	/// Provides the value of ModelType.
	/// </summary>
	public interface IModelTypeHolder
	{
		/// <summary>
		/// Gets or sets the model type description.
		/// </summary>
		IModelTypeDescription ModelType { get; set; }
	}

	/// <summary>
	/// Defines the basic interface for fields that may optional.
	/// </summary>
	public interface IOptionalFields
	{
		/// <summary>
		/// Indicates whether the SegmentCount value should be enable or disable when creating the 1D code .
		/// </summary>
		bool SegmentCount { get; set; }
	}

	/// <summary>
	/// Extends <see cref="ICollectionView{T}"/> interface containing paging support.
	/// </summary>
	/// <remarks>
	/// When paging is supported, the collection is using the paging source to hold the original collection.
	/// Paging functionality could be combined with sorting, filtering, and grouping. Paging is applied last.
	/// </remarks>
	/// <typeparam name="T">The type of items contained in the source collection.</typeparam>
	internal interface IPagedCollectionView<T> : ICollectionView<T>
	{
		/// <summary>
		/// Gets the zero-based index of the current page.
		/// </summary>
		int PageIndex { get; }

		/// <summary>
		/// Gets or sets the number of items to include in a page.
		/// </summary>
		int PageSize { get; set; }

		/// <summary>
		/// Gets the total item count.
		/// </summary>
		int TotalItemCount { get; }

		/// <summary>
		/// Sets a new page to display.
		/// </summary>
		/// <param name="pageIndex">The page index to move to.</param>
		void MoveToPage(int pageIndex);
	}

	/// <summary>
	/// Provides the QuietZone which could replace the QuietZone with a string, like an add-on text.
	/// </summary>
	public interface IQuietZoneWithAddOn : IQuietZone
	{
		/// <summary>
		/// Gets or sets a string representing the add-on string replacing the quiet zone.
		/// </summary>
		string AddOn { get; set; }
	}

	/// <summary>
	/// A interface that supports updating property by another property.
	/// </summary>
	public interface ISupportUpdater
	{
		/// <summary>
		/// Gets or sets a parsed setting.
		/// </summary>
		MVCControl ParsedSetting { get; set; }
	}

	/// <summary>
	/// Define the Template to edit or add a new item.
	/// </summary>
	public interface ITemplate
	{
		/// <summary>
		/// Gets the custom control template bindings, it's a collection of properties that may bind to InputSettings property. 
		/// </summary>
		IDictionary<string, string> TemplateBindings { get; }

		/// <summary>
		/// Determines whether it is a custom control template.
		/// </summary>
		bool IsTemplate { get; set; }
	}
}
