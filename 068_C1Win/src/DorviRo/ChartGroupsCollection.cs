/*
 * A read-only list of the chart groups belonging to a ChartGroups owner. It starts with two
 * groups, and internal callers can find an item's position or move it, which makes the owner
 * redraw the chart. A nested design-time editor, attached through EditorAttribute, edits the list.
 * Before editing it saves the chart's images so that Cancel can put them back. Its up and down
 * buttons change the selected group's DrawingOrder and then notify the designer context.
 */
namespace C1.Win.DorviRo
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Reflection;

	[EditorAttribute(typeof(C1.Win.DorviRo.ChartGroupsCollection.ReadOnlyCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class ChartGroupsCollection : System.Collections.ReadOnlyCollectionBase
	{
		internal ChartGroups	Owner			= null;

		public ChartGroupsCollection(ChartGroups parent)
		{
			this.Init(parent);
		}

		/// <summary>
		/// Every new collection holds exactly two groups, "Group1" and "Group2", owned by parent,
		/// and TrimToSize cuts the capacity down to those two.
		/// </summary>
		private void Init(ChartGroups parent)
		{
			this.Owner = parent;
			//adding first two groups
			base.InnerList.AddRange(
				new ChartGroup[]	
				{
					new ChartGroup(this.Owner, "Group1")
					, 
					new ChartGroup(this.Owner, "Group2")
				}
				);

			base.InnerList.TrimToSize();
		}

		internal ChartGroupsCollectionForSerialization ToSerializationForm()
		{
			return new ChartGroupsCollectionForSerialization(this);
		}

		/// <summary>
		/// Gets the specified ChartGroup by numeric index
		/// </summary>
		[C1.Util.Localization.LocalizedAttribute("Gets the specified ChartGroup by numeric index")]
		[RefreshPropertiesAttribute(RefreshProperties.Repaint)]
		public	ChartGroup	this[int index] 
		{
			get 
			{
				return (ChartGroup)(base.InnerList[index]);
			}
		}
        
        internal int IndexOfItem(object value)
        {
			return (base.InnerList.IndexOf(value));
        }
        
        internal void MoveItem(object value, int index)
        {
			// Clamps index into 0..Count-1 using the count before removal, so with two items index
			// 5 becomes 1 and -3 becomes 0.
			if (index < 0)
			{
				index = 0;
			}
			else if (index >= base.Count)
			{
				index = base.Count - 1;
			}

			object obj = value;
			// The item is removed before it is inserted, so index is counted in the list without
			// it.
			base.InnerList.Remove(value);
			base.InnerList.Insert(index,obj);
			obj = null;

			this.Owner.InvalidateChart();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public class ReadOnlyCollectionEditor : global::C1.Win.DorviRoBase.c1ReadOnlyCollectionEditor
		{
			public ReadOnlyCollectionEditor(System.Type type) : base(type)
			{
			}

			/// <summary>
			/// The chart's images as they were when EditValue started, kept so that Cancel can
			/// restore them.
			/// </summary>
			private global::System.Drawing.Image[] m_preImages;
			void OnPropertyChanged()
			{
				// Reports the change to the designer so it records the edit; nothing is reported
				// when there is no context.
				if (this.Context != null)
				{
					this.Context.OnComponentChanged();
				}
			}

			protected override void OnUpButtonClick(object sender, EventArgs e)
			{
				ChartGroup chartGroup = (ChartGroup)this.GetCurrentObject();
				if (chartGroup != null)
				{
					// Up lowers DrawingOrder only while it is above 0.
					int drawingOrder = chartGroup.DrawingOrder;
					if (drawingOrder > 0)
					{
						chartGroup.DrawingOrder = drawingOrder - 1;
					}
				}
				OnPropertyChanged();
			}

			protected override void OnDownButtonClick(object sender, EventArgs e)
			{
				ChartGroup chartGroup = (ChartGroup)this.GetCurrentObject();
				if (chartGroup != null)
				{
					int drawingOrder = chartGroup.DrawingOrder;
					// Down raises DrawingOrder only while it is below 1, so from 0 a group can
					// only reach 1.
					if (drawingOrder < 1)
					{
						chartGroup.DrawingOrder = drawingOrder + 1;
					}
				}
				OnPropertyChanged();
			}

			public override object EditValue(global::System.ComponentModel.ITypeDescriptorContext context, global::System.IServiceProvider provider, object value)
			{
				// Only a ChartGroupsCollection value replaces m_chart and the saved images; any
				// other value keeps the ones from an earlier edit.
				if (value is ChartGroupsCollection)
				{
					ChartGroupsCollection collection = (ChartGroupsCollection)value;
					this.m_chart = collection.Owner._chart;
					this.m_preImages = global::C1.Win.DorviRo.Designer.ChartDesignerUtilities.GetChartImages((global::C1.Win.DorviRo.DorviRo)this.m_chart);
				}
				object result = base.EditValue(context, provider, value);

				// If the context has a Parent property, its Refresh method is called by
				// reflection; any exception, including a null Parent, is ignored so the result is
				// still returned.
				try
				{
					Type t = context.GetType();
					PropertyInfo spi = t.GetProperty("Parent");
					if (spi != null)
					{
						object o = spi.GetValue(context, null);
						Type oType = o.GetType();
						MethodInfo smi = oType.GetMethod("Refresh");
						if (smi != null)
						{
							smi.Invoke(o, null);
						}
					}
				}
				catch
				{
				}
				return (result);
			}
			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				base.OnCancelButtonClick (sender, e);
				// Images are restored only when both a snapshot and a chart were captured.
				if (this.m_preImages != null && this.m_chart != null)
				{
					C1.Win.DorviRo.Designer.ChartDesignerUtilities.SetChartImages((global::C1.Win.DorviRo.DorviRo)this.m_chart, this.m_preImages);
				}
			}
		}
	}
}
