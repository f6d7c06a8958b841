/*
 * Defines three chart sub-elements (a data label, a point marker and a legend entry) and a base
 * for chart custom properties, all read from and written to report XML. Each element keeps its
 * settings as expression-capable Rdl values with shared static defaults, and writes a setting out
 * only when it differs from that default. At render time each getter passes its value, the context
 * and the host set through SetHost to the report script engine. GetChildren exposes nested Style
 * and ActionInfo objects so hosts can be attached down the tree. ChartPropsBase evaluates typed
 * values and user-defined properties into string entries of a charting custom-property collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.FenleVel.Serialization;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Label drawn next to a chart data point. It owns its Style and ActionInfo, and supplies its
	/// own default colors to that style.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartDataLabel : IStyleOwner, Scripting.IScriptHostOwner, IActionInfoOwner
	{
		#region Fields
		/// <summary>
		/// Shared default instances. Each setter maps null back to the matching instance, and each
		/// ShouldSerialize check compares against it, so a reset value is not written out.
		/// </summary>
		private static readonly RdlBool c_DefUseValueAsLabel = RdlBool.False;
		/// <summary>
		/// The label default is null, so unlike the other fields _label can hold null, and setting
		/// Label to null keeps it null.
		/// </summary>
		private static readonly RdlObject c_DefLabel = null;
		private static readonly RdlBool c_DefVisible = RdlBool.False;
		private static readonly RdlEnum<ChartDataLabelPosition> c_DefPosition = new RdlEnum<ChartDataLabelPosition>(ChartDataLabelPosition.Auto);
		private static readonly RdlInt c_DefRotation = RdlInt.Zero;
		private static readonly RdlString c_DefToolTip = RdlString.Empty;

		[System.Xml.Serialization.XmlElement("Style")]
		[C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
		Style _style;

		[System.Xml.Serialization.XmlElement("UseValueAsLabel")]
		RdlBool _useValueAsLabel = c_DefUseValueAsLabel;

		[System.Xml.Serialization.XmlElement("Label")]
		RdlObject _label = c_DefLabel;

		[System.Xml.Serialization.XmlElement("Visible")]
		RdlBool _visible = c_DefVisible;

		[System.Xml.Serialization.XmlElement("Position")]
		[TypeConverter(typeof(RdlEnum<ChartDataLabelPosition>.TypeConverter))]
		RdlEnum<ChartDataLabelPosition> _position = c_DefPosition;

		[System.Xml.Serialization.XmlElement("Rotation")]
		RdlInt _rotation = c_DefRotation;

		[System.Xml.Serialization.XmlElement("ToolTip")]
		RdlString _toolTip = c_DefToolTip;

		[System.Xml.Serialization.XmlElement("ActionInfo")]
		[C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
		ActionInfo _actionInfo;

		/// <summary>
		/// Script host for evaluating expressions in this label's values; it stays null until
		/// SetHost is given a ChartDataLabelHostBase.
		/// </summary>
		Scripting.ChartDataLabelHostBase _host;
		#endregion

		#region ** ctor
		/// <summary>
		/// Style and ActionInfo take this object as owner, which lets the style ask for defaults
		/// through IStyleOwner. Both are built once here and only refilled in place later.
		/// </summary>
		public ChartDataLabel()
		{
			_style = new Style(this);
			_actionInfo = new ActionInfo(this);
		}
		#endregion

		#region ** serialization
		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			// Delegates to the style, which decides whether any of its own entries differ from
			// their defaults.
			return _style.ShouldSerialize();
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeUseValueAsLabel()
		{
			// Uses the != operator of the Rdl type against the shared default; a value restored
			// through the setter's null branch is that same default instance.
			return _useValueAsLabel != c_DefUseValueAsLabel;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeLabel()
		{
			return _label != c_DefLabel;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeVisible()
		{
			return _visible != c_DefVisible;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializePosition()
		{
			return _position != c_DefPosition;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeRotation()
		{
			return _rotation != c_DefRotation;
		}

		[System.Reflection.Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		private bool ShouldSerializeToolTip()
		{
			return _toolTip != c_DefToolTip;
		}

		/// <summary>
		/// True when the style or any of the six value settings would be written; a caller can use
		/// it to skip the whole element. ActionInfo is not part of this check.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return
				ShouldSerializeStyle() ||
				ShouldSerializeUseValueAsLabel() ||
				ShouldSerializeLabel() ||
				ShouldSerializeVisible() ||
				ShouldSerializePosition() ||
				ShouldSerializeRotation() ||
				ShouldSerializeToolTip();
		}
		#endregion Serialization

		#region ** renderer interface
		/// <summary>
		/// Each getter hands the script engine its field, the host and a fixed index (0 to 5 across
		/// this class) plus the default to fall back on, and gets back the plain evaluated value.
		/// </summary>
		internal bool GetUseValueAsLabel(Scripting.IScriptContext context)
		{
			return Scripting.RdlReportScriptEngine.GetBool(this, _useValueAsLabel, context, _host, 0, c_DefUseValueAsLabel);
		}

		internal string GetLabel(Scripting.IScriptContext context, string format)
		{
			// The label is evaluated as an object first and then turned into text with the given
			// format, so a numeric label can be shown, for example, as currency by the caller's
			// format string.
			return C1.FendaRio.Utils.Format(Scripting.RdlReportScriptEngine.GetObject(this, _label, context, _host, 1, c_DefLabel), format);
		}

		internal bool GetVisible(Scripting.IScriptContext context)
		{
			return Scripting.RdlReportScriptEngine.GetBool(this, _visible, context, _host, 2, c_DefVisible);
		}

		internal ChartDataLabelPosition GetPosition(Scripting.IScriptContext context)
		{
			return Scripting.RdlReportScriptEngine.GetEnum(this, _position, context, _host, 3, c_DefPosition);
		}

		internal int GetRotation(Scripting.IScriptContext context)
		{
			return Scripting.RdlReportScriptEngine.GetInt(this, _rotation, context, _host, 4, c_DefRotation);
		}

		internal string GetToolTip(Scripting.IScriptContext context)
		{
			return Scripting.RdlReportScriptEngine.GetString(this, _toolTip, context, _host, 5, c_DefToolTip);
		}

		/// <summary>
		/// Copies every setting from source. Style and ActionInfo are filled through their own
		/// AssignFrom, so this label keeps its own instances and their owner link to it.
		/// </summary>
		public void AssignFrom(ChartDataLabel source)
		{
			_style.AssignFrom(source._style);
			_useValueAsLabel = source._useValueAsLabel;
			_label = source._label;
			_visible = source._visible;
			_position = source._position;
			_rotation = source._rotation;
			_toolTip = source._toolTip;
			_actionInfo.AssignFrom(source._actionInfo);
		}
		#endregion renderer interface

		public Style Style
		{
			get { return _style; }
		}

		public RdlBool UseValueAsLabel
		{
			get { return _useValueAsLabel; }
			// Null means reset to default, so the field never becomes null through this setter.
			set { _useValueAsLabel = (value == null) ? c_DefUseValueAsLabel : value; }
		}

		public RdlObject Label
		{
			get { return _label; }
			set { _label = (value == null) ? c_DefLabel : value; }
		}

		public RdlBool Visible
		{
			get { return _visible; }
			set { _visible = (value == null) ? c_DefVisible : value; }
		}

		public RdlEnum<ChartDataLabelPosition> Position
		{
			get { return _position; }
			set { _position = (value == null) ? c_DefPosition : value; }
		}

		public RdlInt Rotation
		{
			get { return _rotation; }
			set { _rotation = (value == null) ? c_DefRotation : value; }
		}

		public RdlString ToolTip
		{
			get { return _toolTip; }
			set { _toolTip = (value == null) ? c_DefToolTip : value; }
		}

		public ActionInfo ActionInfo
		{
			get { return _actionInfo; }
		}

		#region Implementation of Scripting.IScriptHostOwner
		/// <summary>
		/// Host type the scripting layer should create for this element.
		/// </summary>
		Type Scripting.IScriptHostOwner.HostType
		{
			get { return typeof(Scripting.ChartDataLabelHostBase); }
		}

		void Scripting.IScriptHostOwner.SetHost(Scripting.ExpressionHostBase host)
		{
			// The cast with as leaves _host null when the host is of another type, instead of
			// throwing.
			_host = host as Scripting.ChartDataLabelHostBase;
		}

		/// <summary>
		/// Returns the style followed by every action, so hosts can be attached to them too. With
		/// two actions the array has three slots: the style at 0 and the actions at 1 and 2.
		/// </summary>
		System.Collections.Generic.IEnumerable<Scripting.IScriptHostOwner> Scripting.IScriptHostOwner.GetChildren()
		{
			Scripting.IScriptHostOwner[] children =
			    new Scripting.IScriptHostOwner[1 + _actionInfo.Actions.Count];
			children[0] = _style;
			for (int i = 0; i < _actionInfo.Actions.Count; i++)
			{
				children[1 + i] = _actionInfo.Actions[i];
			}
			return children;
		}
		#endregion Implementation of Scripting.IScriptHostOwner

		#region Implementation of IStyleOwner
		/// <summary>
		/// Defaults the style uses when no value is set: black border and text, transparent
		/// background and gradient end.
		/// </summary>
		RdlColor IStyleOwner.DefBorderColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefColor
		{
			get { return RdlColor.Predefined.Black; }
		}

		RdlColor IStyleOwner.DefBackgroundColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}

		RdlColor IStyleOwner.DefBackgroundGradientEndColor
		{
			get { return RdlColor.Predefined.Transparent; }
		}
		#endregion Implementation of IStyleOwner
	}

  /// <summary>
  /// Marker drawn at chart data points, with a type, a size and its own style. It follows the same
  /// default, serialization and script-host scheme as the data label.
  /// </summary>
  [C1ClassSerialization(true)]
  public class ChartMarker : Scripting.IScriptHostOwner, IStyleOwner
  {
    #region Fields

    /// <summary>
    /// With no type set, markers default to None; the size default is 3.75 points.
    /// </summary>
    private static readonly RdlEnum<ChartMarkerType> c_DefType = new RdlEnum<ChartMarkerType>(ChartMarkerType.None);
    private static readonly RdlSize c_DefSize = new RdlSize(ReportSizeType.Point, 3.75);

    [System.Xml.Serialization.XmlElement("Style")]
    [C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
    Style _style;

    [System.Xml.Serialization.XmlElement("Type")]
    [TypeConverter(typeof(RdlEnum<ChartMarkerType>.TypeConverter))]
    RdlEnum<ChartMarkerType> _type = c_DefType;

    [System.Xml.Serialization.XmlElement("Size")]
    RdlSize _size = c_DefSize;

    /// <summary>
    /// Stays null until SetHost receives a ChartMarkerHostBase.
    /// </summary>
    Scripting.ChartMarkerHostBase _host;
    #endregion

    #region ** ctor
    public ChartMarker()
    {
      // The style is created with this marker as owner so it picks up the marker's default colors
      // below.
      _style = new Style(this);
    }
    #endregion

    #region ** serialization
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeType()
    {
      return _type != c_DefType;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeSize()
    {
      return _size != c_DefSize;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeStyle()
    {
      return _style.ShouldSerialize();
    }

    /// <summary>
    /// True if the type, size or style differs from its default.
    /// </summary>
    internal bool ShouldSerialize()
    {
      return
          ShouldSerializeType() ||
          ShouldSerializeSize() ||
          ShouldSerializeStyle();
    }
    #endregion Serialization

    #region ** renderer interface
    /// <summary>
    /// Overload of object.GetType chosen by its parameter; it returns the evaluated marker type,
    /// index 0 in this class, or the default None.
    /// </summary>
    internal ChartMarkerType GetType(Scripting.IScriptContext context)
    {
      return Scripting.RdlReportScriptEngine.GetEnum(this, _type, context, _host, 0, c_DefType);
    }

    /// <summary>
    /// Evaluates the size at index 1 into a ReportSize, falling back to the 3.75 point default.
    /// </summary>
    internal ReportSize GetSize(Scripting.IScriptContext context)
    {
      return Scripting.RdlReportScriptEngine.GetReportSize(this, _size, context, _host, 1, c_DefSize);
    }

    /// <summary>
    /// The style is refilled in place so this marker keeps its own Style object.
    /// </summary>
    public void AssignFrom(ChartMarker source)
    {
      _type = source._type;
      _size = source._size;
      _style.AssignFrom(source._style);
    }
    #endregion renderer interface

    public RdlEnum<ChartMarkerType> Type
    {
      get { return _type; }
      set { _type = (value == null) ? c_DefType : value; }
    }

    public RdlSize Size
    {
      get { return _size; }
      set { _size = (value == null) ? c_DefSize : value; }
    }

    public Style Style
    {
      get { return _style; }
    }

    #region Implementation of Scripting.IScriptHostOwner
    System.Type Scripting.IScriptHostOwner.HostType
    {
      get { return typeof(Scripting.ChartMarkerHostBase); }
    }

    void Scripting.IScriptHostOwner.SetHost(Scripting.ExpressionHostBase host)
    {
      _host = host as Scripting.ChartMarkerHostBase;
    }

    /// <summary>
    /// The style is the only child; a marker carries no actions.
    /// </summary>
    System.Collections.Generic.IEnumerable<Scripting.IScriptHostOwner> Scripting.IScriptHostOwner.GetChildren()
    {
      return new Scripting.IScriptHostOwner[] { _style };
    }
    #endregion Implementation of Scripting.IScriptHostOwner

    #region Implementation of IStyleOwner
    /// <summary>
    /// Empty border and text colors leave the choice open; backgrounds default to transparent.
    /// </summary>
    RdlColor IStyleOwner.DefBorderColor
    {
      get { return RdlColor.Predefined.Empty; }
    }

    RdlColor IStyleOwner.DefColor
    {
      get { return RdlColor.Predefined.Empty; }
    }

    RdlColor IStyleOwner.DefBackgroundColor
    {
      get { return RdlColor.Predefined.Transparent; }
    }

    RdlColor IStyleOwner.DefBackgroundGradientEndColor
    {
      get { return RdlColor.Predefined.Transparent; }
    }
    #endregion Implementation of IStyleOwner
  }

  /// <summary>
  /// Controls how a chart item appears in the legend: its text, tooltip, whether it is hidden, and
  /// the actions attached to it. It has no style of its own.
  /// </summary>
  [C1ClassSerialization(true)]
  public class ChartItemInLegend : Scripting.IScriptHostOwner, IActionInfoOwner
  {
    #region Fields
    private static readonly RdlString c_DefLegendText = RdlString.Empty;
    private static readonly RdlString c_DefToolTip = RdlString.Empty;
    private static readonly RdlBool c_DefHidden = RdlBool.False;
    /// <summary>
    /// Action info, created in the constructor with this item as owner and included in the
    /// serialization check.
    /// </summary>
    [System.Xml.Serialization.XmlElement("ActionInfo")]
    [C1TypeSerialization(C1.FenleVel.Serialization.C1TypeSerializationEnum.Content)]
    ActionInfo _actionInfo;

    [System.Xml.Serialization.XmlElement("LegendText")]
    RdlString _legendText = c_DefLegendText;

    [System.Xml.Serialization.XmlElement("ToolTip")]
    RdlString _toolTip = c_DefToolTip;

    [System.Xml.Serialization.XmlElement("Hidden")]
    RdlBool _hidden = c_DefHidden;

    /// <summary>
    /// Stays null until SetHost receives a ChartItemInLegendHostBase.
    /// </summary>
    Scripting.ChartItemInLegendHostBase _host;
    #endregion

    #region ** ctor
    public ChartItemInLegend()
    {
      _actionInfo = new ActionInfo(this);
    }
    #endregion

    #region ** serialization
    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeLegendText()
    {
      return _legendText != c_DefLegendText;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeToolTip()
    {
      return _toolTip != c_DefToolTip;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeHidden()
    {
      return _hidden != c_DefHidden;
    }

    [System.Reflection.Obfuscation(Exclude = true)]
    [SmartAssembly.Attributes.DoNotObfuscate]
    private bool ShouldSerializeActionInfo()
    {
      return _actionInfo.ShouldSerialize();
    }

    /// <summary>
    /// Unlike the data label's check, this one also counts the action info, so an entry with only
    /// actions set is still written.
    /// </summary>
    internal bool ShouldSerialize()
    {
      return
          ShouldSerializeLegendText() ||
          ShouldSerializeToolTip() ||
          ShouldSerializeHidden() ||
          ShouldSerializeActionInfo();
    }
    #endregion Serialization

    #region ** renderer interface
    /// <summary>
    /// Indices 0 to 2 identify the legend text, tooltip and hidden value to the script engine.
    /// </summary>
    internal string GetLegendText(Scripting.IScriptContext context)
    {
      return Scripting.RdlReportScriptEngine.GetString(this, _legendText, context, _host, 0, c_DefLegendText);
    }

    internal string GetToolTip(Scripting.IScriptContext context)
    {
      return Scripting.RdlReportScriptEngine.GetString(this, _toolTip, context, _host, 1, c_DefToolTip);
    }

    internal bool GetHidden(Scripting.IScriptContext context)
    {
      return Scripting.RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 2, c_DefHidden);
    }

    /// <summary>
    /// Action info is refilled in place; the three values are assigned directly from source.
    /// </summary>
    public void AssignFrom(ChartItemInLegend source)
    {
      _legendText = source._legendText;
      _toolTip = source._toolTip;
      _hidden = source._hidden;
      _actionInfo.AssignFrom(source._actionInfo);
    }
    #endregion renderer interface

    public RdlString LegendText
    {
      get { return _legendText; }
      set { _legendText = (value == null) ? c_DefLegendText : value; }
    }

    public RdlString ToolTip
    {
      get { return _toolTip; }
      set { _toolTip = (value == null) ? c_DefToolTip : value; }
    }

    public ActionInfo ActionInfo
    {
      get { return _actionInfo; }
    }

    public RdlBool Hidden
    {
      get { return _hidden; }
      set { _hidden = (value == null) ? c_DefHidden : value; }
    }

    #region Implementation of Scripting.IScriptHostOwner
    Type Scripting.IScriptHostOwner.HostType
    {
      get { return typeof(Scripting.ChartItemInLegendHostBase); }
    }

    void Scripting.IScriptHostOwner.SetHost(Scripting.ExpressionHostBase host)
    {
      _host = host as Scripting.ChartItemInLegendHostBase;
    }

    /// <summary>
    /// Children come from the action info, which adds its own script host owners to the list.
    /// </summary>
    System.Collections.Generic.IEnumerable<Scripting.IScriptHostOwner> Scripting.IScriptHostOwner.GetChildren()
    {
      List<Scripting.IScriptHostOwner> children = new List<Scripting.IScriptHostOwner>();
      _actionInfo.GetScriptHostOwners(children);
      return children;
    }
    #endregion Implementation of Scripting.IScriptHostOwner
  }

  /// <summary>
  /// Base for chart custom property sets; a subclass supplies the script host used to evaluate its
  /// values.
  /// </summary>
  [C1ClassSerialization(true)]
	public abstract class ChartCustomProperties : CustomProperties
	{
		#region abstract
		/// <summary>
		/// Host passed to every evaluation made by ChartPropsBase; a subclass returns it for its
		/// own owner.
		/// </summary>
		internal abstract Scripting.ExpressionHostBase Host { get; }
		#endregion

		#region Nested types
		/// <summary>
		/// Helpers that evaluate typed property values and write them as strings into a charting
		/// DataPointCustomProperties collection, keyed by property name.
		/// </summary>
		public abstract class ChartPropsBase
		{
			#region Fields
			/// <summary>
			/// Owner gives both the host and the user-defined property list.
			/// </summary>
			ChartCustomProperties _owner;
			#endregion
			
			#region ** ctor
			internal ChartPropsBase(ChartCustomProperties owner)
			{
				_owner = owner;
			}
			#endregion
			
			#region ** interface
			/// <summary>
			/// Converts any evaluated value to the string form the collection stores.
			/// </summary>
			internal string RS(object value)
			{
				return C1.FendaRio.Utils.ObjToRdlString(value);
			}

			/// <summary>
			/// Each Set method does nothing when the value is unset (null) or when the engine
			/// cannot evaluate it, so an existing entry in ccs is left unchanged; otherwise it
			/// stores the converted result under propName.
			/// </summary>
			internal void SetString(Scripting.IScriptContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, string propName, RdlString propValue, int propHostIndex)
			{
				if (propValue == null)
					return;
				string value;
				if (!Scripting.RdlReportScriptEngine.GetString(Owner, propValue, context, Owner.Host, propHostIndex, out value))
					return;
				ccs[propName] = RS(value);
			}

			/// <summary>
			/// Same pattern for an integer value: evaluate, then store its string form.
			/// </summary>
			internal void SetInt(Scripting.IScriptContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, string propName, RdlInt propValue, int propHostIndex)
			{
				if (propValue == null)
					return;
				int value;
				if (!Scripting.RdlReportScriptEngine.GetInt(Owner, propValue, context, Owner.Host, propHostIndex, out value))
					return;
				ccs[propName] = RS(value);
			}

			/// <summary>
			/// T is limited to value types so the evaluated enum member can be held in a local
			/// before conversion.
			/// </summary>
			internal void SetEnum<T>(Scripting.IScriptContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, string propName, RdlEnum<T> propValue, int propHostIndex) where T : struct
			{
				if (propValue == null)
					return;
				T value;
				if (!Scripting.RdlReportScriptEngine.GetEnum<T>(Owner, propValue, context, Owner.Host, propHostIndex, out value))
					return;
				ccs[propName] = RS(value);
			}

			/// <summary>
			/// Floats are evaluated as double before being converted to a string.
			/// </summary>
			internal void SetFloat(Scripting.IScriptContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, string propName, RdlFloat propValue, int propHostIndex)
			{
				if (propValue == null)
					return;
				double value;
				if (!Scripting.RdlReportScriptEngine.GetFloat(Owner, propValue, context, Owner.Host, propHostIndex, out value))
					return;
				ccs[propName] = RS(value);
			}

			internal void SetBool(Scripting.IScriptContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, string propName, RdlBool propValue, int propHostIndex)
			{
				if (propValue == null)
					return;
				bool value;
				if (!Scripting.RdlReportScriptEngine.GetBool(Owner, propValue, context, Owner.Host, propHostIndex, out value))
					return;
				ccs[propName] = RS(value);
			}

			/// <summary>
			/// The color is evaluated to a System.Drawing.Color and stored as its string form.
			/// </summary>
			internal void SetColor(Scripting.IScriptContext context, System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, string propName, RdlColor propValue, int propHostIndex)
			{
				if (propValue == null)
					return;
				System.Drawing.Color value;
				if (!Scripting.RdlReportScriptEngine.GetColor(Owner, propValue, context, Owner.Host, propHostIndex, out value))
					return;
				ccs[propName] = RS(value);
			}

			/// <summary>
			/// Writes each user-defined property whose name and value both evaluate; one that fails
			/// either step is skipped. Because the indexer assigns, a later property with the same
			/// name overwrites an earlier one. Overrides can add their own typed settings.
			/// </summary>
			internal virtual void SetProps(System.Windows.Forms.DataVisualization.Charting.DataPointCustomProperties ccs, Scripting.IScriptContext context)
			{
				foreach (UserDefinedProperty p in Owner.UserDefined)
				{
					string name; object value;
					if (p.GetName(context, out name) && p.GetValue(context, out value))
						ccs[name] = RS(value);
				}
			}
			#endregion

			#region ** properties
			public ChartCustomProperties Owner
			{
				get { return _owner; }
			}
			#endregion
		}
		#endregion
	}
}
