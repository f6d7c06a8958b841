/*
 * Supplies design-time support for chart controls. A series collection editor names each new
 * series with the lowest unused "Series N" number. Pie and radar designers add an About verb and
 * give a newly dropped, unbound chart sample data. The editor keeps its own list of the current
 * items, refreshed whenever the base editor reads or writes the collection, so that new names can
 * be checked against it.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime;
using System.Collections.Generic;
using System.Resources;
using C1.Win.Chart.Localization;


namespace C1.Win.Chart.Design
{
	public class SeriesCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// Mirror of the items being edited: GetItems and SetItems refill it and DestroyInstance
		/// removes from it. CreateInstance reads it to avoid duplicate names.
		/// </summary>
		List<object> items = new List<object>();

		public SeriesCollectionEditor():base(typeof(SeriesCollection))
		{
		}

		override protected Type[] CreateNewItemTypes()
		{
			return new Type[] {typeof(Series)};
		}

		/// <summary>
		/// A series that already has a name is returned untouched; only an empty or null name is
		/// replaced.
		/// </summary>
		override protected object CreateInstance(Type itemType)
		{
			Series s = base.CreateInstance(itemType) as Series;
			
			// autogenerate unique name:        
			if (string.IsNullOrEmpty(s.Name))
			{
				Context ctx = Context.Instance;
				string name = "Series 1"; 

				if (items != null)
				{
					int name_idx = 1;
					bool is_new_var = true;

					// Tries Series 1, Series 2 and so on until no Series in items has that name.
					// With Series 1 and Series 3 present, Series 1 is taken and Series 2 is free,
					// so the result is "Series 2". Entries that are not Series are ignored.
					while (true)
					{
						is_new_var = true;
						name = "Series " + name_idx.ToString();

						foreach (object o in items)
						{
							Series this_s = o as Series;
							if (this_s != null && this_s.Name == name)
							{
								is_new_var = false;
								break;
							}
						}

						if (is_new_var)
							break;

						name_idx++;
					}
				}

				s.Name = name;
			}
			return s;
		}


		/// <summary>
		/// Copies the items the base editor reads into the mirror list and returns them unchanged.
		/// </summary>
		override protected object[] GetItems( object editValue )
		{
			object[] items = base.GetItems( editValue );

			this.items.Clear();
			
			foreach (object o in items)
			{
				this.items.Add(o);
			}

			return items;
		}

		/// <summary>
		/// Refreshes the mirror with the final items before the base editor writes them back.
		/// </summary>
		override protected object SetItems(object editValue, object[] value )
		{
			this.items.Clear();
			foreach(object o in value)
			{	
				this.items.Add(o);
			}
			return base.SetItems( editValue, value );
		}

		/// <summary>
		/// Keeps a discarded instance out of the mirror so its name can be reused.
		/// </summary>
		override protected void DestroyInstance(object instance)
		{
			base.DestroyInstance(instance);
			if (items.Contains(instance))
			{
				items.Remove(instance);
			}
		}
	}

	/// <summary>
	/// Provides custom design-time behavior for the FlexPie control.
	/// </summary>
	public class FlexPieDesigner : ControlDesigner
	{
		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="defaultValues"></param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			// InitializeNewComponent runs when a component is first created, so sample data is
			// added on drop and not when an existing form is reloaded.
			base.InitializeNewComponent(defaultValues);

			FlexPie chart = (FlexPie)this.Control;
			AddDesignTimeData(chart);
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// This designer also serves Sunburst controls, so the verb text names whichever
			// control is being designed.
			string strControlName = this.Control is Sunburst ? "C1.Win.Chart.Sunburst" : "C1.Win.Chart.FlexPie";

			this.Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, strControlName),
				new EventHandler(doShowAboutBox)));
		}

		private void doShowAboutBox(Object sender, EventArgs e)
		{
			FlexPie chart = (FlexPie)this.Control;
			chart.ShowAboutBox();
		}

		private void AddDesignTimeData(FlexPie chart)
		{
			// Only a chart with no data source gets sample data: four slices with values 1 to 4,
			// assigned inside one BeginUpdate/EndUpdate block.
			if (chart.DataSource == null)
			{
				chart.BeginUpdate();

				FlexPieSliceCollection slices = new FlexPieSliceCollection();
				slices.Add(new FlexPieSlice(1, "Slice1"));
				slices.Add(new FlexPieSlice(2, "Slice2"));
				slices.Add(new FlexPieSlice(3, "Slice3"));
				slices.Add(new FlexPieSlice(4, "Slice4"));
				chart.DataSource = slices;

				chart.EndUpdate();
			}
		}
	}

	/// <summary>
	/// Provides custom design-time behavior for the FlexRadar control.
	/// </summary>
	public class FlexRadarDesigner : ControlDesigner
	{
		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="defaultValues"></param>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent(defaultValues);

			FlexRadar chart = (FlexRadar)this.Control;
			AddDesignTimeData(chart);
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			this.Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, "C1.Win.Chart.FlexRadar"), new EventHandler(doShowAboutBox)));
		}

		private void doShowAboutBox(Object sender, EventArgs e)
		{
			FlexRadar chart = (FlexRadar)this.Control;
			chart.ShowAboutBox();
		}
		
		private void AddDesignTimeData(FlexRadar chart)
		{
			if (chart.DataSource == null)
			{
				// Six labels and six values are stored on the chart, then one series named "Radar
				// 1" is added inside an update block.
				chart.designTimeXItems = new List<object>() { "Item0", "Item1", "Item2", "Item3", "Item4", "Item5" };
				chart.designTimeYValues = new double[] { 0, 10, 20, 15, 10, 5 };
				chart.BeginUpdate();

				chart.Series.Add(new RadarSeries() { Name = "Radar 1" });


				chart.EndUpdate();
			}
		}
	}
}
