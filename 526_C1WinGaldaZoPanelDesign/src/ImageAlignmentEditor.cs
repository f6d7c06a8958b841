using System.ComponentModel;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.GaldaZoPanel.Design
{
	/// <summary>
    /// Provides a drop-down editor for image alignment properties.
	/// </summary>
    public class ImageAlignmentEditor : ContentAlignmentEditor
	{
		/// <summary>
		/// Edits the value of the specified object using the editor style
		/// indicated by a call to GetEditStyle.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/> that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns> The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// The base drop-down only understands ContentAlignment. InputImageAlignment values are
			// mapped to it by member name before editing and mapped back afterwards; values of any
			// other type pass through unchanged.
			if (value is InputImageAlignment)
				switch ((InputImageAlignment)value)
				{
					case InputImageAlignment.TopLeft:
						value = ContentAlignment.TopLeft;
						break;
					case InputImageAlignment.TopCenter:
						value = ContentAlignment.TopCenter;
						break;
					case InputImageAlignment.TopRight:
						value = ContentAlignment.TopRight;
						break;
					case InputImageAlignment.MiddleLeft:
						value = ContentAlignment.MiddleLeft;
						break;
					case InputImageAlignment.MiddleCenter:
						value = ContentAlignment.MiddleCenter;
						break;
					case InputImageAlignment.MiddleRight:
						value = ContentAlignment.MiddleRight;
						break;
					case InputImageAlignment.BottomLeft:
						value = ContentAlignment.BottomLeft;
						break;
					case InputImageAlignment.BottomCenter:
						value = ContentAlignment.BottomCenter;
						break;
					case InputImageAlignment.BottomRight:
						value = ContentAlignment.BottomRight;
						break;
				}

			// The base editor receives and returns ContentAlignment here.
			value = base.EditValue(context, provider, value);

			// Mapping back restores the property's own enum type. All nine ContentAlignment
			// members are covered, so any value the drop-down returns converts back.
			if (value is ContentAlignment)
				switch ((ContentAlignment)value)
				{
					case ContentAlignment.TopLeft:
						value = InputImageAlignment.TopLeft;
						break;
					case ContentAlignment.TopCenter:
						value = InputImageAlignment.TopCenter;
						break;
					case ContentAlignment.TopRight:
						value = InputImageAlignment.TopRight;
						break;
					case ContentAlignment.MiddleLeft:
						value = InputImageAlignment.MiddleLeft;
						break;
					case ContentAlignment.MiddleCenter:
						value = InputImageAlignment.MiddleCenter;
						break;
					case ContentAlignment.MiddleRight:
						value = InputImageAlignment.MiddleRight;
						break;
					case ContentAlignment.BottomLeft:
						value = InputImageAlignment.BottomLeft;
						break;
					case ContentAlignment.BottomCenter:
						value = InputImageAlignment.BottomCenter;
						break;
					case ContentAlignment.BottomRight:
						value = InputImageAlignment.BottomRight;
						break;
				}

			return value;
		}
	}
}
