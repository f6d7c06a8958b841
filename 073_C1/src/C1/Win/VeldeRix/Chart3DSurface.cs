/*
 * Holds the mesh-line settings of a chart group's surface: how often row and column mesh lines are
 * drawn and whether each direction shows. Setters report to the owning group when one is attached
 * so it redraws; without an owner the values are only stored. IsDefaultMesh reports whether all
 * four settings still hold the defaults that the DefaultValue attributes declare.
 */
using System.Drawing.Design;
using System.Xml.Serialization;
using System.ComponentModel;

namespace C1.Win.VeldeRix
{
    /// <summary>
    /// Surface properties for mesh decorations.    
    /// </summary>   
    [System.ComponentModel.TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class Chart3DSurface
    {               
       /// <summary>
       /// Both filters start at 0 and both mesh directions start shown, matching the DefaultValue
       /// attributes used for serialization.
       /// </summary>
       internal int ColumnMeshFilterValue;
       internal int RowMeshFilterValue;                        
       internal Chart3DGroup OwnerGroup;

        internal bool RowMeshShown = true;
        internal bool ColumnMeshShown = true;


        /// <summary>
        /// Static, so one value is shared by every surface instance.
        /// </summary>
        static internal float DefaultMeshWidth = 8.0f;

        internal Chart3DSurface()
        {            
        }

        internal Chart3DSurface(Chart3DGroup owner)
        {
            OwnerGroup = owner;
        }
        
        /// <summary>
        /// Sets no owner group; one can be attached later through the write-only Owner property.
        /// </summary>
        internal Chart3DSurface(int rowMeshFilter, int columnMeshFilter)
        {
            ColumnMeshFilterValue = columnMeshFilter;
            RowMeshFilterValue = rowMeshFilter;
        }

        [XmlAttribute]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [DescriptionText("Gets or sets the frequency with which column mesh lines are drawn.")]
        [System.ComponentModel.DefaultValue(0)]
        public int ColumnMeshFilter
        {
            get
            {
                return ColumnMeshFilterValue;
            }
            set
            {
                // A negative value is ignored silently, so -1 keeps the old filter. An equal value
                // skips both the owner call and the notification.
                if (value < 0)
                {
                    return;
                }

                if (ColumnMeshFilterValue != value)
                {
                    ColumnMeshFilterValue = value;
                    if (OwnerGroup != null)
                        OwnerGroup.a();

                    NotifyOwner();
                }
            }
        }

        [DescriptionText("Gets or sets the frequency with which row mesh lines are drawn.")]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(0)]
        public int RowMeshFilter
        {
            get
            {
                return RowMeshFilterValue;
            }
            set
            {
                if (value < 0)
                {
                    return;
                }

                if (RowMeshFilterValue != value)
                {
                    RowMeshFilterValue = value;
                    
                    if (OwnerGroup != null)
                        OwnerGroup.a();

                    NotifyOwner();
                }
            }
        }


        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [XmlAttribute]
        [DescriptionText("Gets or sets whether the row mesh lines are to appear.")]
        public bool IsRowMeshShowing
        {
            get
            {
                return RowMeshShown;
            }
            set
            {
                // The Boolean setters notify on every set, even when the value is unchanged.
                RowMeshShown = value;
                NotifyOwner();
            }
        }

        [System.ComponentModel.DefaultValue(true)]
        [System.ComponentModel.RefreshPropertiesAttribute(RefreshProperties.Repaint)]
        [DescriptionText("Gets or sets whether the column mesh lines are to appear.")]
        [XmlAttribute]
        public bool IsColumnMeshShowing
        {
            get
            {
                return ColumnMeshShown;
            }
            set
            {
                ColumnMeshShown = value;
                NotifyOwner();
            }
        }

        internal Chart3DGroup Owner
        {
            set
            {
                OwnerGroup = value;
            }
        }

        private void NotifyOwner()
        {
            if (OwnerGroup != null)
                OwnerGroup.NotifyChanges();
        }

        /// <summary>
        /// True only when both filters are 0 and both mesh directions are shown.
        /// </summary>
        internal bool IsDefaultMesh()
        {
            return (ColumnMeshFilterValue == 0 && RowMeshFilterValue == 0 && RowMeshShown && ColumnMeshShown);
        }

    }
}
