/*
 * One blend stop in a theme collection, made of a position and a factor. Each is a ThemeFloatValue
 * built either from a number or from another theme property held in Ref. Both default to
 * ThemeFloatValue.Zero, are restored to it on reset, and are written only when they differ from
 * it. There are no setters; ReplaceReference builds a new item instead of changing this one.
 * Equals and GetHashCode combine both values, while IsStateEqual compares them through
 * ThemeFloatValue.IsStateEqual.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ThemeBlendItem : ThemeCollectionItem
	{
		private const string c_propPosition		= "Position";
		private const string c_propFactor		= "Factor";

		private static readonly ThemeFloatValue c_defaultPosition	= ThemeFloatValue.Zero;
		private static readonly ThemeFloatValue c_defaultFactor		= ThemeFloatValue.Zero;

		private ThemeFloatValue		_position		= c_defaultPosition;
		private ThemeFloatValue		_factor			= c_defaultFactor;

		public ThemeBlendItem()
		{
		}

		public ThemeBlendItem(ThemeFloatValue position, ThemeFloatValue factor)
		{
			_position	= position;
			_factor		= factor;
		}

		public ThemeBlendItem(float position, float factor)
			: this (new ThemeFloatValue(position), new ThemeFloatValue(factor))
		{	
		}

		#region ** Serialization

		protected override void SerializeReset()
		{
			_position = c_defaultPosition;
			_factor = c_defaultFactor;
		}

		protected override void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			switch (propName)
			{
				case c_propPosition:
					_position = (ThemeFloatValue)serializer.ReadObject(typeof(ThemeFloatValue));
					break;
				case c_propFactor:
					_factor = (ThemeFloatValue)serializer.ReadObject(typeof(ThemeFloatValue));
					break;
				default:
					base.SerializeReadProp(serializer, propName, type, objectName);
					break;
			}
		}

		protected override void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			if (!_position.Equals(c_defaultPosition))
				serializer.WriteObjectProp(c_propPosition, _position, false);

			if (!_factor.Equals(c_defaultFactor))
				serializer.WriteObjectProp(c_propFactor, _factor, false);

			base.SerializeWrite(serializer);
		}

		#endregion

		#region ** IsStateEqual

		public override bool IsStateEqual(object obj)
		{
			ThemeBlendItem s = obj as ThemeBlendItem;
			if (s == null)
				return false;

			return _position.IsStateEqual(s._position) && _factor.IsStateEqual(s._factor);
		}
		#endregion

		#region ** references

		public override bool ContainsReference(ThemeItem r)
		{
			// With r null, this returns true when either value has no reference, because Ref is
			// compared with ==.
			return (_position.Ref == r || _factor.Ref == r);
		}

		public override void GetReferences(List<ThemeItem> references)
		{
			if (_position.Ref != null)
				references.Add(_position.Ref);
			
			if (_factor.Ref != null)
				references.Add(_factor.Ref);
		}

		/// <summary>
		/// Returns this unchanged when neither value refers to oldRef. Otherwise it returns a new
		/// item in which each matching value now refers to newRef. For example, if only Factor
		/// matches, Position is kept and Factor is swapped.
		/// </summary>
		public override object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			if (_position.Ref != oldRef && _factor.Ref != oldRef)
				return this;

			// The cast requires newRef to be a ThemePropBase; any other ThemeItem throws
			// InvalidCastException.
			ThemeFloatValue position	= _position.Ref == oldRef ? new ThemeFloatValue((ThemePropBase)newRef) : _position;
			ThemeFloatValue factor		= _factor.Ref == oldRef ? new ThemeFloatValue((ThemePropBase)newRef) : _factor;
			return new ThemeBlendItem(position, factor);
		}
		#endregion

		#region ** overridden

		public override int GetHashCode()
		{
			// XOR of the two hashes, consistent with Equals comparing both values.
			return _position.GetHashCode() ^ _factor.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ThemeBlendItem s = obj as ThemeBlendItem;
			if (s == null)
				return false;

			return _position.Equals(s._position) && _factor.Equals(s._factor);
		}
		
		#endregion

		public ThemeFloatValue Position { get { return _position; } }

		public ThemeFloatValue Factor { get { return _factor; } }
	}
}
