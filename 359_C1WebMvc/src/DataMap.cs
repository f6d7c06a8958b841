using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.ComponentModel;
using C1.JsonNet;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents the data map of an <see cref="FlexGridBase{T}"/>.
	/// </summary>
	public class DataMap : IItemsSourceContainer<Object>
	{
		private IItemsSource<Object> _itemsSource;
		private readonly IHtmlHelper _helper;

		internal TDataSource GetDataSource<TDataSource>() where TDataSource : BaseCollectionViewService<Object>
		{
			return BaseCollectionViewService<Object>.GetDataSource<TDataSource>(this, _helper);
		}

		/// <summary>
		/// Initializes a new instance of the DataMap class.
		/// </summary>
		public DataMap()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DataMap class.
		/// </summary>
		public DataMap(IHtmlHelper helper)
		{
			Initialize();
			_helper = helper;
		}

		/// <summary>
		///  Gets or sets the object used as the <see cref="IItemsSource{TItem}"/>.
		/// </summary>
		[JsonConverter(typeof(ServiceConverter))]
		public IItemsSource<Object> ItemsSource
		{
			get
			{
				// Only created when a helper exists; a DataMap built without a helper keeps
				// ItemsSource null until it is set.
				if (_itemsSource == null && _helper != null)
				{
					_itemsSource = new CollectionViewService<Object>(_helper, null);
				}
				return this._itemsSource;
			}
			set { this._itemsSource = value; }
		}

		/// <summary>
		/// This method is only used by the framework and not intended to use directly from your code.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool ShouldSerializeItemsSource()
		{
			// Reading ItemsSource here may create the default service, so this check itself can
			// allocate.
			return ItemsSource != null &&
					(!string.IsNullOrEmpty(ItemsSource.ReadActionUrl) || ItemsSource.SourceCollection != null);
		}

		private void Initialize()
		{
			// Kept in line with the DefaultValue attribute on SortByDisplayValues.
			SortByDisplayValues = false;
		}
		/// <summary>
		/// Gets or sets property name for the source that will be displayed in the control.
		/// </summary>
		public String DisplayMemberPath { get; set; }

		/// <summary>
		/// Gets or sets property name for the source that will be returned from the control.
		/// </summary>
		public String SelectedValuePath { get; set; }

		/// <summary>
		///	Gets or sets a name of the client side script fuction which is hooked to "mapChanged" event. 
		/// </summary>
		[Json("mapChanged")]
		public string OnClientMapChanged { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether mapping information should update when a new item has been commited.
		/// </summary>
		public bool IsEditable { get; set; }

		/// <summary>
		/// Gets or sets a value that indicating whether to sort map display values when drop-down opens.
		/// </summary>
		[DefaultValue(false)]
		public bool SortByDisplayValues { get; set; }
	}
}
