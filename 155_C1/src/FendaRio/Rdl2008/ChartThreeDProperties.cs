/*
 * Stores a chart's three-dimensional view settings as RDL values, each starting at a fixed
 * default, and resolves them to plain values when the report runs. The public properties write the
 * fields and replace null with the default. The enabler methods report which fields differ from
 * their defaults, and ShouldSerialize combines those checks to tell whether any element needs
 * writing. The internal getters pass each field, its default and a per-property index to
 * RdlReportScriptEngine, together with the host attached through IScriptHostOwner.SetHost. A
 * getter called before SetHost passes a null host to the engine.
 */
using C1.FenleVel;
using C1.FenleVel.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using SmartAssembly.Attributes;

namespace C1.FendaRio.Rdl2008
{[C1ClassSerialization(true)]
	public class ChartThreeDProperties : IScriptHostOwner
	{
		#region Constants

		/// <summary>
		/// These shared default instances are where every field starts, and a null assigned through
		/// a property falls back to them, so a freshly created instance has nothing that differs
		/// from its defaults.
		/// </summary>
		private static readonly RdlBool c_DefEnabled = RdlBool.False;
		private static readonly RdlEnum<ChartTreeDProjectionMode> c_DefProjectionMode = new RdlEnum<ChartTreeDProjectionMode>(ChartTreeDProjectionMode.Oblique);
		private static readonly RdlInt c_DefPerspective = RdlInt.Zero;
		private static readonly RdlInt c_DefRotation = new RdlInt(30);
		private static readonly RdlInt c_DefInclination = new RdlInt(30);
		/// <summary>
		/// DepthRatio and GapDepth both default to 100, and WallThickness defaults to 7. Changing
		/// any default here also changes which stored values count as unchanged and are left out of
		/// serialization.
		/// </summary>
		private static readonly RdlInt c_DefDepthRatio = new RdlInt(100);
		private static readonly RdlEnum<ChartTreeDShading> c_DefShading = new RdlEnum<ChartTreeDShading>(ChartTreeDShading.Real);
		private static readonly RdlInt c_DefGapDepth = new RdlInt(100);
		private static readonly RdlInt c_DefWallThickness = new RdlInt(7);
		private static readonly RdlBool c_DefClustered = RdlBool.False;

		#endregion

		#region Fields

		/// <summary>
		/// Each field is bound to the XML element of the same name. The two enum fields also carry
		/// a TypeConverter for their RdlEnum wrapper.
		/// </summary>
		[XmlElement("Enabled")]
		private RdlBool _enabled = c_DefEnabled;
		[XmlElement("ProjectionMode")]
		[TypeConverter(typeof(RdlEnum<ChartTreeDProjectionMode>.TypeConverter))]
		private RdlEnum<ChartTreeDProjectionMode> _projectionMode = c_DefProjectionMode;
		[XmlElement("Perspective")]
		private RdlInt _perspective = c_DefPerspective;
		[XmlElement("Rotation")]
		private RdlInt _rotation = c_DefRotation;
		[XmlElement("Inclination")]
		private RdlInt _inclination = c_DefInclination;
		[XmlElement("DepthRatio")]
		private RdlInt _depthRatio = c_DefDepthRatio;
		[XmlElement("Shading")]
		[TypeConverter(typeof(RdlEnum<ChartTreeDShading>.TypeConverter))]
		private RdlEnum<ChartTreeDShading> _shading = c_DefShading;
		[XmlElement("GapDepth")]
		private RdlInt _gapDepth = c_DefGapDepth;
		[XmlElement("WallThickness")]
		private RdlInt _wallThickness = c_DefWallThickness;
		[XmlElement("Clustered")]
		private RdlBool _clustered = c_DefClustered;

		/// <summary>
		/// The expression host supplied by SetHost is handed to every getter. It stays null until
		/// SetHost is called.
		/// </summary>
		private ChartThreeDPropertiesHostBase _host;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ChartThreeDProperties"/> class.
		/// </summary>
		public ChartThreeDProperties()
		{
		}

		#region Element enablers

		/// <summary>
		/// Each enabler returns true only when its field differs from the matching default above.
		/// For example, after Rotation is set to new RdlInt(45) the rotation check is true, while
		/// setting Rotation to null stores the default 30 and the check stays false.
		/// </summary>
		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeEnabled()
		{
			return _enabled != c_DefEnabled;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeProjectionMode()
		{
			return _projectionMode != c_DefProjectionMode;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializePerspective()
		{
			return _perspective != c_DefPerspective;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeRotation()
		{
			return _rotation != c_DefRotation;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeInclination()
		{
			return _inclination != c_DefInclination;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeDepthRatio()
		{
			return _depthRatio != c_DefDepthRatio;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeShading()
		{
			return _shading != c_DefShading;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeGapDepth()
		{
			return _gapDepth != c_DefGapDepth;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeWallThickness()
		{
			return _wallThickness != c_DefWallThickness;
		}

		[Obfuscation(Exclude = true)]
		[DoNotObfuscate]
		private bool ShouldSerializeClustered()
		{
			return _clustered != c_DefClustered;
		}

		/// <summary>
		/// This is true as soon as any one of the ten elements differs from its default, so a
		/// caller can skip the whole 3D block when every setting is still at its default. The
		/// checks run left to right and stop at the first true.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeEnabled()
			|| ShouldSerializeProjectionMode()
			|| ShouldSerializePerspective()
			|| ShouldSerializeRotation()
			|| ShouldSerializeInclination()
			|| ShouldSerializeDepthRatio()
			|| ShouldSerializeShading()
			|| ShouldSerializeGapDepth()
			|| ShouldSerializeWallThickness()
			|| ShouldSerializeClustered();
		}

		#endregion

		#region Getters

		/// <summary>
		/// Each getter passes the raw field, the context, the host, a fixed index and the default
		/// to RdlReportScriptEngine. The indexes run 0 to 9 in field order and are all distinct, so
		/// a new property should take the next unused number.
		/// </summary>
		internal bool GetEnabled(IScriptContext context)
		{
			const int item = 0;
			return RdlReportScriptEngine.GetBool(this, _enabled, context, _host, item, c_DefEnabled);
		}

		internal ChartTreeDProjectionMode GetProjectionMode(IScriptContext context)
		{
			const int item = 1;
			// The default RdlEnum is cast to the plain enum value, so the engine receives a
			// fallback of the same type that this getter returns.
			return RdlReportScriptEngine.GetEnum(this, _projectionMode, context, _host, item, (ChartTreeDProjectionMode)c_DefProjectionMode);
		}

		internal int GetPerspective(IScriptContext context)
		{
			const int item = 2;
			return RdlReportScriptEngine.GetInt(this, _perspective, context, _host, item, c_DefPerspective);
		}

		internal int GetRotation(IScriptContext context)
		{
			const int item = 3;
			return RdlReportScriptEngine.GetInt(this, _rotation, context, _host, item, c_DefRotation);
		}

		internal int GetInclination(IScriptContext context)
		{
			const int item = 4;
			return RdlReportScriptEngine.GetInt(this, _inclination, context, _host, item, c_DefInclination);
		}

		internal int GetDepthRatio(IScriptContext context)
		{
			const int item = 5;
			return RdlReportScriptEngine.GetInt(this, _depthRatio, context, _host, item, c_DefDepthRatio);
		}

		internal ChartTreeDShading GetShading(IScriptContext context)
		{
			const int item = 6;
			return RdlReportScriptEngine.GetEnum(this, _shading, context, _host, item, (ChartTreeDShading)c_DefShading);
		}

		internal int GetGapDepth(IScriptContext context)
		{
			const int item = 7;
			return RdlReportScriptEngine.GetInt(this, _gapDepth, context, _host, item, c_DefGapDepth);
		}

		internal int GetWallThickness(IScriptContext context)
		{
			const int item = 8;
			return RdlReportScriptEngine.GetInt(this, _wallThickness, context, _host, item, c_DefWallThickness);
		}

		internal bool GetClustered(IScriptContext context)
		{
			const int item = 9;
			return RdlReportScriptEngine.GetBool(this, _clustered, context, _host, item, c_DefClustered);
		}

		#endregion

		#region Assignment

		/// <summary>
		/// Assigns settings inherited from <see cref="ChartThreeDProperties"/>.
		/// </summary>
		/// <param name="source">An instance of the <see cref="ChartThreeDProperties"/> class.</param>
		public void AssignFrom(ChartThreeDProperties source)
		{
			// All ten fields are copied from source, but _host is left untouched, so this instance
			// keeps its own host. A null source throws NullReferenceException on this first read.
			_enabled = source._enabled;
			_projectionMode = source._projectionMode;
			_perspective = source._perspective;
			_rotation = source._rotation;
			_inclination = source._inclination;
			_depthRatio = source._depthRatio;
			_shading = source._shading;
			_gapDepth = source._gapDepth;
			_wallThickness = source._wallThickness;
			_clustered = source._clustered;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Represents the Enabled property as defined in ReportItems/Chart/ThreeDProperties/Enabled element of RDL schema.
		/// </summary>
		public RdlBool Enabled
		{
			get
			{
				return _enabled;
			}
			// A null value resets the field to its default instead of storing null. This keeps the
			// field non-null for the enablers and getters, which compare and pass it without
			// checking for null; every other setter follows the same rule.
			set
			{
				_enabled = value == null ? c_DefEnabled : value;
			}
		}

		/// <summary>
		/// Represents the ProjectionMode property as defined in ReportItems/Chart/ThreeDProperties/ProjectionMode element of RDL schema.
		/// </summary>
		public RdlEnum<ChartTreeDProjectionMode> ProjectionMode
		{
			get
			{
				return _projectionMode;
			}
			set
			{
				_projectionMode = value == null ? c_DefProjectionMode : value;
			}
		}

		/// <summary>
		/// Represents the Perspective property as defined in ReportItems/Chart/ThreeDProperties/Perspective element of RDL schema.
		/// </summary>
		public RdlInt Perspective
		{
			get
			{
				return _perspective;
			}
			set
			{
				_perspective = value == null ? c_DefPerspective : value;
			}
		}

		/// <summary>
		/// Represents the Rotation property as defined in ReportItems/Chart/ThreeDProperties/Rotation element of RDL schema.
		/// </summary>
		public RdlInt Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				_rotation = value == null ? c_DefRotation : value;
			}
		}

		/// <summary>
		/// Represents the Inclination property as defined in ReportItems/Chart/ThreeDProperties/Inclination element of RDL schema.
		/// </summary>
		public RdlInt Inclination
		{
			get
			{
				return _inclination;
			}
			set
			{
				_inclination = value == null ? c_DefInclination : value;
			}
		}

		/// <summary>
		/// Represents the DepthRatio property as defined in ReportItems/Chart/ThreeDProperties/DepthRatio element of RDL schema.
		/// </summary>
		public RdlInt DepthRatio
		{
			get
			{
				return _depthRatio;
			}
			set
			{
				_depthRatio = value == null ? c_DefDepthRatio : value;
			}
		}

		/// <summary>
		/// Represents the Shading property as defined in ReportItems/Chart/ThreeDProperties/Shading element of RDL schema.
		/// </summary>
		public RdlEnum<ChartTreeDShading> Shading
		{
			get
			{
				return _shading;
			}
			set
			{
				_shading = value == null ? c_DefShading : value;
			}
		}

		/// <summary>
		/// Represents the GapDepth property as defined in ReportItems/Chart/ThreeDProperties/GapDepth element of RDL schema.
		/// </summary>
		public RdlInt GapDepth
		{
			get
			{
				return _gapDepth;
			}
			set
			{
				_gapDepth = value == null ? c_DefGapDepth : value;
			}
		}

		/// <summary>
		/// Represents the WallThickness property as defined in ReportItems/Chart/ThreeDProperties/WallThickness element of RDL schema.
		/// </summary>
		public RdlInt WallThickness
		{
			get
			{
				return _wallThickness;
			}
			set
			{
				_wallThickness = value == null ? c_DefWallThickness : value;
			}
		}

		/// <summary>
		/// Represents the Clustered property as defined in ReportItems/Chart/ThreeDProperties/Clustered element of RDL schema.
		/// </summary>
		public RdlBool Clustered
		{
			get
			{
				return _clustered;
			}
			set
			{
				_clustered = value == null ? c_DefClustered : value;
			}
		}

		#endregion

		/// <summary>
		/// This tells the scripting side which host type SetHost expects for this class.
		/// </summary>
		Type IScriptHostOwner.HostType
		{
			get { return typeof(ChartThreeDPropertiesHostBase); }
		}

		/// <summary>
		/// The cast throws InvalidCastException for any host that is not a
		/// ChartThreeDPropertiesHostBase.
		/// </summary>
		void IScriptHostOwner.SetHost(ExpressionHostBase host)
		{
			_host = (ChartThreeDPropertiesHostBase)host;
		}

		/// <summary>
		/// No field of this class owns a script host of its own, so there are no children to report
		/// and null is returned.
		/// </summary>
		System.Collections.Generic.IEnumerable<IScriptHostOwner> IScriptHostOwner.GetChildren()
		{
			return null;
		}
	}
}
