using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>Provides settings for the Williams %R overlay indicator rendered in a <see cref="FlexChartCore{T}"/> or <see cref="FinancialChart{T}"/>.</summary>
	public class WilliamsRBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, WilliamsR<T>, WilliamsRBuilder<T>>
    {
		/// <summary>Creates one <see cref="WilliamsRBuilder{T}" /> instance.</summary>
		/// <param name="obj">The <see cref="WilliamsR{T}" /> object to be configured.</param>
		public WilliamsRBuilder(WilliamsR<T> obj) : base(obj)
        {
        }
    }
}
