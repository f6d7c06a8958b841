using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="DataLabelBase"/> type.
	/// </summary>
	public class DataLabelBaseBuilder<TControl, TBuilder> : BaseBuilder<TControl, TBuilder>
		where TControl : DataLabelBase
		where TBuilder : DataLabelBaseBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public DataLabelBaseBuilder(TControl obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="DataLabelBase.Content"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Content(string value)
		{
			// The cast with "as" yields the derived builder type; it would be null only if
			// TBuilder were not this object's real type.
			Object.Content = value;
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="DataLabelBase.Border"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Border(bool value)
		{
			// Each setter here overwrites the earlier value, so the last call in a chain wins.
			Object.Border = value;
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="DataLabelBase.OnClientRendering"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder OnClientRendering(string value)
		{
			// The value is kept as a string and not checked here.
			Object.OnClientRendering = value;
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="DataLabelBase.ConnectingLine"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder ConnectingLine(bool value)
		{
			Object.ConnectingLine = value;
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="DataLabelBase.Offset"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public TBuilder Offset(double value)
		{
			// The offset is stored without a range check; zero and negative values pass through.
			Object.Offset = value;
			return this as TBuilder;
		}
	}
}
