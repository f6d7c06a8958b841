using System;
using System.Drawing;

namespace C1.Win.ElteRo
{
	/// <summary>
	/// Provides data for the <see cref="ElteRo.CreateField"/> event.
	/// </summary>
	public class CreateFieldEventArgs : EventArgs
	{
		/// <summary>
		/// <see cref="Section"/> where the new field should be located.
		/// </summary>
		public readonly C1.TalleRen.Section Section;
		/// <summary>
		/// Section band rectangle coordinates.
		/// </summary>
		public readonly Rectangle ClientBounds;
		/// <summary>
		/// Field rectangle coordinates.
		/// </summary>
		public readonly Rectangle FieldBounds;
		/// <summary>
		/// Data which was passed by the client application to the <see cref="ElteRo.BeginCreateField"/> method.
		/// For example, a client application can use this parameter to pass a <b>C1.TalleRen.Field</b> object as a template for the new field.
		/// </summary>
		public readonly object CreateFieldInfo;

		/// <summary>
		/// Creates a new instance of the <b>CreateFieldEventArgs</b> class
		/// </summary>
		public CreateFieldEventArgs(C1.TalleRen.Section section, Rectangle rcClient, Rectangle rcField, object creatorInfo)
		{
			// Values are copied unchanged from the caller; the constructor does not check that the
			// field rectangle lies inside the client rectangle or that the section is non-null.
			Section = section;
			FieldBounds = rcField;
			ClientBounds = rcClient;
			CreateFieldInfo = creatorInfo;
		}
	}
}
