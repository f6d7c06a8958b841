/*
 * Holds the alarm zones of one chart panel and supplies the design-time collection editor for
 * them. Every add or insert path gives a zone that lacks a plot area one, bound to the owning
 * panel and named zone0, zone1 and so on. Every insert, remove or clear is reported to that panel
 * through NotifyParentChanged. The nested editor creates and destroys zones through the collection
 * itself. When editing starts it also snapshots the chart's images so that Cancel can put them
 * back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace C1.Win.DorviRo
{
	[Editor(typeof(AlarmZonesCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class AlarmZonesCollection : CollectionBase
	{	
		public class Editor : C1.Win.DorviRoBase.c1CollectionEditor
		{	
			public Editor(System.Type type) : base(type)
			{
			}

#region Private fields...

			/// <summary>
			/// Chart images captured by EditValue before the dialog opens and written back by
			/// OnCancelButtonClick; stays null if the edited value was not an AlarmZonesCollection,
			/// and then cancel restores nothing.
			/// </summary>
			private System.Drawing.Image[] m_oldBitmaps;

#endregion

#region Overridden...

			protected override void DestroyInstance(object inst)
			{
				// The zone is also taken out of the edited collection, because CreateInstance put
				// it there as soon as the editor made it.
				base.DestroyInstance (inst);

				AlarmZone azone = (AlarmZone) inst;
				if (azone != null && m_value!=null)
				{
					if (m_value is C1.Win.DorviRo.AlarmZonesCollection)
					{
						C1.Win.DorviRo.AlarmZonesCollection azc = m_value as C1.Win.DorviRo.AlarmZonesCollection;				
						azc.Remove(azone);
					}
				}
			}
			

            /// <summary>
            /// New AlarmZone instances come from the edited collection's AddNewZone, so each is
            /// already in the collection with a plot area and a unique name before the dialog shows
            /// it; other types, or no edited collection, go to the base editor.
            /// </summary>
            protected override object CreateInstance(Type type)
            {
                if (type.Equals(typeof(C1.Win.DorviRo.AlarmZone)) && m_value != null)
                {
                    if (m_value is C1.Win.DorviRo.AlarmZonesCollection)
                    {
                        C1.Win.DorviRo.AlarmZonesCollection c = m_value as C1.Win.DorviRo.AlarmZonesCollection;
                        return c.AddNewZone();
                    }
                }
                return base.CreateInstance(type);
            }

			/// <summary>
			/// Every change made in the dialog is passed on to the owning panel.
			/// </summary>
			protected override void OnEditObjectChanged(object value)
			{
				if (value is C1.Win.DorviRo.AlarmZonesCollection)
				{
					C1.Win.DorviRo.AlarmZonesCollection azc = (AlarmZonesCollection)value;
					azc.NotifyParentChanged();
				}
			}

			public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				if (value is C1.Win.DorviRo.AlarmZonesCollection)
				{
					C1.Win.DorviRo.AlarmZonesCollection azs = (AlarmZonesCollection)value;
					// Requires the collection to have a parent panel, since the chart is reached
					// through it.
					m_chart = azs._parent.GetOwnerChart();
                    m_oldBitmaps = C1.Win.DorviRo.Designer.ChartDesignerUtilities.GetChartImages((DorviRo)m_chart);
				}
				return base.EditValue (context, provider, value);
			}


            protected override void OnCancelButtonClick(object sender, EventArgs e)
            {
                base.OnCancelButtonClick(sender, e);
                if (m_oldBitmaps != null && m_chart != null)
                {
                    C1.Win.DorviRo.Designer.ChartDesignerUtilities.SetChartImages((DorviRo)m_chart, m_oldBitmaps);
                }
            }
#endregion

		}

#region Private fields...
		
		/// <summary>
		/// Owning panel; null for a collection made with the parameterless constructor, and then
		/// change notifications go nowhere and new zones are bound to a null panel.
		/// </summary>
		private ChartPanel m_chartGroup = null;

#endregion

		/// <summary>
		/// Initializes a new instance of the AlarmZonesCollection class.
		/// </summary>
		public AlarmZonesCollection() 
		{
			m_chartGroup = null;
		}
		
		internal AlarmZonesCollection(ChartPanel cg)
		{
			m_chartGroup = cg;
		}

		/// <summary>
		/// Replaces the contents: each source zone's settings are copied with SetZone into a fresh
		/// zone from AddNewZone, so the copies belong to this collection's panel; the clear and
		/// every add each notify the panel.
		/// </summary>
		internal void CopyFrom(AlarmZonesCollection azc)
		{
			this.Clear();
			foreach(AlarmZone zone in azc)
			{
				AlarmZone z = AddNewZone();
				z.SetZone(zone);
			}
		}

		internal ChartPanel _parent
		{
			get
			{
				return m_chartGroup;
			}
			set
			{
				m_chartGroup = value;
			}
		}

		
		/// <summary>
		/// Tries zone0, zone1 and so on and returns the first name no zone carries; with zone0 and
		/// zone1 taken it returns zone2.
		/// </summary>
		private string GetUniqueAlarmZoneName()
		{
			string s = null;
			int c = 0;
			do
			{
				s = "zone" + c.ToString();
				c++;
			}
			while(this[s] != null);
			return s;
		}

		internal void NotifyParentChanged()
		{
			if(this._parent != null)
			{
				_parent.NotifyChanges();
			}
		}

		[C1.Util.Localization.Localized("Gets the specified AlarmZone from the collection by numeric index")]
		[RefreshProperties(RefreshProperties.Repaint)] 
		public AlarmZone this[int index] 
		{
			get 
			{
				return ((AlarmZone)InnerList[index]);
			}
		}

		[C1.Util.Localization.Localized("Gets the specified AlarmZone from the collection by name")]
		public AlarmZone this[string name]
		{
			get
			{
				// Linear search; with duplicate names the earliest zone wins, and null means no
				// match.
				for (int i = 0; i < InnerList.Count; i++)
				{
					AlarmZone az = (AlarmZone)InnerList[i];
					if (az.Name == name) return az;				
				}
				return null;
			}
		}

		/// <summary>
		/// Removes the specified alarm zone from the alarm zone collection.
		/// </summary>
		/// <param name="azone">The alarm zone to remove from the collection.</param>
		public void Remove(AlarmZone azone) 
		{
			List.Remove(azone);
		}

		/// <summary>
		/// Only a zone without a plot area is bound to this panel under a fresh name; a zone that
		/// already has one keeps it.
		/// </summary>
		private void SetPlotArea(AlarmZone z)
		{
			if(z._plotarea == null)
			{
				z.SetPlotArea(m_chartGroup, GetUniqueAlarmZoneName());
			}
		}

		public int Add(AlarmZone azone) 
		{
			// SetPlotArea runs here and again in OnInsert once List.Add reaches CollectionBase;
			// the second call acts only if _plotarea is still null.
			SetPlotArea(azone);
			return List.Add(azone);
		}

		public void Insert(int index, AlarmZone azone) 
		{
			SetPlotArea(azone);
			List.Insert(index, azone);
		}

		public AlarmZone AddNewZone()
		{
			AlarmZone N = new AlarmZone();
			this.Add(N);
			return N;
		}

		public AlarmZone InsertNewZone(int index)
		{
			AlarmZone N = new AlarmZone();
			this.Insert(index,N);
			return N;
		}

		/// <summary>
		/// Identifies the AlarmZone at the specified x and y coordinates,
		/// @see AlarmZone
		/// </summary>
		/// <param name="XCoord">x coordinate.</param>
		/// <param name="YCoord">y coordinate.</param>
		public AlarmZone AlarmZoneAtCoord(int XCoord, int YCoord) 
		{
			foreach (AlarmZone cg in this) 
			{
				if (cg.IsInsideZone(XCoord,YCoord)) return cg;
			}
			return null;
		}

		protected override void OnInsert(System.Int32 index, System.Object value)
		{
			// Also reached by IList calls that skip Add and Insert, so those zones get a plot area
			// too.
			SetPlotArea((AlarmZone)value);
			base.OnInsert (index,value);
		}

		protected override void OnInsertComplete(System.Int32 index, System.Object value) 
		{
			// Insert, clear and remove each notify the panel only after CollectionBase has
			// finished the change.
			base.OnInsertComplete(index, value);
			NotifyParentChanged();	
		}

		protected override void OnClearComplete() 
		{
			base.OnClearComplete();
			NotifyParentChanged();	
		}

		protected override void OnRemoveComplete(System.Int32 index, System.Object value) 
		{
			base.OnRemoveComplete (index, value);
			NotifyParentChanged();	

		}
	}
}
