using System;
using System.Collections;



namespace C1.C1DataExtender
{
	/// <summary>
	/// The <see cref="FieldTypes"/> class is a <see cref="Type"/> converter class 
	/// which facilitates Data type conversion for the supporting <see cref="C1DataExtender"/> classes. 
	/// </summary>
	public partial class FieldTypes
	{
		#region Private Member vars 
		/// <summary>
		/// Rows of FieldTypeEntry in insertion order; each instance has its own list.
		/// </summary>
		private ArrayList fieldTypeCollection = new ArrayList();

		/// <summary>
		/// Assigned only in the static constructor, before any table lookup can run.
		/// </summary>
		private static readonly FieldTypes dotnettypes;
		private static readonly FieldTypes oledbtypes;
		#endregion

		#region Base Constructor
		/// <summary>
		/// <see cref="FieldTypes"/>' base constructor.
		/// </summary>
		public FieldTypes()
		{

		}
		#endregion

		#region Indexers
		/// <summary>
		/// Casts each item, so the list must only ever hold FieldTypeEntry objects.
		/// </summary>
		private FieldTypeEntry this[int ndx]
		{
			get
			{
				return (FieldTypeEntry)fieldTypeCollection[ndx];
			}
		}
		#endregion
	}
}
