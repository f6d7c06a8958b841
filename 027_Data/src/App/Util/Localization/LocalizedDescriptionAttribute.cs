namespace C1.Util.Localization
{
	using System;

	/// <summary>
	/// Localize description attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : System.ComponentModel.DescriptionAttribute
	{
		/// <summary>
		/// Holds the English key until the first lookup; null afterwards means the description is
		/// already resolved.
		/// </summary>
		private string m_En;

		/// <summary>
		/// Create attribute.
		/// </summary>
		/// <param name="england">English representation</param>
		public LocalizedDescriptionAttribute(string england) : base(england) 
		{
			m_En = england;
			DescriptionValue = england;
		}

		/// <summary>
		/// Create attribute.
		/// </summary>
		/// <param name="england">English representation</param>
		/// <param name="target">Default description</param>
		public LocalizedDescriptionAttribute(string england, string target) : base(target)
		{
			m_En = england;
			DescriptionValue = target;
		}

		/// <summary>
		/// Retrieve localized description.
		/// </summary>
		public override string Description
		{
			// Looks up only once; without a translation the constructor's text stays.
			get 
			{
				if (m_En != null)
				{
					string res = Localizer.GetDescription(m_En);
					if (res != null)
						DescriptionValue = res;
					m_En = null;
				}
				return base.Description;
			}
		}
	}
}
