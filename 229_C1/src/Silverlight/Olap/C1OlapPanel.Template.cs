/*
 * Resolves the panel's named template parts after the template is applied, stores them in fields,
 * and hands off to OnAfterApplyTemplate for wiring. Each lookup goes through a typed helper that
 * passes the found object to ApplyTemplateHelper.VerifyTemplateChild with a shared errors string.
 * That way, problems from every part collect in one place. Resources can be fetched the same way
 * from a root element's resource dictionary. When errors were collected, the method returns
 * quietly, throws, or stops, depending on whether a template exists and whether the control is in
 * design mode.
 */
using System;
using System.Windows.Controls;
using C1.Olap;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Globalization;
using C1.Silverlight.Olap.Resources;

namespace C1.Silverlight.Olap
{
    /// <content>
    /// Part of the C1OlapPanel code.
    /// </content>
    public partial class C1OlapPanel : System.Windows.Controls.Control
    {
        #region Private Members

        //-----------------------------------------------
        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            // The found object goes to the verifier with the expected type and the required flag,
            // and the verifier may add to errors through the ref parameter. The cast returns null
            // when the part is absent or has another type.
            System.Windows.DependencyObject child = this.GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(System.Windows.FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            // This reads from the given root element's resource dictionary by key, not from the
            // template tree.
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(System.Windows.FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion

        #region Protected Members

        //-----------------------------------------------
        /// <summary>
        /// Called when the template's tree has been generated.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // One errors string is threaded through every lookup below, so all part problems are
            // reported together rather than stopping at the first.
            string errors = string.Empty;

            base.OnApplyTemplate();

            // The root grid, the five list boxes and the context menu are looked up as required.
            // The menu commands and the separator that follow are optional, so those fields may be
            // left null.
            _elementRoot = GetTemplateChild<Grid>(RootElementName, true, ref errors);

            _elementFields = GetTemplateChild<ListBox>(FieldsElementName, true, ref errors);
            _elementFilter = GetTemplateChild<ListBox>(FilterElementName, true, ref errors);
            _elementRows = GetTemplateChild<ListBox>(RowsElementName, true, ref errors);
            _elementColumns = GetTemplateChild<ListBox>(ColumnsElementName, true, ref errors);
            _elementValues = GetTemplateChild<ListBox>(ValuesElementName, true, ref errors);

            _elementCtxMenu = GetTemplateChild<C1ContextMenu>(CtxMenuElementName, true, ref errors);
            _elementCmdMoveUp = GetTemplateChild<C1MenuItem>(CmdMoveUpElementName, false, ref errors);
            _elementCmdMoveDown = GetTemplateChild<C1MenuItem>(CmdMoveDownElementName, false, ref errors);
            _elementCmdMoveToBeg = GetTemplateChild<C1MenuItem>(CmdMoveToBegElementName, false, ref errors);
            _elementCmdMoveToEnd = GetTemplateChild<C1MenuItem>(CmdMoveToEndElementName, false, ref errors);
            _elementCmdMoveToRows = GetTemplateChild<C1MenuItem>(CmdMoveToRowsElementName, false, ref errors);
            _elementCmdMoveToCols = GetTemplateChild<C1MenuItem>(CmdMoveToColsElementName, false, ref errors);
            _elementCmdMoveToVals = GetTemplateChild<C1MenuItem>(CmdMoveToValsElementName, false, ref errors);
            _elementCmdMoveToFilter = GetTemplateChild<C1MenuItem>(CmdMoveToFilterElementName, false, ref errors);
            _elementCmdRemoveField = GetTemplateChild<C1MenuItem>(CmdRemoveFieldElementName, false, ref errors);
            _elementCmdFieldSettings = GetTemplateChild<C1MenuItem>(CmdFieldSettingsElementName, false, ref errors);

            _elementCmdTopSeparator = GetTemplateChild<C1Separator>(CmdTopSeparatorElementName, false, ref errors);

            // With a template present, errors throw only outside design mode, so a designer can
            // still host the control. In any error case OnAfterApplyTemplate is skipped, and the
            // list boxes are never bound or registered for drag and drop.
            if (!string.IsNullOrEmpty(errors))
            {
                // if we don't have a template, bail out without errors
                if (Template == null)
                {
                    return;
                }

                // report errors to the user
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    throw new InvalidOperationException(string.Format(
                        CultureInfo.InvariantCulture,
                        "Template cannot be applied to C1OlapPanel.\nDetails: {0}", errors));
                }
            }
            else
            {
                // This runs only when no lookup reported an error.
                OnAfterApplyTemplate();
            }
        }
        #endregion
    }
}
