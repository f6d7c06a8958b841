using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;



namespace C1.Win.VeldeRix
{
	/// <summary>
	/// This class represents one EventArgs 
	/// </summary>
	internal class ChartChangedEventArgs:EventArgs
	{
		
		public ChartChangedEventArgs()
		{
		}
	}

#if REPEATED_TYPE // built from 234_C1's copy (Chart3DVolume.cs)
	[TypeConverter(typeof(ExpandableObjectConverter))]
    public class Chart3DGroups : INotifyChanges
	{
		internal VeldeRix chartControl;
	
#region Event implementation
		// Event
		internal event ChartDataChangedHandler DataChanged;

		// Event invoke
		internal void RaiseDataChanged( ChartChangedEventArgs args)
		{
			if(DataChanged != null)
				DataChanged(this, args);
			// The first group's contour gets the change when it is zoned, so zones are recomputed.
			if(ChartGroupsCollection.Count > 0)
			{
				if (ChartGroupsCollection[0].Contour.IsZoned ||
					ChartGroupsCollection[0].Contour.IsZoned)
					ChartGroupsCollection[0].Contour.NotifyChanges();
				else NotifyChanges();
				
			} else NotifyChanges();
		}
#endregion Event implementation 

		internal Chart3DGroupsCollection groupItems = new Chart3DGroupsCollection();
		internal Chart3DContourStyles contourStylesCollection = new Chart3DContourStyles();
		
		internal Chart3DDataLabelsCollection rowLabelsCollection = new Chart3DDataLabelsCollection();
		internal Chart3DDataLabelsCollection columnLabelsCollection = new Chart3DDataLabelsCollection();
		internal Chart3DStylesCollection stylesCollection = new Chart3DStylesCollection();

		/// <summary>
		/// Wires the owners so that changes made through the labels, styles and groups reach this
		/// object and repaint the control.
		/// </summary>
		internal Chart3DGroups(VeldeRix chart)
		{
			chartControl = chart;
			groupItems.Parent = this;
			rowLabelsCollection.Owner = this;
			columnLabelsCollection.Owner = this;
			stylesCollection.Owner = this;
		}

		internal VeldeRix chart
		{
			get
			{
				return chartControl;
			}
			set
			{
				chartControl = value;
			}
		}

		[ EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Marks the control dirty and invalidates it. This does nothing before a control is
			// attached.
			if (chartControl != null)
			{
				chartControl.Dirty = true;
				chartControl.Invalidate();
			}
		}
		internal void RefreshChartData()
		{
			// Indexing group 0 creates a default group if there is none.
			groupItems[0].ChartData.AddToDefItems();
		}
	
		[LocalizedDescription("Gets chart groups collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DGroupsCollection ChartGroupsCollection
		{
			get
			{ 
				return groupItems; 
			}
		}
		
		
		public Chart3DGroup this[int index]
		{
			get
			{ 
				return groupItems[index]; 
			}
			
			set
			{ 
				groupItems[index] = value; 
			}
		}
		
		[LocalizedDescription("Gets contour styles collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DStylesCollection ChartStyles
		{
			get
			{ 
				return stylesCollection; 
			}
		}
		
		[LocalizedDescription("Gets contour styles collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DContourStyles ContourStyles
		{
			get
			{ 
				return contourStylesCollection; 
			}
		}
		
		[LocalizedDescription("Gets row labels collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection RowLabels
		{
			get
			{ 
				return rowLabelsCollection; 
			}
		}
		
		[LocalizedDescription("Gets column labels collection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get
			{ 
				return columnLabelsCollection; 
			}
		}
		
	
		/// <summary>
		/// Always returns the first group and creates "Group1" if the collection is empty.
		/// </summary>
		[LocalizedDescription("Gets chart group")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public Chart3DGroup Group0
		{
			get
			{ 
				return this[0]; 
			}
		}
		
	}
#endif
}
