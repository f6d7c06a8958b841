using C1.FenleVel.Util;

namespace C1.FenleVel
{
	/// <summary>
	/// Metadata for RenderVerticalText.
	/// </summary>
	public class RenderVerticalTextFragment : RenderTextFragment
	{
		/// <summary>
		/// The parameterless constructor presumably supports deserialization; both constructors
		/// only pass through to the base.
		/// </summary>
		internal RenderVerticalTextFragment() { }
		internal RenderVerticalTextFragment(RenderObject ro): base(ro) { }

		internal override void InternalBuildC1Text(C1TextBase c1Text, bool drawing)
		{
			// The flag is set before the base builds the text, so the base lays it out vertically
			// for both measuring and drawing.
			c1Text.VerticalText = true;
			base.InternalBuildC1Text(c1Text, drawing);
		}
		/// <summary>
		/// Provides strongly typed access to this fragment's render object.
		/// </summary>
		public new RenderVerticalText RenderObject { get { return (RenderVerticalText)base.RenderObject; } }
	}
}
