/*
 * Mask field that accepts characters matching Pattern between MinLength and MaxLength times. The
 * three-argument constructor compiles Pattern into Filter at once, so a bad pattern throws there;
 * the parameterless constructor leaves Filter null.
 */
using C1.Win.GaldaZo.GrapeCity.Text.Filters;
using System.ComponentModel;

namespace C1.Win.GaldaZo.GrapeCity.Editors.Fields
{
	internal class MaskPatternField : MaskField
	{
		public MaskPatternField()
			: base()
		{ }

		public MaskPatternField(string pattern, int minLength, int maxLength)
		{
			this.Pattern = pattern;
			this.MinLength = minLength;
			this.MaxLength = maxLength;
			this.Filter = CharacterFilterBuilder.BuildCharacterFilter(pattern);
		}

		[DefaultValue(1)]
		public int MinLength
		{
			get;set;
		}

		[DefaultValue(65535)]
		public int MaxLength
		{
			get;set;
		}

		public bool AutoConvert
		{
			get;set;
		}

		[DefaultValue("")]
		public string Pattern
		{
			get;set;
		}

		public CharacterFilter Filter
		{
			get; set;
		}

	}
}
