using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	/// <summary>
	/// Collection of <see cref="Chart3DLabel"/> objects.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DLabels
	{
		private VeldeRix chart;
		private baseChartStyle defaultLabelStyle;

		/// <summary>
		/// Replaces the wrapped style while keeping one StyleChanged subscription: the handler is
		/// detached before the update and attached once after, so calling this repeatedly never
		/// stacks duplicate handlers.
		/// </summary>
		internal void ApplyStyle(C1.Util.Styles.Style A_0)
		{
			if (defaultLabelStyle != null)
			{
				// Detaching first means the update below cannot raise a redraw through this
				// handler.
				defaultLabelStyle.StyleChanged -= new baseChartStyleEventHandler(OnStyleChanged);
				defaultLabelStyle.a(A_0);
			}
			else
				defaultLabelStyle = new baseChartStyle(A_0);

			defaultLabelStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
		}

		internal Chart3DLabelsCollection Labels = new Chart3DLabelsCollection();
		internal Chart3DLabels() {Labels.OwnerLabels = this;}
		/// <summary>
		/// Only this constructor creates a default style; the parameterless one leaves it null
		/// until ApplyStyle supplies one.
		/// </summary>
		internal Chart3DLabels(VeldeRix p)
		{
			chart = p;
			defaultLabelStyle = new baseChartStyle(chart.a("LabelStyleDefault", chart.baseStyle));
			// Labels get a transparent background by default so the chart shows through.
			defaultLabelStyle.BackColor = Color.Transparent;
			defaultLabelStyle.StyleChanged += new baseChartStyleEventHandler(OnStyleChanged);
			Labels.OwnerLabels = this;
		}


		/// <summary>
		/// Creates and adds label.
		/// </summary>
		public Chart3DLabel AddNewLabel()
		{
			return LabelsCollection.AddNewLabel();
		}

		/// <summary>
		/// Removes point label from collection
		/// </summary>
		/// <param name="label">Label to remove</param>
		public void Remove(Chart3DLabel label)
		{
			LabelsCollection.Remove(label);
		}

		/// <summary>
		/// Re-links the owner and reinitializes every existing label, so labels made before a chart
		/// was attached pick up this chart.
		/// </summary>
		internal void AttachChart(VeldeRix p)
		{
			chart = p;
			LabelsCollection.OwnerLabels = this;
			foreach (Chart3DLabel l in LabelsCollection)
				LabelsCollection.InitializeLabel(l);
		}

		internal VeldeRix mChart {get{return chart;}}
		internal int Count {get{return Labels.Count;}}

		/// <summary>
		/// Identifies the label found at the specified X and Y coordinates.
		/// </summary>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		/// <param name="labelIndex">The label index.</param>
		/// <returns>Returns true when label is found at the specified coordinates, otherwise returns false.</returns>
		public bool LabelFromCoord(int x, int y, ref int labelIndex)
		{
			int regionCode;
			labelIndex=HitTestLabel(x,y,out regionCode);
			return labelIndex>=0;
		}

		/// <summary>
		/// Walks from the last label to the first so the label drawn last, which sits on top, wins
		/// the hit test. Returns -1 and a region code of 0 when nothing is hit.
		/// </summary>
		internal int HitTestLabel(int x, int y, out int A_2)
		{
			int n = Count;
			if(n>0)
				for(int k=n-1; k>=0; k--)
				{
					Chart3DLabel cl = this[k];
					if(cl.Visible)
					{
						// A region code of 0 means the point is outside this label; invisible
						// labels are never tested.
						int rc = cl.getRegionCode(x,y);
						if(rc!=0)
						{
							A_2 = rc;
							return k;
						}
					}
				}
			A_2 = 0;
			return -1;
		}

		/// <summary>
		/// Returns the region code of the hit, not the index; 0 when no label is under the point.
		/// </summary>
		internal int FindLabelIndex(int x, int y)
		{
			int rc;
			HitTestLabel(x,y,out rc);
			return rc;
		}
		internal void DrawLabels(Graphics g, System.Drawing.Rectangle rect)
		{
			int n = Labels.Count;
			if(n>0)
			{
				// Draws in index order, so later labels paint over earlier ones, matching the
				// reverse order of the hit test.
				for(int k=0; k<n; k++)
				{
					Chart3DLabel cl = this[k];
					if(cl!=null && cl.Visible)
						cl.Draw(g, rect);
				}
			}
		}

		/// <summary>
		/// Causes the control to redraw the contents.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Throws if no chart is attached yet, since chart is only set by the constructor
			// taking a chart or by AttachChart.
			chart.Invalidate();
		}

		private void OnStyleChanged(object A_0, C1.Win.DorviRoBase.baseChartStyleEventArgs A_1)
		{
			NotifyChanges();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		internal baseChartStyle DefaultLabelStyle
		{
			get{return defaultLabelStyle;}
		}

		/// <summary>
		/// Gets the default label style
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DescriptionText("Gets the default label style")]
		public Style DefaultStyle 
		{
			get{return chart.DefaultLabelStyle;}
		}

		/// <summary>
		/// Gets label collection
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DescriptionText("Gets label collection")]
		public Chart3DLabelsCollection LabelsCollection
		{
			get{return Labels;}
		}

		/// <summary>
		/// Gets or sets the label with the specified index
		/// </summary>
		public Chart3DLabel this[int index]
		{
			get{return Labels[index];}
			set{Labels[index]=value;}
		}
		/// <summary>
		/// Gets the label with the specified name
		/// </summary>
		public Chart3DLabel this[string name]
		{
			get{return Labels[name];}
		}

		/// <summary>
		/// Gets number of point label.
		/// </summary>
		/// <returns>String, representing number of labels.</returns>
		public override string ToString()
		{
			return LabelsCollection.Count.ToString()+" label(s)";
		}

	}
}
