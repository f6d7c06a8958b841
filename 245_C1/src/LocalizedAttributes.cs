/*
 * Attributes that treat their constructor argument as a resource key and return the matching
 * string from the GaldaZo string resources.
 */
using System;

[AttributeUsage(AttributeTargets.All)]
class LocalizedDescriptionAttribute : global::System.ComponentModel.DescriptionAttribute
{
	private bool _localizationInitialized;

	public LocalizedDescriptionAttribute(string pValue) : base(pValue)
	{

	}

	#region Properties

	public override string Description
	{
		get
		{
			// The lookup runs once, on the first read. The flag is set first, and DescriptionValue
			// is replaced with the looked-up text, so later reads return it directly.
			if (!_localizationInitialized)
			{
				_localizationInitialized = true;
				DescriptionValue = global::C1.Framework.SR<global::C1.Win.GaldaZo.GrapeCity.Resources.Strings>.GetString(base.Description);
			}

			return base.Description;
		}
	}

	public override object TypeId
	{
		get
		{
			// Uses the type of the first DescriptionAttribute found on ISupportInitialize as the
			// identity when one exists, otherwise the base identity.
			object[] cusAtts = typeof(global::System.ComponentModel.ISupportInitialize).GetCustomAttributes(typeof(global::System.ComponentModel.DescriptionAttribute), true);

			if (cusAtts.Length == 0)
				return base.TypeId;
			else
				return cusAtts[0].GetType();
		}
	}

	#endregion
}

[AttributeUsage(AttributeTargets.All)]
class LocalizedCategoryAttribute : global::System.ComponentModel.CategoryAttribute
{
	public LocalizedCategoryAttribute(string pValue)
		: base(pValue)
	{

	}

	protected override string GetLocalizedString(string pValue)
	{
		return global::C1.Framework.SR<global::C1.Win.GaldaZo.GrapeCity.Resources.Strings>.GetString(pValue);
	}
}
