/*
 * Holds the style format version tags and BrushCache, which keeps one brush for painting and reads
 * brush sources from style data. A brush is either built by the cache from a BrushSource for a
 * given rectangle and owned by it, or handed in through SetForeignBrush and left to its owner.
 * GetBrush rebuilds only when needed, while SetSource and SetForeignBrush reset the cached state.
 * The static Load methods pick a reader by format version: older data is assembled from separate
 * color, gradient and blend elements, and newer data is read as one serialized object.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Shared;
using App.Themes.Gradients.Converters;

#endregion

#pragma warning disable 1591

namespace App.Themes.Gradients
{
	#region Internal classes

	/// <summary>
	/// Each group pairs a format version with a build string; the combined constants join the two
	/// with a space, and Version11 is the threshold that Load compares against.
	/// </summary>
	internal static class VersionTags
	{
		internal const string Version2_0 = "2.0";
		internal const string Version1_0 = "1.0";
		internal const string Build20133 = "2.0.20133.12";
		internal const string CompatibleVersions1_0And2Build20133 = Version1_0 + " " + Build20133;
		internal static readonly Version BaseVersion = new Version(Version1_0);

		internal const string Version1_1 = "1.1";
		internal const string Version2Build20141 = "2.0.20141.20";
		internal const string CompatibleVersions1_1And2Build20141 = Version1_1 + " " + Version2Build20141;
		internal static readonly Version Version11 = new Version(Version1_1);

		internal const string Version1_1_1 = "1.1.1";
		internal const string Version2Build20141Rev30 = "2.0.20141.30";
		internal const string CompatibleVersions1_1_1And2Build20141Rev30 = Version1_1_1 + " " + Version2Build20141Rev30;
		internal static readonly Version Version111 = new Version(Version1_1_1);
	}

	#endregion

	#region class BrushCache

	/// <summary>
	/// Caches the brush created from a brush source and reads brush sources from style XML.
	/// </summary>
	internal class BrushCache : IDisposable
	{
		#region ============================================================== IDisposable interface implementation

		~BrushCache()
		{
			ReleaseBrush();
		}

		/// <summary>
		/// Only a brush the cache created is disposed, because a foreign brush belongs to whoever
		/// supplied it; clearing the reference and flag makes a second call do nothing.
		/// </summary>
		private void ReleaseBrush()
		{
			if (_brush != null)
			{
				if (!_isBrushExternal)
					_brush.Dispose();
				_isBrushExternal = false;
				_brush = null;
			}
		}

		/// <summary>
		/// Clear up all allocated resources
		/// </summary>
		public void Dispose()
		{
			ReleaseBrush();
		}

		#endregion

		#region ============================================================================= Private constants

		private const string xsBackColor = "BackColor";
		private const string xsGradientMode = "GradientMode";
		private const string xsBackColor2 = "BackColor2";
		private const string xsBlend = "Blend";
		private const string xsInterpolationColors = "InterpolationColors";
		private const string xsGradientCenter = "GradientCenter";
		private const string xsGammaCorrection = "GammaCorrection";
		private const string xsBackImage = "BackImage";
		private const string xsBackImageAlignment = "BackImageAlignment";
		private const string xsBackImageScaling = "BackImageScaling";

		#endregion

		#region ============================================================================================ Fields

		/// <summary>
		/// _baseBrushSize is the rectangle the current brush was built for, _isBrushPresent says
		/// _brush may be returned as is, and _isBrushExternal marks a brush set through
		/// SetForeignBrush.
		/// </summary>
		private BrushSource _baseBrush;
		private Rectangle _baseBrushSize;
		private Brush _brush;
		private bool _isBrushPresent;
		private bool _isBrushExternal;

		#endregion

		#region ======================================================================================== Public methods

		/// <summary>
		/// Checks whether brush is set, or auto-instantiate if the full brush is presented
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public Brush GetBrush(Rectangle r)
		{
			// The cached brush is reused when there is no source (a null or foreign brush), when
			// the source reports no change, or when the rectangle matches. For example, an
			// unchanged source asked for a new rectangle still returns the old brush; only a
			// changed source and a different rectangle lead to a rebuild.
			if (_isBrushPresent)
			{
				if (_baseBrush == null || !_baseBrush.IsChanged || _baseBrushSize == r)
					return _brush;
			}

			if (_baseBrush == null)
				_brush = null;
			else
			{
				// The source creates the brush sized for r, and r is then stored so that a repeat
				// call with the same bounds hits the cache.
				_brush = _baseBrush.GetBrush(r);
			}

			_baseBrushSize = r;
			_isBrushPresent = true;
			return _brush;
		}

		public Brush GetBrushByBounds(int x, int y, int width, int height)
		{
			return GetBrush(new Rectangle(x, y, width, height));
		}

		public BrushSource GetSource()
		{
			return _baseBrush;
		}

		public void SetSource(BrushSource value)
		{
			// Setting an equal source keeps the cached brush. A null source marks the brush
			// present, so GetBrush then returns null without building anything.
			if (!BrushSource.Equals(_baseBrush, value))
			{
				ReleaseBrush();
				_baseBrush = value;
				_isBrushPresent = _baseBrush == null;
				_isBrushExternal = false;
			}
		}

		/// <summary>
		/// Returns the foreign brush if one was set
		/// </summary>
		public Brush GetForeignBrush()
		{
			if (_isBrushExternal)
				return _brush;
			return null;
		}

		/// <summary>
		/// Overrides current brush value and fixes it -
		/// auto-instantiation and size checking is disabled for the new brush
		/// </summary>
		public void SetForeignBrush(Brush value)
		{
			if (value == null)
				throw new ArgumentNullException("Foreign brush cannot be null");

			// Clearing the source releases any owned brush, and with no source GetBrush returns
			// this brush on every call without size checks.
			SetSource(null);
			_brush = value;
			_isBrushExternal = true;
			_isBrushPresent = true;
		}
		#endregion

		#region ====================================================================================== Deserialization

		#region Deserialization methods

		private static BrushSource LoadBrushBase(StyleReader x, string root)
		{
			// BackColor wins over InterpolationColors, and from a blend only its first color is
			// kept; if neither element exists the result is null.
			if (x.IsElement(root + xsBackColor))
			{
				SolidColorSource sbb = new SolidColorSource();
				sbb.Color = x.ReadColor(root + xsBackColor);
				return sbb; ;
			}

			if (x.IsElement(root + xsInterpolationColors))
			{
				// Only the first interpolation color is read
				ColorBlend cb = x.ReadColorBlend(root + xsInterpolationColors);
				if (cb != null && cb.Colors.Length > 0)
				{
					SolidColorSource sbb = new SolidColorSource();
					sbb.Color = cb.Colors[0];
					return sbb;
				}
				return null;
			}
			return null;
		}

		private static BrushSource LoadBrushBase_10(StyleReader x, string root)
		{
			// Element names are appended directly, so the root needs a trailing separator, e.g.
			// "Fill" becomes "Fill\BackColor".
			if (!root.EndsWith("\\"))
				root += "\\";

			// With no gradient mode, or mode None, the element is read as a plain solid color.
			if (x.IsMissing(root + xsGradientMode))
				return LoadBrushBase(x, root);
			// BackColor and BackColor2 may be null (in that case use IPColors.First and .Last or default)
			// IP Colors may be null

			// if root node is missing use default value
			GradientMode gradientMode = x.ReadEnum<GradientMode>(root + xsGradientMode, GradientMode.None);

			if (gradientMode == GradientMode.None)
				return LoadBrushBase(x, root);

			ColorBlend ipColors = x.ReadColorBlend(root + xsInterpolationColors, (ColorBlend)null);

			// Gradient IP analyzed below

			if (gradientMode == GradientMode.Radial)
			{
				Point shift;
				// Radial with interpolation colors uses the whole blend, and the center defaults
				// to (50, 50) when GradientCenter is absent.
				if (ipColors != null && !x.IsMissing(root + xsInterpolationColors))
				{
					shift = x.ReadPoint(root + xsGradientCenter, new Point(50, 50));
					RadialInterpolatedSource rgb = new RadialInterpolatedSource();

					rgb.SetColorBlend(ipColors);
					rgb.GradientCenter = shift;
					return rgb;
				}

				Color gradientColorStart;
				Color gradientColorEnd;
				// Both end colors must be present; otherwise the first and last interpolation
				// colors are used, e.g. Red, Green, Blue gives Red to Blue, and with no blend at
				// all nothing is loaded.
				if (x.IsElement(root + xsBackColor) && x.IsElement(root + xsBackColor2))
				{
					gradientColorStart = x.ReadColor(root + xsBackColor);
					gradientColorEnd = x.ReadColor(root + xsBackColor2);
				}
				else
				{
					if (ipColors == null)
						return null;
					// If no Begin-End set, but there IP exists
					gradientColorStart = ipColors.Colors[0];
					gradientColorEnd = ipColors.Colors[ipColors.Colors.Length - 1];
				}

				Blend blend = x.ReadBlend(root + xsBlend, (Blend)null);

				// Check gradient Center

				shift = x.ReadPoint(root + xsGradientCenter, new Point(50, 50));

				RadialTwoColorSource rg = new RadialTwoColorSource();

				rg.SetStartColor(gradientColorStart);
				rg.SetEndColor(gradientColorEnd);
				rg.GradientCenter = shift;

				rg.SetBlend(blend);
				return rg;
			}

			// Not Radial

			if ((ipColors != null) && !x.IsMissing(root + xsInterpolationColors))
			{
				// Linear gradient with IP
				float angle = AngleConverter.ConvertToAngle(gradientMode);
				// Gamma correction defaults to true when the element is absent; the angle comes
				// from the gradient mode.
				bool gammaCorrection = x.ReadBool(root + xsGammaCorrection, true);
				LinearInterpolatedSource gli = new LinearInterpolatedSource();
				gli.Angle = angle;
				gli.GammaCorrection = gammaCorrection;
				gli.SetColorBlend(ipColors);
				return gli;
			}

			Color gradientColorBegin;
			Color gradientColorFinal;
			// Same end color rule as the radial branch, here for a linear two-color gradient with
			// an optional Blend.
			if (x.IsElement(root + xsBackColor) && x.IsElement(root + xsBackColor2))
			{
				gradientColorBegin = x.ReadColor(root + xsBackColor);
				gradientColorFinal = x.ReadColor(root + xsBackColor2);
			}
			else
			{
				if (ipColors == null)
					return null;
				// If no Begin-End set, but there IP exists
				gradientColorBegin = ipColors.Colors[0];
				gradientColorFinal = ipColors.Colors[ipColors.Colors.Length - 1];
			}

			Blend b = x.ReadBlend(root + xsBlend, (Blend)null);

			// Just linear gradient

			float ang = AngleConverter.ConvertToAngle(gradientMode);
			bool gc = x.ReadBool(root + xsGammaCorrection, true);
			LinearTwoColorSource gl = new LinearTwoColorSource();
			gl.Angle = ang;
			gl.SetBlend(b);
			gl.SetStartColor(gradientColorBegin);
			gl.SetEndColor(gradientColorFinal);
			gl.GammaCorrection = gc;

			return gl;
		}

		private static BrushSource LoadBrushBase_20(StyleReader x, string root)
		{
			// Unlike the older path, the object reader expects the root node itself, so the
			// trailing separator is removed.
			if (root.EndsWith("\\"))
				root = root.Substring(0, root.Length - 1);

			return (BrushSource)x.ReadObject(root, (BrushSource)null);
		}
		#endregion

		#region Public deserialization methods

		public static BrushSource Load(StyleReader x, string root)
		{
			// Formats below 1.1 (such as 1.0) go through the element reader, while 1.1, 1.1.1 and
			// later are read as one object.
			if (x.GetFormatVersion() < VersionTags.Version11)
				return LoadBrushBase_10(x, root);
			return LoadBrushBase_20(x, root);
		}

		/// <summary>
		/// The fallback b is used only when nothing could be loaded.
		/// </summary>
		public static BrushSource LoadOr(StyleReader x, string root, BrushSource b)
		{
			BrushSource bx = Load(x, root);
			if (bx != null)
				return bx;
			return b;
		}

		public static BrushSource LoadOrFallback(StyleReader x, string root, BrushSource b)
		{
			BrushSource bx = Load(x, root);
			if (bx == null)
				return b;

			// A gradient or other non-solid source is always kept, as is a solid color that is not
			// empty or transparent.
			SolidColorSource solid = bx as SolidColorSource;
			if (solid == null)
				return bx;

			// A solid that is transparent or empty counts as no brush, so a Transparent BackColor
			// yields b.
			if (solid.Color != Color.Transparent && !solid.Color.IsEmpty)
				return bx;
			return b;
		}

		#endregion // Public deserialization methods

		#endregion // Deserialization
	}

	#endregion // class BrushCache
}
