using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using C1.Web.Wijmo.Controls.Base;
using C1.Web.Wijmo.Controls.Localization;

namespace C1.Web.Wijmo.Controls.C1TileList
{
	/// <summary>
	/// Helper class to show wijtilelist entry.
	/// </summary>
	internal class C1Tile
	{
		/// <summary>
		/// Gets or sets the icon.
		/// </summary>
		public string Icon
		{ get; set; }

		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
		{ get; set; }

		/// <summary>
		/// Gets or sets the tooltip.
		/// </summary>
		public string Tooltip
		{ get; set; }

		/// <summary>
		/// Gets or sets the tile css.
		/// </summary>
		public string TileCssClass
		{ get; set; }
	}

	/// <summary>
	/// Creates a tile-based list for hosting customize content.
	/// </summary>
	[WidgetDependencies(
		typeof(C1TileList),
		"@C1.Web.Wijmo.Controls.C1TileList.Resources.c1tilelist.js",
		"@C1.Web.Wijmo.Controls.C1TileList.Resources.c1tilelist.css"
	)]
	internal class C1TileList : C1TargetDataBoundControlBase, ICallbackEventHandler, IPostBackDataHandler, INamingContainer
	{
		#region ** nested class

		/// <summary>
		/// Payload returned to a callback: the rendered tile markup together with the widget
		/// options serialized for the client.
		/// </summary>
		private class ItemsResult : Settings
		{
			[WidgetOption]
			public string TileListMarkup
			{
				get;
				set;
			}

			[WidgetOption]
			public string TileListOptions
			{
				get;
				set;
			}
		}

		#endregion

		#region ** fields

		private const bool DEF_ALLOWPAGING = false;
		private const bool DEF_ALLOWMULTIPLESELECTION = false;
		private const int DEF_PAGEINDEX = 0;
		private const int DEF_PAGESIZE = 10;
		private const int DEF_SHOWPAGECOUNT = 5;

		private const string CONST_CSS_TL = "wijmo-wijtilelist";
		private const string CONST_CSS_TL_LIST = "wijmo-wijtilelist-list";
		private const string CONST_CSS_TL_TILE = "wijmo-wijtilelist-item";
		private const string CONST_CSS_TL_IMAGECONTAINER = "wijmo-wijtilelist-imagecontainer";
		private const string CONST_CSS_TL_LINK = "wijmo-wijtilelist-link";
		private const string CONST_CSS_TL_CONTENT = "wijmo-wijtilelist-content";
		private const string CONST_CSS_TL_PAGER = "wijmo-wijtilelist-pager";

		private static readonly object EventFiltering = new object();
		private static readonly object EventFiltered = new object();
		private static readonly object EventPageIndexChanging = new object();
		private static readonly object EventPageIndexChanged = new object();
		private static readonly object EventItemCreated = new object();
		#endregion

		#region ** properties


		/// <summary>
		/// Set only when FilterText actually changes, so Filtering and Filtered fire once per
		/// change, not on every rebuild of the child controls.
		/// </summary>
		private bool filterTextChanged = false;
		private string previousFilterText = "";
		private List<C1Tile> Tiles = new List<C1Tile>();

		/// <summary>
		/// Fixed at five; there is no public setter.
		/// </summary>
		private int ShowPageCount { get { return DEF_SHOWPAGECOUNT; } }

		#region ** WijMo Widget Options

		/// <summary>
		/// Gets a unique, hierarchically-qualified identifier for the
		/// server control.
		/// </summary>
		[WidgetOption]
		[Browsable(false)]
		[DefaultValue("")]
		public override string UniqueID
		{
			get
			{
				return base.UniqueID;
			}
		}

		/// <summary>
		/// Gets and sets the page index of C1TileList. Default value is 0.
		/// </summary>
		[WidgetOption]
		[DefaultValue(DEF_PAGEINDEX)]
		[Category("Options")]
		public int PageIndex
		{
			get
			{
				return GetPropertyValue("PageIndex", DEF_PAGEINDEX);
			}
			set
			{
				// Checked before the event is raised, so handlers never receive a negative index.
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("value", "Must be greater than or equal to zero.");
				}

				// Handlers may cancel the change or substitute another index through NewPageIndex;
				// the stored value is taken from the event args, not from the value passed in.
				var e = new C1TileListPageEventArgs(value);
				OnPageIndexChanging(e);

				if (!e.Cancel)
				{
					SetPropertyValue("PageIndex", e.NewPageIndex);
					OnPageIndexChanged(EventArgs.Empty);
					OnRequiresDataBinding();
				}
			}
		}

		/// <summary>
		/// A value indicating whether the widget can be paged.
		/// </summary>
		[DefaultValue(DEF_ALLOWPAGING)]
		[Description("A value indicating whether the widget can be paged.")]
		[Category("Options")]
		[WidgetOption]
		public virtual bool AllowPaging
		{
			get
			{
				return GetPropertyValue("AllowPaging", DEF_ALLOWPAGING);
			}
			set
			{
				if (GetPropertyValue("AllowPaging", DEF_ALLOWPAGING) != value)
				{
					SetPropertyValue("AllowPaging", value);
					OnRequiresDataBinding();
				}
			}
		}

		/// <summary>
		/// A value indicating whether multiple selection can be done.
		/// Set to true to support multiple selection.
		/// </summary>
		[DefaultValue(DEF_ALLOWMULTIPLESELECTION)]
		[C1Description("C1FileExplorer.AllowMultipleSelection")]
		[C1Category("Behavior")]
		[WidgetOption]
		public bool AllowMultipleSelection
		{
			get
			{
				return GetPropertyValue("AllowMultipleSelection", DEF_ALLOWMULTIPLESELECTION);
			}
			set
			{
				SetPropertyValue("AllowMultipleSelection", value);
			}
		}

		/// <summary>
		/// Gets and sets the page size of C1TileList. Default value is 10.
		/// </summary>
		[WidgetOption]
		[DefaultValue(DEF_PAGESIZE)]
		[Category("Options")]
		public int PageSize
		{
			get
			{
				return GetPropertyValue("PageSize", DEF_PAGESIZE);
			}
			set
			{
				// The message says greater than one, but the check rejects only values below one,
				// so 1 is accepted.
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException("value", "Must be greater than one.");
				}

				// Rebinding is requested only on a real change, so assigning the current value
				// costs nothing.
				if (GetPropertyValue("PageSize", DEF_PAGESIZE) != value)
				{
					SetPropertyValue("PageSize", value);
					OnRequiresDataBinding();
				}
			}
		}

		/// <summary>
		/// Gets the count of the pages.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[WidgetOption]
		[Browsable(false)]
		public int PageCount
		{
			get
			{
				// Written only while rendering with paging on, so it is zero until the first paged
				// render.
				return GetPropertyValue("PageCount", 0);
			}
		}

		/// <summary>
		/// Gets or sets the icon field.
		/// </summary>
		[DefaultValue("")]
		[Layout(LayoutType.Misc)]
		[C1Category("Category.Data")]
		public string IconField
		{
			get
			{
				return GetPropertyValue("IconField", "");
			}
			set
			{
				SetPropertyValue("IconField", value);
			}
		}

		/// <summary>
		/// Gets or sets the text field.
		/// </summary>
		[DefaultValue("")]
		[Layout(LayoutType.Misc)]
		[C1Category("Category.Data")]
		public string TextField
		{
			get
			{
				return GetPropertyValue("TextField", "");
			}
			set
			{
				SetPropertyValue("TextField", value);
			}
		}

		/// <summary>
		/// Gets or sets the tootip field.
		/// </summary>
		[DefaultValue("")]
		[Layout(LayoutType.Misc)]
		[C1Category("Category.Data")]
		public string TooltipField
		{
			get
			{
				return GetPropertyValue("TooltipField", "");
			}
			set
			{
				SetPropertyValue("TooltipField", value);
			}
		}

		/// <summary>
		/// Gets or sets the filter text.
		/// </summary>
		[DefaultValue("")]
		[WidgetOptionName("filter")]
		public string FilterText
		{
			get
			{
				return GetPropertyValue("FilterText", "");
			}
			set
			{
				// Change detection compares against the stored value; assigning the same text does
				// not mark the filter as changed.
				if(GetPropertyValue("FilterText", "") != value)
				{
					if (!filterTextChanged)
					{
						previousFilterText = GetPropertyValue("FilterText", "");
					}
					filterTextChanged = true;
					SetPropertyValue("FilterText", value);
				}
			}
		}

		/// <summary>
		/// Holds no value that any of this code reads.
		/// </summary>
		private string FilterOption
		{
			get;
			set;
		}

		#endregion

		#endregion

		#region ** events

		#region Filter

		/// <summary>
		/// Occurs before the text in the filter box changes.
		/// </summary>
		[C1Category("Category.Action")]
		public event C1TileListFilterEventHandler Filtering
		{
			add
			{
				Events.AddHandler(EventFiltering, value);
			}
			remove
			{
				Events.RemoveHandler(EventFiltering, value);
			}
		}

		/// <summary>
		/// Raises the Filtering event.
		/// </summary>
		/// <param name="e">
		/// A C1TileListFilterEventArgs that contains the event data.
		/// </param>
		protected virtual void OnFiltering(C1TileListFilterEventArgs e)
		{
			var handler = (C1TileListFilterEventHandler)Events[EventFiltering];
			if (handler != null)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID && !e.Cancel)
			{
				throw new HttpException(string.Format("'{0}': the {1} event was not handled.", this.ID, "Filtering"));
			}
		}

		/// <summary>
		/// Occurs after the filter operation.
		/// </summary>
		[C1Category("Category.Action")]
		public event EventHandler Filtered
		{
			add
			{
				Events.AddHandler(EventFiltered, value);
			}
			remove
			{
				Events.RemoveHandler(EventFiltered, value);
			}
		}

		/// <summary>
		/// Raises the Filtered event.
		/// </summary>
		/// <param name="args">
		/// An EventArgs that contains the event data.
		/// </param>
		protected virtual void OnFiltered(EventArgs args)
		{
			var handler = (EventHandler)Events[EventFiltered];
			if (handler != null)
			{
				handler(this, args);
			}
		}

		#endregion

		#region ItemCreated

		/// <summary>
		/// Occurs when an item is created.
		/// </summary>
		[C1Category("Category.Action")]
		public event C1TileListItemCreatedEventHandler ItemCreated
		{
			add
			{
				Events.AddHandler(EventItemCreated, value);
			}
			remove
			{
				Events.RemoveHandler(EventItemCreated, value);
			}
		}

		/// <summary>
		/// Raises the ItemCreated event.
		/// </summary>
		/// <param name="e">
		/// A C1TileListItemCreatedEventArgs that contains the event data.
		/// </param>
		protected virtual void OnItemCreated(C1TileListItemCreatedEventArgs e)
		{
			var handler = (C1TileListItemCreatedEventHandler)Events[EventItemCreated];
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion

		#region PageIndexChanged

		/// <summary>
		/// Occurs after the current page index is changed.
		/// </summary>
		[C1Category("Category.Action")]
		public event EventHandler PageIndexChanged
		{
			add
			{
				Events.AddHandler(EventPageIndexChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventPageIndexChanged, value);
			}
		}

		/// <summary>
		/// Raises the PageIndexChanged event.
		/// </summary>
		/// <param name="args">
		/// An EventArgs that contains the event data.
		/// </param>
		protected virtual void OnPageIndexChanged(EventArgs args)
		{
			var handler = (EventHandler)Events[EventPageIndexChanged];
			if (handler != null)
			{
				handler(this, args);
			}
		}

		#endregion

		#region PageIndexChanging

		/// <summary>
		/// Occurs before the PageIndex property changed
		/// </summary>
		[C1Category("Category.Action")]
		public event C1TileListPageEventHandler PageIndexChanging
		{
			add
			{
				Events.AddHandler(EventPageIndexChanging, value);
			}
			remove
			{
				Events.RemoveHandler(EventPageIndexChanging, value);
			}
		}

		/// <summary>
		/// Raises the PageIndexChanging event.
		/// </summary>
		/// <param name="e">
		/// A C1TileListPageEventArgs that contains the event data.
		/// </param>
		protected virtual void OnPageIndexChanging(C1TileListPageEventArgs e)
		{
			var handler = (C1TileListPageEventHandler)Events[EventPageIndexChanging];
			if (handler != null)
			{
				handler(this, e);
			}
			else if (!IsBoundUsingDataSourceID && !e.Cancel)
			{
				throw new HttpException(string.Format("'{0}': the {1} event was not handled.", this.ID, "PageIndexChanging"));
			}
		}

		#endregion

		#endregion

		#region ** overrides

		/// <summary>
		/// Gets the HTML tag that will be used when rendering the control, 
		/// if the control has no templates.
		/// </summary>
		protected override HtmlTextWriterTag TagKey
		{
			get
			{
				return HtmlTextWriterTag.Div;
			}
		}
		#endregion

		#region ** methods

		#region ** protected methods

		/// <summary>
		/// Resets the text without going through the setter, so no filter events fire on the next
		/// rebuild.
		/// </summary>
		internal void ClearFilterText()
		{
			SetPropertyValue("FilterText", "");
			filterTextChanged = false;
		}

		/// <summary>
		/// Create child controls for input and static content.
		/// </summary>
		protected override void CreateChildControls()
		{
			Controls.Clear();

			var lst = Tiles.AsEnumerable();

			// Filtering is raised before the filter is applied, and Filtered after, only when the
			// text changed since the last build.
			if (filterTextChanged)
			{
				var args = new C1TileListFilterEventArgs(FilterText);

				this.OnFiltering(args);
				if (args.Cancel)
				{
					SetPropertyValue("FilterText", previousFilterText);
					filterTextChanged = false;
				}
			}

			if (!string.IsNullOrEmpty(FilterText))
			{
				// The match is ordinal and case-sensitive; a tile with null Text would throw here.
				lst = lst.Where(e => e.Text.Contains(FilterText));
			}

			if (filterTextChanged)
			{
				this.OnFiltered(EventArgs.Empty);
				filterTextChanged = false;
			}

			if (this.AllowPaging)
			{
				// Example: 23 tiles with a page size of 10 gives 2.3, rounded up to 3 pages; no
				// tiles gives 0 pages.
				this.SetPropertyValue("PageCount", (int)Math.Ceiling((float)lst.Count() / (float)PageSize));

				if (PageIndex < 0)
				{
					PageIndex = 0;
				}
				// Keeps the index on the last page when the filtered list shrinks; with zero pages
				// the index is left unchanged. Assigning PageIndex here runs the full setter,
				// events included.
				if (PageIndex > PageCount - 1 && PageCount > 0)
				{
					PageIndex = PageCount - 1;
				}

				// The filtered list replaces the bound tiles, so a later build starts from the
				// filtered set. Example: index 1 with size 10 keeps positions 10 to 19.
				Tiles = lst.ToList();
				var indexStart = PageIndex * PageSize;
				var indexEnd = (PageIndex+1) * PageSize;
				lst = Tiles.Where(e => 
				{
					// IndexOf finds the first equal item, and C1Tile uses reference equality, so
					// each tile resolves to its own position.
					var indexOfTile = Tiles.IndexOf(e);
					return indexOfTile >= indexStart && indexOfTile < indexEnd;
				});
			}

			var ul = new HtmlGenericControl("ul");

			ul.Attributes["class"] = CONST_CSS_TL_LIST + " ui-helper-clearfix";

			foreach (var e in lst)
			{
				var li = new HtmlGenericControl("li");

				li.Attributes["class"] = CONST_CSS_TL_TILE + " " + e.TileCssClass;
				li.Attributes["title"] = e.Tooltip;
				ul.Controls.Add(li);

				var a = new HtmlGenericControl("a");

				a.Attributes["href"] = "javascript:void(0)";
				a.Attributes["class"] = CONST_CSS_TL_LINK;
				li.Controls.Add(a);

				var img_cont = new HtmlGenericControl("div");

				img_cont.Attributes["class"] = CONST_CSS_TL_IMAGECONTAINER;
				a.Controls.Add(img_cont);

				var img = new HtmlGenericControl("img");

				img.Attributes["alt"] = e.Text;
				img.Attributes["src"] = e.Icon;
				img.Attributes["align"] = "bottom";
				img_cont.Controls.Add(img);

				var s_ct = new HtmlGenericControl("span");

				s_ct.Attributes["class"] = CONST_CSS_TL_CONTENT;
				s_ct.InnerText = e.Text;
				a.Controls.Add(s_ct);
			}

			{
				var div = new HtmlGenericControl("div");

				div.Attributes["class"] = "ui-widget " + CONST_CSS_TL;
				div.Controls.Add(ul);

				// The pager div is left empty; the client widget fills it.
				if (AllowPaging)
				{
					var pager = new HtmlGenericControl("div");

					pager.Attributes["class"] = CONST_CSS_TL_PAGER;
					div.Controls.Add(pager);
				}

				Controls.Add(div);
				base.CreateChildControls();
			}
		}

		/// <summary>
		/// Performs individual data bound to each items
		/// </summary>
		/// <param name="data">The IEnumerable of the data to data bound.</param>
		protected override void PerformDataBinding(IEnumerable data)
		{
			base.PerformDataBinding(data);

			if (this.DesignMode || data == null)
			{
				return;
			}

			Tiles.Clear();

            var e = data.GetEnumerator();

			// A blank or whitespace-only field name means the data item's own ToString() supplies
			// the value.
			var binIcon = !IconField.Trim().Equals(string.Empty);
			var binText = !TextField.Trim().Equals(string.Empty);
			var binTooltip = !TooltipField.Trim().Equals(string.Empty);

			while (e.MoveNext())
			{
				var dataItem = e.Current;
				var tile = new C1Tile();

				if (binText)
				{
					// Throws if the bound property holds null, since ToString is called on the
					// result.
					tile.Text = DataBinder.GetPropertyValue(dataItem, TextField.Trim()).ToString();
				}
				else
				{
					tile.Text = dataItem.ToString();
				}

				if (binIcon)
				{
					tile.Icon = DataBinder.GetPropertyValue(dataItem, IconField.Trim()).ToString();
				}
				else
				{
					tile.Icon = dataItem.ToString();
				}

				if (binTooltip)
				{
					tile.Tooltip = DataBinder.GetPropertyValue(dataItem, TooltipField.Trim()).ToString();
				}
				else
				{
					tile.Tooltip = dataItem.ToString();
				}

				var ice = new C1TileListItemCreatedEventArgs(tile, dataItem);
				// Handlers receive the tile before it is added, so they can change its text, icon,
				// tooltip or CSS class.
				this.OnItemCreated(ice);

				Tiles.Add(tile);
			}
		}

		/// <summary>
		/// Renders the HTML content.
		/// Nothing is rendered in design mode.
		/// </summary>
		/// <param name="writer">
		/// A System.Web.UI.HtmlTextWriter that represents the output stream to render HTML content on the client.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			if (this.DesignMode)
			{
				return;
			}

			base.Render(writer);
		}

		/// <summary>
		/// Renders the contents of the control.
		/// </summary>
		/// <param name="writer">The HtmlTextWriter to write content on.</param>
		protected override void RenderChildren(HtmlTextWriter writer)
		{
			// Forces the children to be rebuilt on each render so that filter and page changes
			// made during a postback or callback appear in the output.
			ChildControlsCreated = false;
			EnsureChildControls();


			if (this.DesignMode)
			{
				return;
			}

			base.RenderChildren(writer);
		}

		#endregion

		#region ** helper methods
		private void OnRequiresDataBinding()
		{
			if (Initialized)
			{
				RequiresDataBinding = true;
			}
		}
		#endregion

		#region ** explicit interface implentations

		string ICallbackEventHandler.GetCallbackResult()
		{
			var sb = new StringBuilder();
			var tw = new StringWriter(sb);
			var htmlTW = new HtmlTextWriter(tw);

			// Renders only the children, not the outer tag, into the markup returned with the
			// current widget options.
			RenderChildren(htmlTW);

			return JsonHelper.ObjectToString(new ItemsResult
			{
				TileListMarkup = sb.ToString(),
				TileListOptions = JsonHelper.WidgetToString(this, Page)
			}, Page);
		}

		void ICallbackEventHandler.RaiseCallbackEvent(string eventArgument)
		{
			if (!string.IsNullOrEmpty(eventArgument))
			{
				// Reads the argument as a flat JSON object by splitting on commas outside quotes
				// and on the first colon of each pair. Only "filter" is recognized.
				var str = eventArgument.TrimStart('{');
				var json = str.TrimEnd('}');
				var splitChar = ',';
				var args = Regex.Split(json, splitChar + "(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");

				foreach (var arg in args)
				{
					var prop = arg.Split(new[] { ':' }, 2);
					if (prop.Length <= 1)
						continue;

					var key = prop[0].Trim('"');
					var value = prop[1].Trim('"');
					switch(key)
					{
						case "filter": this.FilterText = value; break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// Restores the widget state the client posted back; returns false, so
		/// RaisePostDataChangedEvent is never requested.
		/// </summary>
		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			var table = JsonSerializableHelper.GetJsonData(postCollection);

			RestoreStateFromJson(table);

			return false;
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		/// <summary>
		/// Registers script code that updates the control's state upon form submission.
		/// </summary>
		protected override void RegisterOnSubmitStatement()
		{
			// Has the client widget save its state into the form before submit, so LoadPostData
			// can restore it.
			string script = string.Format(@"$('#{0}').wijSaveState('c1tilelist','adjustOptions');", ClientID);
			Page.ClientScript.RegisterOnSubmitStatement(this.GetType(), ClientID + "_SubmitScript", script);
		}
		#endregion

		#endregion
	}
}
