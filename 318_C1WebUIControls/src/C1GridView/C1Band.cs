/*
 * Defines a grid column that holds other columns and stacks over them as a band. The band owns a
 * nested column collection and five child styles (control, footer, header, item and filter), and
 * each of these is created on first use. GetCompoundStyle layers the child styles onto the band's
 * own style and merges in the styles of enclosing bands up to the grid. Changes in the nested
 * collection bubble up through OnColumnChanged. View state saves the base state, the columns and
 * the child styles as a seven-slot array in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using C1.Web.UI.Localization;

namespace C1.Web.UI.Controls.C1GridView
{
    public class C1Band : C1BaseField
    {
        #region Static Helpers

        /// <summary>
        /// Read-only lookups over the band and column tree; they read ParentVisibility and
        /// LinearIndex but change nothing.
        /// </summary>
        internal static class Helper
        {
            /// <summary>
            /// Walks the Owner chain upward from value and returns the nearest ancestor that is a
            /// C1Band with ParentVisibility set. Owners of other types and hidden bands are passed
            /// over, and null comes back once the chain ends without a match. Value is expected to
            /// implement IOwnerable, since owner.Owner is read at once.
            /// </summary>
            public static C1Band GetVisibleParent(C1BaseField value)
            {
                IOwnerable owner = value as IOwnerable;
                while (owner.Owner != null)
                {
                    owner = owner.Owner;
                    if ((owner is C1Band) && ((C1Band)owner).ParentVisibility)
                        return (C1Band)owner;
                }
                return null;
            }

            /// <summary>
            /// Returns the zero-based position of column among the visible leaves by counting every
            /// leaf with ParentVisibility up to and including column. Example: for leaves A
            /// (visible), B (hidden), C (visible), column C gives 1 and B gives 0, because a hidden
            /// column reports the last visible index before it. Returns -1 when column is not in
            /// leaves, and also when it is hidden with no visible leaf before it.
            /// </summary>
            public static int GetVisibleIndex(List<C1BaseField> leaves, C1BaseField column)
            {
                int visibleIndex = -1;
                bool k = false;
                // k ends the loop right after column is reached, so later leaves don't raise the
                // count.
                for (int j = 0; (j < leaves.Count) && !k; j++)
                {
                    C1BaseField c = leaves[j];
                    if (c.ParentVisibility)
                        visibleIndex++;
                    if (c == column)
                        k = true;
                }
                if (!k)
                    return -1;
                return visibleIndex;
            }

            /// <summary>
            /// Sorts fields ascending by LinearIndex; a negative result puts a first.
            /// </summary>
            public class CompareByLinearIndex : IComparer<C1BaseField>
            {
                #region IComparer<C1BaseField> Members

                int IComparer<C1BaseField>.Compare(C1BaseField a, C1BaseField b)
                {
                    return a.LinearIndex - b.LinearIndex;
                }

                #endregion
            }
        }
        
        #endregion
        /// <summary>
        /// Child styles for nested columns, null until their getter first runs; a null style is
        /// skipped by GetCompoundStyle, SetDirty, TrackViewState and SaveViewState.
        /// </summary>
        internal System.Web.UI.WebControls.TableItemStyle _childFooterStyle;
        internal System.Web.UI.WebControls.TableItemStyle _childHeaderStyle;
        internal System.Web.UI.WebControls.TableItemStyle _childItemStyle;
        internal System.Web.UI.WebControls.TableItemStyle _childControlStyle;
        internal System.Web.UI.WebControls.TableItemStyle _childFilterStyle;
        /// <summary>
        /// Nested columns, created by the Columns getter or replaced by SetColumns.
        /// </summary>
        private C1BaseFieldCollection _columns;


        #region Constructors

        public C1Band()
        {
        }
        
        #endregion
        #region Public Properties

        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public TableItemStyle ChildControlStyle
        {
            // Created on first read. If the band already tracks view state, the new style starts
            // tracking too, so later changes to it are saved. The other child style getters work
            // the same way.
            get
            {
                if (_childControlStyle == null) 
                {
                    _childControlStyle = new TableItemStyle();
                    if (IsTrackingViewState) 
                        ((IStateManager)_childControlStyle).TrackViewState();
                }
                return _childControlStyle;
            }
        }

        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public TableItemStyle ChildFilterStyle
        {
            get
            {
                if (_childFilterStyle == null) 
                {
                    _childFilterStyle = new TableItemStyle();
                    if (IsTrackingViewState) 
                        ((IStateManager)_childFilterStyle).TrackViewState();
                }
                return _childFilterStyle;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        public TableItemStyle ChildFooterStyle
        {
            get
            {
                if (_childFooterStyle == null) 
                {
                    _childFooterStyle = new TableItemStyle();
                    if (IsTrackingViewState) 
                        ((IStateManager)_childFooterStyle).TrackViewState();
                }
                return _childFooterStyle;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [Browsable(false)]
        public TableItemStyle ChildHeaderStyle
        {
            get
            {
                if (_childHeaderStyle == null)
                {
                    _childHeaderStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)_childHeaderStyle).TrackViewState();
                }
                return _childHeaderStyle;
            }
        }


        [Browsable(false)]
        [NotifyParentProperty(true)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle ChildItemStyle
        {
            get
            {
                if (_childItemStyle == null)
                {
                    _childItemStyle = new TableItemStyle();
                    if (IsTrackingViewState)
                        ((IStateManager)_childItemStyle).TrackViewState();
                }
                return _childItemStyle;
            }
        }

        [Json(true)]
        [NotifyParentProperty(true)]
        [Layout(LayoutType.Data)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public C1BaseFieldCollection Columns
        {
            // Created with this band as owner. The ColumnsChanged subscription forwards changes in
            // the nested collection to this band's OnColumnChanged.
            get
            {
                if (_columns == null)
                {
                    _columns = new C1BaseFieldCollection(this);
                    _columns.ColumnsChanged += new EventHandler(OnBandsChanged);
                    if (IsTrackingViewState)
                        ((IStateManager)_columns).TrackViewState();

                }
                return _columns;
            }
        }


        #endregion
        #region Public Methods

        ///<summary>
        ///Returns a string that represents the string representaion of the C1Band.
        ///</summary>
        public override string ToString()
        {
            // Falls back to the localized "Band" string when the base text is null or empty.
            string result = base.ToString();

            if (!string.IsNullOrEmpty(result))
                return result;

            return C1Localizer.GetString("Band");
        } 

        #endregion
        #region Protected Methods

        /// <summary>
        /// Starts from the base compound style; when ParentVisibility is set, it copies the
        /// matching child style over it, since CopyFrom overwrites the properties set on the child
        /// style. It then merges in the style computed by the band two Owner steps up. MergeWith
        /// fills only properties still unset, so the nearer band wins. Without ParentVisibility the
        /// base style is returned as is.
        /// </summary>
        internal override TableItemStyle GetCompoundStyle(CompoundStyle style)
        {
            TableItemStyle result = base.GetCompoundStyle(style);
            if (ParentVisibility)
            {
                switch (style)
                {
                    case CompoundStyle.Control:
                        if (_childControlStyle != null) 
                            result.CopyFrom(_childControlStyle);
                        break;
                    case CompoundStyle.Footer:
                        if (_childFooterStyle != null) 
                            result.CopyFrom(_childFooterStyle);
                        break;
                    case CompoundStyle.Header:
                        if (_childHeaderStyle != null) 
                            result.CopyFrom(_childHeaderStyle);
                        break;
                    case CompoundStyle.Item:
                        if (_childItemStyle != null) 
                            result.CopyFrom(_childItemStyle);
                        break;
                    case CompoundStyle.Filter:
                        if (_childFilterStyle != null) 
                            result.CopyFrom(_childFilterStyle);
                        break;
                }
                System.Web.UI.WebControls.Style childColumnStyle;
                // Anything two Owner steps up that is not the grid is treated as a C1Band, so the
                // recursion climbs enclosing bands and stops at the grid or where the chain ends.
                if ((Owner != null) && (Owner.Owner != null) && !(Owner.Owner is C1GridView))
                {
                    childColumnStyle = ((C1Band)Owner.Owner).GetCompoundStyle(style);
                    result.MergeWith(childColumnStyle);
                }
            }
            return result;

        }

        /// <summary>
        /// Overrides the base factory so the new instance is a C1Band.
        /// </summary>
        protected override C1BaseField CreateColumn()
        {
            return new C1Band();
        }

        /// <summary>
        /// Copies base properties, then every child style and a clone of the nested columns; a
        /// source that is not a band gets only the base copy. Each style is Reset first because
        /// CopyFrom copies only properties set on the source, so values set here but not there
        /// would otherwise survive. Reading the getters creates any missing styles on both sides.
        /// </summary>
        protected override void CopyPropertiesFrom(C1BaseField other)
        {
            base.CopyPropertiesFrom(other);
            C1Band band = other as C1Band;
            if (band != null)
            {
                ChildControlStyle.Reset();
                ChildControlStyle.CopyFrom(band.ChildControlStyle);
                ChildFilterStyle.Reset();
                ChildFilterStyle.CopyFrom(band.ChildFilterStyle);
                ChildFooterStyle.Reset();
                ChildFooterStyle.CopyFrom(band.ChildFooterStyle);
                ChildHeaderStyle.Reset();
                ChildHeaderStyle.CopyFrom(band.ChildHeaderStyle);
                ChildItemStyle.Reset();
                ChildItemStyle.CopyFrom(band.ChildItemStyle);
                // Installed through SetColumns so this band owns the clone and hears its changes.
                SetColumns((C1BaseFieldCollection)((ICloneable)band.Columns).Clone());
            }
        }

        #endregion
        #region Internal Methods

        /// <summary>
        /// Marks the base state and each child style and column collection created so far as dirty,
        /// so their full state goes into the next view-state save.
        /// </summary>
        protected internal override void SetDirty()
        {
            base.SetDirty();
            if(_childControlStyle != null) _childControlStyle.SetDirty();
            if (_childFooterStyle != null) _childFooterStyle.SetDirty();
            if (_childHeaderStyle != null) _childHeaderStyle.SetDirty();
            if (_childItemStyle != null) _childItemStyle.SetDirty();
            if (_childFilterStyle != null) _childFilterStyle.SetDirty();
            if (_columns != null) _columns.SetDirty();
            
        } 

        #endregion
        #region Protected Methods

        /// <summary>
        /// Null savedState changes nothing, and null slots are skipped; loading a non-null slot
        /// goes through the property, which creates the object first.
        /// </summary>
        protected override void LoadViewState(object savedState)
        {
            if (savedState != null)
            {
                // Slot 1 holds the columns' state. The slot order
                // must match SaveViewState: base, columns, footer, header, item, control, filter.
                Object[] array = (Object[])savedState;
                if (array[0] != null)
                    base.LoadViewState(array[0]);
                if (array[1] != null)
                    ((IStateManager)Columns).LoadViewState(array[1]);
                if (array[2] != null)
                    ((IStateManager)ChildFooterStyle).LoadViewState(array[2]);
                if (array[3] != null)
                    ((IStateManager)ChildHeaderStyle).LoadViewState(array[3]);
                if (array[4] != null)
                    ((IStateManager)ChildItemStyle).LoadViewState(array[4]);
                if (array[5] != null)
                    ((IStateManager)ChildControlStyle).LoadViewState(array[5]);
                if (array[6] != null)
                    ((IStateManager)ChildFilterStyle).LoadViewState(array[6]);
            }
        }

        protected override object SaveViewState()
        {
            // Slots for objects never created stay null.
            Object[] array = new Object[] {
				base.SaveViewState(),				
                _columns != null ? ((IStateManager)_columns).SaveViewState() : null,
                _childFooterStyle != null ? ((IStateManager)_childFooterStyle).SaveViewState() : null,
                _childHeaderStyle != null ? ((IStateManager)_childHeaderStyle).SaveViewState() : null,
                _childItemStyle != null ? ((IStateManager)_childItemStyle).SaveViewState() : null,
                _childControlStyle != null ? ((IStateManager)_childControlStyle).SaveViewState() : null,
                _childFilterStyle != null ? ((IStateManager)_childFilterStyle).SaveViewState() : null
            };
            // When every slot is null, null is returned and the band adds nothing to view state.
            if (!AllIsNull(array))
                return array;
            return null;
        }

        /// <summary>
        /// Only sub-objects that already exist are told to track. Ones created later start tracking
        /// in their getters, since IsTrackingViewState is true by then.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            if (_columns != null)
                ((IStateManager)_columns).TrackViewState();

            if (_childControlStyle != null)
                ((IStateManager)_childControlStyle).TrackViewState();
            if (_childFooterStyle != null)
                ((IStateManager)_childFooterStyle).TrackViewState();
            if (_childHeaderStyle != null)
                ((IStateManager)_childHeaderStyle).TrackViewState();
            if (_childItemStyle != null)
                ((IStateManager)_childItemStyle).TrackViewState();
            if (_childFilterStyle != null)
                ((IStateManager)_childFilterStyle).TrackViewState();
        } 

        #endregion
        #region Private Methods

        /// <summary>
        /// Relays a change in the nested collection as a change of this band, so it reaches this
        /// band's own listeners.
        /// </summary>
        private void OnBandsChanged(object sender, EventArgs e)
        {
            OnColumnChanged();
        }

        /// <summary>
        /// Takes ownership of the new collection, subscribes to its changes and starts its
        /// tracking, matching what the Columns getter does for a collection it creates.
        /// </summary>
        private void SetColumns(C1BaseFieldCollection value)
        {
            _columns = value;
            _columns.Owner = this;
            _columns.ColumnsChanged += new EventHandler(OnBandsChanged);
            if (IsTrackingViewState)
                ((IStateManager)_columns).TrackViewState();
        }

        /// <summary>
        /// The "Columns" entry of the state table goes to the nested collection; reading Columns
        /// creates it if needed.
        /// </summary>
        protected override void RestoreStateFromJson(object state)
        {
            base.RestoreStateFromJson(state);
            Hashtable h = (Hashtable)state;
            ((IJsonRestore)Columns).RestoreStateFromJson(h["Columns"]);
        }

        #endregion

    }
}
