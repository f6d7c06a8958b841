using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{
	/// <summary>
	/// Represents the ChartBorderSkin type as defined in ReportItems/Chart/ChartBorderSkin element of RDL schema.
	/// </summary>
	[C1ClassSerialization(true)]
	public class ChartBorderSkin : IScriptHostOwner, IStyleOwner
	{
		#region Constants

		private static readonly RdlEnum<ChartBorderSkinType> c_DefBorderSkinType = new RdlEnum<ChartBorderSkinType>(ChartBorderSkinType.None);

		#endregion

		#region Fields

		[XmlElement("ChartBorderSkinType")]
		[TypeConverter(typeof(RdlEnum<ChartBorderSkinType>.TypeConverter))]
		private RdlEnum<ChartBorderSkinType> _borderSkinType = c_DefBorderSkinType;

		[XmlElement("Style")]
		[C1TypeSerialization(C1TypeSerializationEnum.Content)]
		private Style _style;

		private ChartBorderSkinHostBase _host;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartBorderSkin"/> class.
		/// </summary>
		public ChartBorderSkin()
		{
			// The style is created once with this object as owner, so its defaults come from the
			// IStyleOwner colors below; the field is never null afterwards.
			_style = new Style(this);
		}

		internal bool ShouldSerialize()
		{
			return ShouldSerializeChartBorderSkinType()
				|| _style.ShouldSerialize();
		}

		#region Element enablers

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeChartBorderSkinType()
		{
			return _borderSkinType != null && _borderSkinType != c_DefBorderSkinType;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeStyle()
		{
			return _style.ShouldSerialize();
		}

		#endregion

		#region Getters

		internal ChartBorderSkinType GetBorderSkinType(IScriptContext context)
		{
			const int item = 0;
			return RdlReportScriptEngine.GetEnum(this, _borderSkinType, context, _host, item, (ChartBorderSkinType)c_DefBorderSkinType);
		}

		#endregion

		/// <summary>
		/// Assigns settings inherited from <see cref="ChartBorderSkin"/>.
		/// </summary>
		/// <param name="source">An instance of the <see cref="ChartBorderSkin"/> class.</param>
		public void AssignFrom(ChartBorderSkin source)
		{
			_borderSkinType = source._borderSkinType;
			// The style is copied into the existing instance instead of replacing it, which keeps
			// its owner pointing at this object.
			_style.AssignFrom(source._style);
		}

		#region Public properties

		/// <summary>
		/// Represents the ChartBorderSkinType property as defined in ReportItems/Chart/ChartBorderSkin element of RDL schema.
		/// </summary>
		public RdlEnum<ChartBorderSkinType> BorderSkinType
		{
			get
			{
				return _borderSkinType;
			}
			set
			{
				// Null restores the None type.
				_borderSkinType = value == null ? c_DefBorderSkinType : value;
			}
		}

		/// <summary>
		/// Represents the Style property as defined in ReportItems/Chart/ChartBorderSkin/Style element of RDL schema.
		/// </summary>
		public Style Style
		{
			get
			{
				return _style;
			}
		}
		
		#endregion

		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartBorderSkinHostBase); }
		}

		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartBorderSkinHostBase)host;
		}

		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			// The style is returned as a child so it gets its own expression host too.
			return new IScriptHostOwner[] { _style };
		}

		RdlColor IStyleOwner.DefBorderColor
		{
			// Defaults the owned style uses when no colors are set: black border and text,
			// transparent background and gradient end.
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
	}
}
