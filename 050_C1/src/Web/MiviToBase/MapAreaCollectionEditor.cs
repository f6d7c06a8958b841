/*
 * Customizes the designer collection editor for chart map area collections. Types are recognized
 * by reflection on type and base type names rather than by references. A DefaultMapAreaAttribute
 * found in the edited type's assembly becomes the property grid filter. EditValue first calls
 * initializeDefaultElements on the collection and then opens the standard editor, whose form hides
 * the up and down buttons and tracks selection changes. Non-custom map areas show only properties
 * that carry the default attribute and cannot be removed. Areas whose IsCustom is true use the
 * grid's default filter and can be removed.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Util;
using System.Reflection;
using System.Windows.Forms;

namespace C1.Web.MiviToBase
{
    class MapAreaCollectionEditor : CollectionEditor
    {
        private PropertyGrid propGrid;
        /// <summary>
        /// Built once in the constructor. It stays null when the type's assembly has no
        /// DefaultMapAreaAttribute type.
        /// </summary>
        private AttributeCollection defAttrs;
        private void setDefAttrs( Type type)
        {
            Type  tp = type.Assembly.GetType("C1.Web.MiviToBase.DefaultMapAreaAttribute");
            if(tp != null)
            {
                // Passing true to CreateInstance lets a non-public parameterless constructor be
                // used too.
                object attr = System.Activator.CreateInstance(tp, true);
                defAttrs = new AttributeCollection(new System.Attribute[]{(System.Attribute)attr});
            }
        }

        public MapAreaCollectionEditor(Type type)
            : base(type)
        {
            setDefAttrs(type);
        }

        private bool _isMapArea(object obj)
        {
            bool re=false;
            if (obj != null)
            {
                Type t = obj.GetType();
                // Matches the class itself or a direct subclass. A type two levels below
                // baseChartMapArea is not recognized.
                re = t.BaseType.Name.Equals("baseChartMapArea") || t.Name.Equals("baseChartMapArea");
            }
            return re;
        }

        private bool _isMapAreaCollection(object obj)
        {
            bool re=false;
            if (obj != null)
            {
                Type t = obj.GetType();
                re = t.BaseType.Name.Equals("baseMapAreaCollection") || t.Name.Equals("baseMapAreaCollection");
            }
            return re;
        }

        private bool _isCustom( object obj)
        {
            bool re=false;
            if (obj != null)
            {
                PropertyInfo p = obj.GetType().GetProperty("IsCustom");
                if (p!=null)
                {
                    object o = p.GetValue( obj, null);
                    // A missing, non-bool or false IsCustom value all count as not custom.
                    re = o != null && o is bool && (bool)o;
                }
            }
            return re;
        }

        protected override bool CanRemoveInstance(object obj)
        {
            return _isMapArea(obj) && _isCustom(obj);
        }

        protected override bool CanSelectMultipleInstances()
        {
            // Limits selection to one item, so SelectedObjectsChanged can read a single
            // SelectedObject.
            return false;
        }

        protected override CollectionEditor.CollectionForm CreateCollectionForm()
        {
            CollectionEditor.CollectionForm form = base.CreateCollectionForm();
            // Controls are found by the base form's control names. If no name matches, nothing is
            // hidden and no handler is attached.
            foreach (Control ctr in form.Controls)
            {
                switch (ctr.Name)
                {
                    case "upButton":
                    case "downButton":
                        ctr.Visible = false;
                        break;
                    case "propertyBrowser":
                        propGrid = (PropertyGrid)ctr;
                        propGrid.BrowsableAttributes = this.defAttrs;
                        propGrid.SelectedObjectsChanged += new EventHandler(SelectedObjectsChanged);
                        break;
                    default:
                        break;
                }
            }
            return form;
        }

        private void SelectedObjectsChanged(object sender, EventArgs e)
        {
            object obj = propGrid.SelectedObject;
            if (_isMapArea(obj))
            {
                // Only map areas switch the filter. Any other selection keeps the filter that was
                // last set.
                propGrid.BrowsableAttributes = _isCustom(obj) ? null : defAttrs;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (_isMapAreaCollection(value))
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Searches the base type first and then the runtime type, including non-public
                // instance methods. If neither has the method, the editor opens without
                // initialization.
                MethodInfo m = value.GetType().BaseType.GetMethod("initializeDefaultElements", flags);
                if (m == null)
                {
                    m = value.GetType().GetMethod("initializeDefaultElements", flags);
                }
                if (m != null)
                {
                    m.Invoke(value, null);
                }
            }
            return base.EditValue(context, provider, value);
        }
    }

}
