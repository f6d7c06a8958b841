using System;
using System.Linq;
using System.Collections.Generic;
using C1.Xamarin.Forms.Core;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart
{
	/// <summary>
	/// A specialized FlexPie that represents the data in a sunburst pattern.
	/// </summary>
	public class C1Sunburst : FlexPie, ISunburst, IPieChart
	{
		/// <summary>
		/// Specifies the name of the property to use to retrieve child items.
		/// </summary>
		public static readonly BindableProperty ChildItemsPathProperty = BindablePropertyEx.Register<C1Sunburst, string>(nameof(ChildItemsPath), String.Empty,
			(s, o, n) =>
			{
				// Changing the child path goes through the same data refresh as other data
				// properties, with the old value passed on.
				s.DataPropertyChanged(o);
			}
		);

		/// <summary>
		/// These stay null until filled, and the accessors below then return null.
		/// </summary>
		private List<string> _names;
		private List<string> _legendLabels;
		private List<double> _values;


		/// <summary>
		/// Gets or sets the name of the property to use to retrieve child items.
		/// </summary>
		public string ChildItemsPath
		{
			get { return (string)GetValue(ChildItemsPathProperty); }
			set { SetValue(ChildItemsPathProperty, value); }
		}

		string[] IPieChart.GetLegendLabels()
		{
			if (this._legendLabels != null)
			{
				// Returns a copy, so callers cannot change the cached list.
				return _legendLabels.ToArray();
			}
			return null;
		}

		double[] IPieChart.GetValues()
		{
			if (this._values != null)
			{
				return this._values.ToArray();
			}
			return null;
		}

		string[] IPieChart.GetNames()
		{
			if (this._names != null)
			{
				return this._names.ToArray();
			}
			return null;
		}
	}
}
