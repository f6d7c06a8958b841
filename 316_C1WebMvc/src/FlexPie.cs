using System;
using System.Linq.Expressions;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using C1.JsonNet;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents the FlexPie control, that renders the <see cref="DataSourceControlBase.DataSource"/> 
	/// using a pie chart.
	/// </summary>
	/// <typeparam name="T">Specifies the type of the object that the control is bound to.</typeparam>
	public class FlexPie<T> : FlexPieBase<T>, ISupportUpdater
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="FlexPie{T}"/> class.
		/// </summary>
		/// <remarks>
		/// The default constructor can used to initialize a new instance of this type. Some properties must be set in 
		/// order to let the newly created control function properly.
		/// </remarks>
		public FlexPie()
		{
			// The empty Initialize keeps the same constructor pattern as the other controls, and
			// leaves every option at its FlexPieBase default.
			Initialize();
		}
		#endregion

		#region Object Model

	    private void Initialize()
	    {
	    }

		/// <summary>
		/// Gets or sets the parsed setting of the control.
		/// </summary>
		[C1Ignore]
		[Browsable(false)]
		public MVCControl ParsedSetting { get; set; }

		#endregion
	}
}
