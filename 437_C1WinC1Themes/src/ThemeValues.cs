// Written for this build from their callers (the gradients, blends, backgrounds and properties of parts 437 and
// 257, C1Theme): the values held inside theme properties. A ThemeXxxValue holds either a constant value or a
// reference to a theme property whose value it takes; ThemeFont, ThemeColorBlend and the backgrounds
// (ThemeBackground, ThemeSolidBackground) are the value types of font, color-blend and background properties.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// A value that is either constant or taken from a referenced theme property.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeValue<T> : ISerializable, IThemeItemRefOwner
	{
		const string c_propValue = "Value";
		const string c_propRef = "Ref";

		T m_Value;
		bool m_IsConst;
		ThemeItem m_Ref;

		protected ThemeValue()
		{
		}

		protected ThemeValue(T value)
		{
			m_Value = value;
			m_IsConst = true;
		}

		protected ThemeValue(ThemeItem reference)
		{
			m_Ref = reference;
		}

		/// <summary>Creates a value of the same type referring to the specified item.</summary>
		protected abstract ThemeValue<T> CreateRef(ThemeItem reference);

		/// <summary>Reads the constant value.</summary>
		protected abstract T ReadValue(Serializer serializer);

		/// <summary>Writes the constant value.</summary>
		protected abstract void WriteValue(Serializer serializer, string propName, T value);

		/// <summary>Gets the referenced property; null for a constant value.</summary>
		public ThemeItem Ref
		{
			get { return m_Ref; }
		}

		/// <summary>Gets a value indicating whether the value can be resolved.</summary>
		public bool HasValue
		{
			get
			{
				T value;
				return TryGetValue(out value);
			}
		}

		/// <summary>Gets the value; throws when it can not be resolved.</summary>
		public T Value
		{
			get
			{
				T value;
				if (!TryGetValue(out value))
				{
					throw new Exception(string.Format(Strings.ValueNotExists, m_Ref == null ? string.Empty : m_Ref.FullName));
				}
				return value;
			}
		}

		/// <summary>Resolves the value: the constant, or the value of the referenced property.</summary>
		public bool TryGetValue(out T value)
		{
			if (m_IsConst)
			{
				value = m_Value;
				return true;
			}
			ThemePropBase prop = m_Ref as ThemePropBase;
			if (prop != null && prop.HasValue && prop.Value is T)
			{
				value = (T)prop.Value;
				return true;
			}
			value = default(T);
			return false;
		}

		public override bool Equals(object obj)
		{
			ThemeValue<T> o = obj as ThemeValue<T>;
			if (o == null || o.GetType() != GetType() || o.m_IsConst != m_IsConst)
			{
				return false;
			}
			if (m_IsConst)
			{
				return object.Equals(m_Value, o.m_Value);
			}
			return Utils.Utils.IsRefPathEqual(m_Ref, o.m_Ref);
		}

		public override int GetHashCode()
		{
			if (m_IsConst)
			{
				return m_Value == null ? 0 : m_Value.GetHashCode();
			}
			return m_Ref == null || m_Ref.FullName == null ? 0 : m_Ref.FullName.GetHashCode();
		}

		#region IThemeItemRefOwner
		public bool IsStateEqual(object obj)
		{
			return Equals(obj);
		}

		public bool ContainsReference(ThemeItem r)
		{
			return m_Ref != null && m_Ref == r;
		}

		public void GetReferences(List<ThemeItem> references)
		{
			if (m_Ref != null)
			{
				references.Add(m_Ref);
			}
		}

		public object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			if (!ContainsReference(oldRef))
			{
				return this;
			}
			return CreateRef(newRef);
		}
		#endregion

		#region ISerializable
		void ISerializable.Reset()
		{
			m_Value = default(T);
			m_IsConst = false;
			m_Ref = null;
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propValue:
					m_Value = ReadValue(serializer);
					m_IsConst = true;
					break;
				case c_propRef:
					serializer.ReadRef(delegate(Serializer s, object target) { m_Ref = target as ThemeItem; });
					break;
			}
		}

		void ISerializable.Write(Serializer serializer)
		{
			if (m_IsConst)
			{
				WriteValue(serializer, c_propValue, m_Value);
			}
			else if (m_Ref != null)
			{
				serializer.WriteRefProp(c_propRef, m_Ref);
			}
		}

		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}
		#endregion
	}

	/// <summary>A color value.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeColorValue : ThemeValue<Color>
	{
		public static readonly ThemeColorValue White = new ThemeColorValue(Color.White);
		public static readonly ThemeColorValue Transparent = new ThemeColorValue(Color.Transparent);

		public ThemeColorValue() { }
		public ThemeColorValue(Color value) : base(value) { }
		public ThemeColorValue(ThemeItem reference) : base(reference) { }

		protected override ThemeValue<Color> CreateRef(ThemeItem reference) { return new ThemeColorValue(reference); }
		protected override Color ReadValue(Serializer serializer) { return serializer.ReadColor(); }
		protected override void WriteValue(Serializer serializer, string propName, Color value) { serializer.WriteColorProp(propName, value); }
	}

	/// <summary>A floating point value.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeFloatValue : ThemeValue<float>
	{
		public static readonly ThemeFloatValue Zero = new ThemeFloatValue(0f);
		public static readonly ThemeFloatValue One = new ThemeFloatValue(1f);

		public ThemeFloatValue() { }
		public ThemeFloatValue(float value) : base(value) { }
		public ThemeFloatValue(ThemeItem reference) : base(reference) { }

		protected override ThemeValue<float> CreateRef(ThemeItem reference) { return new ThemeFloatValue(reference); }
		protected override float ReadValue(Serializer serializer) { return serializer.ReadFloat(); }
		protected override void WriteValue(Serializer serializer, string propName, float value) { serializer.WriteFloatProp(propName, value); }
	}

	/// <summary>A gradient center value.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeGradientCenterValue : ThemeValue<Point>
	{
		public static readonly ThemeGradientCenterValue Default = new ThemeGradientCenterValue(new Point(50, 50));

		public ThemeGradientCenterValue() { }
		public ThemeGradientCenterValue(Point value) : base(value) { }
		public ThemeGradientCenterValue(ThemeItem reference) : base(reference) { }

		protected override ThemeValue<Point> CreateRef(ThemeItem reference) { return new ThemeGradientCenterValue(reference); }
		protected override Point ReadValue(Serializer serializer) { return serializer.ReadPoint(); }
		protected override void WriteValue(Serializer serializer, string propName, Point value) { serializer.WritePointProp(propName, value); }
	}

	/// <summary>An enumeration value.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeEnumValue<T> : ThemeValue<T> where T : struct
	{
		public ThemeEnumValue() { }
		public ThemeEnumValue(T value) : base(value) { }
		public ThemeEnumValue(ThemeItem reference) : base(reference) { }

		protected override ThemeValue<T> CreateRef(ThemeItem reference) { return new ThemeEnumValue<T>(reference); }
		protected override T ReadValue(Serializer serializer) { return (T)serializer.ReadEnum(typeof(T)); }
		protected override void WriteValue(Serializer serializer, string propName, T value) { serializer.WriteEnumProp(propName, value); }
	}

	/// <summary>A blend value.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeBlendValue : ThemeValue<ThemeBlend>
	{
		public static readonly ThemeBlendValue Default = new ThemeBlendValue(ThemeBlend.Default);

		public ThemeBlendValue() { }
		public ThemeBlendValue(ThemeBlend value) : base(value) { }
		public ThemeBlendValue(ThemeItem reference) : base(reference) { }

		protected override ThemeValue<ThemeBlend> CreateRef(ThemeItem reference) { return new ThemeBlendValue(reference); }
		protected override ThemeBlend ReadValue(Serializer serializer) { return (ThemeBlend)serializer.ReadObject(typeof(ThemeBlend)); }
		protected override void WriteValue(Serializer serializer, string propName, ThemeBlend value) { serializer.WriteObjectProp(propName, value, false); }
	}

	/// <summary>A color blend value.</summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeColorBlendValue : ThemeValue<ThemeColorBlend>
	{
		public static readonly ThemeColorBlendValue Default = new ThemeColorBlendValue(new ThemeColorBlend(
			new ThemeColorBlendItem(0f, Color.White), new ThemeColorBlendItem(1f, Color.White)));

		public ThemeColorBlendValue() { }
		public ThemeColorBlendValue(ThemeColorBlend value) : base(value) { }
		public ThemeColorBlendValue(ThemeItem reference) : base(reference) { }

		protected override ThemeValue<ThemeColorBlend> CreateRef(ThemeItem reference) { return new ThemeColorBlendValue(reference); }
		protected override ThemeColorBlend ReadValue(Serializer serializer) { return (ThemeColorBlend)serializer.ReadObject(typeof(ThemeColorBlend)); }
		protected override void WriteValue(Serializer serializer, string propName, ThemeColorBlend value) { serializer.WriteObjectProp(propName, value, false); }
	}

	/// <summary>
	/// A color blend: colors at positions from 0 to 1.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeColorBlend : ThemeCollection<ThemeColorBlendItem>
	{
		public ThemeColorBlend() { }
		public ThemeColorBlend(params ThemeColorBlendItem[] items) : base(items) { }

		protected override ThemeCollection<ThemeColorBlendItem> CreateInstance()
		{
			return new ThemeColorBlend();
		}

		/// <summary>
		/// Gets a value indicating whether the blend has two stops or more, each resolving to a position
		/// from 0 to 1 and a color.
		/// </summary>
		public bool Valid
		{
			get
			{
				if (Count < 2)
					return false;
				foreach (ThemeColorBlendItem i in this)
				{
					float position;
					if (!i.Position.TryGetValue(out position) || position < 0 || position > 1)
						return false;
					if (!i.Color.HasValue)
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Converts the blend to a <see cref="ColorBlend"/>; missing ends are given the first and last colors.
		/// </summary>
		public ColorBlend ToColorBlend()
		{
			if (!Valid)
				throw new Exception(Strings.C1Theme.InvalidBlend);

			List<float> pl = new List<float>();
			List<Color> cl = new List<Color>();
			foreach (ThemeColorBlendItem i in this)
			{
				pl.Add(i.Position.Value);
				cl.Add(i.Color.Value);
			}
			if (pl[0] != 0)
			{
				pl.Insert(0, 0);
				cl.Insert(0, cl[0]);
			}
			if (pl[pl.Count - 1] != 1)
			{
				pl.Add(1);
				cl.Add(cl[cl.Count - 1]);
			}
			ColorBlend cb = new ColorBlend(pl.Count);
			cb.Positions = pl.ToArray();
			cb.Colors = cl.ToArray();
			return cb;
		}

		public static implicit operator ColorBlend(ThemeColorBlend value)
		{
			return value == null ? null : value.ToColorBlend();
		}
	}

	/// <summary>
	/// A font: name, size in points and style.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeFont
	{
		readonly string m_Name;
		readonly float m_Size;
		readonly FontStyle m_Style;

		public ThemeFont(string name, float size, bool bold, bool italic, bool underline, bool strikeout)
		{
			m_Name = name;
			m_Size = size;
			m_Style = (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0)
				| (underline ? FontStyle.Underline : 0) | (strikeout ? FontStyle.Strikeout : 0);
		}

		public string Name { get { return m_Name; } }
		public float Size { get { return m_Size; } }
		public FontStyle Style { get { return m_Style; } }

		public override bool Equals(object obj)
		{
			ThemeFont f = obj as ThemeFont;
			return f != null && f.m_Name == m_Name && f.m_Size == m_Size && f.m_Style == m_Style;
		}

		public override int GetHashCode()
		{
			return (m_Name == null ? 0 : m_Name.GetHashCode()) ^ m_Size.GetHashCode() ^ (int)m_Style;
		}

		public static implicit operator Font(ThemeFont value)
		{
			return value == null ? null : new Font(value.m_Name, value.m_Size, value.m_Style);
		}

		public static implicit operator ThemeFont(Font value)
		{
			return value == null ? null : new ThemeFont(value.Name, value.SizeInPoints, value.Bold, value.Italic, value.Underline, value.Strikeout);
		}
	}

	/// <summary>
	/// Flags of background properties.
	/// </summary>
	[Flags]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public enum BackgroundFlags
	{
		None = 0,
		AllowTransparent = 1,
	}

	/// <summary>
	/// Base class of backgrounds.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeBackground : ISerializable, IThemeItemRefOwner
	{
		/// <summary>A transparent solid background.</summary>
		public static readonly ThemeBackground Transparent = new ThemeSolidBackground(ThemeColorValue.Transparent);

		protected virtual void SerializeReset() { }
		protected virtual void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName) { }
		protected virtual void SerializeWrite(Serializer serializer) { }

		public abstract bool IsStateEqual(object obj);
		public abstract bool ContainsReference(ThemeItem r);
		public abstract void GetReferences(List<ThemeItem> references);
		public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

		/// <summary>Gets the color used where a solid color is needed; null if it does not resolve.</summary>
		public abstract Color? GetSolidColor();

		/// <summary>Converts the background into one of the specified type.</summary>
		public abstract ThemeBackground Convert(ThemeBackgroundType newType);

		/// <summary>Gets the brush painting the background; null if its values do not resolve.</summary>
		public abstract ThemeBrushBase GetBrush();

		public abstract ThemeBackgroundType BackgroundType { get; }

		public abstract bool Valid { get; }

		/// <summary>
		/// Returns the background itself when its type is among the allowed ones, else the background
		/// converted to the allowed types.
		/// </summary>
		public ThemeBackground CheckBackgroundType(ThemeBackgroundType allowedTypes)
		{
			if ((BackgroundType & allowedTypes) == BackgroundType)
			{
				return this;
			}
			return Convert(allowedTypes);
		}

		void ISerializable.Reset() { SerializeReset(); }
		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName) { SerializeReadProp(serializer, propName, type, objectName); }
		void ISerializable.Write(Serializer serializer) { SerializeWrite(serializer); }
		void ISerializable.AfterDeserialization(Serializer serializer) { }
	}

	/// <summary>
	/// A solid background.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeSolidBackground : ThemeBackground
	{
		const string c_str_Color = "Color";

		ThemeColorValue m_Color = ThemeColorValue.Transparent;

		public ThemeSolidBackground() { }

		public ThemeSolidBackground(ThemeColorValue color)
		{
			if (color == null)
				throw new ArgumentException();
			m_Color = color;
		}

		protected override void SerializeReset()
		{
			m_Color = ThemeColorValue.Transparent;
		}

		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			if (propName == c_str_Color)
				m_Color = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue));
		}

		protected override void SerializeWrite(Serializer serializer)
		{
			serializer.WriteObjectProp(c_str_Color, m_Color, false);
		}

		public override bool IsStateEqual(object obj)
		{
			ThemeSolidBackground o = obj as ThemeSolidBackground;
			return o != null && m_Color.IsStateEqual(o.m_Color);
		}

		public override bool ContainsReference(ThemeItem r) { return m_Color.ContainsReference(r); }
		public override void GetReferences(List<ThemeItem> references) { m_Color.GetReferences(references); }

		public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			if (!ContainsReference(oldRef)) return this;
			return new ThemeSolidBackground((ThemeColorValue)m_Color.ReplaceReference(oldRef, newRef));
		}

		public override bool Equals(object obj)
		{
			ThemeSolidBackground o = obj as ThemeSolidBackground;
			return o != null && m_Color.Equals(o.m_Color);
		}

		public override int GetHashCode() { return m_Color.GetHashCode(); }

		public override Color? GetSolidColor()
		{
			if (m_Color.HasValue) return m_Color.Value;
			return null;
		}

		public override ThemeBackground Convert(ThemeBackgroundType newType)
		{
			if ((newType & ThemeBackgroundType.Solid) != 0) return this;
			// a gradient of the solid color at both ends
			ThemeGradientBackground gb = new ThemeGradientBackground(m_Color, new TwoColorGradient(m_Color, m_Color), LinearGradient.Horizontal);
			return gb.Convert(newType);
		}

		public override ThemeBrushBase GetBrush()
		{
			Color color;
			if (!m_Color.TryGetValue(out color)) return null;
			return new ThemeSolidBrush(color);
		}

		public override ThemeBackgroundType BackgroundType { get { return ThemeBackgroundType.Solid; } }

		public override bool Valid { get { return m_Color.HasValue; } }

		public ThemeColorValue Color { get { return m_Color; } }
	}
}
