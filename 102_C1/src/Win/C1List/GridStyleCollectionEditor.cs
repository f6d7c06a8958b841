namespace C1.Win.C1List
{
    using System;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using C1.Win.C1List;

    /// <summary>
    /// CollectionEditor for the styles, with the up/down buttons hidden.
    /// </summary>
    public class GridStyleCollectionEditor : CollectionEditor
    {
        /// <summary>
        /// Set by ScanControls once the collection form is built; stays null if the form has no
        /// control named "propertyBrowser".
        /// </summary>
        protected PropertyGrid m_propGrid;
        private Control m_removeBtn;
        /// <summary>
        /// True while this class itself sets the remove button's Enabled, so EnableChanged ignores
        /// the EnabledChanged event that assignment raises.
        /// </summary>
        private bool m_changing;

        public GridStyleCollectionEditor(Type type) : base(type)
        {
        }

        /// <summary>
        /// Walks the form's control tree recursively. Buttons are matched by their control name, so
        /// a renamed child control is silently skipped. Button-type controls are never descended
        /// into.
        /// </summary>
        private void ScanControls(Control control)
        {
            foreach (Control c in control.Controls)
            {
                if (c is IButtonControl || c is PropertyGrid)
                {
                    switch (c.Name)
                    {
                        case "removeButton":
                            m_removeBtn = c;
                            // subscribe to enabling event - don't let it enable 
                            // the button for normal styles. These DON'T have
                            // an entry in the style's collection, they simply
                            // are a style find by name.
                            m_removeBtn.EnabledChanged += new EventHandler(EnableChanged);
                            // Starts disabled; SelObjChanged decides the real state once something
                            // is selected.
                            m_removeBtn.Enabled = false;
                            break;
                        case "upButton":
                        case "downButton":
                            c.Visible = false;
                            break;
                        case "propertyBrowser":
                            m_propGrid = (PropertyGrid)c;
                            m_propGrid.SelectedObjectsChanged += new EventHandler(SelObjChanged);
                            break;
                    }
                    continue;
                }
                ScanControls(c);
            }
        }

        // overridden method to scan controls (pass 2 CollectionForm)
        protected override CollectionForm CreateCollectionForm()
        {
            CollectionForm form = base.CreateCollectionForm();
            ScanControls(form);
            return form;
        }

        protected override bool CanRemoveInstance(object value)
        {
            // A cast, not "as": any value that is not a Style throws here, and the base check only
            // runs for null.
            Style style = (Style)value;
            if (style != null)
            {
                // Property styles are looked up by name and have no entry that could be removed.
                return !style.IsPropertyStyle;
            }
            return base.CanRemoveInstance(value);
        }

        #region event handlers
        //---------------------
        private void EnableChanged(object sender, EventArgs e)
        {
            if (m_changing)
                return;
            // make sure enable does not change for <property-styles>
            if (m_propGrid != null)
            {
                // Assumes the grid's single selected object is a Style; with several selected,
                // SelectedObject is null and nothing is forced.
                Style sel = (Style)m_propGrid.SelectedObject;
                if (sel != null && sel.IsPropertyStyle)
                {
                    // stop recursive handling
                    m_changing = true;
                    m_removeBtn.Enabled = false;
                    m_changing = false;
                }
            }
        }

        private void SelObjChanged(object sender, EventArgs e)
        {
            bool enable = true;
            // don't let user remove <property-styles>
            Style sel = (Style)m_propGrid.SelectedObject;
            if (sel != null && sel.IsPropertyStyle)
            {
                enable = false;
            }
            // stop recursive handling
            m_changing = true;
            // Re-enables the button for ordinary styles, which EnableChanged would otherwise leave
            // alone.
            m_removeBtn.Enabled = enable;
            m_changing = false;
        }

        #endregion

        protected override void DestroyInstance(object inst)
        {
            // in 2005 the base class tries to remove this instance from the
            // font host after removing it from the collection, this is redundant
            // and will throw an exception since it has just been removed, so
            // we try/catch
            Style s = inst as Style;
            // The frame is read before the base call, since the removal below needs it whatever
            // the base call does; a non-Style or null inst throws here.
            ListBase.Frame frame = s.Frame;
            try
            {
                base.DestroyInstance(inst);
            }
            catch (ArgumentException)
            {
            }
            // remove this style from the styles collection because in 2005 the
            // redundant call makes it ineffective.
            frame.m_style.Remove(s.Name);
        }
    }
}
