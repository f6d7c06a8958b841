using System;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="DataPoint"/> type.
	/// </summary>
	public class DataPointBuilder : BaseBuilder<DataPoint, DataPointBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public DataPointBuilder(DataPoint obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="DataPoint.X"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public DataPointBuilder X(object value)
		{
			// X and Y are typed object, so numbers, dates or strings are all accepted without
			// checks.
			Object.X = value;
			return this;
		}

		/// <summary>
		/// Sets the <see cref="DataPoint.Y"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public DataPointBuilder Y(object value)
		{
			Object.Y = value;
			return this;
		}
	}
}
