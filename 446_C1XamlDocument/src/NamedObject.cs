using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using C1.Util;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Only named objects in an ownership tree; a name change is first checked by the owner when it
	/// implements INamedObjectOwner.
	/// </summary>
	[
	EditorBrowsable(EditorBrowsableState.Never),
	SuppressMessage("Microsoft.Design", "CA1062")
	]
	public abstract class NamedObject : OwnedObject, INamedObject, ICloneableObject
	{
		#region References

		private string _name;

		#endregion

		#region Methods

		/// <summary>
		/// Sets the Name property of the NamedObject implementation.
		/// </summary>
		/// <param name="value">The name to check for.</param>
		protected virtual void SetName(string value)
		{
			// The owner checks the change while the field still holds the old name, so if
			// CheckName throws, the name stays unchanged.
			INamedObjectOwner owner = Owner as INamedObjectOwner;
			if (owner != null)
			{
				owner.CheckName(this, _name, value);
			}	
			_name = value;
		}

		#endregion

		#region Public members

		// Returns copy of the object with all inner objects and reference properties 
		/// <summary>
		/// Returns copy of the specified NamedObject.
		/// </summary>
		/// <returns>Returns a NamedObject containing the copy.</returns>
		public NamedObject Clone()
		{
			// Clone depends on CreateSame returning a NamedObject of the same kind, which
			// AssignFrom then fills; another type fails this cast.
			NamedObject result = (NamedObject)CreateSame();
			result.AssignFrom(this);
			return result;
		}
		#endregion

		#region Public Properties
        /// <summary>
        /// Gets or sets the name of the specified object.
        /// </summary>
        /// <value>The name of the object.</value>
        [DefaultValue(null)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Setting the same name again returns early, so the owner is not asked to check
				// it.
				if (_name == value) 
				{
					return;
				}
				SetName(value);
			}
		}
		#endregion
	}
}
