/*
 * Exposes the three axes of a 3D chart area as a read-only list, reachable by position or by axis
 * letter. The owner area backs the font properties, supplies the chart the axes attach to, and is
 * redrawn after scale updates. SetAxes replaces entries in both the list and the area's axis
 * fields, reattaches every axis, then calls RefreshAxes to recompute scales and invalidate the
 * area. The nested editor opens the collection in the shared read-only dialog, wired to the
 * owner's chart so that cancel can roll it back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    [System.ComponentModel.Editor(typeof(C1.Win.VeldeRix.Chart3DAxisCollection.ReadOnlyCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]    
    public class Chart3DAxisCollection : ReadOnlyCollectionBase
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used. SetAxes, the font properties,
        /// RefreshAxes and DrawAxes all dereference it.
        /// </summary>
        internal Chart3DArea OwnerArea;

        internal Chart3DAxisCollection()
        {
        }

        internal Chart3DAxisCollection(Chart3DArea area)
        {
            OwnerArea = area;
        }
       
        public Chart3DAxis this[int index]
        {
            get
            {
                return (Chart3DAxis)InnerList[index];
            }
        }

        /// <summary>
        /// Only the exact strings "X", "x", "Y", "y", "Z" and "z" match, mapping to positions 0, 1
        /// and 2. Anything else, such as "X ", returns null. The list must therefore hold the axes
        /// in X, Y, Z order.
        /// </summary>
        public Chart3DAxis this[string name]
        {
            get
            {
                if (name.Equals("X") || name.Equals("x"))
                {
                    return this[0];
                }
                else if (name.Equals("Y") || name.Equals("y"))
                {
                    return this[1];
                }
                else if (name.Equals("Z") || name.Equals("z"))
                {
                    return this[2];
                }
                else
                {
                    return null;
                }
            }
        }

        internal void AddAxis(Chart3DAxis axis)
        {
            InnerList.Add(axis);
        }

        /// <summary>
        /// Assigns by index rather than adding, so the list must already hold three entries. A null
        /// argument keeps the current axis at that position.
        /// </summary>
        internal void SetAxes(Chart3DAxis axisX, Chart3DAxis axisY, Chart3DAxis axisZ)
        {
            if (axisX != null)
            {
                InnerList[0] = axisX;
                OwnerArea.xAxis = axisX;
            }
            if (axisY != null)
            {
                InnerList[1] = axisY;
                OwnerArea.yAxis = axisY;
            }
            if (axisZ != null)
            {
                InnerList[2] = axisZ;
                OwnerArea.zAxis = axisZ;
            }
            
            // Every axis is reattached, not only the replaced ones, and this happens before
            // RefreshAxes recomputes scales.
            foreach (Chart3DAxis item in this)
            {
                item.Attach(OwnerArea.mChart, OwnerArea);
            }

            this.RefreshAxes();
        }

        [DescriptionText("Gets the axis title font")]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Font AxisTitleFont
        {
            get
            {
                return OwnerArea.View.AxisTitleFont;
            }
            set
            {
                OwnerArea.View.AxisTitleFont = value;
            }
        }

        [DescriptionText("Gets the axis label font")]
        [System.ComponentModel.RefreshPropertiesAttribute(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Font AxisFont
        {
            get
            {
                return OwnerArea.View.AxisFont;
            }
            set
            {
                OwnerArea.View.AxisFont = value;
            }
        }

        public override string ToString()
        {
            return "(Collection)";
        }

        /// <summary>
        /// Each axis updates its scale first; the single invalidate afterwards repaints the area
        /// once.
        /// </summary>
        internal void RefreshAxes()
        {
            foreach (Chart3DAxis item in this)
            {
                item.UpdateScale();
            }
            
            OwnerArea.Invalidate();
        }

        internal void DrawAxes(Graphics g, bool flag)
        {
            // Draws from the area's axis fields rather than the list; SetAxes keeps the two in
            // step.
            OwnerArea.xAxis.DrawEdges(g, flag);
            OwnerArea.yAxis.DrawEdges(g, flag);
            OwnerArea.zAxis.DrawEdges(g, flag);
        }

        public void CopyTo(Chart3DAxis[] array, int index) 
        {
            InnerList.CopyTo(array, index);
        }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        public class ReadOnlyCollectionEditor : c1PreorderedReadOnlyCollectionEditor
        {
            public ReadOnlyCollectionEditor(Type type)
                : base(type)
            {
            }
                        
            /// <summary>
            /// Sets m_chart from the owner area's chart before the base call, so the base can take
            /// its snapshot. Afterwards the context is passed to CollapseItem, which sets
            /// Expanded=false on it if it has such a property.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (value is Chart3DAxisCollection)
                {
                    Chart3DAxisCollection axs = (Chart3DAxisCollection)value;
                    this.m_chart = axs.OwnerArea.chart;
                }

                object result = base.EditValue(context, provider, value);
                c1PreorderedReadOnlyCollectionEditor.CollapseItem(context);
                return result;
            }
        }

    }
}
