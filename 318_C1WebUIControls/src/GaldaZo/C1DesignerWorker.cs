/*
 * Provides design-time helpers for WebControl designers: telling the designer host that properties
 * changed, finding a control's ControlDesigner, and converting template or child-control markup to
 * and from strings. Template content is read by instantiating the template into a DesignerPanel
 * and persisting each resulting control. Persisting uses the IDesignerHost taken from the
 * control's own site or the nearest sited ancestor. Writing content parses the markup into a
 * template and assigns it inside a designer transaction.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;

namespace C1.Web.UI.Controls.GaldaZo
{
    // A collection of utility functions used by our WebControl designers.
    internal class C1DesignerWorker
    {
        /// <summary>
        /// A null array does nothing. Each name is notified in order, and empty names are skipped
        /// by the single-name overload, so {"Text", ""} notifies only Text.
        /// </summary>
        internal static void UpdateDesigner(object control, string[] props)
        {
            if (props != null)
            {
                for (int i = 0; i < props.Length; i++)
                {
                    UpdateDesigner(control, props[i]);
                }
            }
        }

        internal static ControlDesigner UpdateDesigner(object control, string propName)
        {
            // An empty name returns null without notifying anyone. A null name goes on and later
            // reports the whole component as changed instead of one property.
            if ((propName != null) && (propName.Length == 0))
            {
                return null;
            }
            ISite site = (control is IComponent) ? ((IComponent)control).Site : null;
            if (site == null)
            {
                return null;
            }

            object cs = null;
            object o = site.GetService(typeof(IDesignerHost));
            if (o is IDesignerHost)
            {
                cs = ((IDesignerHost)o).GetService(typeof(IComponentChangeService));
                // The variable o is reused here, so it now holds the designer rather than the
                // host. If no host was found, o keeps the raw service result and fails the
                // ControlDesigner check below.
                o = ((IDesignerHost)o).GetDesigner((IComponent)control);
            }
            if (!(o is ControlDesigner))
            {
                return null;
            }

            // The change is raised only after a ControlDesigner is confirmed, so a control without
            // one gets no notification. The old and new values are passed as null.
            if (cs is IComponentChangeService)
            {
                MemberDescriptor md = (propName == null) ? null : TypeDescriptor.GetProperties(control)[propName];
                ((IComponentChangeService)cs).OnComponentChanged((IComponent)control, md, null, null);
            }
            return (ControlDesigner)o;
        }

        // locate control's designer
        internal static ControlDesigner FindControlDesigner(object control)
        {
            ISite site = (control is IComponent) ? ((IComponent)control).Site : null;
            if (site == null)
            {
                return null;
            }

            object o = site.GetService(typeof(IDesignerHost));
            if (o is IDesignerHost)
            {
                o = ((IDesignerHost)o).GetDesigner((IComponent)control);
            }
            if (!(o is ControlDesigner))
            {
                return null;
            }

            return (ControlDesigner)o;
        }

        internal static string GetTemplateContent(Control control, string templatePropertyName)
        {
            if (control == null)
            {
                return "";
            }
            // A null control, a missing property and an unset template all yield an empty string.
            PropertyDescriptor templatesProperty = TypeDescriptor.GetProperties(control)[templatePropertyName];
            if (templatesProperty != null)
            {
                ITemplate template = (ITemplate)templatesProperty.GetValue(control);
                if (template == null)
                {
                    return "";
                }
                else
                {
                    return GetTemplateContent(control, template);
                }
            }
            return "";
        }

        internal static string GetTemplateContent(Control control, ITemplate template)
        {
            // instantiate the template in a container
            DesignerPanel container = new DesignerPanel();
            ((Control)container).ID = "ContainerControl";

            // Instantiating the template into a throwaway naming container produces its controls
            // so they can be written back as markup. The container itself is never persisted.
            template.InstantiateIn((Control)container);

            // persist the container controls
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost), control);
            StringBuilder builder = new StringBuilder(1024);
            foreach (Control ctrl in container.Controls)
            {
                // Markup pieces are concatenated in the container's child order, which keeps the
                // template's control order.
                builder.Append(ControlPersister.PersistControl(ctrl, host));
            }
            string persistedText = builder.ToString();
            return persistedText;
        }

        internal static string GetControlContent(Control control)
        {
            if (control == null)
            {
                return "";
            }
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost), control);
            StringBuilder builder = new StringBuilder(1024);
            // Persists the control's current children directly instead of going through a
            // template.
            foreach (Control ctrl in control.Controls)
            {
                builder.Append(ControlPersister.PersistControl(ctrl, host));
            }
            string persistedText = builder.ToString();
            return persistedText;
        }

        internal static void SetTemplateContent(Control control, string templatePropertyName, string newContent)
        {
            IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost), control);
            // The markup is parsed with the host and then assigned through the property
            // descriptor, so the designer sees the new template.
            ITemplate template = ControlParser.ParseTemplate(host, newContent);
            PersistTemplate(control, host, template, templatePropertyName);
        }

        /// <summary>
        /// Falls back to the first sited ancestor on the Parent chain, which lets unsited child
        /// controls reach designer services. Returns null if no control in the chain is sited.
        /// </summary>
        internal static ISite GetControlSite(Control _control)
        {
            if (_control.Site != null)
            {
                return _control.Site;
            }
            Control parent = _control.Parent;
            while (parent != null)
            {
                if (parent.Site != null)
                {
                    return parent.Site;
                }
                parent = parent.Parent;
            }
            return null;
        }

        static private object GetService(Type serviceType, Control control)
        {
            // The control or one of its ancestors must be sited for a provider to exist here.
            IServiceProvider provider = (IServiceProvider)GetControlSite(control);
            return provider.GetService(serviceType);
        }

        static private void PersistTemplate(Control panel, IDesignerHost host, ITemplate template, string propertyName)
        {
            PropertyDescriptor templatesProperty = TypeDescriptor.GetProperties(panel)[propertyName];

            // Assigning inside a designer transaction groups the change as one undoable step.
            // Disposing the transaction without Commit would cancel it.
            using (DesignerTransaction t = host.CreateTransaction("SetEditableDesignerRegionContent"))
            {
                templatesProperty.SetValue(panel, template);

                t.Commit();
            }
        }
    }

    /// <summary>
    /// as the name states, we need this purely for DesignTools
    /// </summary>
    internal class DesignerPanel : Panel, INamingContainer
    {
        public DesignerPanel()
            : base()
        {
        }
    }
}
