using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="FunnelOptions"/> type.
	/// </summary>
	public class FunnelOptionsBuilder : BaseBuilder<FunnelOptions, FunnelOptionsBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public FunnelOptionsBuilder(FunnelOptions obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="FunnelOptions.NeckWidth"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FunnelOptionsBuilder NeckWidth(float value)
		{
			// Neck width and height are stored without a range check.
			Object.NeckWidth = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="FunnelOptions.NeckHeight"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FunnelOptionsBuilder NeckHeight(float value)
		{
			Object.NeckHeight = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="FunnelOptions.Type"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public FunnelOptionsBuilder Type(FunnelType value)
		{
			// The funnel type is set independently of the neck size values.
			Object.Type = value;
			return this;
		}
	}
}
