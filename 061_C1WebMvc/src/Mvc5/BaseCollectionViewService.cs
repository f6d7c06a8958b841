// The MVC 5 base of the collection view services, written from its callers in this part (ItemsBoundControl, the
// charts, ODataCollectionViewService): 359_C1WebMvc's copy, on System.Web.Mvc's HtmlHelper and System.Web's
// HtmlTextWriter, as the MVC 5 Service base renders.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

using System.Web.Mvc;
using System.Web.UI;

using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using C1.JsonNet.Converters;

using C1.Web.Mvc.Localization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Provides data services to collection-aware controls such as <see cref="FlexChartBase{T}"/>.
	/// </summary>
	/// <typeparam name="T">
	/// Specifies type of mapping object.
	/// </typeparam>
	public abstract class BaseCollectionViewService<T> : Service, IItemsSource<T>
	{
		#region fields
		private IList<SortDescription> _sortDescriptions;
		private IList<GroupDescription> _groupDescriptions;
		private IList<CalculatedField> _calculatedFields;
		#endregion

		#region Startup Script
		/// <summary>
		/// Template instances skip eval info and deferred scripts because their ids are only known
		/// once the template is bound.
		/// </summary>
		internal override bool NeedRenderEvalInfo
		{
			get { return !IsTemplate && base.NeedRenderEvalInfo; }
		}

		public override string UniqueId
		{
			// Template ids carry the "{{uid}}_" placeholder, filled in per instance when the
			// template is bound.
			get { return (IsTemplate ? "{{uid}}_" : "") + base.UniqueId; }
		}

		/// <summary>
		/// Send script or style section to client.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void RenderClientService(HtmlTextWriter writer)
		{
			var _so = GetSerializationOptions();
			writer.Write("var {0} = new {1}({2});", Id, this.ClientComponent, _so);
		}

		/// <summary>
		/// In a template the options are wrapped to bind to the template's $data scope.
		/// </summary>
		internal virtual string GetSerializationOptions()
		{
			string str = SerializeOptions();
			if (IsTemplate)
			{
				str = "c1.mvc._Initializer.bindTemplateScope(" + str + ", $data)";
			}
			return str;
		}

		/// <summary>
		/// Register all registered scripts to client side.
		/// </summary>
		/// <param name="writer">TextWriter for script render.</param>
		/// <param name="renderScriptTag">True to render into script tag.</param>
		protected internal override void RenderScripts(HtmlTextWriter writer, bool renderScriptTag)
		{
			// Template output escapes the closing tag as "<\/script>" so it can sit inside an
			// outer script block.
			if (renderScriptTag)
			{
				if (IsTemplate)
				{
					writer.WriteLine("<script type=\"text/javascript\">");
				}
				else
				{
					writer.AddAttribute("type", "text/javascript");
					writer.RenderBeginTag("script");
				}
			}

			// Inner scripts are always written bare; the tag, when wanted, is written around them
			// here.
			base.RenderScripts(writer, false);

			if (renderScriptTag)
			{
				if (IsTemplate)
				{
					writer.WriteLine("<\\/script>");
				}
				else
				{
					writer.RenderEndTag();
				}
			}
		}

		protected override void RegisterStartupScript(HtmlTextWriter writer)
		{
			// The Contains check keeps the prefix from being added twice when this runs more than
			// once.
			if (IsTemplate && !Id.Contains("{{uid}}_"))
			{
				Id = "{{uid}}_" + Id;
			}

			// The id is changed first so that the base script uses the prefixed id.
			base.RegisterStartupScript(writer);
		}


		/// <summary>
		/// Returns the parent's existing source if it already has the requested type; otherwise
		/// builds a new one, copies sorting, grouping and page size from the parent by reflection,
		/// and stores it on the parent.
		/// </summary>
		internal static TDataSource GetDataSource<TDataSource>(IItemsSourceContainer<T> parent, HtmlHelper helper) where TDataSource : BaseCollectionViewService<T>
		{
			var seriesDataSource = parent.ItemsSource as TDataSource;
			if (seriesDataSource == null)
			{
				seriesDataSource = Activator.CreateInstance(typeof(TDataSource), helper) as TDataSource;
				var _parentRuntimeType = parent.GetType();
				// Any reflection or cast failure, such as a PageSize that is not an int, is
				// swallowed; the settings copied so far remain.
				try
				{
					//binding SortDescriptions on the CollectionViewService.
					PropertyInfo p = _parentRuntimeType.GetProperty("SortDescriptions");
					if (p != null && p.GetValue(parent, null) is IList<SortDescription> sortDefines)
					{
						foreach (var sortDefine in sortDefines)
						{
							seriesDataSource.SortDescriptions.Add(sortDefine);
						}
					}
					//binding GroupDescriptions on the CollectionViewService.
					p = _parentRuntimeType.GetProperty("GroupDescriptions");
					if (p != null && p.GetValue(parent, null) is IList<GroupDescription> groupDefines)
					{
						foreach (var groupDefine in groupDefines)
						{
							seriesDataSource.GroupDescriptions.Add(groupDefine);
						}
					}

					//binding PageSize
					p = _parentRuntimeType.GetProperty("PageSize");
					if (p != null)
					{
						// Unboxing fails unless the property holds exactly an int; the catch block
						// then leaves the default page size.
						seriesDataSource.PageSize = (int)p.GetValue(parent, null);
					}
				}
				catch { }

				// Assigned even if copying failed, so later calls get the same instance instead of
				// creating a new one.
				parent.ItemsSource = seriesDataSource;
			}
			return seriesDataSource;
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseCollectionViewService{T}"/> class, which wraps the MVC extension method.
		/// </summary>
		/// <param name="helper">The <see cref="HtmlHelper"/> object.</param>
		protected BaseCollectionViewService(HtmlHelper helper)
			: base(helper)
		{
			this.Initialize();
		}

		#region Serialization
		private IList<SortDescription> _GetSortDescriptions()
		{
			return _sortDescriptions ?? (_sortDescriptions = new List<SortDescription>());
		}

		private IList<GroupDescription> _GetGroupDescriptions()
		{
			return _groupDescriptions ?? (_groupDescriptions = new List<GroupDescription>());
		}

		private IList<CalculatedField> _GetCalculatedFields()
		{
			return _calculatedFields ?? (_calculatedFields = new List<CalculatedField>());
		}
		#region OnClientCollectingQueryData
		/// <summary>
		/// <para>Gets or sets the JavaScript callback function called when collecting query data before sending data request to server.</para>
		/// <para>**Please use <see cref="OnClientQueryData"/> instead**.</para>
		/// </summary>
		/// <remarks>
		/// The actual event handler JavaScript function must take two parameters: the sender and transorted event arguments:
		/// function onCollectingQueryData(sender, e){ }
		/// </remarks>
		[C1Ignore, Obsolete("Please use OnClientQueryData instead."), EditorBrowsable(EditorBrowsableState.Never)]
		public string OnClientCollectingQueryData
		{
			get
			{
				return _GetOnClientCollectingQueryData();
			}
			set
			{
				_SetOnClientCollectingQueryData(value);
			}
		}
		/// <summary>
		/// The obsolete name only forwards to OnClientQueryData, so both names read and write one
		/// value.
		/// </summary>
		private string _GetOnClientCollectingQueryData()
		{
			return this.OnClientQueryData;
		}

		private void _SetOnClientCollectingQueryData(string value)
		{
			this.OnClientQueryData = value;
		}
		#endregion
		#endregion

		private void Initialize()
		{
			// These match the DefaultValue attributes on RefreshOnEdit and SortNulls, which assign
			// nothing themselves.
			this.RefreshOnEdit = true;
			this.SortNulls = CollectionViewSortNulls.Last;
		}

		#region Properties
		/// <summary>
		/// Gets or sets the zero-based index of the current page.
		/// </summary>
		public virtual int PageIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the desired number of items per page. <para>Specify 0 to show all items on one page.</para>
		/// </summary>
		public virtual int PageSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a collection of <see cref="SortDescription"/> objects that describe how the items in the collection are sorted in the view.
		/// </summary>
		public virtual IList<SortDescription> SortDescriptions
		{
			get
			{
				return _GetSortDescriptions();
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="GroupDescription"/> objects that describe how the items in the collection are grouped in the view.
		/// </summary>
		public virtual IList<GroupDescription> GroupDescriptions
		{
			get
			{
				return _GetGroupDescriptions();
			}
		}

		/// <summary>
		/// Gets or sets the JavaScript callback function that is called when error is occurred on the server-side.
		/// The actual event handler JavaScript function must take the transorted parameter: function getError(xhr){ }
		/// <para>Ex:
		/// <code>.ItemsSource(_ds =&gt;_ds.GetError("function getError(xhr){ console.log(xhr.responseText); }"))</code></para>
		/// </summary>
		[JsonConverter(typeof(FunctionConverter))]
		public string GetError
		{
			get;
			set;
		}


		/// <summary>
		/// Gets or sets the client event handler called after collection has changed.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments.
		/// </summary>
		/// <remarks>
		/// function onCollectionChanged(sender, e){ }
		/// </remarks>
		public string OnClientCollectionChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="T:string" /> of JavaScript that will be called when active item has changed.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments.
		/// </summary>
		/// <remarks>
		/// function onCurrentChanged(sender, e){ }
		/// </remarks>
		public string OnClientCurrentChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="T:string" /> of JavaScript that will be called when active item is about to change.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments.
		/// You may cancel the operation by setting cancel to true in the event arguments object.
		/// </summary>
		/// <remarks>
		/// function onCurrentChanging(sender, e){ }
		/// </remarks>
		public string OnClientCurrentChanging
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="T:string" /> of JavaScript that will be called after page has been changed.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments.
		/// </summary>
		/// <remarks>
		/// function onPageChanged(sender, e){ }
		/// </remarks>
		public virtual string OnClientPageChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the <see cref="T:string" /> of JavaScript that will be called before page index has been changed.
		/// The actual event handler JavaScript function must take two parameters: the sender and event arguments. 
		/// You may cancel the operation by setting cancel to true in the event arguments object.
		/// </summary>
		/// <remarks>
		/// function onPageChanging(sender, e){ }
		/// </remarks>
		public virtual string OnClientPageChanging
		{
			get;
			set;
		}

		///<summary>
		/// Gets or sets the <see cref="T:string" /> of JavaScript callback function to return new item object when the <see cref="CollectionViewServiceBase{T}.AddNew()" /> method is called.
		/// <example>
		/// <para>Ex:</para>
		/// <code>.ItemsSource(_ds => _ds.NewItemCreator("function newItemCreator() {
		///	return new OrderModel()
		/// }"))</code>
		/// <para>The JavaScript function could be located outside of client event.</para>
		/// <code>.ItemsSource(_ds => _ds.NewItemCreator("newItemCreator")) 
		///  
		/// &lt;script type="text/javascript"&gt;
		///	function newItemCreator() {
		///		  return new OrderModel()
		///	}
		/// &lt;/script&gt;
		/// </code>
		/// </example>
		/// </summary>
		[JsonConverter(typeof(FunctionConverter))]
		public virtual string NewItemCreator
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the URL of the action which is used to retrieve the data source.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string ReadActionUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the URL of the action which is used to insert a new item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string CreateActionUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the URL of the action which is used to update an existing item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string UpdateActionUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the URL of the action which is used to delete an existing item.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string DeleteActionUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets value indicates whether to unbind Grid fro the CollectionView.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool DisableServerRead
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets <see cref="T:C1.Web.Mvc.T" /> as a collection of the object to be used as the source data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual IEnumerable<T> SourceCollection
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets <see cref="T:C1.Web.Mvc.T" /> Filter a criterion for choosing given elements of a source collection. 
		/// The purpose of predicate Filter is to determine whether the specified object meets the criteria defined in the predicate method. 
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Predicate<T> Filter
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the URL used to update the data source by batch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string BatchEditActionUrl
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value of the initial data items count for the first execution of the current <see cref="BaseCollectionViewService{T}" /> if collection is loaded from the server.
		/// <para>If this value is <code>null</code>, loading all data from the server the first time is performed.</para>
		/// <para>Use this property for improve page performance, when there is a large amount of data source on the server to load all the data.</para>
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual int? InitialItemsCount
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets <see cref="T:bool" /> determines whether to update data in batch.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool BatchEdit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets client-side callback, called before the request for the remote data is sent.
		/// The actual event handler JavaScript function must take two parameters: the sender and transorted event arguments:
		/// function onCollectingQueryData(sender, e){ }
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string OnClientQueryData
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets client-side callback, called after data has been loaded from the remote server.
		/// The actual event handler JavaScript function must take one parameter: the sender :function onQueryComplete(sender){ }
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string OnClientQueryComplete
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets client-side callback, called before the collection was changed,
		/// i.e. only user or server updated the property triggers this event,
		/// while JS operation does not trigger the event.
		/// The actual event handler JavaScript function must take two parameters: the sender and transorted event arguments:
		/// function onSourceCollectionChanging(sender, e){ }
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string OnClientSourceCollectionChanging
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets client-side callback, called after the collection has been changed,
		/// i.e. only user or server updated the property triggers this event,
		/// while JS operation does not trigger the event.
		/// The actual event handler JavaScript function must take two parameters: the sender and transorted event arguments:
		/// function onSourceCollectionChanged(sender, e){ }
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string OnClientSourceCollectionChanged
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets client-side callback, called when the server-side event occurs.
		/// The actual event handler JavaScript function must take two parameters: the sender and transorted event arguments:
		/// function onError(sender, e){ }
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string OnClientError
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the date fields sent to the server 
		/// should be converted from the local time zone to GMT or not.
		/// </summary>
		public virtual bool ShowDatesAsGmt
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether to sort the empty values of the sort field to the beginning or the end.
		/// </summary>
		/// <remarks>Obsolete. Please use the SortNulls instead.</remarks>
		[Obsolete("Please use SortNulls instead."), EditorBrowsable(EditorBrowsableState.Never)]
		public virtual bool SortNullsFirst
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets whether to refresh the client collection when there is any server side change.
		/// The default value is true.
		/// </summary>
		[DefaultValue(true)]
		public virtual bool RefreshOnEdit
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets how to sort the null values of the sort field. The default value is last.
		/// </summary>
		[DefaultValue(CollectionViewSortNulls.Last)]
		public CollectionViewSortNulls SortNulls
		{
			get;
			set;
		}

		/// <summary>
		/// Gets a collection of <see cref="CalculatedField" /> objects that use calculated expressions in a collection.
		/// </summary>
		public virtual IList<CalculatedField> CalculatedFields
		{
			get
			{
				return _GetCalculatedFields();
			}
		}
	}
	#endregion
}
