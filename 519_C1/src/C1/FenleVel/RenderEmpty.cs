using System.ComponentModel;

namespace C1.FenleVel
{
	/// <summary>
	/// Represents a blank gap in the document used to specify width or height in combination with
	/// <see cref="BreakAfter"/> and <see cref="Visible"/> properties.
	/// </summary>
	public class RenderEmpty : RenderObject
	{
		#region ** ctor
		/// <summary>
		/// Initializes a new <see cref="RenderEmpty"/> instance with <see cref="RenderObject.Width"/> and
		/// <see cref="RenderObject.Height"/> set to <see cref="Unit.Empty"/>.
		/// </summary>
		public RenderEmpty() : this((C1PrintDocument)null) { }

		/// <summary>
		/// Initializes a new <see cref="RenderEmpty"/> instance with <see cref="RenderObject.Width"/> and
		/// <see cref="RenderObject.Height"/> set to the specified values.
		/// </summary>
		public RenderEmpty(Unit width, Unit height)
			: this((C1PrintDocument)null)
		{
			// Width and height may be Unit.Empty, which leaves the default size.
			this.Width = width;
			this.Height = height;
		}

		/// <summary>
		/// Initializes a new <see cref="RenderEmpty"/> instance with <see cref="RenderObject.Width"/> set to 
		/// <see cref="Unit.Empty"/> and <see cref="RenderObject.Height"/> set to specified values.
		/// </summary>
		public RenderEmpty(Unit height)
			: this((C1PrintDocument)null)
		{
			this.Height = height;
		}

		/// <summary>
		/// Initializes a new <see cref="RenderEmpty"/> instance bound to given document. This constructor
		/// is used in API.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument document)
			: base(document)
		{ }

		/// <summary>
		/// Initializes a new <see cref="RenderEmpty"/> instance with specified <see cref="BreakEnum"/> value.
		/// </summary>
		/// <param name="brk">One of those <see cref="BreakEnum"/> values.</param>
		public RenderEmpty(BreakEnum brk) : this((C1PrintDocument)null)
		{
			this.BreakAfter = brk;
		}
		#endregion

		protected override RenderObject CreateSame()
		{
			return new RenderEmpty(Document);
		}

		internal override RenderFragment CreateFragment()
		{
			RenderFragment fr = new RenderEmptyFragment((RenderObject)this);
			InitFragment(fr);
			return fr;
		}
		/// <summary>
		/// Empty is the default in both directions, so the element takes up no space unless a size
		/// is set.
		/// </summary>
		protected override Unit GetDefaultHeight()
		{
			return Unit.Empty;
		}
		protected override Unit GetDefaultWidth()
		{
			return Unit.Empty;
		}
	}
}
