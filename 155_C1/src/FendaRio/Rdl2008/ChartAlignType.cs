using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System;
using System.Reflection;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents the ChartAlignType type as defined in ReportItems/Chart/PointerAlignment element of RDL schema.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartAlignType : IScriptHostOwner
	{
		#region Constants

		private static readonly RdlBool c_DefAxesView = RdlBool.False;
		private static readonly RdlBool c_DefCursor = RdlBool.False;
		private static readonly RdlBool c_DefPosition = RdlBool.False;
		private static readonly RdlBool c_DefInnerPlotPosition = RdlBool.False;

		#endregion

		#region Fields

		[XmlElement("AxesView")]
		private RdlBool _axesView = c_DefAxesView;
		[XmlElement("Cursor")]
		private RdlBool _cursor = c_DefCursor;
		[XmlElement("Position")]
		private RdlBool _position = c_DefPosition;
		[XmlElement("InnerPlotPosition")]
		private RdlBool _innerPlotPosition = c_DefInnerPlotPosition;

		private ChartAlignTypeHostBase _host;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartAlignType"/> class.
		/// </summary>
		public ChartAlignType()
		{
		}

		internal bool ShouldSerialize()
		{
			// Any one non-default flag makes the whole element serialize.
			return ShouldSerializeAxesView()
				|| ShouldSerializeCursor()
				|| ShouldSerializePosition()
				|| ShouldSerializeInnerPlotPosition();
		}

		#region Element enablers

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeAxesView()
		{
			// The null test is redundant for values set through the property, since the setter
			// never stores null; it covers fields filled by deserialization.
			return _axesView != null && _axesView != c_DefAxesView;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeCursor()
		{
			return _cursor != null && _cursor != c_DefCursor;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializePosition()
		{
			return _position != null && _position != c_DefPosition;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeInnerPlotPosition()
		{
			return _innerPlotPosition != null && _innerPlotPosition != c_DefInnerPlotPosition;
		}

		#endregion

		#region Getters

		internal bool GetAxesView(IScriptContext context)
		{
			const int item = 0;
			// Item indexes 0 to 3 must match the order the host uses for these expressions.
			return RdlReportScriptEngine.GetBool(this, _axesView, context, _host, item, c_DefAxesView);
		}

		internal bool GetCursor(IScriptContext context)
		{
			const int item = 1;
			return RdlReportScriptEngine.GetBool(this, _cursor, context, _host, item, c_DefCursor);
		}

		internal bool GetPosition(IScriptContext context)
		{
			const int item = 2;
			return RdlReportScriptEngine.GetBool(this, _position, context, _host, item, c_DefPosition);
		}

		internal bool GetInnerPlotPosition(IScriptContext context)
		{
			const int item = 3;
			return RdlReportScriptEngine.GetBool(this, _innerPlotPosition, context, _host, item, c_DefInnerPlotPosition);
		}

		#endregion

		/// <summary>
		/// Assigns settings inherited from <see cref="ChartAlignType"/>.
		/// </summary>
		/// <param name="source">An instance of the <see cref="ChartAlignType"/> class.</param>
		public void AssignFrom(ChartAlignType source)
		{
			// References are shared after the copy, not duplicated.
			_axesView = source._axesView;
			_cursor = source._cursor;
			_position = source._position;
			_innerPlotPosition = source._innerPlotPosition;
		}

		#region Public properties

		/// <summary>
		/// Represents the AxesView property as defined in ReportItems/Chart/PointerAlignment/AxesView element of RDL schema.
		/// </summary>
		public RdlBool AxesView
		{
			get
			{
				return _axesView;
			}
			set
			{
				// Null restores the default of false.
				_axesView = value == null ? c_DefAxesView : value;
			}
		}

		/// <summary>
		/// Represents the Cursor property as defined in ReportItems/Chart/PointerAlignment/Cursor element of RDL schema.
		/// </summary>
		public RdlBool Cursor
		{
			get
			{
				return _cursor;
			}
			set
			{
				_cursor = value == null ? c_DefCursor : value;
			}
		}

		/// <summary>
		/// Represents the Position property as defined in ReportItems/Chart/PointerAlignment/Position element of RDL schema.
		/// </summary>
		public RdlBool Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value == null ? c_DefPosition : value;
			}
		}

		/// <summary>
		/// Represents the InnerPlotPosition property as defined in ReportItems/Chart/PointerAlignment/InnerPlotPosition element of RDL schema.
		/// </summary>
		public RdlBool InnerPlotPosition
		{
			get
			{
				return _innerPlotPosition;
			}
			set
			{
				_innerPlotPosition = value == null ? c_DefInnerPlotPosition : value;
			}
		}
		
		#endregion

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartAlignTypeHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartAlignTypeHostBase)host;
		}

		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}
	}
}
