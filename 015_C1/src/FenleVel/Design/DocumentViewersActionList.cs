/*
 * Builds a designer smart-tag list with one checkbox per viewer component on the design surface,
 * so the edited document can be bound to or unbound from each viewer's Document property.
 * GetSortedActionItems scans the container's components, stores the matches in _viewers in
 * discovery order, and emits property items named Viewer0, Viewer1 and so on. The designer reads
 * and writes those items through the matching ViewerN properties, which index into _viewers. Until
 * GetSortedActionItems has run, every getter returns false and every setter does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace C1.FenleVel.Design
{
  /// <summary>
  /// Action list to provide simple mechanism to assign the C1 LITE document to the viewers
  /// </summary>
  [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
  class DocumentViewersActionList : DesignerActionList
  {
    const string viewerAssemblyName = "C1.Win.FenleVel.2";
    /// <summary>
    /// Must not exceed the number of ViewerN properties (ten), because each emitted item name has
    /// to match a public property on this class.
    /// </summary>
    const int MaxViewers = 10;

    const string c_category = "Viewers";

    //holds a list of found viewers
    struct Viewer
    {
      public Object ViewerControl;
      public PropertyDescriptor Pd;

      public Viewer(Object viewer, PropertyDescriptor pd) { ViewerControl = viewer; Pd = pd; }
    }
    /// <summary>
    /// Position in this list equals N in ViewerN. It is cleared and rebuilt on every
    /// GetSortedActionItems call, so indexes stay valid only for the latest item list.
    /// </summary>
    List<Viewer> _viewers = new List<Viewer>();

    /// <summary>
    /// Constructs the action list
    /// </summary>
    public DocumentViewersActionList(IComponent document)
      : base(document)
    {
    }

    //checks whether supports the document type
    private bool SupportedPropertyType(Type propertyType)
    {
      // Properties typed as Object are accepted too, so a loosely typed Document property still
      // counts as a match.
      if (propertyType != typeof(C1PrintDocument) && propertyType != typeof(Object))
        return false;
      return true;
    }

    //checks whether object has the 'Document' property; returns found property
    bool FindDocumentProperty(object o, IDesignerHost host, out object viewer, out PropertyDescriptor pd)
    {
      viewer = null;
      pd = null;

      Type t = o.GetType();

      //check whether it is a viewer
      if (t.Assembly.GetName().Name != viewerAssemblyName) //greatest time efficiency
        return false;
      
      // The indexer yields null when the type has no property named Document, which rejects the
      // component.
      pd = TypeDescriptor.GetProperties(t)["Document"];
      if (pd == null)
        return false;
      if (!SupportedPropertyType(pd.PropertyType))
        return false;

      //it is a viewer!
      viewer = o;

      //also check its designer for CodeBind properties
      IDesigner dsg = host.GetDesigner((o as IComponent));
      // A suitable Document property on the component's designer replaces the control's own
      // property, so get and set go through the designer instead.
      if (dsg != null)
      {
        PropertyDescriptor bindPd = TypeDescriptor.GetProperties(dsg)["Document"];
        if (bindPd != null && SupportedPropertyType(bindPd.PropertyType))
          pd = bindPd; //return CodeBind designer property
      }

      return true;
    }

    #region Base Class Overrides
    /// <summary>
    /// Prepare all the active elements of the action list.
    /// </summary>
    public override DesignerActionItemCollection GetSortedActionItems()
    {
      try
      {
        _viewers.Clear();
        DesignerActionItemCollection items = new DesignerActionItemCollection();
        IDesignerHost host = (GetService(typeof(IDesignerHost)) as IDesignerHost);

        // If Site or Container is null, the exception is caught below and an empty list is
        // returned.
        ComponentCollection components = this.Component.Site.Container.Components;
        int idx = 0;
        foreach (IComponent component in components)
        {
          //check whether it is a viewer
          object viewer;
          PropertyDescriptor pd;
          if (FindDocumentProperty(component, host, out viewer, out pd))
          {
            // Example with 12 viewers: indexes 0 to 9 get checkboxes, the 11th match adds a text
            // note and the loop stops, so the 12th is never examined.
            if (idx >= MaxViewers) //limit a number of the items
            {
              items.Add(new DesignerActionTextItem(C1.Strings.C1PrintDocument.Design.MoreViewersExist, c_category));
              break;
            }

            // idx is incremented only after the cap check, so the names stay contiguous from
            // Viewer0 and line up with the _viewers indexes.
            string itemName = string.Format("Viewer{0}", idx++); //construct unique name

            _viewers.Add(new Viewer(viewer, pd));
            items.Add(new DesignerActionPropertyItem(itemName, //name
                                                    component.Site.Name, //display name
                                                    c_category, //category
                                                    component.GetType().FullName)); //tooltip
          }
        }

        // The header is added only when at least one item exists, so a surface with no viewers
        // shows nothing.
        if (items.Count > 0)
          items.Insert(0, new DesignerActionHeaderItem(C1.Strings.C1PrintDocument.Design.ViewersForDocumentCaption, c_category));
        return items;
      }
      catch
      {
        return new DesignerActionItemCollection();
      }
    }
    #endregion

    private bool _getViewer(int idx)
    {
      if (idx >= _viewers.Count)
        return false;
      // Reference comparison, so a viewer bound to a different document reads as unchecked.
      return _viewers[idx].Pd.GetValue(_viewers[idx].ViewerControl) == this.Component;
    }

    private void _setViewer(int idx, bool value)
    {
      if (idx >= _viewers.Count)
        return;
      // Unchecking stores null whatever document the viewer currently holds.
      _viewers[idx].Pd.SetValue(_viewers[idx].ViewerControl, value ? this.Component : null);
    }

    #region Properties bound to the actions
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
    #endregion
  }
}
