using System;
using System.Collections;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.FenleVelClient.Serialization;

namespace C1.FenleVelClient
{
	/// <summary>
	/// Styles collection.
	/// </summary>
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class StyleCollection : CollectionBase
	{
		#region Fields.
		[C1Reference()]
		private object _owner;
		#endregion

		#region Constructors.
		/// <summary>
		/// Constructs <see cref="StyleCollection"/> object.
		/// </summary>
		internal StyleCollection()
		{
		}

		/// <summary>
		/// Constructs <see cref="StyleCollection"/> object.
		/// </summary>
		/// <param name="owner"><see cref="StyleCollection"/> owner. Owner must implement <see cref="IStyleOwner"/>.</param>
		internal StyleCollection(object owner)
		{
			_owner = owner;
		}
		#endregion

		#region Internal methods.
		/// <summary>Adds the specified <see cref='Style'/> to the <see cref="StyleCollection"/>. 
		/// For internal use.
		/// </summary>
		/// <returns>Style's index in collection</returns>
		internal int Add(Style style)
		{
			// Adds straight to the inner list, so no duplicate or null check is made and no
			// collection notifications run.
			return InnerList.Add(style);
		}
		#endregion

		#region Public methods.
		/// <summary>Creates new <see cref='Style'/> for the owner of the <see cref="StyleCollection"/>.
		/// </summary>
		/// <returns>Created style.</returns>
		public Style Add()
		{
			// The owner is kept as a plain object, so the IStyleOwner check happens here at call
			// time rather than at construction.
			IStyleOwner so = _owner as IStyleOwner;
			
			if (so == null)
			{
				// A collection built with the parameterless constructor has no owner, so this
				// overload always throws for it.
				throw new Exception("StyleCollection object has no owner.");
			}

			// The new style is returned but not added here; placing it in a collection is left to
			// the Style constructor or the caller.
			return new Style(so);
		}
		#endregion

		#region Public properties.
		/// <summary>Gets the <see cref='Style'/> at the specified index.</summary>
		public Style this[int index]
		{
			get
			{
				return (Style)InnerList[index];
			}
		}
		#endregion
	}
}
