/*
 * Holds Style objects in a plain list and keeps an owner object used to build new styles. The
 * parameterless Add works only when that owner implements IStyleOwner.
 */
namespace C1.FenleVelClient
{
using System;
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;

using C1.FenleVelClient.Serialization;

	/// <summary>
	///		Коллекция стилей.
	/// </summary>
	internal class StyleCollection : CollectionBase
	{
		internal StyleCollection()
		{
		}
	
		/// <summary>
		/// The owner is stored as a plain object, so its type is checked only when a style is
		/// created.
		/// </summary>
		internal StyleCollection(object owner)
		{
			this._owner = owner;
		}

		internal int Add(Style s)
		{
			return this.InnerList.Add(s);
		}
	
		public Style Add()
		{
			IStyleOwner owner = _owner as IStyleOwner;
			// A collection made with the empty constructor, or with an owner that is not an
			// IStyleOwner, throws here.
			if (owner == null)
			{
				throw new Exception("StyleCollection object has no owner.");
			}
			return new Style(owner);
		}
	
		public Style this[int idx]
		{
			get
			{
				return (Style)this.InnerList[idx];
			}
		}

		[C1Reference()]
		private object _owner;
	}
}
