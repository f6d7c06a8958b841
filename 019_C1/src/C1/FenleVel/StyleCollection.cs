using System;
using C1.FenleVel.Localization;
#if PRINT_CORE
using OwnedCollectionBase = C1.FenleVel.OwnedCollection;
#endif

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a collection of styles
	/// </summary>
	public class StyleCollection : OwnedCollectionBase
	{
		/// <summary>
		/// Creates new <see cref="StyleCollection"/> instance
		/// </summary>
		internal StyleCollection()
		{
		}

		/// <summary>
		/// Creates new <see cref="StyleCollection"/> instance specifying owner object
		/// </summary>
		/// <param name="owner">Object that owns this collection</param>
		internal StyleCollection(Style owner)
			: base(owner)
		{
		}

		/// <summary>
		/// Adds new element to the collection. Returns a new added element.
		/// </summary>
		/// <returns></returns>
		/// <exception cref="Exception">If collection does not have an owner.</exception>
		public Style Add()
		{
			// Adding requires an owner style that itself has an owner, because the new style is
			// created for the owner's owner rather than for the owning style.
			if (Owner == null || Owner.Owner == null)
			{
				throw new Exception(Strings.StyleCollection.Errors.NoOwner);
			}

			// The new style belongs to the same object as the owning style, not to the owning
			// style itself.
			var style = new Style(Owner.Owner);
			AddInt(style);
			return style;
		}

		/// <summary>
		/// Collection Owner
		/// </summary>
		public new Style Owner
		{
			// The base owner is always a Style here, since the only constructor that takes an
			// owner accepts a Style.
			get {return (Style)base.Owner;}
		}

		/// <summary>
		/// Collection item by it's index
		/// </summary>
		public Style this[int index]
		{
			get { return (Style)InnerList[index]; }
		}
	}
}
