using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="StepOptions"/> type.
	/// </summary>
	public class StepOptionsBuilder : BaseBuilder<StepOptions, StepOptionsBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public StepOptionsBuilder(StepOptions obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="StepOptions.Position"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public StepOptionsBuilder Position(StepPosition value)
		{
			// This is the only setting StepOptions exposes here.
			Object.Position = value;
			return this;
		}
	}
}
