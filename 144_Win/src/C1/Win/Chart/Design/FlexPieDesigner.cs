/*
 * Gives the pie chart control its design-time behaviour. Initialize adds an About verb and, when
 * the control has no data source, fills in four sample slices. CreateAdorner attaches a pie glyph
 * through the behavior service. The nested action list reads pie properties directly, writes them
 * through the base SetProperty helper, and builds its smart-tag items from the designer's
 * SelectedElement. Adding or removing data labels, or changing the data source, refreshes the
 * design-time panel.
 */
namespace C1.Win.Chart.Design
{
	using DorviRo;
	using C1.Win.Chart.Localization;
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Drawing.Design;
	using System.Windows.Forms.Design.Behavior;

	/// <summary>
	/// Provides a design-time support for a <see cref="FlexPie"/> control.
	/// </summary>
	public class FlexPieDesigner : ChartBaseDesigner
	{
		#region [====== Public ======]
		/// <summary>
		/// Gets the collection of <see cref="DesignerActionList"/> objects used by the component.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				// A new collection and action list are built on every read, so the smart tag is
				// rebuilt from the designer each time it is requested.
				DesignerActionListCollection actionLists = new DesignerActionListCollection
				{
					new FlexPieActionList(this)
				};
				return actionLists;
			}
		}

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The <see cref="IComponent"/> to associate with the designer.</param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			// A Sunburst control gets the Sunburst name in the About verb text; any other control
			// gets the FlexPie name.
			var version = this.Control is Sunburst ? "C1.Win.Chart.Sunburst" : "C1.Win.Chart.FlexPie";
			this.Verbs.Add(new DesignerVerb(string.Format(DesignStrings.AboutChartVerb, version), new EventHandler(this.ShowAboutBox)));
			// Runs after base initialization so that Control is already set.
			InitializeData(Control as FlexPie);
		}
		#endregion

		#region [====== Protected ======]
		/// <summary>
		/// Overwrites base method to create glyphs.
		/// </summary>
		protected override void CreateAdorner()
		{
			_adorner = new Adorner();
			// The glyph is kept in ChartGlyph2 as well as being added to the adorner's glyphs.
			_adorner.Glyphs.Add(ChartGlyph2 = new PieGlyph(_behaviorService, _designerActionUIService, _selectionService, Component as FlexPie));
			// Registering the adorner with the behavior service is what puts its glyphs on the
			// design surface.
			_behaviorService.Adorners.Add(_adorner);
		}
		#endregion

		#region [====== Private ======]
		private void InitializeData(FlexPie pie)
		{
			// An existing data source is left untouched, so only a control without data gets the
			// sample slices.
			if (pie.DataSource == null)
			{
				// BeginUpdate and EndUpdate wrap the assignment so it is applied as one update.
				pie.BeginUpdate();
				// The slice values 1 to 4 sum to 10, so the last slice covers 4/10 of the pie.
				pie.DataSource = new FlexPieSliceCollection
				{
					new FlexPieSlice(1, "Slice1"),
					new FlexPieSlice(2, "Slice2"),
					new FlexPieSlice(3, "Slice3"),
					new FlexPieSlice(4, "Slice4")
				};
				pie.EndUpdate();
			}
		}
		#endregion

		#region class FlexPieActionList
		private class FlexPieActionList : ChartActionList
		{
			#region [====== Private ======]
			/// <summary>
			/// Kept so that Pie can reach the designer's Control.
			/// </summary>
			private readonly FlexPieDesigner mDesigner;

			private FlexPie Pie
			{
				get { return (mDesigner.Control as FlexPie); }
			}
			#endregion

			public FlexPieActionList(FlexPieDesigner designer) : base(designer)
			{
				mDesigner = designer;
			}

			#region [====== Action Properties ======]
			/// <summary>
			/// Each converter attribute supplies the fixed list of choices offered for that
			/// property in the smart-tag panel.
			/// </summary>
			[TypeConverter(typeof(InnerRadiusConverter))]
			public double InnerRadius
			{
				get
				{
					return Pie.InnerRadius;
				}
				set
				{
					// Writes go through SetProperty by property name, while the getters read the
					// control directly.
					SetProperty(Pie, "InnerRadius", value);
				}
			}

			[TypeConverter(typeof(OffsetConverter))]
			public double Offset
			{
				get
				{
					return Pie.Offset;
				}
				set
				{
					SetProperty(Pie, "Offset", value);
				}
			}

			[TypeConverter(typeof(AngleConverter))]
			public double StartAngle
			{
				get
				{
					return Pie.StartAngle;
				}
				set
				{
					SetProperty(Pie, "StartAngle", value);
				}
			}

			public bool Reversed
			{
				get
				{
					return Pie.Reversed;
				}
				set
				{
					SetProperty(Pie, "Reversed", value);
				}
			}

			[AttributeProvider(typeof(IListSource))]
			[TypeConverter(typeof(DataSourceConverter))]
			public new object DataSource
			{
				get { return Pie.DataSource; }
				set
				{
					// The guard stops the property from being set again, and the panel from being
					// refreshed, when the same source is chosen again.
					if (Pie.DataSource != value)
					{
						SetProperty(Pie, "DataSource", value);
						// Passes false here, while the data-label actions pass true.
						UpdateDesignTimePanel(false);
					}
				}
			}

			[TypeConverter(typeof(BindingConverter))]
			public string Binding
			{
				get
				{
					return Pie.Binding;
				}
				set
				{
					SetProperty(Pie, "Binding", value);
				}
			}

			[TypeConverter(typeof(BindingConverter))]
			public string BindingName
			{
				get
				{
					return Pie.BindingName;
				}
				set
				{
					SetProperty(Pie, "BindingName", value);
				}
			}

			public string LabelContent
			{
				get { return Pie.DataLabel.Content; }
				// Label settings target the DataLabel object rather than the pie itself.
				set { SetProperty(Pie.DataLabel, "Content", value); }
			}

			public PieLabelPosition LabelPosition
			{
				get { return Pie.DataLabel.Position; }
				set { SetProperty(Pie.DataLabel, "Position", value); }
			}
			#endregion

			#region [====== Action Methods ======]
			public void AddDataLabels()
			{
				LabelPosition = PieLabelPosition.BestFit;
				// Content is filled in only when it is empty, so a custom label format survives an
				// Add after a Remove.
				if (string.IsNullOrEmpty(LabelContent))
				{
					LabelContent = "{value}";
				}
				UpdateDesignTimePanel(true);
			}

			public void RemoveDataLabels()
			{
				// Only the position is reset, so the content is kept for the next AddDataLabels.
				LabelPosition = PieLabelPosition.None;
				UpdateDesignTimePanel(true);
			}
			#endregion

			public override object GetDataSource()
			{
				return DataSource;
			}

			public override DesignerActionItemCollection GetSortedActionItems()
			{
				DesignerActionItemCollection items = new DesignerActionItemCollection();
				// Only DataLabels, DesignTime and SeriesCollection have their own item sets; every
				// other element gets the general list.
				switch (mDesigner.SelectedElement)
				{
					case ChartElement.DataLabels:
						PopulateListDataLabels(items);
						break;
					case ChartElement.DesignTime:
						PopulateListDesignTime(items);
						break;
					case ChartElement.SeriesCollection:
						PopulateListData(items);
						break;
					default:
						PopulateList(items);
						break;
				}
				return items;
			}

			protected override void AddPropertyItems(DesignerActionItemCollection items)
			{
				// Each item's name must match a property on this action list or its base, because
				// the items are bound to properties by name.
				items.Add(new DesignerActionPropertyItem("InnerRadius", DesignStrings.InnerRadius));
				items.Add(new DesignerActionPropertyItem("Offset", DesignStrings.Offset));
				items.Add(new DesignerActionPropertyItem("StartAngle", DesignStrings.StartAngle));
				items.Add(new DesignerActionPropertyItem("Reversed", DesignStrings.Reversed));
				items.Add(new DesignerActionPropertyItem("Palette", DesignStrings.Palette));
				// The "Data Binding" category groups the next three items under this header.
				items.Add(new DesignerActionHeaderItem(DesignStrings.DataBinding, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("DataSource", DesignStrings.DataSource, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("Binding", DesignStrings.BindingValue, "Data Binding"));
				items.Add(new DesignerActionPropertyItem("BindingName", DesignStrings.BindingName, "Data Binding"));
				PopulateListChart(items, "");
			}

			protected override void AddDataLabelItems(DesignerActionItemCollection items)
			{
				items.Add(new DesignerActionHeaderItem(DesignStrings.DataLabels, "Data Labels"));
				// When the position is None, only the Add action is shown; otherwise the content
				// and position editors and Remove are shown.
				if (LabelPosition != PieLabelPosition.None)
				{
					items.Add(new DesignerActionPropertyItem("LabelContent", DesignStrings.Content, "Data Labels"));
					items.Add(new DesignerActionPropertyItem("LabelPosition", DesignStrings.Position, "Data Labels"));
					items.Add(new DesignerActionMethodItem(this, "RemoveDataLabels", DesignStrings.Remove, "Data Labels"));
				}
				else
				{
					items.Add(new DesignerActionMethodItem(this, "AddDataLabels", DesignStrings.Add, "Data Labels"));
				}
				PopulateBindingInfo(items);
				PopulateCommonItems(items);
			}

			private class InnerRadiusConverter : ChartActionList.NumericStandardValuesConverter
			{
				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
					// These inner-radius choices run from 0 to 0.8 in steps of 0.2.
					return new StandardValuesCollection(new[] { 0.0, 0.2, 0.4, 0.6, 0.8 });
				}
			}

			private class OffsetConverter : ChartActionList.NumericStandardValuesConverter
			{
				public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
				{
					// The offset dropdown offers only 0, 0.2 and 0.4.
					return new StandardValuesCollection(new[] { 0.0, 0.2, 0.4 });
				}
			}
		}
		#endregion
	}
}
