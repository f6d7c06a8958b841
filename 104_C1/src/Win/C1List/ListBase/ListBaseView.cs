using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1List.ListBase
{
	#region View

	/// <summary>
	/// Defines a View in which data is displayed.
	/// A View has Rows equivalent to the number of records in the Frame,
	///  and Columns are derived from the Frame's Column Collection. 
	/// </summary>
	internal class ListBaseView : Split
	{
		//------------------------------------------------------------
		#region ** constructors				
		internal ListBaseView()
		{
		}
		/// <summary>
		/// Takes the owning frame, which must be a C1ListBase, because its selection mode decides
		/// whether the record selector is shown.
		/// </summary>
		internal ListBaseView(Frame f)
			: base(f)
		{
			// The owner is stored before the selector check, because that check reads the
			// selection mode through m_owner.
			m_owner = f;
			// The frame is cast to C1ListBase through object, so a frame of another type throws
			// InvalidCastException here.
			bool recordSelectorVisible = ((C1ListBase)(object)this.m_owner).SelectionMode == SelectionModeEnum.CheckBox;
			// Only checkbox selection shows the record selector; every other selection mode hides
			// it.
			this.m_recordSelectorVisible = recordSelectorVisible;
		}

		internal ListBaseView(View other) : base(other)
		{
		}
		#endregion ** constructors

		//------------------------------------------------------------
		#region ** interface
		/// <summary>
		/// Gets or sets a rectangle that represents the client area of the View.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal override Rectangle ClientRect
		{
			get
			{
				return base.ClientRect;
			}
			set
			{
				base.ClientRect = value;
			}
		}

		/// <summary>
		/// Hold a reference to the columns collection. Saving the display adds columns
		/// not defined by the user. We don't want those saved. We need a property to
		/// access during view of code generation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[C1.Win.C1List.Util.Xml.Serialization.CollectionElementType(typeof(C1DisplayColumn))]
		internal override C1DisplayColumnCollection internalCols
		{
			get
			{
				// Returns the live collection itself, so designer code generation sees every
				// column currently held.
				return this.m_columns;
			}
			set
			{
				this.m_columns = value;

			}
		}
		#endregion ** interface

	}
	#endregion ** View
}
