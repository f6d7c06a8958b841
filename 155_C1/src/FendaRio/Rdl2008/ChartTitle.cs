/*
 * Describes one chart title: its caption, visibility, style, docking and position, tooltip, action
 * and text orientation, each with a static default. The setters of the Rdl-valued properties turn
 * null into that default, so ShouldSerialize can compare each field to its default without null
 * checks. DockToChartArea and CustomPosition keep null as given, and null means unset. The engine
 * gives a ChartTitleHostBase through SetHost, and the Get methods then evaluate each value with
 * that host. GetChildren lists the nested script owners: the style, the custom position and the
 * owners that ActionInfo appends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.ComponentModel;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class ChartTitle : NamedCollectionItem, IScriptHostOwner, IActionInfoOwner, IStyleOwner
	{
		#region defaults
		private static readonly RdlString c_DefCaption = RdlString.Empty;
		private static readonly RdlBool c_DefHidden = RdlBool.False;
		private static readonly RdlEnum<ChartElementAutoPosition> c_DefPosition = new RdlEnum<ChartElementAutoPosition>(ChartElementAutoPosition.TopCenter);
		private static readonly RdlBool c_DefDockOutsideChartArea = RdlBool.False;
		private static readonly RdlInt c_DefDockOffset = RdlInt.Zero;
		private static readonly RdlString c_DefToolTip = RdlString.Empty;
		private static readonly RdlEnum<ChartTextOrientation> c_DefTextOrientation = new RdlEnum<ChartTextOrientation>(ChartTextOrientation.Auto);
		#endregion

		#region fields
		[XmlElement("Caption")]private RdlString _caption = c_DefCaption;
		[XmlElement("Hidden")]private RdlBool _hidden = c_DefHidden;
		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]private Style _style;
		[XmlElement("Position")]private RdlEnum<ChartElementAutoPosition> _position = c_DefPosition;
		[XmlElement("DockToChartArea")]private string _dockToChartArea;
		[XmlElement("DockOutsideChartArea")]private RdlBool _dockOutsideChartArea = c_DefDockOutsideChartArea;
		[XmlElement("DockOffset")]private RdlInt _dockOffset = c_DefDockOffset;
		[XmlElement("ChartElementPosition")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]private ChartElementPosition _customPosition;
		/// <summary>
		/// This field starts at c_DefToolTip, so a title that never had ToolTip set matches the
		/// default, and ShouldSerializeToolTip returns false for it.
		/// </summary>
		[XmlElement("ToolTip")]private RdlString _toolTip = c_DefToolTip;
		[XmlElement("ActionInfo")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]private ActionInfo _actionInfo;
		[XmlElement("TextOrientation")]
		[TypeConverter(typeof(RdlEnum<ChartTextOrientation>.TypeConverter))]
		private RdlEnum<ChartTextOrientation> _textOrientation = c_DefTextOrientation;
		#endregion

		#region ctors
		public ChartTitle()
		{
			// Both nested objects get this title as their owner and are built only here;
			// ActionInfo and Style have no setters, and AssignFrom fills them in place.
			_actionInfo = new ActionInfo(this);
			_style = new Style(this);
		}
		#endregion

		#region ShouldSerialize
		internal bool ShouldSerialize()
		{
			// Stops at the first part that differs from its default. DockToChartArea has no
			// ShouldSerialize method of its own and counts whenever it is neither null nor empty,
			// so "" behaves like an unset area.
			return ShouldSerializeCaption() || ShouldSerializeHidden() || ShouldSerializeStyle() || ShouldSerializePosition() || ShouldSerializeDockOutsideChartArea()
				|| ShouldSerializeDockOffset() || ShouldSerializeCustomPosition() || ShouldSerializeToolTip() || ShouldSerializeActionInfo() || ShouldSerializeTextOrientation()
				|| !string.IsNullOrEmpty(_dockToChartArea);
		}

		private bool ShouldSerializeCaption()
		{
			return _caption != c_DefCaption;
		}

		private bool ShouldSerializeHidden()
		{
			return _hidden != c_DefHidden;
		}

		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		private bool ShouldSerializePosition()
		{
			return _position != c_DefPosition;
		}

		private bool ShouldSerializeDockOutsideChartArea()
		{
			return _dockOutsideChartArea != c_DefDockOutsideChartArea;
		}

		private bool ShouldSerializeDockOffset()
		{
			return _dockOffset != c_DefDockOffset;
		}

		private bool ShouldSerializeCustomPosition()
		{
			// CustomPosition has no default instance, so any non-null position is written, even
			// one whose own values are all defaults.
			return _customPosition != null;
		}

		private bool ShouldSerializeToolTip()
		{
			return _toolTip != c_DefToolTip;
		}

		private bool ShouldSerializeActionInfo()
		{
			return _actionInfo.ShouldSerialize();
		}

		private bool ShouldSerializeTextOrientation()
		{
			return _textOrientation != c_DefTextOrientation;
		}
		#endregion

		#region get value methods
		internal string GetCaption(IScriptContext context)
		{
			// Each Get method passes its stored value, the context, the host from SetHost and its
			// default to RdlReportScriptEngine; the host is null until SetHost runs.
			return RdlReportScriptEngine.GetString(this, _caption, context, _host, 0, c_DefCaption);
		}

		internal bool GetHidden(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _hidden, context, _host, 1, c_DefHidden);
		}

		internal ChartElementAutoPosition GetPosition(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _position, context, _host, 4, c_DefPosition);
		}

		internal bool GetDockOutsideChartArea(IScriptContext context)
		{
			return RdlReportScriptEngine.GetBool(this, _dockOutsideChartArea, context, _host, 2, c_DefDockOutsideChartArea);
		}

		internal int GetDockOffset(IScriptContext context)
		{
			return RdlReportScriptEngine.GetInt(this, _dockOffset, context, _host, 3, c_DefDockOffset);
		}

		internal string GetToolTip(IScriptContext context)
		{
			return RdlReportScriptEngine.GetString(this, _toolTip, context, _host, 5, c_DefToolTip);
		}

		internal ChartTextOrientation GetTextOrientation(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _textOrientation, context, _host, 6, c_DefTextOrientation);
		}
		#endregion
		public override void AssignFrom(NamedCollectionItem source)
		{
			// A source that is not a ChartTitle, null included, leaves this title unchanged.
			ChartTitle src = source as ChartTitle;
			if (src != null)
			{
				_caption = src._caption;
				_hidden = src._hidden;
				// The style and action info are updated through their own AssignFrom rather than
				// replaced, so they keep this title as owner.
				_style.AssignFrom(src._style);
				_position = src._position;
				_dockToChartArea = src._dockToChartArea;
				_dockOutsideChartArea = src._dockOutsideChartArea;
				_dockOffset = src._dockOffset;
				// Passed by ref, so ChartElementPosition.Assign can set this field itself and not
				// only the position's contents.
				ChartElementPosition.Assign(src._customPosition, ref _customPosition);
				_toolTip = src._toolTip;
				_actionInfo.AssignFrom(src._actionInfo);
				_textOrientation = src._textOrientation;
			}
		}

		#region properties
		public RdlString ToolTip { get { return _toolTip; } set { _toolTip = value == null ? c_DefToolTip : value; } }
		public RdlString Caption { get { return _caption; } set { _caption = value == null ? c_DefCaption : value; } }
		public RdlBool Hidden { get { return _hidden; } set { _hidden = value == null ? c_DefHidden : value; } }
		public Style Style { get { return _style; } }
		public RdlEnum<ChartElementAutoPosition> Position { get { return _position; } set { _position = value == null ? c_DefPosition : value; } }
		/// <summary>
		/// Unlike the properties around them, DockToChartArea and CustomPosition store null as
		/// given, and ShouldSerialize treats null as unset.
		/// </summary>
		public string DockToChartArea { get { return _dockToChartArea; } set { _dockToChartArea = value; } }
		public RdlBool DockOutsideChartArea { get { return _dockOutsideChartArea; } set { _dockOutsideChartArea = value == null ? c_DefDockOutsideChartArea : value; } }
		public RdlInt DockOffset { get { return _dockOffset; } set { _dockOffset = value == null ? c_DefDockOffset : value; } }
		public ChartElementPosition CustomPosition { get { return _customPosition; } set { _customPosition = value; } }
		public ActionInfo ActionInfo { get { return _actionInfo; } }

		public RdlEnum<ChartTextOrientation> TextOrientation
		{
			get { return _textOrientation; }
			set { _textOrientation = value == null ? c_DefTextOrientation : value; }
		}
		#endregion

		#region script members
		Type IScriptHostOwner.HostType { get { return typeof(ChartTitleHostBase); } }

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			// Throws InvalidCastException for a host of any type other than ChartTitleHostBase,
			// the type HostType reports.
			_host = (ChartTitleHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// The list holds the style first, then the custom position, then whatever
			// ActionInfo.GetScriptHostOwners appends.
			List<IScriptHostOwner> owners = new List<IScriptHostOwner>();
			owners.Add(_style);
			owners.Add(_customPosition);
			_actionInfo.GetScriptHostOwners(owners);
			return owners;
		}
		#endregion

		ChartTitleHostBase _host;
		/// <summary>
		/// These are the colors this title reports to its Style through IStyleOwner: black border
		/// and text, transparent background and gradient end.
		/// </summary>
		RdlColor IStyleOwner.DefBorderColor { get { return RdlColor.Predefined.Black; } }
		RdlColor IStyleOwner.DefColor { get { return RdlColor.Predefined.Black; } }
		RdlColor IStyleOwner.DefBackgroundColor { get { return RdlColor.Predefined.Transparent; } }
		RdlColor IStyleOwner.DefBackgroundGradientEndColor { get { return RdlColor.Predefined.Transparent; } }
	}
}
