/*
 * Abstract base for items stored in theme collections. The explicit ISerializable members forward
 * each serializer call to a protected virtual hook, so subclasses override the hooks rather than
 * the interface. The default hooks do nothing, with two exceptions. Reading skips the current
 * element for any name a subclass does not handle, and the reference hooks report no references
 * and return the item itself.
 */
using System;
using System.Collections.Generic;
using C1.Win.C1Themes.Serialization;
using System.ComponentModel;

namespace C1.Win.C1Themes
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ThemeCollectionItem : ISerializable, IThemeItemRefOwner
	{
		public abstract bool IsStateEqual(object obj);
		
		#region ** Serialization
		
		protected virtual void SerializeReset()
		{
		}

		protected virtual void SerializeReadProp(C1.Win.C1Themes.Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			serializer.SkipCurrentElement();
		}

		protected virtual void SerializeWrite(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
			
		}

		protected virtual void SerializeAfterDeserialization(C1.Win.C1Themes.Serialization.Serializer serializer)
		{
		}
		#endregion

		#region ** references

		public virtual void GetReferences(List<ThemeItem> references)
		{

		}

		public virtual bool ContainsReference(ThemeItem r)
		{
			return false;
		}

		/// <summary>
		/// Returning this means nothing was replaced; ThemeBlendItem returns a new item when it
		/// does replace.
		/// </summary>
		public virtual object ReplaceReference(ThemeItem oldRef, ThemeItem newRef)
		{
			return this;
		}
		#endregion

		#region ** ISerializable interface

		void Serialization.ISerializable.Reset()
		{
			SerializeReset();
		}

		void Serialization.ISerializable.ReadProp(Serialization.Serializer serializer, string propName, Type type, string objectName)
		{
			SerializeReadProp(serializer, propName, type, objectName);
		}

		void Serialization.ISerializable.Write(Serialization.Serializer serializer)
		{
			SerializeWrite(serializer);
		}

		void Serialization.ISerializable.AfterDeserialization(Serialization.Serializer serializer)
		{
			SerializeAfterDeserialization(serializer);
		}

		#endregion
	}

}
