/*
 * An immutable blend point made of a float position and a color, each a theme value that can refer
 * to another ThemeItem. Serialization omits a value equal to its default (position Zero, color
 * White), and SerializeReset restores those defaults so omitted values read back correctly.
 * Reference replacement returns a new item rather than changing this one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using C1.Win.C1Themes.Serialization;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeColorBlendItem : ThemeCollectionItem
	{
		const string c_propPosition = "Position";
		const string c_propColor = "Color";
		static readonly ThemeFloatValue s_position_default = ThemeFloatValue.Zero;
		static readonly ThemeColorValue s_color_default = ThemeColorValue.White;

		/// <summary>
		/// Both fields start at the shared defaults, so the parameterless constructor yields
		/// position Zero and color White.
		/// </summary>
		ThemeFloatValue m_position = s_position_default;
		ThemeColorValue m_color = s_color_default;

		public ThemeColorBlendItem()
		{
		}
		public ThemeColorBlendItem(ThemeFloatValue position, ThemeColorValue color)
		{
			m_position = position;
			m_color = color;
		}
		public ThemeColorBlendItem(float position, System.Drawing.Color color) : this(new ThemeFloatValue(position), new ThemeColorValue(color)) { }

		#region Serialization

		/// <summary>
		/// Both defaults must be restored here, because SerializeWrite skips default values and a
		/// read only sets the properties present.
		/// </summary>
		protected override void SerializeReset()
		{
			m_position = s_position_default;
			m_color = s_color_default;
		}
		protected override void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propPosition: m_position = (ThemeFloatValue)serializer.ReadObject(typeof(ThemeFloatValue)); break;
				case c_propColor: m_color = (ThemeColorValue)serializer.ReadObject(typeof(ThemeColorValue)); break;
				default: base.SerializeReadProp(serializer, propName, type, objectName); break;
			}
		}
		protected override void SerializeWrite(Serializer serializer)
		{
			if (!m_position.Equals(s_position_default))
				serializer.WriteObjectProp(c_propPosition, m_position, false);
			if (!m_color.Equals(s_color_default))
				serializer.WriteObjectProp(c_propColor, m_color, false);
			base.SerializeWrite(serializer);
		}

		#endregion

		#region IThemeItemRefOwner

		public override bool IsStateEqual(object obj)
		{
			ThemeColorBlendItem other = obj as ThemeColorBlendItem;
			if (other == null)
				return false;
			// Compares state through each value's IsStateEqual, while Equals below compares the
			// values with Equals.
			return m_position.IsStateEqual(other.m_position) && m_color.IsStateEqual(other.m_color);
		}
		public override bool ContainsReference(ThemeItem r)
		{
			return m_position.Ref == r || m_color.Ref == r;
		}
		/// <summary>
		/// Adds each non-null Ref; if both values refer to the same item, that item is added twice.
		/// </summary>
		public override void GetReferences(List<ThemeItem> references)
		{
			if (m_position.Ref != null)
				references.Add((ThemeItem)m_position.Ref);
			if (m_color.Ref != null)
				references.Add((ThemeItem)m_color.Ref);
		}
		public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			// Returns this when neither value refers to oldRef. Otherwise only the matching value
			// is rebuilt around newRef: a color referring to oldRef becomes new
			// ThemeColorValue(newRef) while the position is kept.
			if (m_position.Ref != oldRef && m_color.Ref != oldRef)
				return this;
			ThemeFloatValue p = m_position.Ref == oldRef ? new ThemeFloatValue(newRef) : m_position;
			ThemeColorValue c = m_color.Ref == oldRef ? new ThemeColorValue(newRef) : m_color;
			return new ThemeColorBlendItem(p, c);
		}

		#endregion

		#region Object

		public override int GetHashCode()
		{
			return m_position.GetHashCode() ^ m_color.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ThemeColorBlendItem other = obj as ThemeColorBlendItem;
			if (other == null)
				return false;
			return m_position.Equals(other.m_position) && m_color.Equals(other.m_color);
		}
		#endregion

		public ThemeFloatValue Position { get { return m_position; } }
		public ThemeColorValue Color { get { return m_color; } }
	}
}
