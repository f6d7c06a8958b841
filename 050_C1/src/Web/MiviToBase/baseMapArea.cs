/*
 * Builds HTML image-map markup for chart regions. baseMapArea holds the HRef, Tooltip and extra
 * attributes of one AREA and expands keywords in them through its Keywords table; baseChartMapArea
 * works out the coordinates, either from a named chart element or from custom values, and saves
 * its settings to view state. baseMapAreaCollection keeps the built-in areas at fixed leading
 * positions and restores custom ones by name. It renders a MAP element with script blocks through
 * Render, which calls RedrawChart, AddAutoHandlers and ReorderAreas before it emits the AREA tags.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Web.UI;
using System.Web;
using C1.Util.Localization;
using System.Drawing.Design;
using System.Drawing;
using System.Data;
using System.Globalization;
using C1.Web.MiviTo;

namespace C1.Web.MiviToBase
{
	#region Keywords

	/// <summary>
	/// Maps keyword strings to values so that area text can embed chart-specific values such as the
	/// element text stored under "#TEXT".
	/// </summary>
	internal class Keywords
	{
		Hashtable _words = new Hashtable();
		
		internal object this[string name]
		{
			get{return _words[name];}
			set{_words[name]=value;}
		}
		
		/// <summary>
		/// Each keyword in the text is turned into a composite-format index and then filled by
		/// string.Format. For example, with "#TEXT" set to "Sales", "Go {#TEXT}" becomes "Go {0}"
		/// and then "Go Sales". A keyword not inside braces is left as its bare index digit, and a
		/// format error is swallowed, so the half-replaced text is returned.
		/// </summary>
		internal string Replace(string s)
		{
			string result = s;
			int cnt = 0;
			// First pass only counts the keywords present, which sizes the argument array.
			foreach (string key in _words.Keys)
			{
				if (result.IndexOf(key) != -1)
					cnt++;
			}
			if (cnt > 0)
			{
				object[] args = (object[])Array.CreateInstance(typeof(object), cnt);
				cnt = 0;
				// Indexes are given in Hashtable enumeration order; this order is not fixed, but
				// it is the same order in which args is filled, so each index points at its own
				// value.
				foreach (string key in _words.Keys)
				{
					if (result.IndexOf(key) != -1)
					{
						args[cnt] = _words[key];
						result = result.Replace(key, cnt.ToString());
						cnt ++;
					}
				}
				try
				{
					result = string.Format(result, args);
				}
				catch
				{
				}
			}

			return result;
		}
	}

	#endregion
	
	#region baseMapArea
	
	/// <summary>
	/// Abstract base for one AREA element. Subclasses supply coordinates through _Coords, and
	/// getHtmlArea turns them into markup.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class baseMapArea
	{
		#region Fields

		/// <summary>
		/// Makes IsEmpty false even when HRef, Tooltip and Attributes are all blank.
		/// </summary>
		internal bool _autoHandler;
		internal AreaShapeEnum _shape;
		internal Keywords Keywords
		{
			get
			{
				return _keywords;
			}
		}
		internal string _href = String.Empty;
		internal string _tooltip = String.Empty;
		internal string _attrs = String.Empty;
		internal string _name = String.Empty;

		internal Keywords _keywords = new Keywords();
		#endregion Fields
		
		public baseMapArea()
		{
		}

		internal baseMapArea(string name)
			: this()
		{
			_name = name;
		}

		#region Properties

		//Default MapArea properties:
		[DefaultMapArea]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string HRef
		{
			get
			{
				return _href;
			}
			set
			{
				_href = value;
			}
		}

		[DefaultMapArea]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string Tooltip
		{
			get
			{
				return _tooltip;
			}
			set
			{
				_tooltip = value;
			}
		}
		
		[DefaultMapArea]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue("")]
		public string Attributes
		{
			get
			{
				return _attrs;
			}
			set
			{
				_attrs = value;
			}
		}

		//Common properties:
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultMapArea]
		public virtual bool IsEmpty
		{
			get
			{
				// Used by the collection to skip or remove areas that would render nothing useful.
				return HRef.Length == 0 && Tooltip.Length == 0 && Attributes.Length == 0 && !_autoHandler;
			}
		}

		#endregion

		public override string ToString()
		{
			return _name;
		}

		#region HTML

		/// <summary>
		/// The base returns null, so a plain baseMapArea renders no AREA at all.
		/// </summary>
		internal virtual int[] _Coords 
		{
			get
			{
				return null;
			}
		}

		private string _ShapeStr
		{
			get
			{
				switch(_shape)
				{
					case AreaShapeEnum.Circle:
						return "circle";
					case AreaShapeEnum.Polygon:
						return "poly";
					case AreaShapeEnum.Rectangle:
					default:
						return "rect";
				}
			}
		}
		/// <summary>
		/// Joins the coordinates with commas and quotes the result, e.g. {10,20,110,60} becomes
		/// "\"10,20,110,60\"". Null coordinates give an empty string, which getHtmlArea treats as
		/// nothing to render.
		/// </summary>
		private string _CoordsStr 
		{ 
			get 
			{
				string result  = string.Empty;
				int[] coords = this._Coords;
				if (coords != null)
				{
					for (int i = 0; i < coords.Length; i ++)
					{
						if (i != 0)
							result += ",";
						result += coords[i].ToString();
					}
					return "\"" + result + "\"";
				}
				else
					return result;		// return empty
			} 
		}
		private string _HRefStr
		{
			get
			{
				if (!Utils.IsEmpty(this.HRef))
				{
					string href = this.Keywords.Replace(this.HRef);
					// HRefs containing "javascript:" are left unencoded so the script keeps its
					// quotes and operators; all others are HTML-encoded.
					if (href.IndexOf("javascript:") < 0)
						href = HttpUtility.HtmlEncode(href);
					return " HREF=\""+ href + "\"";
				}
				else
					return string.Empty;
			}
		}
		private string _ToolTipStr
		{
			get
			{
				if (!Utils.IsEmpty(this.Tooltip))
				{
					string tip = this.Keywords.Replace(this.Tooltip);
					tip = HttpUtility.HtmlEncode(tip);
					return " TITLE=\""+ tip + "\"";
				}
				else
					return string.Empty;
			}
		}
		private string _AttrStr
		{
			get
			{
				if (!Utils.IsEmpty(this.Attributes))
				{
					// Attributes are inserted raw after keyword expansion, so they must already be
					// valid HTML attribute text.
					return " " + this.Keywords.Replace(this.Attributes);
				}
				else
					return string.Empty;
			}
		}

		protected string getHtmlArea()
		{
			// Coordinates are computed first because for built-in areas that step (through
			// getRect) sets the "#TEXT" keyword used by the HRef and tooltip expansion that
			// follows.
			string coords = _CoordsStr;
			if (!Utils.IsEmpty(coords))
			{
				return string.Format("<AREA SHAPE={0} COORDS={1}{2}{3}{4}>",
					_ShapeStr,
					coords,
					_HRefStr,
					_ToolTipStr,
					_AttrStr);
			}
			return string.Empty;
		}
		#endregion

	}

	/// <summary>
	/// Converts between int[] coordinates and comma-separated text for the property grid and for
	/// view state.
	/// </summary>
	public class CoordsConverter : ArrayConverter
	{
		internal static string ToString(int[] arr)
		{
			string result = string.Empty;
			if (arr != null)
			{
				for (int i = 0; i < arr.Length; i++)
				{
					if (i == 0)
					{
						result += arr[i].ToString();
					}
					else
					{
						result += "," + arr[i].ToString();
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Null or empty text gives null; each comma-separated part is parsed with int.Parse, and
		/// any parse error is rethrown as a localized FormatException. "10,20,30" gives {10,20,30};
		/// "10,,30" throws.
		/// </summary>
		internal static int[] FromString(string s)
		{
			if (s == null || s.Length == 0)
				return null;
			try
			{
				string[] values = s.Split(new char[]{','});
				int[] result = (int[])Array.CreateInstance(typeof(int), values.Length);
				for (int i = 0; i < result.Length; i ++)
					result[i] = int.Parse(values[i]);
				return result;
			}
			catch
			{
				throw new FormatException(C1Localizer.GetString("Invalid string format."));
			}
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			if (sourceType.Equals(typeof(string)))
				return true;
			else
				return base.CanConvertFrom (context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			if (value is string) 
			{
				return FromString((string)value);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) 
		{
			// Null values fall through to the base converter; anything else must be an int[].
			if (destinationType.Equals(typeof(string)) && value != null)
				return ToString((int[])value);
			else
				return base.ConvertTo (context, culture, value, destinationType);
		}
	}

	public class CoordsEditor : System.ComponentModel.Design.ArrayEditor
	{
		public CoordsEditor(Type t):base(t){}
		protected override object SetItems(object ev, object[] value)
		{
			// With no existing value the edited items are returned as a new int array, skipping the
			// base handling.
			if(ev == null)
			{
				// Converts each edited item with the invariant culture, so a non-numeric item
				// throws.
				if(value == null) return null;
				int[] result = new int[value.Length];
				for(int i = 0; i < value.Length; i ++)
					result[i] = Convert.ToInt32(value[i], CultureInfo.InvariantCulture);
				return result;
			}
			return base.SetItems (ev, value);
		}
	}


	/// <summary>
	/// support converter
	/// </summary>
	[TypeConverter(typeof(baseChartMapAreaConverter))]
	public abstract class baseChartMapArea : baseMapArea, IStateManager
	{
		private baseWebChart _chart;
		internal int[] m_coords;
		internal string _supportScript;

		bool _marked = false;

		#region Ctor
		/// <summary>
		/// Areas created with a name are built-in (non-custom); the public constructor leaves
		/// _isCustom at its initial true.
		/// </summary>
		internal baseChartMapArea(string name): base(name)
		{
			_isCustom = false;
		}
		#endregion

		#region abstruct method
		protected abstract string[] getLabelHtmlAreas();

		protected abstract string[] getDataHtmlAreas();

		protected abstract string[] getLegendItemHtmlAreas();
		#endregion

		#region user ctor
		public baseChartMapArea():base()
		{
		}
		#endregion

		#region custom
		internal System.Drawing.Rectangle _rect = System.Drawing.Rectangle.Empty;

		/// <summary>
		/// Custom areas keep user-supplied Coords and shape. Built-in areas take their geometry
		/// from the chart and may not change name or shape once attached.
		/// </summary>
		internal bool _isCustom = true;

		[DefaultValue(true)]
		[Browsable(false)]
		public bool IsCustom
		{
			get
			{
				return _isCustom;
			}
			// Changes are ignored once the area is attached to a chart, so custom status is fixed
			// at insertion.
			set
			{
				if(_chart == null)
					_isCustom = value;
				else return;
			}
		}

		#region Save&Load
		/// <summary>
		/// Expects the array from SaveViewState: name, href, tooltip, attrs, then for custom areas
		/// the coords string and shape as int. Nothing is applied unless the saved name matches
		/// this area, and coords and shape are restored only for custom areas.
		/// </summary>
		public virtual void LoadViewState(object savedState)
		{
			if(savedState != null)
			{
				object[] obj = (object[])savedState;
				if(obj[0] != null && (string)obj[0] == _name)
				{
					_href = (string)obj[1];
					_tooltip = (string)obj[2];
					_attrs = (string)obj[3];
					if(obj.Length >= 5 && IsCustom)
						this.Coords = CoordsConverter.FromString((string)obj[4]);
					if(obj.Length >= 6 && IsCustom)
						_shape = (AreaShapeEnum)obj[5];
				}
			}
		}

		public virtual object SaveViewState()
		{
			if(IsCustom)
				return new object[]{_name, _href, _tooltip, _attrs, CoordsConverter.ToString(this.Coords), (int)_shape};
			else
				return new object[]{_name, _href, _tooltip, _attrs};
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsTrackingViewState
		{
			get
			{
				return _marked;
			}
		}

		public virtual void TrackViewState()
		{
			_marked = true;
		}
		#endregion

		#endregion
		
		#region Properties

		internal AreaShapeEnum ShapeInternal
		{
			get
			{
				return _shape;
			}
			set
			{
				// Built-in areas that are attached to a chart ignore shape changes.
				if(IsCustom || _chart == null)
					_shape = value;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// For built-in areas attached to a chart the assignment is silently ignored;
				// otherwise, when attached, the new name must pass the collection's IsValidName
				// check or an ArgumentException is thrown.
				if(_isCustom || _chart == null)
				{
					if(_chart != null && !_chart._areas.IsValidName(value))
					{
						throw new ArgumentException(C1Localizer.GetString("MapArea names must be unique."));
					}
					_name = value;
				}
			}
		}

		internal baseWebChart Chart
		{
			get
			{
				return _chart;
			}
			set
			{
				_chart = value;
			}
		}

		#endregion

		#region HTML

		/// <summary>
		/// Null when unattached. Custom areas return their stored coords. Rectangles give left,
		/// top, right, bottom, e.g. rect (10,20,100,40) gives {10,20,110,60}. Circles give the
		/// center and the smaller half-side, so the same rect gives {60,40,20}. Polygons use
		/// m_coords.
		/// </summary>
		internal override int[] _Coords
		{
			get
			{
				if(_chart == null)
					return null;
				if(_isCustom)
					return m_coords;

				int[] result = null;
				System.Drawing.Rectangle rect;
				// Polygons do not use the element rectangle, so ChartRect, and with it the "#TEXT"
				// side effect, is skipped.
				if(_shape.Equals(AreaShapeEnum.Polygon))
					rect = Rectangle.Empty;
				else
					rect = this.ChartRect;
				switch(this._shape)
				{
					case AreaShapeEnum.Rectangle:
					{
						if(!rect.IsEmpty)
						{
							result = (int[])Array.CreateInstance(typeof(int), 4);
							result[0] = rect.Location.X;
							result[1] = rect.Location.Y;
							result[2] = rect.Location.X + rect.Size.Width;
							result[3] = rect.Location.Y + rect.Size.Height;
						}
						break;
					}
					case AreaShapeEnum.Polygon:
					{
						result = this.m_coords;
						break;
					}
					case AreaShapeEnum.Circle:
					{
						if(!rect.IsEmpty)
						{
							// Halve the size, then shift the origin by the halves to reach the
							// center; the radius is the smaller half so the circle fits inside the
							// rectangle.
							rect.Width /= 2;
							rect.Height /= 2;
							rect.X += rect.Width;
							rect.Y += rect.Height;
							if (rect.Height < rect.Width)
								rect.Width = rect.Height;
							result = new int[]{rect.X, rect.Y, rect.Width};
						}
						break;
					}
					default:
						break;
				}
				return result;
			}
		}

		/// <summary>
		/// Gets or sets custom coords.
		/// </summary>
		[TypeConverter(typeof(CoordsConverter))]
		[Editor(typeof(CoordsEditor), typeof(UITypeEditor))]
		public int[] Coords
		{
			get
			{
				#region new code
				// Only custom areas expose coordinates here; built-in ones compute theirs in
				// _Coords.
				if(_isCustom)
					return m_coords;
				#endregion
				return null;
			}
			set
			{
				if(_isCustom)
					m_coords = value;
			}
		}

		/// <summary>
		/// Return if area is empty; custom areas are never empty.
		/// </summary>
		public override bool IsEmpty 
		{ 
			get 
			{ 
				if (IsCustom)
					return false;
				else
					return base.IsEmpty;
			} 
		}

		#region _Coords

		/// <summary>
		/// Chooses the chart element by area name. The three multi-item names return _rect, which
		/// the subclass sets per item, and unknown names return an empty rectangle, so no AREA is
		/// produced.
		/// </summary>
		protected virtual System.Drawing.Rectangle ChartRect
		{
			get
			{
				switch (_name)
				{
					case "Header":
					{
						return getRect(this._chart.WinChart.Header);
					}
					case "Footer":
					{
						return getRect(this._chart.WinChart.Footer);
					}
					case "Legend":
					{
						return getRect(this._chart.WinChart.Legend);
					}
					case "ChartArea":
					{
						return getRect(this._chart.WinChart.ChartArea);
					}
					case "ChartLabel":
					case "ChartData":
					case "LegendItem":
					{
						return _rect;
					}
					default:
						return Rectangle.Empty;
				}
			}
		}

		/// <summary>
		/// Hidden elements return an empty rectangle, which produces no coordinates. For visible
		/// ones the element's text is stored under "#TEXT" for keyword expansion.
		/// </summary>
		private Rectangle getRect(C1.Win.DorviRoBase.baseChartRect rect)
		{
			if(rect.Visible)
			{
				this._keywords["#TEXT"] = rect.Text;
				return new Rectangle(rect.Location, rect.Size);
			}
			else
				return Rectangle.Empty;
		}

		#endregion

		/// <summary>
		/// ChartLabel, ChartData and LegendItem can yield several AREA strings from the subclass.
		/// Every other name yields one, and built-in ones are forced to rectangles first.
		/// </summary>
		internal virtual string[] getHtmlAreas()
		{
			string[] ret = null;
			switch(this.Name)
			{
				case "ChartLabel":
					ret = getLabelHtmlAreas();
					break;
				case "ChartData":
					ret = getDataHtmlAreas();
					break;
				case "LegendItem":
					ret = getLegendItemHtmlAreas();
					break;
				default:
					ret = (string[])Array.CreateInstance(typeof(string), 1);
					if(!IsCustom)
						_shape = AreaShapeEnum.Rectangle;
					ret[0] = getHtmlArea();
					break;
			}
			return ret;
		}
		#endregion

		/// <summary>
		/// For built-in areas the property grid hides every property whose name starts with
		/// "Shape", because their shape is fixed.
		/// </summary>
		public class baseChartMapAreaConverter : System.ComponentModel.ExpandableObjectConverter
		{
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Object value, System.Attribute[] attributes) 
			{
				PropertyDescriptorCollection pdc = base.GetProperties(context, value, attributes);
				if(context != null && pdc != null)
				{
					baseChartMapArea map = context.Instance as baseChartMapArea;
					if(map != null && !map._isCustom)
					{
						PropertyDescriptorCollection _pdc = new PropertyDescriptorCollection(null);
						foreach(PropertyDescriptor pd in pdc)
						{
							if(!pd.Name.StartsWith("Shape"))
							{
								_pdc.Add(pd);
							}
						}
						return _pdc;
					}
				}
				return pdc;
			}
		}
	} 
	#endregion
	
	#region baseMapAreaCollection
	
	/// <summary>
	/// Holds the built-in areas at the front, in getDefAreas order, followed by any custom areas.
	/// Subclasses create areas and redraw the chart.
	/// </summary>
	[Editor(typeof(MapAreaCollectionEditor), typeof(UITypeEditor))]
	public abstract class baseMapAreaCollection: CollectionBase, IStateManager
	{
		#region Fields

		internal baseWebChart _chart;

		#region default HTML AREA names
		/// <summary>
		/// The built-in area names; they are also reserved, so IsValidName rejects them for custom
		/// areas.
		/// </summary>
		static string[] defAreas = new string[]{
												"ChartArea", 
												"ChartData",
												"ChartLabel",
												"Header",
												"Footer",
												"Legend",
												"LegendItem"};
		#endregion

		bool _marked = false;
		/// <summary>
		/// Static, so the counter is shared by every collection in the process.
		/// </summary>
		static int m_unique = 0;

		#endregion Fields
		
		#region abstract method
		protected abstract void Insert(int i, string name);

		protected abstract void RedrawChart();

		protected abstract baseChartMapArea AddCustomMapArea(string name);
		#endregion

		/// <summary>
		/// Attaches the area to this collection's chart before naming it, so InitName and the Name
		/// setter can check uniqueness. A duplicate custom name throws here and the area is not
		/// inserted.
		/// </summary>
		protected override void OnInsert(int index, object value)
		{
			baseChartMapArea area = (baseChartMapArea)value;
			if (area != null)
			{
				area.Chart = _chart;
			}
			this.InitName(area);
			base.OnInsert(index, value);
		}

		#region Save&Load
		/// <summary>
		/// Rebuilds from scratch: clear, recreate the built-in areas, then match each saved entry
		/// by name. An unknown name becomes a new custom area, which then takes the saved values.
		/// </summary>
		public virtual void LoadViewState(object savedState)
		{
			if(savedState != null)
			{
				this.Clear();
				object[] obj = (object[])savedState;
				initDefaultElements();
				foreach(object o in obj)
				{
					if(o != null && o is object[])
					{
						object[] arr = (object[])o;
						if(arr[0] != null && arr[0] is string)
						{
							string str = (string)arr[0];
							baseChartMapArea area = this.getByString(str);
							if(area == null)	// if not been saved before, add custom
								area = this.AddCustomMapArea(str);
							if(area != null)
								area.LoadViewState(o);
						}
					}
				}
			}
		}

		/// <summary>
		/// One entry per area, in list order, in the layout that LoadViewState reads.
		/// </summary>
		public virtual object SaveViewState()
		{
			int cnt = this.Count;
			object[] arr = (object[])Array.CreateInstance(typeof(object),cnt);
			for(int i = 0; i < cnt; i++)
			{
				baseChartMapArea area = (baseChartMapArea)(this.List[i]);
				arr[i] = area.SaveViewState();
			}
			return arr;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsTrackingViewState
		{
			get
			{
				return _marked;
			}
		}

		public virtual void TrackViewState()
		{
			_marked = true;
			foreach(object o in this)
			{
				((baseChartMapArea)o).TrackViewState();
			}
		}
		#endregion

		#region Default Areas
		internal virtual string[] getDefAreas()
		{
			return defAreas;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void initializeDefaultElements()
		{
			this.initDefaultElements();
		}

		/// <summary>
		/// Makes sure built-in area i sits at index i. Missing ones are created through the
		/// subclass Insert, and misplaced ones are moved. Running it again changes nothing.
		/// </summary>
		internal void initDefaultElements()
		{
			string[] _defAreas = getDefAreas();
			for(int i = 0; i < _defAreas.Length; i++)
			{
				baseMapArea area = getByString(_defAreas[i]);
				if(area == null)
					Insert(i, _defAreas[i]);
				else if(this.List.IndexOf(area) != i)
				{
					this.List.Remove(area);
					this.List.Insert(i, area);
				}
			}
		}
		
		/// <summary>
		/// Marks first and removes afterwards, because removing during the scan would shift the
		/// indexes being read.
		/// </summary>
		internal void removeEmptyElements()
		{
			baseMapArea[] removedArr = (baseMapArea[])Array.CreateInstance(typeof(baseMapArea), this.Count);
			for(int i = 0, cnt = this.Count; i < cnt; i ++)
			{
				if(this.List[i] is baseMapArea)
				{
					baseMapArea area = (baseMapArea)this.List[i];
					if(area.IsEmpty)
						removedArr[i] = area;
					else
						removedArr[i] = null;
				}
			}
			for(int i = 0, cnt = this.Count; i < cnt; i ++)
			{
				if(removedArr[i] != null)
					this.List.Remove(removedArr[i]);
			}
		}

		#endregion

		/// <summary>
		/// True when no area would render anything, including when the collection holds none.
		/// </summary>
		internal bool IsEmpty
		{
			get
			{
				for(int i = 0, cnt = this.Count; i < cnt; i ++)
				{
					if(this.List[i] is baseMapArea)
					{
						if(!((baseChartMapArea)this.List[i]).IsEmpty)
							return false;
					}
				}
				return true;
			}
		}
		

		protected internal baseChartMapArea getByString(string name)
		{
			for(int i = 0, cnt = this.Count; i < cnt; i ++)
			{
				if(this.List[i] is baseMapArea)
				{
					baseChartMapArea area = (baseChartMapArea)this.List[i];
					// Case-sensitive comparison under the invariant culture; the first match wins.
					if(String.Compare(area.Name, name, false, CultureInfo.InvariantCulture) == 0)
						return area;
				}
			}
			return null;
		}

		#region Script

		/// <summary>
		/// Emits a single script element only if at least one script is non-empty. Each script is
		/// written line by line inside HTML comment markers, followed by a blank line.
		/// </summary>
		private void writeScripts(HtmlTextWriter writer, string[] scripts)
		{
			if (scripts == null || scripts.Length == 0)
				return;
			int i = 0;
			bool found = false;
			for (i = 0; i < scripts.Length; i ++)
			{
				if (scripts[i] != null && scripts[i].Length > 0)
				{
					found = true;
					break;
				}
			}
			if (found)
			{
				writer.WriteLine();
				writer.AddAttribute("Language","javascript");
				writer.RenderBeginTag(HtmlTextWriterTag.Script);
				writer.WriteLineNoTabs("<!--");
				for (i = 0; i < scripts.Length; i ++)
				{
					string script = scripts[i];
					if(script != null && scripts.Length != 0)
					{
						string[] lines = script.Split(new char[]{'\n'});
						for (int j = 0; j < lines.Length;j++)
							writer.WriteLine(lines[j]);
						writer.WriteLine();
					}
				}
				writer.WriteLineNoTabs(" // -->");
				writer.RenderEndTag();
				writer.WriteLine();
			}
		}
		#endregion

		/// <summary>
		/// set the areas in correct order.
		/// </summary>
		protected internal virtual void ReorderAreas()
		{
			// Hook for subclasses; Render calls it after AddAutoHandlers and before writing the
			// areas.
			;
		}

		protected internal virtual void AddAutoHandlers()
		{
			;
		}

		/// <summary>
		/// Calls getHtmlAreas only for its side effect of filling _supportScript. Non-empty scripts
		/// are packed to the front in reverse list order, and null is returned when there are none.
		/// </summary>
		internal string[] GetSupportScripts()
		{
			string[] arr = (string[])Array.CreateInstance(typeof(string), this.Count);
			arr.Initialize();
			int k = 0;
			for(int i = this.Count - 1; i >= 0; i --)
			{
				if(this.List[i] is baseMapArea)
				{
					baseChartMapArea area = (baseChartMapArea)this.List[i];
					if(!area.IsEmpty)
					{
						area.getHtmlAreas();
						arr[k] = area._supportScript;
						// An empty script does not advance k, so the next one overwrites its slot.
						if(arr[k] != null && arr[k].Length > 0)
							k++;
					}
				}
			}
			string[] ret = null;
			if(k > 0)
			{
				ret = new string[k];
				Array.Copy(arr, ret, k);
			}
			return ret;
		}

		internal void Render(HtmlTextWriter writer, string name)
		{
			// The chart is redrawn first so element rectangles and texts are current before
			// coordinates are read.
			RedrawChart();
			bool withMap = !Utils.IsEmpty(name);
			if(withMap)
			{
				writer.WriteLine();
				writer.AddAttribute("NAME",name);
				writer.AddAttribute("ID",name);
				writer.RenderBeginTag(HtmlTextWriterTag.Map);
			}
			this.AddAutoHandlers();
			string[] scripts = (string[])Array.CreateInstance(typeof(string), this.Count);
			scripts.Initialize();
			ReorderAreas();
			bool first = true;
			// Walks backwards, so custom areas and the per-item areas come before ChartArea at
			// index 0. When AREAs overlap the browser uses the first, so the more specific areas
			// take priority.
			for(int i = this.Count - 1; i >= 0; i --)
			{
				if(this.List[i] is baseMapArea)
				{
					baseChartMapArea area = (baseChartMapArea)this.List[i];
					if(!area.IsEmpty)
					{
						string[] htmls = area.getHtmlAreas();
						// Scripts are stored by list index, so writeScripts emits them in list
						// order even though areas are written in reverse.
						scripts[i] = area._supportScript;
						if(htmls != null)
							for(int j = 0; j < htmls.Length; j ++)
								if(!Utils.IsEmpty(htmls[j]))
								{
									if(first)
										first = false;
									else
										writer.WriteLine();
									writer.Write(htmls[j]);
								}
					}
				}
			}
			// Scripts are written only when a MAP element was opened; with no map name only the
			// bare AREA tags are written.
			if(withMap)
			{
				writer.RenderEndTag();
				writeScripts(writer, scripts);
			}
		}

		/// <summary>
		/// Renders into a string and closes both writers even if rendering throws.
		/// </summary>
		internal string getHtmlMap(string name)
		{
			System.IO.StringWriter sw = null;
			HtmlTextWriter hw = null;
			try
			{
				sw = new System.IO.StringWriter();
				hw = new HtmlTextWriter(sw);
				Render(hw, name);
				return sw.ToString();
			}
			finally
			{
				if(hw != null)
					hw.Close();
				if(sw != null)
					sw.Close();
			}
		}

		/// <summary>
		/// Rejects the built-in names and any name already used by a custom area, using exact
		/// ordinal comparison. Built-in area names are checked only against the reserved list.
		/// </summary>
		internal bool IsValidName(string name)
		{
			string[] defNames = getDefAreas();
			foreach(string defName in defNames)
			{
				if(string.Equals(defName, name))
					return false;
			}
			foreach(baseChartMapArea area in this)
			{
				if(area.IsCustom && string.Equals(area.Name, name))
					return false;
			}
			return true;
		}

		internal int Unique
		{
			get
			{
				m_unique++;
				return m_unique;
			}
		}

		/// <summary>
		/// Custom areas with no name get the first free "MapArea" plus counter value, e.g.
		/// "MapArea2" if "MapArea1" is taken. A given name that is not valid throws. Built-in areas
		/// are not checked.
		/// </summary>
		internal void InitName(baseChartMapArea ma)
		{
			if(ma.IsCustom)
			{
				if(ma.Name.Length == 0)
				{
					string name = "";
					do
					{
						name = String.Format("MapArea{0}", Unique);
					}while(!this.IsValidName(name));
					ma.Name = name;
				}
				else
				{
					if(!this.IsValidName(ma.Name))
					{
						throw new ArgumentException(C1Localizer.GetString("MapArea names must be unique."));
					}
				}
			}
		}

		/// <summary>
		/// Lets code outside the subclass trigger the protected abstract redraw.
		/// </summary>
		internal void Redraw()
		{
			this.RedrawChart();
		}

		protected baseMapAreaCollection()
		{
		}
	}
	#endregion
}
