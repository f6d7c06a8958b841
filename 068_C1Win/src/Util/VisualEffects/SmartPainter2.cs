/*
 * Holds one set of light, shadow, outline and color-adjust settings and paints them onto GDI+
 * shapes and text. The settings live in fields. Get/Set pairs read and write them, clamp the
 * values and raise EffectChanged. They also flatten into a fixed 20-float array, whose first 9
 * entries are the basic settings; that array backs the comma text format, named presets and
 * temporary overrides. The drawing entry points turn settings into pixel sizes, optionally scaled
 * by the effect bounds. They then funnel into DrawPathInRect for the gradient body, light overlay
 * and outline, and into DrawPathWithSize for the offset shadow. The preset-drawing methods swap
 * full settings in, draw and swap them back, so they change shared state while they run.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Util.VisualEffects
{
	internal class SmartPainter2
	{
		/// <summary>
		/// Lengths of the arrays from GetBasicSettings and GetFullSettings; the setters ignore any
		/// array shorter than these.
		/// </summary>
		private const int BasicSettingsCount = 9;
		private const int FullSettingsCount = 20;

		private float _lightAngle = 45f;									// Specifies the direction of the light, in degree.

		private float _lightIntensity = 1f;
		/// <summary>
		/// Used by GetPathBrush: the light ellipse is inflated by this fraction of half the shape's
		/// size on each side.
		/// </summary>
		private float _lightPosition = 0.6f;
		private float _lightFocus = 0.1f;

		/// <summary>
		/// Fraction from 0 to 1 that moves the ellipse light's center along the light angle; 0.5
		/// leaves it centered.
		/// </summary>
		private float _lightCenter = 0.5f;

		/// <summary>
		/// Alpha factor for the light color: GetLightColor uses (int)(255 * value), so the default
		/// 0.9 gives alpha 229.
		/// </summary>
		private float _lightDiffusion = 0.9f;
		private LightShape _lightShape = LightShape.Rectangle;
		private LightGradient _lightGradient = LightGradient.Simple;
		private bool _amendColor = false;
		private float _amendRatio = 1f;
		private int _amendAlpha = 64;

		private float _shadowOffset = 0.15f;
		private float _shadowDepth = 1f;
		private bool _drawGlassEffect = false;
		private bool _drawGlassEffectForEachRect = false;
		private bool _drawN1SimpleShadow = true;

		private Color _lightColor = Color.White;
		private Color _shadowColor = Color.Black;

		private RectangleF _effectBounds = RectangleF.Empty;
		/// <summary>
		/// Multiplier for the bounds-relative scaling in CalcAdjustedSize and ScaleValue, stored as
		/// 10^(-3 + 2e) for a scale exponent e in [0,1]; the default 0.01 is e = 0.5.
		/// </summary>
		private float _rangeRatio = 0.01f;

		private int _amendHue = 0;
		private int _amendBrightness = -25;
		private int _amendSaturation = 0;

		private SmoothingMode _mode = SmoothingMode.HighQuality;

		private bool _gammaCorrection = true;

		/// <summary>
		/// Named presets keyed by name and created lazily through SerializedEffects; null means no
		/// preset was ever added.
		/// </summary>
		private Hashtable _serializedEffects = null;

		/// <summary>
		/// Shared by every instance: captured once from the field initializers of the first
		/// instance built, and used by MatchesDefaults, RestoreDefaults and ResetPresets.
		/// </summary>
		private static float[] _defaultEffectParameters = null;

		/// <summary>
		/// When true, NotifyChanged raises EffectChanged; SetFullSettings sets it to false briefly
		/// to silence one setter.
		/// </summary>
		internal bool SuspendNotify = true;

		public event EventHandler EffectChanged;

		public SmartPainter2()
		{
			// The first construction snapshots the initializer values, because no setter has run
			// yet at this point.
			if (_defaultEffectParameters == null)
			{
				_defaultEffectParameters = GetFullSettings();
			}
		}

		public virtual void NotifyChanged()
		{
			if (SuspendNotify)
				OnChanged(this, EventArgs.Empty);
		}

		internal bool MatchesDefaults()
		{
			// Any preset that is enabled or holds values counts as a change from the defaults,
			// even if the main settings are untouched.
			if (_serializedEffects != null && _serializedEffects.Count > 0)
			{
				IDictionaryEnumerator enumerator = _serializedEffects.GetEnumerator();

				while (enumerator.MoveNext())
				{
					DictionaryEntry pair = (DictionaryEntry)enumerator.Current;
					ParameterSet serializedEffect = pair.Value as ParameterSet;

					if (serializedEffect != null)
					{
						if (serializedEffect.Enabled || serializedEffect.Values != null)
							return false;
					}
				}
			}

			// Compares all 20 values with exact float equality, so a value that went through a
			// text round trip must parse back bit-identical to count as default.
			float[] currentParameters = GetFullSettings();

			if (_defaultEffectParameters != null && currentParameters != null)
			{
				int length = Math.Min(currentParameters.Length, _defaultEffectParameters.Length);
				for (int i = 0; i < length; i++)
				{
					if (currentParameters[i] != _defaultEffectParameters[i])
					{
						return false;
					}
				}
			}

			return true;
		}

		private Hashtable SerializedEffects
		{
			get
			{
				if (_serializedEffects == null)
				{
					_serializedEffects = new Hashtable();
				}

				return _serializedEffects;
			}
		}

		public string[] GetPresetNames()
		{
			// Returns null, not an empty array, when no preset was ever added; after all presets
			// are removed it returns an empty array.
			if (_serializedEffects != null)
			{
				string[] names = new string[_serializedEffects.Count];
				_serializedEffects.Keys.CopyTo(names, 0);
				return names;
			}

			return null;
		}

		public ParameterSet GetPreset(string name)
		{
			// A null or empty name returns null without touching the table; a missing key also
			// yields null from the Hashtable indexer.
			if (_serializedEffects != null && name != null && name.Length > 0)
			{
				return (ParameterSet)_serializedEffects[name];
			}

			return null;
		}

		public void SetPreset(string name, float[] values)
		{
			SetPresetAndTag(name, values, null);
		}

		public void SetPresetAndTag(string name, float[] paras, string comment)
		{
			// An existing entry keeps its Enabled flag and Caption; only its values are replaced,
			// and its caption changes only when a comment is given.
			ParameterSet effect = (ParameterSet)SerializedEffects[name];

			if (effect == null)
			{
				effect = new ParameterSet(name, paras);
				SerializedEffects.Add(name, effect);
			}
			else
			{
				effect.Values = paras;
			}

			if (comment != null)
			{
				effect.Caption = comment;
			}
		}

		public void RemovePreset(string name)
		{
			SerializedEffects.Remove(name);
		}

		protected void OnChanged(object sender, EventArgs e)
		{
			if (EffectChanged != null)
			{
				EffectChanged(sender, e);
			}
		}

		internal float[] GetBasicSettings()
		{
			// Same order as the first 9 entries of GetFullSettings, so either array can feed
			// SetBasicSettings.
			float[] paras = new float[9];

			paras[0] = _lightAngle;
			paras[1] = _lightIntensity;
			paras[2] = _lightPosition;
			paras[3] = _lightFocus;
			paras[4] = _lightCenter;
			paras[5] = _lightDiffusion;
			// Enums are stored as their integer value in a float; SetBasicSettings casts them back
			// through int.
			paras[6] = (int)_lightShape;
			paras[7] = (int)_lightGradient;
			paras[8] = _shadowOffset;

			return paras;
		}

		internal float[] GetFullSettings()
		{
			float[] paras = new float[20];

			paras[0] = _lightAngle;
			paras[1] = _lightIntensity;
			paras[2] = _lightPosition;
			paras[3] = _lightFocus;
			paras[4] = _lightCenter;
			paras[5] = _lightDiffusion;
			paras[6] = (int)_lightShape;
			paras[7] = (int)_lightGradient;
			paras[8] = _shadowOffset;

			paras[9] = _drawGlassEffect ? 1 : 0;
			paras[10] = _drawGlassEffectForEachRect ? 1 : 0;
			paras[11] = _drawN1SimpleShadow ? 1 : 0;
			// Stores the exponent, not _rangeRatio itself; SetFullSettings converts it back
			// through SetScaleExponent.
			paras[12] = GetScaleExponent();
			paras[13] = _amendBrightness;
			paras[14] = _amendSaturation;
			paras[15] = _amendHue;
			paras[16] = _amendColor ? 1 : 0;
			paras[17] = _amendRatio;
			paras[18] = _amendAlpha;
			paras[19] = _shadowDepth;

			return paras;
		}

		public void SetBasicSettings(float[] paras)
		{
			// Writes the fields directly, so no clamping is applied and no EffectChanged is
			// raised; fractional enum values truncate, so 1.7 becomes 1.
			if (paras == null || paras.Length < 9)
				return;

			_lightAngle = paras[0];
			_lightIntensity = paras[1];
			_lightPosition = paras[2];
			_lightFocus = paras[3];
			_lightCenter = paras[4];
			_lightDiffusion = paras[5];
			_lightShape = (LightShape)(int)paras[6];
			_lightGradient = (LightGradient)(int)paras[7];
			_shadowOffset = paras[8];
		}

		public void SetFullSettings(float[] paras)
		{
			// A short array is rejected as a whole, so a settings string with fewer than 20 values
			// leaves every setting unchanged.
			if (paras == null || paras.Length < 20)
				return;

			SetBasicSettings(paras);
			_drawGlassEffect = (paras[9] == 0 ? false : true);
			_drawGlassEffectForEachRect = (paras[10] == 0 ? false : true);
			_drawN1SimpleShadow = (paras[11] == 0 ? false : true);
			// SetScaleExponent is the only setter used here and it would raise EffectChanged;
			// notification is switched off around it and then restored.
			bool changeEvent = SuspendNotify;
			SuspendNotify = false;
			SetScaleExponent(paras[12]);
			SuspendNotify = changeEvent;

			// The int casts truncate toward zero, for example -25.9 becomes -25.
			_amendBrightness = (int)paras[13];
			_amendSaturation = (int)paras[14];
			_amendHue = (int)paras[15];
			_amendColor = (paras[16] == 0 ? false : true);
			_amendRatio = paras[17];
			_amendAlpha = (int)paras[18];
			_shadowDepth = paras[19];
		}

		private string GetParameterString(float[] paras)
		{
			// Null or empty gives an empty string, which GetPresetsText writes as "name=" for an
			// enabled preset that has no values.
			if (paras == null)
				return "";

			int length = paras.Length;
			if (length == 0)
				return "";

			StringBuilder sb = new StringBuilder();
			// Invariant culture keeps '.' as the decimal separator, so ',' stays free to separate
			// the values.
			sb.Append(paras[0].ToString(CultureInfo.InvariantCulture));
			for (int i = 1; i < length; i++)
			{
				sb.Append(',');
				sb.Append(paras[i].ToString(CultureInfo.InvariantCulture));
			}

			return sb.ToString();
		}

		private float[] GetParameters(string paraStr)
		{
			float[] paras = null;
			if (paraStr != null && paraStr.Length > 0)
			{
				// Each entry that fails to parse is left at 0: "45,abc,0.6" yields [45, 0, 0.6].
				// Null or empty input returns null, which the setters ignore.
				string[] values = paraStr.Split(',');
				int length = values.Length;
				paras = new float[length];

				for (int i = 0; i < length; i++)
				{
					try
					{
						paras[i] = float.Parse(values[i], CultureInfo.InvariantCulture);
					}
					catch
					{
					}
				}
			}

			return paras;
		}

		public RectangleF GetBounds()
		{
			return _effectBounds;
		}

		public void SetBounds(RectangleF value)
		{
			// Like every setter below, this raises EffectChanged only when the stored value
			// actually changes.
			if (_effectBounds != value)
			{
				_effectBounds = value;
				NotifyChanged();
			}
		}

		public bool GetEnabled()
		{
			// The enabled flag and the glass-effect flag are the same field; ScaleValue also
			// checks it.
			return _drawGlassEffect;
		}

		public void SetEnabled(bool value)
		{
			if (_drawGlassEffect != value)
			{
				_drawGlassEffect = value;
				NotifyChanged();
			}
		}

		public bool GetInnerShadow()
		{
			return _drawGlassEffectForEachRect;
		}

		public void SetInnerShadow(bool value)
		{
			if (_drawGlassEffectForEachRect != value)
			{
				_drawGlassEffectForEachRect = value;
				NotifyChanged();
			}
		}

		public LightGradient GetGradientKind()
		{
			return _lightGradient;
		}

		public void SetGradientKind(LightGradient value)
		{
			if (_lightGradient != value)
			{
				_lightGradient = value;
				NotifyChanged();
			}
		}

		public float GetLightSpread()
		{
			return _lightPosition;
		}

		public void SetLightSpread(float value)
		{
			// The change test runs on the raw argument before clamping, so passing 5 when the
			// value is already 1 stores 1 again and still notifies.
			if (_lightPosition != value)
			{
				if (value < 0)
					value = 0f;
				else if (value > 1f)
					value = 1f;

				_lightPosition = value;
				NotifyChanged();
			}
		}

		public float GetCenterOffset()
		{
			return _lightCenter;
		}

		public void SetCenterOffset(float value)
		{
			if (_lightCenter != value)
			{
				if (value < 0)
					value = 0f;
				else if (value > 1f)
					value = 1f;

				_lightCenter = value;
				NotifyChanged();
			}
		}

		public float GetOpacity()
		{
			return _lightDiffusion;
		}

		public void SetOpacity(float value)
		{
			if (_lightDiffusion != value)
			{
				if (value < 0)
					value = 0f;
				else if (value > 1f)
					value = 1f;

				_lightDiffusion = value;
				NotifyChanged();
			}
		}

		public bool GetScaleWithBounds()
		{
			return _drawN1SimpleShadow;
		}

		public void SetScaleWithBounds(bool value)
		{
			if (_drawN1SimpleShadow != value)
			{
				_drawN1SimpleShadow = value;
				NotifyChanged();
			}
		}

		public float GetScaleExponent()
		{
			// Inverse of SetScaleExponent: a ratio of 0.01 gives (log10(0.01) + 3) * 0.5 = (-2 +
			// 3) * 0.5 = 0.5. Rounding to 5 places hides float error, so the value survives the
			// round trip.
			return (float)Math.Round((Math.Log10(_rangeRatio) + 3) * 0.5, 5);
		}

		public void SetScaleExponent(float value)
		{
			if (value > 1f)
			{
				value = 1f;
			}
			else if (value < 0)
			{
				value = 0f;
			}

			// Maps the range [0,1] onto a ratio from 10^-3 to 10^-1; for example 0.25 gives
			// 10^-2.5 ≈ 0.00316.
			float rangeRatio = (float)Math.Pow(10, -3 + value * 2);

			if (_rangeRatio != rangeRatio)
			{
				_rangeRatio = rangeRatio;
				NotifyChanged();
			}
		}

		public Color GetLightColor()
		{
			// The alpha comes from _lightDiffusion, not from the stored color, so only the RGB of
			// _lightColor is used here.
			return Color.FromArgb((int)(255 * _lightDiffusion), _lightColor.R, _lightColor.G, _lightColor.B);
		}

		public void SetLightColor(Color value)
		{
			// The stored RGB takes the new color, and its alpha becomes the new diffusion; for
			// example A = 128 sets diffusion to 0.502.
			if (value != GetLightColor())
			{
				_lightColor = value;
				_lightDiffusion = _lightColor.A / 255f;

				NotifyChanged();
			}
		}

		public float GetGradientScale()
		{
			return _lightIntensity;
		}

		public void SetGradientScale(float value)
		{
			if (value != _lightIntensity)
			{
				// The lower bound of 0.1 matches GetLinearBrush, which also forces this minimum
				// before sizing the gradient rectangle.
				if (value < 0.1f)
					value = 0.1f;
				else if (value > 1f)
					value = 1f;

				_lightIntensity = value;
				NotifyChanged();
			}
		}

		public float GetGradientBlend()
		{
			return _lightFocus;
		}

		public void SetGradientBlend(float value)
		{
			if (value != _lightFocus)
			{
				if (value < 0f)
					value = 0f;
				else if (value > 1f)
					value = 1f;

				_lightFocus = value;
				NotifyChanged();
			}
		}

		public float GetLightAngle()
		{
			return _lightAngle;
		}

		public void SetLightAngle(float value)
		{
			if (_lightAngle != value)
			{
				// Angles are limited to [-180, 180]; GetEdgeBrush maps negative values into [0,
				// 360).
				if (value < -180f)
					value = -180f;
				else if (value > 180f)
					value = 180f;

				_lightAngle = value;
				NotifyChanged();
			}
		}

		private float EdgeWidth
		{
			get
			{
				return _shadowOffset;
			}
		}

		public float GetEdgeWidth()
		{
			return _shadowOffset;
		}

		public void SetEdgeWidth(float value)
		{
			if (value != _shadowOffset)
			{
				if (value < 0f)
				{
					value = 0f;
				}
				else if (value > 2f)
				{
					value = 2f;
				}

				_shadowOffset = value;
				NotifyChanged();
			}
		}

		public float GetGlowSize()
		{
			return _shadowDepth;
		}

		public void SetGlowSize(float value)
		{
			if (value != _shadowDepth)
			{
				if (value < 0f)
				{
					value = 0f;
				}
				else if (value > 5f)
				{
					value = 5f;
				}

				_shadowDepth = value;
				NotifyChanged();
			}
		}

		public bool GetGammaCorrection()
		{
			return _gammaCorrection;
		}

		public void SetGammaCorrection(bool value)
		{
			if (_gammaCorrection != value)
			{
				_gammaCorrection = value;
				NotifyChanged();
			}
		}

		public LightShape GetLightShape()
		{
			return _lightShape;
		}

		public void SetLightShape(LightShape value)
		{
			if (_lightShape != value)
			{
				_lightShape = value;
				NotifyChanged();
			}
		}

		public bool GetUseGradientFill()
		{
			return _amendColor;
		}

		public void SetUseGradientFill(bool value)
		{
			if (_amendColor != value)
			{
				_amendColor = value;
				NotifyChanged();
			}
		}

		public float GetHaloSize()
		{
			return _amendRatio;
		}

		public void SetHaloSize(float value)
		{
			// Unlike most setters here, the value is clamped before the comparison, so a value
			// that clamps to the current one raises no event.
			if (value < 0f)
			{
				value = 0f;
			}
			else if (value > 5f)
			{
				value = 5f;
			}

			if (_amendRatio != value)
			{
				_amendRatio = value;
				NotifyChanged();
			}
		}

		public Color GetOutlineColor()
		{
			// The outline color always takes its alpha from _amendAlpha, which SetAlpha can change
			// on its own without altering the RGB.
			return Color.FromArgb(_amendAlpha, _shadowColor);
		}

		public void SetOutlineColor(Color value)
		{
			// Compares against the stored color rather than GetOutlineColor; the new color's alpha
			// replaces _amendAlpha.
			if (value != _shadowColor)
			{
				_shadowColor = value;
				_amendAlpha = _shadowColor.A;
				NotifyChanged();
			}
		}

		public int GetAlpha()
		{
			return _amendAlpha;
		}

		public void SetAlpha(int value)
		{
			if (value != _amendAlpha)
			{
				if (value < 0)
				{
					value = 0;
				}
				else if (value > 255)
				{
					value = 255;
				}

				_amendAlpha = value;
				NotifyChanged();
			}
		}

		public int GetOffsetY()
		{
			return _amendSaturation;
		}

		public void SetOffsetY(int value)
		{
			if (value != _amendSaturation)
			{
				// Stored in _amendSaturation and applied as a percentage by AdjustColorHsb through
				// AmendByRatio.
				if (value < -100)
					value = -100;
				else if (value > 100)
					value = 100;

				_amendSaturation = value;
				NotifyChanged();
			}
		}

		public int GetOffsetX()
		{
			return _amendBrightness;
		}

		public void SetOffsetX(int value)
		{
			if (value != _amendBrightness)
			{
				// Stored in _amendBrightness, a percentage from -100 to 100 applied by
				// AdjustColorHsb; the default is -25.
				if (value < -100)
					value = -100;
				else if (value > 100)
					value = 100;

				_amendBrightness = value;
				NotifyChanged();
			}
		}

		public int GetRotation()
		{
			return _amendHue;
		}

		public void SetRotation(int value)
		{
			if (value != _amendHue)
			{
				// Wraps into [0, 360): -30 gives 330 and 725 gives 5. The comparison runs on the
				// unwrapped value, so 360 when the value is 0 still notifies.
				value %= 360;
				if (value < 0)
					value += 360;

				_amendHue = value;
				NotifyChanged();
			}
		}

		// Summary: Hue, saturation and brightness.
		private static double AmendByRatio(double val, int ratio)
		{
			// The ratio is a percentage: a negative ratio moves the value toward 0, and a positive
			// one moves it toward 1. With val 0.6, a ratio of -25 gives 0.6 - 0.15 = 0.45 and 50
			// gives 0.6 + 0.4 * 0.5 = 0.8.
			if (ratio != 0)
			{
				if (ratio < 0)
				{
					val = val + val * 0.01 * ratio;
				}
				else
				{
					val = val + (1 - val) * 0.01 * ratio;
				}
			}

			return val;
		}

		private Color AmendColor_Shadow(Color color)
		{
			return AdjustColorHsb(color, _amendBrightness, _amendSaturation, _amendHue);
		}

		// Summary: change the brightness, saturation and hue of the given color, and return the changed color.
		internal static Color AdjustColorHsb(Color color, int brightness, int saturation, int hue)
		{
			// Hue is shifted by adding degrees without wrapping, so 350 + 20 passes 370 to
			// NullEffect.FromAhsl.
			double h = color.GetHue();
			double b = color.GetBrightness();
			double s = color.GetSaturation();

			b = AmendByRatio(b, brightness);
			s = AmendByRatio(s, saturation);
			h = h + hue;

			return NullEffect.FromAhsl(h, s, b);
		}

		private float CalcAdjustedSize(float size, RectangleF rect)
		{
			// Without bounds, the primary screen's working area is used as the reference size.
			if (rect.IsEmpty)
			{
                rect = (RectangleF)Screen.PrimaryScreen.WorkingArea;
			}

			float minSize = Math.Min(rect.Width, rect.Height);
			// Example: a size of 0.15, a ratio of 0.01 and 200x100 bounds give 0.15 * 0.01 * 100 =
			// 0.15 pixels.
			return (size * _rangeRatio * minSize);
		}

		internal float ScaleValue(float size)
		{
			// Scales only when both the glass effect and scale-with-bounds are on; otherwise the
			// size is returned unchanged.
			if (GetEnabled() && GetScaleWithBounds())
			{
				RectangleF r = _effectBounds;
				if (r.IsEmpty)
				{
					r = (RectangleF)Screen.PrimaryScreen.WorkingArea;
				}

				float minSize = Math.Min(r.Width, r.Height);
				return (size * _rangeRatio * minSize);
			}

			return size;
		}

		internal void Paint(Graphics graphics, EffectCollection spc)
		{
			PaintWithFlags(graphics, spc, _effectBounds, PaintFlags.Shadow);
		}

		internal void PaintWithFlags(Graphics graphics, EffectCollection spc, RectangleF bounds, PaintFlags flag)
		{
			if (null == spc)
			{
				throw new ArgumentNullException();
			}

			// Here sizes are percentages of the smaller side of the given bounds, not of
			// _rangeRatio. For 200x300 bounds the base is 200: the defaults give an offset of 0.3,
			// a shadow size of 2 and a blur distance of 2.
			float baseSize = Math.Min(bounds.Width, bounds.Height);

			float offsetSize = this._shadowOffset * 0.01f * baseSize;
			float shdwSize = this._shadowDepth * 0.01f * baseSize;
			float shdwBlur = this._amendRatio * 0.01f * baseSize;

			int count = spc.Count;

			// The shadow pass runs only when the flags lack the Object bit; the object pass below
			// always runs.
			bool drawShadow = (flag & PaintFlags.Object) == 0;

			if (drawShadow)
			{
				for (int i = 0; i < count; i++)
				{
					VisualEffectBase path = spc[i];

					// Each effect replaces the clip: its Bounds win over its ClipRegion, and with
					// neither set the clip is cleared.
					if (!path.Bounds.IsEmpty)
					{
						graphics.SetClip(path.Bounds, CombineMode.Replace);
					}
					else if (path.ClipRegion != null)
					{
						graphics.SetClip(path.ClipRegion, CombineMode.Replace);
					}
					else
					{
						graphics.ResetClip();
					}

					switch (path.Kind)
					{
						case EffectKind.Rect:
						{
							FillEffect sr = (FillEffect)path;
							// Empty areas are skipped, because the path builders would otherwise
							// get degenerate rectangles.
							if (sr.Area.Width <= 0f || sr.Area.Height <= 0f)
								continue;

							GraphicsPath gp = RoundedRectPainter.CreateRoundedPath(sr.Area, shdwSize);
							DrawPathWithSize(graphics, GetOutlineColor(), gp, shdwBlur);
						}
						break;

						case EffectKind.Pie:
						{
							ShapeEffect sp = (ShapeEffect)path;
							RectangleF inRect = sp.Bounds2;

							if (sp.Bounds2.Width <= 0f || sp.Bounds2.Height <= 0f)
								continue;

							using (GraphicsPath gp = new GraphicsPath())
							{
								gp.AddPie(inRect.X, inRect.Y, inRect.Width, inRect.Height, sp.Start, sp.End);
								DrawPathWithSize(graphics, GetOutlineColor(), gp, shdwBlur);
							}
						}
						break;

						case EffectKind.ArcRing:
						{
							SweepEffect sar = (SweepEffect)path;
							RectangleF outRect = sar.Bounds2;
							if (sar.Bounds2.Width <= 0f || sar.Bounds2.Height <= 0f)
								continue;

							RectangleF inRect = sar.Target;

							using (GraphicsPath gp = new GraphicsPath())
							{
								gp.AddArc(outRect.X, outRect.Y, outRect.Width, outRect.Height, sar.Start, sar.End);
								// The inner arc runs backward from the end angle, so together with
								// CloseFigure the two arcs enclose a ring segment.
								gp.AddArc(inRect.X, inRect.Y, inRect.Width, inRect.Height, sar.Start + sar.End, -sar.End);
								gp.CloseFigure();

								DrawPathWithSize(graphics, GetOutlineColor(), gp, shdwBlur);
							}
						}
						break;

						case EffectKind.Path:
						{
							ColoredPathEffect sgp = (ColoredPathEffect)path;
							if (sgp.Path == null)
								continue;

							// A filled path is turned into its outline once and written back into
							// the effect, with the old path disposed; later paints see IsFilled
							// false and reuse the outline.
							if (sgp.IsFilled == true)
							{
								sgp.IsFilled = false;

								GraphicsPath tempGraphicsPath = GdiPlusPathInterop.OutlineDefault(sgp.Path);
								if (tempGraphicsPath != null)
								{
									sgp.Path.Dispose();
									sgp.Path = tempGraphicsPath;
								}
							}

							DrawPathWithSize(graphics, GetOutlineColor(), sgp.Path, shdwBlur);
						}
						break;
					}
				}
			}

			// Second pass: paints each shape body over the shadows with drawDropShadow false,
			// because shadows were drawn above.
			for (int i = 0; i < count; i++)
			{
				VisualEffectBase path = spc[i];
				if (!path.Bounds.IsEmpty)
				{
					graphics.SetClip(path.Bounds, CombineMode.Replace);
				}
				else if (path.ClipRegion != null)
				{
					graphics.SetClip(path.ClipRegion, CombineMode.Replace);
				}
				else
				{
					graphics.ResetClip();
				}

				switch (path.Kind)
				{
					case EffectKind.Rect:
						{
							FillEffect sr = (FillEffect)path;
							DrawRoundedRect(graphics, sr.Color, sr.Area, shdwSize, offsetSize, false);
						}
						break;

					case EffectKind.Pie:
						{
							ShapeEffect sp = (ShapeEffect)path;
							DrawPie(graphics, sp.Color, sp.Bounds2, sp.Start, sp.End, offsetSize, false);
						}
						break;

					case EffectKind.ArcRing:
						{
							SweepEffect sar = (SweepEffect)path;
							DrawRingWithWidth(graphics, sar.Color, sar.Bounds2, sar.Target, sar.Start, sar.End, offsetSize, false);
						}
						break;

					case EffectKind.Path:
						{
							ColoredPathEffect sgp = (ColoredPathEffect)path;
							if (sgp.Path != null)
							{
								// Exceptions from drawing one path are swallowed, so the remaining
								// effects still paint.
								try
								{
									DrawPathSized(graphics, sgp.Color, sgp.Path, offsetSize, false);
								}
								catch
								{
								}
							}
						}
						break;
				}
			}
		}

		private Brush GetLinearBrush(RectangleF rect)
		{
			// Writes the minimum back to the field, so a too-small intensity stays corrected
			// afterward.
			if (_lightIntensity < 0.1f)
			{
				_lightIntensity = 0.1f;
			}

			// The gradient rectangle starts at the shape's origin and is shrunk by the intensity;
			// a 100x40 shape at 0.5 gets a 50x20 gradient that repeats across the fill by the
			// brush's default tiling.
			LinearGradientBrush brush = new LinearGradientBrush(
				new RectangleF(rect.X, rect.Y, rect.Width * _lightIntensity, rect.Height * _lightIntensity),
				GetLightColor(),
				Color.Transparent,
				_lightAngle);

			brush.GammaCorrection = _gammaCorrection;

			// Other gradient kinds keep the brush's default linear blend; the focus value
			// positions the peak for the two shaped blends.
			switch (_lightGradient)
			{
				case LightGradient.Triangle:
					brush.SetBlendTriangularShape(_lightFocus, 1f);
					break;
				case LightGradient.SigmeBell:
					brush.SetSigmaBellShape(_lightFocus, 1f);
					break;
			}

			return brush;
		}

		/// <summary>
		/// Builds an elliptical light that fades from the light color to transparent. The ellipse
		/// covers the shape inflated by _lightPosition, and its center is shifted along _lightAngle
		/// by _lightCenter.
		/// </summary>
		private Brush GetPathBrush(RectangleF rect)
		{
			// The center of the given rect.
			float cx = rect.Width * 0.5f;
			float cy = rect.Height * 0.5f;

			// The center of the light.
			rect.Inflate(_lightPosition * cx, _lightPosition * cy);
			// Inflating by position * half-size on each side scales each dimension by (1 +
			// position): a 100x40 shape at 0.6 becomes 160x64, so cx = 80 and cy = 32.
			cx = rect.Width * 0.5f;
			cy = rect.Height * 0.5f;

			// The center of the light with an offset(new center).
			double theta = _lightAngle * Math.PI / 180;
			float offsetX = (float)(cx * Math.Cos(theta));
			float offsetY = (float)(cy * Math.Sin(theta));

			// Maps _lightCenter from [0,1] to an offset from -1 to +1 times the full offset. At 45
			// degrees the raw offsets are about 56.6 and 22.6; a center of 0.5 yields 0 and 1
			// yields the full offset.
			offsetX = _lightCenter * offsetX * 2f - offsetX;
			offsetY = _lightCenter * offsetY * 2f - offsetY;

			PointF center = new PointF(rect.X + cx + offsetX, rect.Y + cy + offsetY);

			using (GraphicsPath ellipsePath = new GraphicsPath())
			{
				ellipsePath.AddEllipse(rect);

				PathGradientBrush brush = new PathGradientBrush(ellipsePath);
				brush.CenterColor = GetLightColor();
				brush.SurroundColors = new Color[] { Color.Transparent };
				brush.CenterPoint = center;

				switch (_lightGradient)
				{
					case LightGradient.Triangle:
						brush.SetBlendTriangularShape(_lightFocus, 1f);
						break;
					case LightGradient.SigmeBell:
						brush.SetSigmaBellShape(_lightFocus, 1f);
						break;
				}

				return brush;
			}
		}

		private Brush GetEdgeBrush(RectangleF rect)
		{
			RectangleF rf = rect;
			// f is 10% of the smaller side. The rectangle is first shrunk by f on every side, and
			// f also sets the strip width (f) and the corner-triangle legs (5f) below.
			float f = Math.Min(rect.Width, rect.Height) * 0.1f;
			rf.Inflate(-f, -f);

			using (GraphicsPath gp = new GraphicsPath())
			{
				float val = (_lightAngle >= 0 ? _lightAngle : _lightAngle + 360);
				// Sorts the angle into eight 45-degree sectors centered on multiples of 45: 45
				// gives (67.5) / 45 → 1 and 180 gives 4. Angles of 337.5 and above give 8 and fall
				// to the default case.
				int direction = (int)((val + 22.5) / 45);

				switch (direction)
				{
					// The even cases draw thin strips of width f along one side: 0 left, 2 top, 4
					// right and 6 bottom. The odd cases draw corner triangles with legs of 5f.
					case 0:
						gp.AddClosedCurve(new PointF[] { 
							rf.Location, 
							new PointF(rf.X + f, rf.Y), 
							new PointF(rf.X + f, rf.Bottom), 
							new PointF(rf.X, rf.Bottom) }, 1f);
						break;
					case 1:
						gp.AddClosedCurve(new PointF[] { 
							rf.Location, 
							new PointF(rf.X + 5 * f, rf.Y), 
							new PointF(rf.X, rf.Y + 5 * f) }, 1f);
						break;
					case 2:
						gp.AddClosedCurve(new PointF[] { 
							rf.Location, 
							new PointF(rf.Right, rf.Y), 
							new PointF(rf.Right, rf.Y + f), 
							new PointF(rf.X, rf.Y + f) }, 1f);
						break;
					case 3:
						gp.AddClosedCurve(new PointF[] { 
							new PointF(rf.Right - 5 * f, rf.Y), 
							new PointF(rf.Right, rf.Y), 
							new PointF(rf.Right, rf.Y + 5 * f) }, 1f);
						break;
					case 4:
						gp.AddClosedCurve(new PointF[] { 
							new PointF(rf.Right - f, rf.Y),
							new PointF(rf.Right, rf.Y),
							new PointF(rf.Right, rf.Bottom),
							new PointF(rf.Right - f, rf.Bottom)}, 1f);
						break;
					case 5:
						gp.AddClosedCurve(new PointF[] { 
							new PointF(rf.Right - 5 * f, rf.Bottom),
							new PointF(rf.Right, rf.Bottom - 5 * f),
							new PointF(rf.Right, rf.Bottom) }, 1f);
						break;
					case 6:
						gp.AddClosedCurve(new PointF[] { 
							new PointF(rf.Left, rf.Bottom - f),
							new PointF(rf.Right, rf.Bottom - f),
							new PointF(rf.Right, rf.Bottom),
							new PointF(rf.Left, rf.Bottom) }, 1f);
						break;
					case 7: default:
						gp.AddClosedCurve(new PointF[]{
							new PointF(rf.Left, rf.Bottom - 5 * f),
							new PointF(rf.Left + 5 * f, rf.Bottom),
							new PointF(rf.Left, rf.Bottom) }, 1f);
						break;
				}

				PathGradientBrush brush = new PathGradientBrush(gp);
				brush.CenterColor = GetLightColor();
				brush.SurroundColors = new Color[] { Color.Transparent };

				return brush;
			}
		}

		private Brush GetCurrentBrushByLightShape(RectangleF rect)
		{
			switch (_lightShape)
			{
				case LightShape.Rectangle:
					return GetLinearBrush(rect);
				case LightShape.Ellipse:
					return GetPathBrush(rect);
				case LightShape.Edge:
					return GetEdgeBrush(rect);
			}

			// Any other shape value yields no brush.
			return null;
		}

		private void FillSoftShadow(Graphics graphics, GraphicsPath gp, Color color)
		{
			using (SolidBrush brush = new SolidBrush(color))
			{
				// Fills the shape solid, then excludes its interior from the clip, so the strokes
				// below only add a feathered rim outside it.
				graphics.FillPath(brush, gp);
			}

			graphics.SetClip(gp, CombineMode.Exclude);

			// Ten outset strokes from width 10 down to 1 get rising alpha: (0.1 - (i - 1) * 0.01)
			// * A. For A = 64 the widest is (int)0.64 = 0 and the narrowest is (int)6.4 = 6, so
			// the overlap builds up most near the edge.
			float intervalAlphaPerUnitDist = color.A * 0.1f / 10f;

			using (Pen pen = new Pen(color, 10f))
			{
				pen.Alignment = PenAlignment.Outset;
				pen.LineJoin = LineJoin.Round;
				pen.StartCap = LineCap.Round;
				pen.EndCap = LineCap.Round;

				for (int i = 10; i > 0; i--)
				{
					Color c = Color.FromArgb((int)(0.1f * color.A - (i - 1) * intervalAlphaPerUnitDist), color.R, color.G, color.B);
					pen.Color = c;
					pen.Width = i;
					graphics.DrawPath(pen, gp);
				}
			}

			// Clears all clipping, including any clip the caller had set before.
			graphics.ResetClip();
		}

		public void DrawPreset(Graphics graphics, Color color, RectangleF bounds, string key)
		{
			ParameterSet serializedEffect = GetPreset(key);
			float[] temp = null;

			if (serializedEffect != null)
			{
				// The current settings are saved, the preset is applied for this one draw and then
				// restored. A preset with null or short values changes nothing, because
				// SetFullSettings ignores it.
				temp = GetFullSettings();
				SetFullSettings(serializedEffect.Values);
			}

			DrawRect(graphics, color, bounds);

			if (temp != null)
			{
				SetFullSettings(temp);
			}
		}

		public void DrawRect(Graphics graphics, Color color, RectangleF bounds)
		{
			// The shadow depth becomes the size passed to CreateRoundedPath, scaled by the bounds
			// when scale-with-bounds is on.
			float offset = _shadowDepth;

			if (_drawN1SimpleShadow)
			{
				offset = CalcAdjustedSize(offset, _effectBounds);
			}

			DrawRectWithSize(graphics, color, bounds, offset);
		}

		public void DrawRectWithSize(Graphics graphics, Color color, RectangleF bounds, float offset)
		{
			float drop = _shadowOffset;

			if (_drawN1SimpleShadow)
			{
				drop = CalcAdjustedSize(drop, _effectBounds);
			}

			DrawRoundedRect(graphics, color, bounds, offset, drop, true);
		}

		// Summary: Draw Rectangle's light effect.
		public void DrawRoundedRect(Graphics graphics, Color color, RectangleF bounds, float offset, float drop, bool drawDropShadow)
		{
			// Zero-width or zero-height bounds draw nothing, not even the drop shadow.
			if (bounds.Width == 0 || bounds.Height == 0)
				return;

			// The drop shadow is drawn first, so the body paints over it; its offset and size come
			// from DrawPath's halo settings.
			if (drawDropShadow && _shadowColor != Color.Empty)
			{
				using (GraphicsPath gp = RoundedRectPainter.CreateRoundedPath(bounds, offset))
				{
					DrawPath(graphics, gp);
				}
			}

			RectangleF rf = bounds;
			float d = Math.Min(rf.Width, rf.Height) * 0.5f;
			// Caps the outline width at half the smaller side: for 100x40 bounds with drop 30, d =
			// 20 and drop becomes 20.
			drop = Math.Min(d, drop);

			if (EdgeWidth > 0f)
			{
				// Shrinks the body by drop/2 per side before DrawPathInRect strokes an outset
				// outline of width drop around it.
				rf.Inflate(-drop * 0.5f, -drop * 0.5f);
			}

			using (GraphicsPath path = RoundedRectPainter.CreateRoundedPath(rf, offset))
			{
				DrawPathSized(graphics, color, path, drop, false);
			}
		}

		// Summary: Draw Pie's light effect.
		public void DrawRoundedRectWithEdge(Graphics graphics, Color color, RectangleF bounds, float angle, float sweep)
		{
			// Resolves the pie's outline width from _shadowOffset and draws the pie with its drop
			// shadow.
			float drop = _shadowOffset;

			if (_drawN1SimpleShadow)
			{
				drop = CalcAdjustedSize(drop, _effectBounds);
			}

			DrawPie(graphics, color, bounds, angle, sweep, drop, true);
		}

		// Summary: Draw Pie's light effect.
		public void DrawPie(Graphics graphics, Color color, RectangleF bounds,
			float angle, float sweep, float drop, bool drawDropShadow)
		{
			if (bounds.Width == 0 || bounds.Height == 0)
				return;

			if (drawDropShadow && _shadowColor != Color.Empty)
			{
				using (GraphicsPath gp = new GraphicsPath())
				{
					gp.AddPie(bounds.X, bounds.Y, bounds.Width, bounds.Height, angle, sweep);
					DrawPath(graphics, gp);
				}
			}

			// Unlike DrawRoundedRect, drop is not capped here, so a drop larger than the bounds
			// inverts the rectangle.
			bounds.Inflate(-drop * 0.5f, -drop * 0.5f);

			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddPie(bounds.X, bounds.Y, bounds.Width, bounds.Height, angle, sweep);
				// With per-rect glass, the light brush is sized to the full ellipse bounds instead
				// of the slice's own smaller path bounds, so slices of one pie share a consistent
				// light.
				if (_drawGlassEffectForEachRect)
				{
					this.DrawPathInRect(graphics, color, path, bounds, drop, false);
				}
				else
				{
					this.DrawPathSized(graphics, color, path, drop, false);
				}
			}
		}

		// Summary: Draw ArcRing's light effect.
		public void DrawRing(Graphics graphics, Color color, RectangleF outside,
			RectangleF inside, float angle, float sweep)
		{
			float drop = _shadowOffset;

			if (_drawN1SimpleShadow)
			{
				drop = CalcAdjustedSize(drop, _effectBounds);
			}

			// Passes true, which reaches DrawPathInRect as its glassEffect flag and draws the drop
			// shadow there, unless per-rect glass is on.
			DrawRingWithWidth(graphics, color, outside, inside, angle, sweep, drop, true);
		}

		// Summary: Draw ArcRing's light effect.
		public void DrawRingWithWidth(Graphics graphics, Color color, RectangleF outside,
			RectangleF inside, float angle, float sweep, float drop, bool drawDropShadow)
		{
			// Any zero dimension on either ellipse skips the ring entirely.
			if (outside.Width == 0f || outside.Height == 0 || inside.Width == 0 || inside.Height == 0)
				return;

			// The outer edge moves in and the inner edge moves out by drop/2, leaving room for the
			// outset outline of width drop.
			outside.Inflate(-drop * 0.5f, -drop * 0.5f);
			inside.Inflate(drop * 0.5f, drop * 0.5f);

			using (GraphicsPath gp = new GraphicsPath())
			{
				gp.AddArc(outside.X, outside.Y, outside.Width, outside.Height, angle, sweep);
				gp.AddArc(inside.X, inside.Y, inside.Width, inside.Height, angle + sweep, -sweep);
				gp.CloseFigure();

				if (_drawGlassEffectForEachRect)
				{
					DrawPathInRect(graphics, color, gp, outside, drop, false);
				}
				else
				{
					DrawPathSized(graphics, color, gp, drop, drawDropShadow);
				}
			}
		}

		public void DrawPath(Graphics graphics, GraphicsPath gp)
		{
			DrawPathWithHalo(graphics, GetOutlineColor(), gp);
		}

		public void DrawPathWithHalo(Graphics graphics, Color color, GraphicsPath gp)
		{
			// The halo distance is _amendRatio, scaled by the bounds when scale-with-bounds is on.
			float drop = _amendRatio;

			if (_drawN1SimpleShadow)
			{
				drop = CalcAdjustedSize(drop, _effectBounds);
			}

			DrawPathWithSize(graphics, color, gp, drop);
		}

		public void DrawPathWithSize(Graphics graphics, Color color, GraphicsPath gp, float drop)
		{
			// A shadow offset under half a pixel is skipped entirely.
			if (drop < 0.5f)
				return;

			SmoothingMode orig = graphics.SmoothingMode;
			graphics.SmoothingMode = SmoothingMode.HighQuality;

			using (GraphicsPath copiedgp = new GraphicsPath())
			{
				// Works on a copy so the translation does not move the caller's path.
				copiedgp.AddPath(gp, true);
				double theta = _lightAngle * System.Math.PI / 180;
				// Offsets the shadow along the light angle: a drop of 4 at 45 degrees moves it by
				// about (2.83, 2.83).
				float x = (float)(drop * System.Math.Cos(theta));
				float y = (float)(drop * System.Math.Sin(theta));

				if (color.IsEmpty)
				{
					color = GetOutlineColor();
				}

				using (Matrix matrix = new Matrix())
				{
					matrix.Translate(x, y);
					copiedgp.Transform(matrix);
				}

				// The soft-shadow flag switches from a single solid fill to FillSoftShadow's
				// feathered rim.
				if (_amendColor)
				{
					FillSoftShadow(graphics, copiedgp, color);
				}
				else
				{
					using (SolidBrush fore = new SolidBrush(color))
					{
						graphics.FillPath(fore, copiedgp);
					}
				}
			}

			graphics.SmoothingMode = orig;
		}

		public void DrawPathGlow(Graphics graphics, Color color, GraphicsPath gp)
		{
			SmoothingMode orig = graphics.SmoothingMode;
			graphics.SmoothingMode = _mode;
			graphics.SetClip(gp, CombineMode.Exclude);

			int alpha = 20;
			// Ten outset strokes of widths 20, 18, ..., 2 with alpha (0.1 - (i - 1) * 0.005) * A,
			// going from 0.005 * A at the widest stroke to 0.095 * A at the narrowest.
			float intervalAlphaPerUnitDist = color.A * 0.1f / alpha;

			for (int i = alpha; i > 0; i -= 2)
			{
				Color c = Color.FromArgb((int)(0.1f * color.A - (i - 1) * intervalAlphaPerUnitDist), color.R, color.G, color.B);

				Pen pen = new Pen(c, i);
				pen.Alignment = PenAlignment.Outset;
				pen.LineJoin = LineJoin.Round;
				pen.StartCap = LineCap.Round;
				pen.EndCap = LineCap.Round;
				graphics.DrawPath(pen, gp);
				pen.Dispose();
			}

			graphics.ResetClip();
			graphics.SmoothingMode = orig;
		}

		private string GetShortName(string name)
		{
			if (name != null && name.Length > 0)
			{
				// Drops the last dot-separated segment: "Chart.Series1" gives "Chart". A name with
				// no dot, or whose only dot is first, gives an empty string, which GetPreset
				// treats as no preset.
				int index = name.LastIndexOf('.');
				if (index > 0)
				{
					return name.Substring(0, index);
				}
			}

			return String.Empty;
		}

		// Summary: Draw pathgradient's light effect.
		public void DrawPathPreset(Graphics graphics, Color color, GraphicsPath gp, string serializedEditorName)
		{
			// Falls back to the short-name preset only when the full-name entry exists with null
			// values; a missing full-name entry draws with the current settings.
			ParameterSet serializedEffect = GetPreset(serializedEditorName);
			float[] temp = null;

			if (serializedEffect != null)
			{
				float[] tmp = serializedEffect.Values;

				if (tmp == null)
				{
					ParameterSet se = GetPreset(GetShortName(serializedEditorName));
					if (se != null)
					{
						tmp = se.Values;
					}
				}

				if (tmp != null)
				{
					temp = GetFullSettings();
					SetFullSettings(tmp);
				}
			}

			DrawPathEdge(graphics, color, gp);

			if (temp != null)
			{
				SetFullSettings(temp);
			}
		}

		// Summary: Draw pathgradient's light effect.
		public void DrawPathEdge(Graphics graphics, Color color, GraphicsPath gp)
		{
			// Draws with the glass effect on, so the drop shadow is included.
			float offset = _shadowOffset;

			if (_drawN1SimpleShadow)
			{
				offset = CalcAdjustedSize(offset, _effectBounds);
			}

			DrawPathSized(graphics, color, gp, offset, true);
		}

		// Summary: Draw pathgradient's light effect.
		public void DrawPathSized(Graphics graphics, Color color, GraphicsPath gp, float drop, bool glassEffect)
		{
			// An empty rectangle tells DrawPathInRect to size the light brush to the path's own
			// bounds.
			DrawPathInRect(graphics, color, gp, RectangleF.Empty, drop, glassEffect);
		}

		public void DrawPathInRect(Graphics graphics, Color color, GraphicsPath gp, RectangleF bounds, float drop, bool glassEffect)
		{
			// Paths with one point or fewer are skipped.
			if (gp.PointCount <= 1)
				return;

			SmoothingMode orig = graphics.SmoothingMode;
			graphics.SmoothingMode = _mode;

			// The original alpha is kept before the HSB adjustment and reapplied to each derived
			// color.
			int bottom = color.A;
			color = AmendColor_Shadow(color);

			if (glassEffect && _shadowColor != Color.Empty)
			{
				DrawPath(graphics, gp);
			}

			RectangleF r = gp.GetBounds();

			if (r.Width == 0 || r.Height == 0)
				return;

			// Three shades from the adjusted color: a darker one for the outline start, a
			// half-lighter middle and a fully lightened one.
			Color topColor = Color.FromArgb(bottom, ControlPaint.Dark(color, 0.5f));
			Color middleColor = Color.FromArgb(bottom, ControlPaint.Light(color, 0.5f));
			Color bottomColor = Color.FromArgb(bottom, ControlPaint.Light(color, 1f));

			using (
				LinearGradientBrush brush = (EdgeWidth > 0 ?
					new LinearGradientBrush(r, bottomColor, middleColor, _lightAngle) :
					new LinearGradientBrush(r, middleColor, color, _lightAngle)))
			{
				brush.GammaCorrection = _gammaCorrection;

				graphics.FillPath(brush, gp);
			}

			// fill.
			if (_lightColor != Color.Transparent)
			{
				Brush brush2 = GetCurrentBrushByLightShape(bounds.IsEmpty ? r : bounds);
				try
				{
					graphics.FillPath(brush2, gp);
				}
				finally
				{
					if (brush2 != null) brush2.Dispose();
				}
			}

			//outline.
			if (EdgeWidth > 0)
			{
				// Widens the gradient area by drop so the gradient spans the outset stroke.
				r.Inflate(drop, drop);

				using (
					LinearGradientBrush brush = new LinearGradientBrush(r, topColor, middleColor, _lightAngle))
				{
					brush.GammaCorrection = _gammaCorrection;
					using (Pen pen = new Pen(brush, drop))
					{
						pen.Alignment = PenAlignment.Outset;
						pen.LineJoin = LineJoin.Round;
						pen.StartCap = LineCap.Round;
						pen.EndCap = LineCap.Round;
						graphics.DrawPath(pen, gp);
					}
				}
			}

			graphics.SmoothingMode = orig;
		}

		// Summary: Draw text with colorful effect.
		public void DrawTextPreset(Graphics graphics, string text, Font font, Color color, RectangleF rect, string serializedEditorName)
		{
			// Uses the same full-name then short-name preset lookup as DrawPathPreset, and
			// restores the settings after drawing.
			ParameterSet serializedEffect = GetPreset(serializedEditorName);
			float[] temp = null;

			if (serializedEffect != null)
			{
				float[] tmp = serializedEffect.Values;

				if (tmp == null)
				{
					ParameterSet se = GetPreset(GetShortName(serializedEditorName));
					if (se != null)
					{
						tmp = se.Values;
					}
				}

				if (tmp != null)
				{
					temp = GetFullSettings();
					SetFullSettings(tmp);
				}
			}

			DrawText(graphics, text, font, color, rect);

			if (temp != null)
			{
				SetFullSettings(temp);
			}
		}

		// Summary: Draw text with colorful effect.
		public void DrawText(Graphics graphics, string text, Font font, Color color, RectangleF rect)
		{
			// Builds a centered text outline in points and draws it through DrawPathEdge, which
			// applies the gradient body, light, outline and shadow.
			using (GraphicsPath gp = new GraphicsPath())
			{
				using (StringFormat sf = new StringFormat())
				{
					sf.Alignment = StringAlignment.Center;
					sf.LineAlignment = StringAlignment.Center;

					// Converts pixel coordinates to points, because the path is drawn with
					// PageUnit set to Point: at 96 DPI the factor is 0.75, so a rect 200 pixels
					// wide becomes 150 points.
					float f = (float)(72.0d / graphics.DpiX);
					float r = (float)(72.0d / graphics.DpiY);

					// Above 120 DPI, when the target's DPI differs from the screen device context,
					// a fixed factor of 0.72 replaces the DPI-based one.
					if (Math.Min(graphics.DpiX, graphics.DpiY) > 120)
					{
						using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
						{
							if (g.DpiX != graphics.DpiX || g.DpiY != graphics.DpiY)
							{
								f = r = 0.72f;
							}
						}
					}

					RectangleF r74 = new RectangleF(rect.X * f, rect.Y * r, rect.Width * f, rect.Height * r);

					gp.AddString(text, font.FontFamily, (int)font.Style, font.SizeInPoints, r74, sf);

					// The page unit is switched only around the draw and restored afterward.
					GraphicsUnit orgi = graphics.PageUnit;
					graphics.PageUnit = GraphicsUnit.Point;
					DrawPathEdge(graphics, color, gp);
					graphics.PageUnit = orgi;
				}
			}
		}

		public override string ToString()
		{
			return "SmartPainter";
		}

		public string GetSettingsText()
		{
			// Produces the 20 full settings as invariant-culture values joined by commas.
			float[] curPara = GetFullSettings();
			return GetParameterString(curPara);
		}

		public void SetSettingsText(string s)
		{
			float[] curPara = GetParameters(s);
			// Input with fewer than 20 values, or that parses to null, leaves the settings
			// unchanged.
			SetFullSettings(curPara);
		}

		public string GetPresetsText()
		{
			// Format: the full settings, then ";name=values" for each preset that is enabled or
			// has values. An enabled preset without values is written as "name=".
			float[] curPara = GetFullSettings();
			string s = GetParameterString(curPara);

			if (_serializedEffects != null && _serializedEffects.Count > 0)
			{
				StringBuilder sb = new StringBuilder(s);

				IDictionaryEnumerator enumerator = _serializedEffects.GetEnumerator();

				while (enumerator.MoveNext())
				{
					DictionaryEntry pair = (DictionaryEntry)enumerator.Current;
					ParameterSet serializedEffect = pair.Value as ParameterSet;

					if (serializedEffect != null)
					{
						if (serializedEffect.Enabled || serializedEffect.Values != null)
						{
							sb.Append(";");
							sb.AppendFormat("{0}={1}", serializedEffect.Name, GetParameterString(serializedEffect.Values));
						}
					}
				}

				s = sb.ToString();
			}

			return s;
		}

		public void SetPresetsText(string effectStr)
		{
			// The first segment always holds the main settings. The following segments are
			// presets, read in the format GetPresetsText writes.
			string[] effects = effectStr.Split(';');
			if (effects.Length > 0)
			{
				float[] defaultEffectParameters = GetParameters(effects[0]);
				SetFullSettings(defaultEffectParameters);

				if (_serializedEffects != null)
				{
					// Existing presets are cleared but kept as keys, so presets missing from the
					// text stay disabled with no values.
					IDictionaryEnumerator enumerator = _serializedEffects.GetEnumerator();

					while (enumerator.MoveNext())
					{
						DictionaryEntry pair = (DictionaryEntry)enumerator.Current;
						ParameterSet serializedEffect = pair.Value as ParameterSet;
						serializedEffect.Enabled = false;
						serializedEffect.Values = null;
					}
				}

				for (int i = 1; i < effects.Length; i++)
				{
					string tmp = effects[i];
					string[] values = tmp.Split('=');
					// Segments without exactly one '=' are skipped.
					if (values.Length == 2)
					{
						float[] paras = GetParameters(values[1]);
						SetPreset(values[0], paras);
						// "name=" with nothing after it marks an enabled preset without values,
						// matching how GetPresetsText writes one.
						if (values[1].Length == 0)
						{
							GetPreset(values[0]).Enabled = true;
						}
					}
				}
			}
		}

		public string GetBasicSettingsText()
		{
			float[] curPara = GetBasicSettings();
			return GetParameterString(curPara);
		}

		public void SetBasicSettingsText(string s)
		{
			float[] curPara = GetParameters(s);
			SetBasicSettings(curPara);
		}

		public static int GetPresetCount()
		{
			return ParameterSet.GetPresets().Length;
		}

		public void ApplyPreset(int index)
		{
			// Built-in presets carry only basic settings; an index out of range throws, and no
			// EffectChanged is raised.
			if (index < 0 || index > ParameterSet.GetPresets().Length - 1)
			{
				throw new ArgumentException();
			}

			SetBasicSettings(ParameterSet.GetPresets()[index].Values);
		}

		internal void RestoreDefaults()
		{
			if (_defaultEffectParameters != null)
			{
				// Restores only the main settings from the shared snapshot; named presets are left
				// untouched.
				SetFullSettings(_defaultEffectParameters);
			}
		}

		internal void ResetPresets()
		{
			// Resets the main settings, then clears each preset's flag and values while keeping
			// its name in the table.
			if (_defaultEffectParameters != null)
			{
				SetFullSettings(_defaultEffectParameters);
			}

			if (_serializedEffects != null && _serializedEffects.Count > 0)
			{
				IDictionaryEnumerator enumerator = _serializedEffects.GetEnumerator();

				while (enumerator.MoveNext())
				{
					DictionaryEntry pair = (DictionaryEntry)enumerator.Current;
					ParameterSet serializedEffect = pair.Value as ParameterSet;

					if (serializedEffect != null)
					{
						serializedEffect.Enabled = false;
						serializedEffect.Values = null;
					}
				}
			}
		}
	}
}
