using C1.FenleVel.Util;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents an empty object.
	/// </summary>
	public class RenderEmpty : RenderObject
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEmpty"/> class.
		/// </summary>
		public RenderEmpty()
			: this(null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEmpty"/> class.
		/// </summary>
		/// <param name="width">Initial value of the <see cref="RenderObject.Width"/> property.</param>
		/// <param name="height">Initial value of the <see cref="RenderObject.Height"/> property.</param>
		public RenderEmpty(Unit width, Unit height)
			: this(null)
		{
			// Width and Height are set after the chained constructor, so they replace the empty
			// defaults from GetDefaultWidth and GetDefaultHeight.
			Width = width;
			Height = height;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEmpty"/> class.
		/// </summary>
		/// <param name="height">Initial value of the <see cref="RenderObject.Height"/> property.</param>
		public RenderEmpty(Unit height)
			: this(null)
		{
			// Only the height is given, so the width stays at the empty default from
			// GetDefaultWidth.
			Height = height;
		}
                                
		/// <summary>
		/// Initializes a new instance of the <see cref="RenderEmpty"/> class.
		/// </summary>
		/// <param name="document">Parent <see cref="C1PrintDocument"/>.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument document)
			: base(document)
		{
		}

		/// <summary>
		/// The fragment draws nothing itself, but children are still processed so that nested
		/// objects get laid out inside the reserved space.
		/// </summary>
		internal override RenderFragment InternalBuildFragment()
		{
			RenderFragment frag = new RenderEmptyFragment(this);
			BuildMainFragmentProcessChildren(frag);
			return frag;
		}

		/// <summary>
		/// Gets the default height for this object.
		/// </summary>
		/// <returns>Returns <see cref="Unit.Empty"/>.</returns>
		protected override Unit GetDefaultHeight()
		{
            // With an empty default the object has no height of its own until one is set.
            return Unit.Empty;
		}

		/// <summary>
		/// Gets the default width for this object.
		/// </summary>
		/// <returns>Returns <see cref="Unit.Empty"/>.</returns>
		protected override Unit GetDefaultWidth()
		{
            return Unit.Empty;
		}
	}
}
