using System;
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Win.C1List
{
/// <summary>
/// Converts between a string and its textual representation; an empty string converts to null.
/// </summary>
	public class BitmapTypeConverter : BaseTypeConverter
	{
		#region Constructors

/// <summary>
/// Creates a new instance of the BitmapTypeConverter class.
/// </summary>
		public BitmapTypeConverter(): base()
		{
		}

		#endregion Constructors

		/// <summary>
		/// Converts given textual representation into object of specific type
		/// </summary>
		/// <param name="str">Textual representation</param>
		/// <returns>Object of specific type</returns>
		protected override object ObjFromString( string str )
		{
			// Empty text converts to null; str must not be null.
			if( str.Length < 1 )
				return null;

			return str;
		}

		/// <summary>
		/// Converts given object into textual representtion
		/// </summary>
		/// <param name="o">Object to convert</param>
		/// <returns>Textual representation of the object</returns>
		protected override string StringFromObj( object o )
		{
			// Null converts to empty text, so empty text and null round-trip to each other.
			if( o != null )
				return o.ToString();
			return "";
		}


	}
}
