/*
 * Wraps fields of an Analysis Services cube (AdomdClient types) as pivot fields arranged in a tree
 * through SubFields. Each field hands the base class a CubePropertyDescriptor named by its
 * caption, whose PropertyType picks the value type from the dimension type. Folder lookups search
 * only one level of SubFields and compare captions with case-sensitive string equality. ImagePath
 * chooses an icon from the dimension type, and only for fields that cannot be dragged.
 */
using System;
using System.Collections.Generic;
using C1.DataEngine;
using System.Collections;
using System.ComponentModel;
using System.Linq.Expressions;
using Microsoft.AnalysisServices.AdomdClient;

namespace C1.FlexPivot.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1CubeField : C1FlexPivotField
    {
        /// <summary>
        /// Defaults to true, and only the first constructor sets it from an argument, so fields
        /// built with the hierarchy constructor stay draggable and get an empty ImagePath.
        /// </summary>
        private bool canDrag = true;
        /// <summary>
        /// Starts as an empty list so that recursive searches over SubFields can iterate without a
        /// null check; the setter can replace it with any list.
        /// </summary>
        private List<C1CubeField> subFieldsValue = new List<C1CubeField>();

        /// <summary>
        /// Builds a node that has no hierarchy or unique name; passing drag as false makes
        /// ImagePath return an icon path for this node.
        /// </summary>
        public C1CubeField(C1FlexPivotEngine fp, string caption, DimensionType dimensonType, bool drag)
            :base(fp, new CubePropertyDescriptor(caption, dimensonType))
        {
            Caption = caption;
            DimensionType = dimensonType;
            CanDrag = drag;
        }

        /// <summary>
        /// Builds a field bound to a cube hierarchy and its unique name; CanDrag keeps its default
        /// of true.
        /// </summary>
        public C1CubeField(C1FlexPivotEngine fp, string caption, string uniqueName, Hierarchy hierarchy, DimensionType dimensonType)
            :base(fp, new CubePropertyDescriptor(caption, dimensonType))
            {
                Caption = caption;
                DimensionType = dimensonType;
                UniqueName = uniqueName;
                Hierarchy = hierarchy;
            }
        /// <summary>
        /// Returns the first direct child whose caption equals folderName; when none matches it
        /// returns this field itself instead of null.
        /// </summary>
        internal C1CubeField FindSubFieldByName(string folderName)
        {
            foreach (var item in SubFields)
            {
                if (item.Caption == folderName)
                {
                    return item;
                }
            }
            return this;
        }

        public DimensionType DimensionType { get; set; }

        public Hierarchy Hierarchy { get; set; }

        public string UniqueName { get; set; }

        public List<C1CubeField> SubFields
        {
            get
            {
                return subFieldsValue;
            }
            set
            {
                subFieldsValue = value; 
            }
        }

        public bool CanDrag
        {
            get { return canDrag; }
            set { canDrag = value; }
        }

        /// <summary>
        /// Copies Values into a new list in enumeration order; duplicates are kept, and Values must
        /// be enumerable as objects or the cast throws.
        /// </summary>
        public override List<object> GetUniqueValues()
        {
            List<object> values = new List<object>();
            foreach (var item in (IEnumerable<object>)Values)
            {
                values.Add(item);
            }
            return values;
        }

        /// <summary>
        /// The data object is returned unchanged as the field's value.
        /// </summary>
        internal override object GetValue(object dataObject)
        {
            return dataObject;
        }

        /// <summary>
        /// Uses the same one-level, case-sensitive caption test as FindSubFieldByName, but only
        /// reports whether a match exists.
        /// </summary>
        internal bool ContainsFolder(string folderName)
        {
            foreach (var item in this.SubFields)
            {
                if (item.Caption == folderName)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// For example, a non-draggable Folder field gets the resource path followed by
        /// SchFolderClosed.png; draggable fields and unlisted dimension types get an empty string.
        /// </summary>
        public string ImagePath
        {
            get
            {
                if (this.CanDrag == false)
                {
                    string path = "/C1.WPF.FlexPivot.4;component/Resources/";
                    switch (this.DimensionType)
                    {
                        case DimensionType.Dimension:
                            return path + "SchCubedim.png";
                        case DimensionType.Measure:
                            return path + "values.png";
                        case DimensionType.Kpi:
                            return path + "SchKpi.png";
                        case DimensionType.Folder:
                            return path + "SchFolderClosed.png";
                        default:
                            break;
                    }
                    return string.Empty;
                }
                return string.Empty;
            }
        }

    }

    /// <summary>
    /// Gives the base field a descriptor whose name is the field caption and which carries no
    /// attributes.
    /// </summary>
    internal class CubePropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private DimensionType _dimensonType;

        public CubePropertyDescriptor(string name, DimensionType dimensonType)
            : base(name, null)
        {
            _dimensonType = dimensonType;
        }

        #region Not Implemented

        public override bool CanResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override Type ComponentType
        {
            get { throw new NotImplementedException(); }
        }

        public override object GetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override bool IsReadOnly
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Measure, Kpi and Currency map to double, Date maps to DateTime, and every other
        /// dimension type maps to string.
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                switch (_dimensonType)
                {
                    case DimensionType.Measure:
                    case DimensionType.Kpi:
                        return typeof(double);
                    case DimensionType.Date:
                        return typeof(DateTime);
                    case DimensionType.Currency:
                        return typeof(Double);
                    default:
                        return typeof(string);
                }
            }
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException();
        }

        public override void SetValue(object component, object value)
        {
            throw new NotImplementedException();
        }

        public override bool ShouldSerializeValue(object component)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
