using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Grid;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using Microsoft.AspNetCore.Razor.TagHelpers;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Microsoft.AspNetCore.Http;

namespace C1.Web.Mvc.TagHelpers
{
	#region CollectionViewServiceTagHelper.cs
	/// <summary>
	/// Only the child tags listed below may appear inside this element, and Razor reports any other
	/// child as an error.
	/// </summary>
	[HtmlTargetElement("c1-items-source")]
	[RestrictChildren("c1-property-group-description", "c1-sort-description", "c1-calculated-field")]
	public class CollectionViewServiceTagHelper : BaseCollectionViewServiceTagHelper<object, CollectionViewService<object>>
	{
		/// <summary>
		/// The parent tag helper adds the created service to the collection with this name, so the
		/// value must match the parent's collection name.
		/// </summary>
		private string _collectionName = "CollectionViewServices";

		/// <summary>The name of the collection where tag helper should add created object.</summary>
		protected override string CollectionName
		{
			get
			{
				return _collectionName;
			}
		}

		/// <summary>
		/// A URL for the route which will provide a View to Read.
		/// </summary>
		public override String ReadActionUrl
		{
			// A null return means the URL was never set. Each getter passes its own default, so an
			// unset value reads as null, false or null.
			get { return InnerHelper.GetPropertyValue<String>("ReadActionUrl", null); }
			set { InnerHelper.SetPropertyValue("ReadActionUrl", value); }
		}

		/// <summary>
		/// A URL for the route which will provide a View to Create.
		/// </summary>
		public override String CreateActionUrl
		{
			get { return InnerHelper.GetPropertyValue<String>("CreateActionUrl", null); }
			set { InnerHelper.SetPropertyValue("CreateActionUrl", value); }
		}

		/// <summary>
		/// A URL for the route which will provide a View to Update.
		/// </summary>
		public override String UpdateActionUrl
		{
			get { return InnerHelper.GetPropertyValue<String>("UpdateActionUrl", null); }
			set { InnerHelper.SetPropertyValue("UpdateActionUrl", value); }
		}

		/// <summary>
		/// A URL for the route which will provide a View to Delete.
		/// </summary>
		public override String DeleteActionUrl
		{
			get { return InnerHelper.GetPropertyValue<String>("DeleteActionUrl", null); }
			set { InnerHelper.SetPropertyValue("DeleteActionUrl", value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether reading data from the server is disabled.
		/// </summary>
		public override Boolean DisableServerRead
		{
			get { return InnerHelper.GetPropertyValue<Boolean>("DisableServerRead", false); }
			set { InnerHelper.SetPropertyValue("DisableServerRead", value); }
		}

		/// <summary>
		/// An Iterator of ItemValue objects that are the contents of the IEnumerable.
		/// </summary>
		public override IEnumerable<object> SourceCollection
		{
			get { return InnerHelper.GetPropertyValue<IEnumerable<object>>("SourceCollection", null); }
			set { InnerHelper.SetPropertyValue("SourceCollection", value); }
		}

		/// <summary>
		/// Gets or sets a URL to send a batch editing data to the server.
		/// </summary>
		public override string BatchEditActionUrl
		{
			get { return InnerHelper.GetPropertyValue<String>("BatchEditActionUrl", null); }
			set { InnerHelper.SetPropertyValue("BatchEditActionUrl", value); }
		}

		/// <summary>
		/// Gets or sets a number of items that will be taken from the data source for initialization purpose of the items source. 
		/// </summary>
		public override int? InitialItemsCount
		{
			// Null means no count was given, which is distinct from zero.
			get { return InnerHelper.GetPropertyValue<int?>("InitialItemsCount", null); }
			set { InnerHelper.SetPropertyValue("InitialItemsCount", value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether batch editing is enabled.
		/// </summary>
		public override Boolean BatchEdit
		{
			get { return InnerHelper.GetPropertyValue<bool>("BatchEdit", false); }
			set { InnerHelper.SetPropertyValue("BatchEdit", value); }
		}

		/// <summary>
		/// An additional query string or data object that will be added to the query string.
		/// </summary>
		public override string QueryData
		{
			// The client handler properties are stored under keys with an "OnClient" prefix,
			// unlike the attribute names. The key string, not the property name, is what the inner
			// helper reads, so both sides must be renamed together.
			get { return InnerHelper.GetPropertyValue<String>("OnClientQueryData", null); }
			set { InnerHelper.SetPropertyValue("OnClientQueryData", value); }
		}

		/// <summary>
		/// Gets or sets a handler to be invoked on client side when answer for query to the server is 
		/// received and passed to client control.
		/// </summary>
		public override string QueryComplete
		{
			get { return InnerHelper.GetPropertyValue<String>("OnClientQueryComplete", null); }
			set { InnerHelper.SetPropertyValue("OnClientQueryComplete", value); }
		}
		/// <summary>
		/// Gets or sets a handler to be invoked on client side when source collection is changing.
		/// </summary>
		public override string SourceCollectionChanging
		{
			get { return InnerHelper.GetPropertyValue<String>("OnClientSourceCollectionChanging", null); }
			set { InnerHelper.SetPropertyValue("OnClientSourceCollectionChanging", value); }
		}

		/// <summary>
		/// Gets or sets a handler to be invoked on client side when source collection is changed.
		/// </summary>
		public override string SourceCollectionChanged
		{
			get { return InnerHelper.GetPropertyValue<String>("OnClientSourceCollectionChanged", null); }
			set { InnerHelper.SetPropertyValue("OnClientSourceCollectionChanged", value); }
		}
		public override string Error
		{
			get { return InnerHelper.GetPropertyValue<String>("OnClientError", null); }
			set { InnerHelper.SetPropertyValue("OnClientError", value); }
		}

		public string ReponseTextParsing
		{
			// The key keeps the same spelling as the property. Changing either one alone would
			// leave the stored value under a key nothing else reads.
			get { return InnerHelper.GetPropertyValue<String>("OnClientReponseTextParsing", null); }
			set { InnerHelper.SetPropertyValue("OnClientReponseTextParsing", value); }
		}

		public string RequestDataStringifying
		{
			get { return InnerHelper.GetPropertyValue<String>("OnClientRequestDataStringifying", null); }
			set { InnerHelper.SetPropertyValue("OnClientRequestDataStringifying", value); }
		}
	}
	#endregion CollectionViewServiceTagHelper

	#region ColorScaleTagHelper.cs
	[HtmlTargetElement("c1-color-scale")]
	public class ColorScaleTagHelper : SettingTagHelper<ColorScale>
	{
		private string _collectionName = "ColorScales";

		/// <summary>The name of the collection where tag helper should add created object.</summary>
		protected override string CollectionName
		{
			get
			{
				return _collectionName;
			}
		}


		public string Scale
		{
			get { return InnerHelper.GetPropertyValue<String>("Scale", null); }
			set { InnerHelper.SetPropertyValue("Scale", value); }
		}

		public string Binding
		{
			get { return InnerHelper.GetPropertyValue<String>("Binding", null); }
			set { InnerHelper.SetPropertyValue("Binding", value); }
		}

		public string ColorUnknown
		{
			get { return InnerHelper.GetPropertyValue<String>("ColorUnknown", null); }
			set { InnerHelper.SetPropertyValue("ColorUnknown", value); }
		}

		public string Format
		{
			get { return InnerHelper.GetPropertyValue<String>("Format", null); }
			set { InnerHelper.SetPropertyValue("Format", value); }
		}

		/// <summary>
		/// A new instance is made for each tag and bound to the current HtmlHelper. It is not
		/// shared between tags.
		/// </summary>
		protected override ColorScale GetObjectInstance(object parent = null)
		{
			return new ColorScale(HtmlHelper);
		}

		/// <summary>
		/// Gets or sets a collection of colors for gradient. 
		/// The colors are stored as a list of HTML string colors such as "#FF88AA" or as Color object collection. 
		/// </summary>
		public object Colors
		{
			get { return InnerHelper.GetPropertyValue<Object>("Colors", null); }
			set
			{
				String[] cStrings;
				// Colors passed as Color values are turned into HTML strings. Any other non-null
				// value is cast straight to a string array, so a list of strings or another
				// sequence type throws InvalidCastException here. Null is stored as null.
				if (value != null && value is IEnumerable<Color>)
					cStrings = ((IEnumerable<Color>)value).Select(c => ToHtml(c)).ToArray();
				else
					cStrings = (String[])value;

				// The stored value is always a string array or null, never a Color sequence, so
				// readers of "Colors" see strings only.
				InnerHelper.SetPropertyValue("Colors", cStrings);
			}
		}

		/// <summary>
		/// Only the red, green and blue channels are written and alpha is dropped. For example,
		/// R=255, G=136, B=170 gives "#FF88AA", and a half-transparent colour gives the same
		/// string.
		/// </summary>
		private String ToHtml(Color c)
		{
			// The "X2" format always pads to two upper-case hex digits, so the result is always
			// seven characters long.
			return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
		}
	}

	#endregion ColorScaleTagHelper

	#region ColumnTagHelper.cs
	/// <summary>
	/// A column may hold nested column tags as well as cell templates and data maps.
	/// </summary>
	[HtmlTargetElement("bratetra-column")]
	[RestrictChildren("bratetra-cell-template", "c1-data-map", "bratetra-column")]
	public class ColumnTagHelper : ColumnBaseTagHelper<Column>
	{
		private string _collectionName = "Columns";

		/// <summary>The name of the collection where tag helper should add created object.</summary>
		protected override string CollectionName
		{
			get
			{
				return _collectionName;
			}
		}

		/// <summary>
		/// Allows the user to drag a column outside its grid and drop it into a different grid.
		/// </summary>
		public override bool AllowDragging
		{
			// The getter default is false, so an unset attribute reads as disabled.
			get { return InnerHelper.GetPropertyValue<Boolean>("AllowDragging", false); }
			set { InnerHelper.SetPropertyValue("AllowDragging", value); }
		}

		/// <summary>
		/// Each tag builds its own Column bound to the current HtmlHelper.
		/// </summary>
		protected override Column GetObjectInstance(object parent = null)
		{
			return new Column(HtmlHelper);
		}
	}
	#endregion ColumnTagHelper

	#region ExtraMapLayerTagHelper.cs
	/// <summary>
	/// Every concrete layer tag built on this base is added to the same "ExtraMapLayers"
	/// collection. Subclasses need no name of their own unless they override it.
	/// </summary>
	public abstract class ExtraMapLayerTagHelper<T, TControl> : MapLayerBaseTagHelper<T, TControl> where TControl : ExtraMapLayer<T>
	{
		private string _collectionName = "ExtraMapLayers";

		/// <summary>The name of the collection where tag helper should add created object.</summary>
		protected override string CollectionName
		{
			get
			{
				return _collectionName;
			}
		}
	}
	#endregion ExtraMapLayerTagHelper
}
