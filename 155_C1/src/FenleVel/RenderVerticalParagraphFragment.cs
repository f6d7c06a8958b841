using C1.FenleVel.Util;

namespace C1.FenleVel
{
	/// <summary>
	/// The metadata for RenderVerticalParagraph class.
	/// </summary>
	public class RenderVerticalParagraphFragment : RenderParagraphFragment
	{
		/// <summary>
		/// The parameterless constructor presumably supports deserialization; both constructors
		/// only pass through to the base.
		/// </summary>
		internal RenderVerticalParagraphFragment() { }
		internal RenderVerticalParagraphFragment(RenderObject ro): base(ro) { }

		internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
		{
			// The flag is set before the base call so the paragraph is measured and drawn as
			// vertical text.
			c1Text.VerticalText = true;
			base.InternalBuildC1Text(c1Text, drawing);
		}
		/// <summary>
		/// Provides strongly typed access to this fragment's render object.
		/// </summary>
		public new RenderVerticalParagraph RenderObject { get { return (RenderVerticalParagraph)base.RenderObject; } }
	}
}
