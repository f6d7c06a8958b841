/*
 * Holds a chart legend title's caption, separator line and style, writes them out only when they
 * differ from their defaults, and reads their final values through the report script engine. The
 * setters turn null into the static defaults, so the two value fields are never null. The engine
 * gives a ChartLegendTitleHostBase through SetHost, and the Get methods pass that host on.
 * GetChildren lists only the style as a nested script owner. The IStyleOwner members give the
 * style a black border and text and transparent backgrounds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
	[C1ClassSerialization(true)]
	public class ChartLegendTitle : IScriptHostOwner, IStyleOwner
	{
		#region defaults
		private static readonly RdlString c_DefCaption = RdlString.Empty;
		private static readonly RdlEnum<ChartLine> c_DefTitleSeparator = new RdlEnum<ChartLine>(ChartLine.None);
		#endregion

		#region fields
		[XmlElement("Caption")]private RdlString _caption = c_DefCaption;
		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]private Style _style;
		[XmlElement("TitleSeparator")]
		[TypeConverter(typeof(RdlEnum<ChartLine>.TypeConverter))]
		private RdlEnum<ChartLine> _titleSeparator = c_DefTitleSeparator;
		#endregion

		#region ctors
		/// <summary>
		/// The style gets this title as its owner and is built only here; Style has no setter and
		/// AssignFrom fills it in place.
		/// </summary>
		public ChartLegendTitle()
		{
			_style = new Style(this);
		}
		#endregion

		#region ShouldSerialize
		internal bool ShouldSerialize()
		{
			// Caption counts here only when it differs from the default, yet
			// ShouldSerializeCaption writes the caption element whenever the title itself is
			// written.
			return _caption != c_DefCaption || ShouldSerializeTitleSeparator() || ShouldSerializeStyle();
		}

		private bool ShouldSerializeCaption()
		{
			return true;
		}

		private bool ShouldSerializeTitleSeparator()
		{
			return _titleSeparator != c_DefTitleSeparator;
		}

		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}
		#endregion

		#region get value methods
		internal string GetCaption(IScriptContext context)
		{
			// _host is null until SetHost runs; the stored value, context, host and default all go
			// to the script engine, which returns the result.
			return RdlReportScriptEngine.GetString(this, _caption, context, _host, 0, c_DefCaption);
		}

		internal ChartLine GetTitleSeparator(IScriptContext context)
		{
			return RdlReportScriptEngine.GetEnum(this, _titleSeparator, context, _host, 1, c_DefTitleSeparator);
		}
		#endregion

		/// <summary>
		/// The two value fields take the source's references, while the style is filled through its
		/// own AssignFrom, so this title keeps its own Style instance.
		/// </summary>
		public void AssignFrom(ChartLegendTitle source)
		{
			_caption = source._caption;
			_titleSeparator = source._titleSeparator;
			_style.AssignFrom(source._style);
		}

		#region properties
		public RdlString Caption { get { return _caption; } set { _caption = value == null ? c_DefCaption : value; } }

		public RdlEnum<ChartLine> TitleSeparator
		{
			get { return _titleSeparator; }
			set { _titleSeparator = value == null ? c_DefTitleSeparator : value; }
		}

		public Style Style { get { return _style; } }
		#endregion

		#region script members
		Type IScriptHostOwner.HostType { get { return typeof(ChartLegendTitleHostBase); } }

		/// <summary>
		/// Throws InvalidCastException for a host of any type other than ChartLegendTitleHostBase,
		/// the type HostType reports.
		/// </summary>
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartLegendTitleHostBase)host;
		}

		IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return new IScriptHostOwner[] { _style };
		}
		#endregion

		ChartLegendTitleHostBase _host;
		RdlColor IStyleOwner.DefBorderColor { get { return RdlColor.Predefined.Black; } }
		RdlColor IStyleOwner.DefColor { get { return RdlColor.Predefined.Black; } }
		RdlColor IStyleOwner.DefBackgroundColor { get { return RdlColor.Predefined.Transparent; } }
		RdlColor IStyleOwner.DefBackgroundGradientEndColor { get { return RdlColor.Predefined.Transparent; } }
	}
}
