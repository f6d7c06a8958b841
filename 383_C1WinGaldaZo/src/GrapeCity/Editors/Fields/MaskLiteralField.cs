/*
 * Mask field holding fixed literal text; Text stays null when the parameterless constructor is
 * used.
 */
using System.ComponentModel;

namespace C1.Win.GaldaZo.GrapeCity.Editors.Fields
{
	internal class MaskLiteralField : MaskField
	{
		public MaskLiteralField()
			: base()
		{ }

		public MaskLiteralField(string literalText)
			: this()
		{
			this.Text = literalText;
		}

		[Browsable(true)]
		[DefaultValue(" ")]
		public virtual string Text
		{
			get;set;
		}
	}
}
