/*
 * Links a VeldeRix chart to its chart groups, styles and row and column label collections. The
 * constructor gives the groups, label and style collections an owner reference back to this
 * object. NotifyChanges marks the chart dirty and invalidates it. RaiseGroupsChanged fires
 * GroupsChanged and then routes the notification through the first group's contour when that
 * contour is zoned or contoured. The groups collection creates a default group named "Group1" when
 * it is read empty, and its Add clears the list before adding. The editor reads the chart from the
 * collection's owner before handing off to the base editor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Collections;
using C1.Util.Localization;
using C1.Win.DorviRoBase;



namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Carries no data; it only signals that the groups changed.
	/// </summary>
	internal class Chart3DGroupsEventArgs : EventArgs
	{
		public Chart3DGroupsEventArgs()
		{
		}
	}

    [TypeConverter(typeof(ExpandableObjectConverter))]																	   
    public class Chart3DGroups : INotifyChanges
	{
		/// <summary>
		/// May be null, in which case NotifyChanges does nothing.
		/// </summary>
		internal VeldeRix chart = null;

		internal Chart3DGroupsCollection groupsCollection = new Chart3DGroupsCollection();
		internal Chart3DContourStyles contourStyles = new Chart3DContourStyles();
		internal Chart3DDataLabelsCollection rowLabels = new Chart3DDataLabelsCollection();
		internal Chart3DDataLabelsCollection columnLabels = new Chart3DDataLabelsCollection();
        internal Chart3DStylesCollection styles = new Chart3DStylesCollection();

		internal Chart3DGroups(VeldeRix chart)
		{
			this.chart = chart;
			// Setting the collection's Owner reassigns Groups on every group already present; here
			// the collection is new and empty.
			groupsCollection.Owner = this;
			rowLabels.Owner = this;
			columnLabels.Owner = this;
            styles.Owner = this;
		}
		internal VeldeRix Chart
		{
			get{ return chart; }
			set{ chart = value;}
		}

		internal event ChartEventHandler GroupsChanged;

		/// <summary>
		/// Subscribers run first. If the first group's contour is zoned or contoured, the
		/// notification goes through that contour and the method returns without calling
		/// NotifyChanges. The Count check avoids the indexer, which would create a default group on
		/// an empty collection.
		/// </summary>
		internal void RaiseGroupsChanged( Chart3DGroupsEventArgs e )
		{
			if ( GroupsChanged != null )
				GroupsChanged( this, e );
            if (ChartGroupsCollection.Count != 0)
            {
                if (this[0].Contour.IsZoned || this[0].Contour.IsContoured)
                {
                    this[0].Contour.NotifyChanges();
                    return;
                }
            }
            NotifyChanges();
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if(chart != null)
			{
				// Setting Dirty and then calling Invalidate asks the control to repaint with the
				// changed state.
				chart.Dirty = true;
				chart.Invalidate();
			}
		}

		internal void RefreshData()
		{
			// Index 0 goes through the collection indexer, so an empty collection first gets its
			// default group and then fills that group's data.
			groupsCollection[0].ChartData.CreateDefaultGridData();
		}
		/// <summary>
        /// Gets chart groups collection.
		/// </summary>
		[Localization("Gets chart groups collection")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Chart3DGroupsCollection ChartGroupsCollection
		{
			get{ return groupsCollection; }
		}

		public Chart3DGroup this[int index]
		{
			get { return groupsCollection[index]; }
			set { groupsCollection[index] = value; }
		}

		/// <summary>
		/// Gets the contour series styles.
		/// </summary>
		[Localization("Gets contour styles collection")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DStylesCollection ChartStyles
		{
			get{ return styles; }
		}

		/// <summary>
		/// Gets the contour labels styles.
		/// </summary>
		[Localization("Gets contour styles collection")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DContourStyles ContourStyles
		{
			get{ return contourStyles; }
		}

		/// <summary>
		/// Gets the series of row labels.
		/// </summary>
		[Localization("Gets row labels collection")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection RowLabels
		{
			get{ return rowLabels; }
		}

		/// <summary>
		/// Gets the collection of column labels.
		/// </summary>
		[Localization("Gets column labels collection")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DDataLabelsCollection ColumnLabels
		{
			get{ return columnLabels; }
		}
		[Localization("Gets chart group")]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Chart3DGroup Group0
		{
			// Reading this on an empty collection creates the default group.
			get{ return this[0]; }
		}
	}

	internal class Chart3DGroupsCollectionEditor: c1PreorderedReadOnlyCollectionEditor
    {
        public Chart3DGroupsCollectionEditor(Type type) : base(type) { }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if( value is Chart3DGroupsCollection)
			{
				Chart3DGroupsCollection col = (Chart3DGroupsCollection)value;
				// The chart is taken from the collection's owner and stored in m_chart before the
				// base editor runs.
				m_chart = col.Owner.Chart;
			}
			return base.EditValue(context, provider, value);
		}
    }

	[Editor(typeof(Chart3DGroupsCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
	public class Chart3DGroupsCollection : CollectionBase
    {
        private Chart3DGroups owner;

        internal Chart3DGroupsCollection()
        {
        }

        internal Chart3DGroups Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
                // Each group receives the new owner through its Groups setter, which reruns
                // EnsureChildren to rewire its surface, bar, elevation and contour.
                foreach (Chart3DGroup m in this)
                    m.Groups = owner;
            }
        }

        /// <summary>
        /// Acts only on an empty list. It adds one group named "Group1" built with the current
        /// owner, whose constructor wires its children. TrimToSize then shrinks capacity to that
        /// one item.
        /// </summary>
        internal void EnsureDefaultGroup()
        {
            if (Count == 0)
            {
                InnerList.AddRange(new Chart3DGroup[] { new Chart3DGroup(owner, "Group1") });
                InnerList.TrimToSize();
            }
        }

		/// <summary>
        /// Gets a particular item from the collection.
		/// </summary>
		public Chart3DGroup this[int index]
		{
                get
                {
                    // Lazily creates the default group, so reading index 0 never finds an empty
                    // list; other indexes still need existing items.
                    if (Count == 0)
                        EnsureDefaultGroup();
                    return (Chart3DGroup)InnerList[index];
                }
			set{ InnerList[index] = value; }
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public int Add(Chart3DGroup group)
        {
            // Clearing first means Add replaces any existing group and returns 0. Groups is
            // assigned after insertion, which runs the group's EnsureChildren against this owner.
            InnerList.Clear();
			int index = InnerList.Add(group);
			InnerList.TrimToSize();
			group.Groups = owner;
			return index;
		}

		#region other methods
		/// <summary>
		/// Determines whether the collection contains a specific <see cref="Chart3DGroup"/>.
		/// </summary>
		public bool Contains(Chart3DGroup grp)
		{ return List.Contains(grp); }
		/// <summary>
		/// Copies the collection to an array.
		/// </summary>
		public void CopyTo(Chart3DGroup[] array, int index)
		{((ICollection)List).CopyTo(array, index);}
		/// <summary>
		/// Retrieves the index of a specified <see cref="Chart3DGroup"/> object.
		/// </summary>
		public int IndexOf(Chart3DGroup grp)
		{return List.IndexOf(grp);}
		/// <summary>
		/// Inserts a <see cref="Chart3DGroup"/> object 
		/// into the collection at the specified index.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Insert(int index, Chart3DGroup grp)
		{}
		/// <summary>
		/// Removes the first occurrence of a specific <see cref="Chart3DGroup"/> 
		/// object from the collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void Remove(Chart3DGroup grp)
		{}
		#endregion
	}
}
