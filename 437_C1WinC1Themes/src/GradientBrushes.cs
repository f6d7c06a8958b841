/*
 * Defines two abstract bases, one for the colors of a gradient background and one for its mode,
 * built the same way. Each routes the serializer's explicit ISerializable calls (Reset, ReadProp,
 * Write) to protected abstract hooks that a subclass supplies, and leaves AfterDeserialization
 * empty. Each also declares conversion to another background type and the tracking and swapping of
 * ThemeItem references. GradientColors adds a helper that turns its default solid color into a
 * nullable Color.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Collections.Generic;

using C1.Win.C1Themes.Serialization;


namespace C1.Win.C1Themes
{
	public abstract class GradientColors : ISerializable, IThemeItemRefOwner
	{
		protected abstract void SerializeReset();
		
		protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);
		
		protected abstract void SerializeWrite(Serializer serializer);

		public abstract ThemeColorValue GetDefSolidColor();
		/// <summary>
		/// Unwraps the ThemeColorValue from GetDefSolidColor: its Value when HasValue is true,
		/// otherwise null, so callers can test for a missing color with a plain Color?.
		/// </summary>
		public Color? GetSolidColor() 
		{
			ThemeColorValue c = GetDefSolidColor();
			return c.HasValue ? c.Value : (Color?)null;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract GradientColors Convert(ThemeBackgroundType newType);
		public abstract bool Valid { get; }

		public abstract ThemeBackgroundType GradientType { get; }

		/// <summary>
		/// Explicit interface members keep these serializer entry points off the public surface, so
		/// a subclass customizes them only through the protected Serialize hooks.
		/// </summary>
		void ISerializable.Reset()
		{
			SerializeReset();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			SerializeReadProp(serializer, propName, type, objectName);
		}

		void ISerializable.Write(Serializer serializer)
		{
			SerializeWrite(serializer);
		}

		/// <summary>
		/// Nothing runs after loading, and this member is not virtual, so a subclass cannot add a
		/// post-deserialization step here.
		/// </summary>
		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool IsStateEqual(object obj);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void GetReferences(List<ThemeItem> references);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool ContainsReference(ThemeItem r);
	}

	public abstract class GradientModeBase : ISerializable, IThemeItemRefOwner
	{
		protected abstract void SerializeReset();
		protected abstract void SerializeReadProp(Serializer serializer, string propName, Type type, string objectName);
		protected abstract void SerializeWrite(Serializer serializer);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract GradientModeBase Convert(ThemeBackgroundType newType);
		public abstract bool Valid { get; }

		public abstract ThemeBackgroundType GradientType { get; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool IsStateEqual(object obj);

		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract bool ContainsReference(ThemeItem r);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract void GetReferences(List<ThemeItem> references);
		[EditorBrowsable(EditorBrowsableState.Never)]
		public abstract object ReplaceReference(ThemeItem oldRef, ThemeItem newRef);

		#region ISerializable Members

		void ISerializable.Reset()
		{
			SerializeReset();
		}

		void ISerializable.ReadProp(Serializer serializer, string propName, Type type, string objectName)
		{
			SerializeReadProp(serializer, propName, type, objectName);
		}

		void ISerializable.Write(Serializer serializer)
		{
			SerializeWrite(serializer);
		}

		/// <summary>
		/// Intentionally empty, as in GradientColors; no step follows reading properties.
		/// </summary>
		void ISerializable.AfterDeserialization(Serializer serializer)
		{
		}

		#endregion
	}
}
