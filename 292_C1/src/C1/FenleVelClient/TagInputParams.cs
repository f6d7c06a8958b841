/*
 * Abstract base for tag input parameters that can be cloned and stored as a layout change.
 * Duplicate builds a fresh instance of the runtime type, then fills it through CopyFrom; Serialize
 * and Deserialize forward to WriteParams and ReadParams.
 */
using System;
using System.ComponentModel;
using App.Serialization;
using App.Attributes;
namespace C1.FenleVelClient
{
	[Singleton]
	internal abstract class TagInputParams : ICloneable, ILayoutChangeTarget
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal const int FormatVersion = 1;
		public TagInputParams()
		{
		}
		internal virtual void WriteParams(ObjectWriter A_0)
		{
		}
		internal virtual void ReadParams(ReaderBase A_0)
		{
			// Each parameter is preceded by a true flag, and a false flag ends the list.
			while (A_0.ReadBool())
			{
				this.ReadParam(A_0);
			}
		}
		internal virtual void ReadParam(ReaderBase A_0)
		{
		}
		public virtual void CopyFrom(TagInputParams A_0)
		{
		}
		public TagInputParams Duplicate()
		{
			// Needs a public parameterless constructor on the runtime type; without one
			// GetConstructor yields null and Invoke throws.
			TagInputParams tagInputParams = (TagInputParams)base.GetType().GetConstructor(Type.EmptyTypes).Invoke(null);
			tagInputParams.CopyFrom(this);
			return tagInputParams;
		}
		object ICloneable.Clone()
		{
			return this.Duplicate();
		}
		void ILayoutChangeTarget.Serialize(ObjectWriter A_0)
		{
			this.WriteParams(A_0);
		}
		void ILayoutChangeTarget.Deserialize(ReaderBase A_0)
		{
			this.ReadParams(A_0);
		}
	}
}
