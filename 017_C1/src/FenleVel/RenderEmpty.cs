/*
 * A render object with no content of its own. Its default width and height are Unit.Empty, and
 * each public constructor chains to the document constructor with a null document, then sets only
 * the size or break it was given. Building it yields a RenderEmptyFragment whose children are
 * processed like any other object's.
 */
namespace C1.FenleVel
{
	public class RenderEmpty : RenderObject
	{
		#region Constructors

		public RenderEmpty() 
			: this((C1PrintDocument)null)
		{}

		public RenderEmpty(Unit width, Unit height) 
			: this((C1PrintDocument)null)
		{
			Width = width;
			Height = height;
		}

		public RenderEmpty(Unit height) 
			: this((C1PrintDocument)null)
		{
			Height = height;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public RenderEmpty(C1PrintDocument document) : base(document) { }

		public RenderEmpty(BreakEnum brk) : this((C1PrintDocument)null)
		{
			// Applies the requested break after this object.
			BreakAfter = brk;
		}

		#endregion

		#region Overrides

		internal override RenderFragment InternalBuildFragment()
		{
            RenderFragment fragment = new RenderEmptyFragment(this);
			// Child objects still get fragments built, even though this object draws nothing
			// itself.
			BuildMainFragmentProcessChildren(fragment);
			return fragment;
		}

		protected override Unit GetDefaultHeight()
		{
			return Unit.Empty;
		}

		protected override Unit GetDefaultWidth()
		{
			return Unit.Empty;
		}

		#endregion
	}
}
