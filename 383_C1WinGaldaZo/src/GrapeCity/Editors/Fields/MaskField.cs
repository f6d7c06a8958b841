/*
 * Base for mask fields; CanFocus is true unless a subclass overrides it.
 */
namespace C1.Win.GaldaZo.GrapeCity.Editors.Fields
{
	internal abstract class MaskField : Field
	{
		protected MaskField()
			: base()
		{
		}

		internal virtual bool CanFocus
		{
			get { return true; }
		}
	}
}
