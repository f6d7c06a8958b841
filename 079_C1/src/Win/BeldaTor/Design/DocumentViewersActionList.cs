/*
 * Shows, in a document source's smart-tag panel, one check box for each of up to ten viewer
 * components in the same design container. Each check box tells whether that viewer's Document
 * property refers to this source. GetSortedActionItems scans the container, fills _viewers in
 * order and emits property items named Viewer0 to Viewer9. The designer then reads and writes
 * those boolean properties, which reach _viewers by index. A scan must therefore run before the
 * properties are used.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.BeldaTor.Design
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class DocumentViewersActionList : DesignerActionList
    {
        #region Constants
        private const string viewerAssemblyName = "C1.Win.TalleRen.4";
        /// <summary>
        /// Matches the ten ViewerN properties below; a property item is only usable when a property
        /// of its name exists.
        /// </summary>
        private const int MaxViewers = 10;

        /// <summary>
        /// Name of the viewers category.
        /// </summary>
        private const string c_category = "Viewers";
        #endregion

        /// <summary>
        /// Pairs the object whose Document is bound with the descriptor used to read and write it,
        /// which may come from that object's designer.
        /// </summary>
        private struct Viewer
        {
            public object ViewerControl;
            public PropertyDescriptor Pd;

            public Viewer(object viewer, PropertyDescriptor pd)
            {
                this.ViewerControl = viewer;
                this.Pd = pd;
            }
        }

        private List<Viewer> _viewers = new List<Viewer>();

        public DocumentViewersActionList(C1SSRSDocumentSource document)
            : base(document)
        {
        }

        /// <summary>
        /// Indexes past the scanned viewers read as unchecked; otherwise the viewer counts as bound
        /// only when its Document holds this exact component reference.
        /// </summary>
        private bool _getViewer(int idx)
        {
            if (idx >= _viewers.Count)
                return false;
            return _viewers[idx].Pd.GetValue(_viewers[idx].ViewerControl) == Component;
        }

        /// <summary>
        /// True stores this component and false stores null, so clearing a box empties the viewer's
        /// Document whatever it held.
        /// </summary>
        private void _setViewer(int idx, bool value)
        {
            if (idx >= _viewers.Count)
                return;
            _viewers[idx].Pd.SetValue(_viewers[idx].ViewerControl, value ? Component : null);
        }

        /// <summary>
        /// Only a property typed exactly as object is accepted; a more specific Document type is
        /// rejected.
        /// </summary>
        private bool SupportedPropertyType(Type propertyType)
        {
            return propertyType == typeof(object);
        }

        /// <summary>
        /// Accepts only objects from the assembly named viewerAssemblyName that have a Document
        /// property of type object. If the object's designer exposes its own object-typed Document,
        /// that descriptor replaces the component's, so reads and writes go through the designer.
        /// </summary>
        private bool FindDocumentProperty(object o, IDesignerHost host, out object viewer, out PropertyDescriptor pd)
        {
            viewer = null;
            pd = null;
            Type type = o.GetType();
            if (type.Assembly.GetName().Name != viewerAssemblyName)
                return false;
            pd = TypeDescriptor.GetProperties(type)["Document"];
            if (pd == null)
                return false;
            if (!SupportedPropertyType(pd.PropertyType))
                return false;

            viewer = o;

            // check if it has designer that changes the behavior
            IDesigner designer = host.GetDesigner(o as IComponent);
            if (designer != null)
            {
                PropertyDescriptor pd2 = TypeDescriptor.GetProperties(designer)["Document"];
                if (pd2 != null && SupportedPropertyType(pd2.PropertyType))
                    pd = pd2;
            }
            return true;
        }

        /// <summary>
        /// Gets a collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects contained in the list.
        /// </summary>
        /// <returns>
        /// A collection of <see cref="T:System.ComponentModel.Design.DesignerActionItem" /> objects contained in the list.
        /// </returns>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            try
            {
                // The list is cleared so that indexes restart at 0 and line up with the ViewerN
                // names numbered by count.
                _viewers.Clear();
                DesignerActionItemCollection coll = new DesignerActionItemCollection();
                IDesignerHost host = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
                // A component with no Site throws here; the catch below then returns an empty
                // panel.
                System.ComponentModel.ComponentCollection components = Component.Site.Container.Components;
                int count = 0;
                foreach (IComponent comp in components)
                {
                    object viewer;
                    PropertyDescriptor pd;
                    if (FindDocumentProperty(comp, host, out viewer, out pd))
                    {
                        // On the eleventh match a note item is added and the scan stops; twelve
                        // viewers give Viewer0 to Viewer9 plus the note.
                        if (count >= MaxViewers)
                        {
                            coll.Add(new DesignerActionTextItem(DesignStrings.MoreViewersExist, c_category));
                            break;
                        }
                        string name = string.Format("Viewer{0}", count++);
                        _viewers.Add(new Viewer(viewer, pd));
                        // The check box is captioned with the viewer's site name and described by
                        // its full type name.
                        coll.Add(new DesignerActionPropertyItem(name, comp.Site.Name, c_category, comp.GetType().FullName));
                    }
                }
                // The header is added only when at least one item exists, so a container with no
                // viewers gives an empty panel.
                if (coll.Count > 0)
                {
                    coll.Insert(0, new DesignerActionHeaderItem(DesignStrings.ViewersForDocumentCaption, c_category));
                }
                return coll;
            }
            catch
            {
                // Any failure during the scan leaves the panel empty instead of raising an error
                // in the designer.
                return new DesignerActionItemCollection();
            }
        }

        /// <summary>
        /// Viewer0 to Viewer9 are reached by name from the property items built in
        /// GetSortedActionItems.
        /// </summary>
        public bool Viewer0
        {
            get { return _getViewer(0); }
            set { _setViewer(0, value); }
        }

        public bool Viewer1
        {
            get { return _getViewer(1); }
            set { _setViewer(1, value); }
        }
        public bool Viewer2
        {
            get { return _getViewer(2); }
            set { _setViewer(2, value); }
        }
        public bool Viewer3
        {
            get { return _getViewer(3); }
            set { _setViewer(3, value); }
        }
        public bool Viewer4
        {
            get { return _getViewer(4); }
            set { _setViewer(4, value); }
        }
        public bool Viewer5
        {
            get { return _getViewer(5); }
            set { _setViewer(5, value); }
        }
        public bool Viewer6
        {
            get { return _getViewer(6); }
            set { _setViewer(6, value); }
        }
        public bool Viewer7
        {
            get { return _getViewer(7); }
            set { _setViewer(7, value); }
        }
        public bool Viewer8
        {
            get { return _getViewer(8); }
            set { _setViewer(8, value); }
        }
        public bool Viewer9
        {
            get { return _getViewer(9); }
            set { _setViewer(9, value); }
        }
    }
}
