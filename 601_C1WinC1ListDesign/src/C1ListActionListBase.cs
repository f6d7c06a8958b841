/*
 * Shared base for the C1List smart-tag panels. It holds the list and its designer, writes
 * properties by name through type descriptors, and switches the designer between the list-level
 * and column-level panels.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;


namespace C1.Win.C1List.Design
{
  class C1ListActionListBase : DesignerActionList
  {
    protected C1List _c1List;
    protected internal C1ListDesigner _designer;
    
    public C1ListActionListBase(C1ListDesigner relatedDesigner, C1List grid)
      : base(grid)
    {
      _designer = relatedDesigner;
      _c1List = grid;
      // Asks the host to open this panel automatically.
      AutoShow = true;
    }

    public void EditColumns()
    {
      if (_designer != null && _c1List != null)
      {
        _designer.EditColumns();
      }
    }

    /// <summary>
    /// Hides the panel and replaces every action list on the designer with one for the focused
    /// split's current column. It then shows the panel again, so the panel is rebuilt from the new
    /// list.
    /// </summary>
    public void ColumnTasks()
    {
      _designer._designerActionUISvc.HideUI(_c1List);

      C1DisplayColumn dc = _c1List.FocusedSplit.DisplayColumns[_c1List.Col];
      _designer.ActionLists.Clear();
      _designer.ActionLists.Add(new C1ColumnActionList(_designer, _c1List, dc));

      _designer._designerActionUISvc.ShowUI(_c1List);
    }

    /// <summary>
    /// Reverse of ColumnTasks: restores a single list-level action list.
    /// </summary>
    public void GridTasks()
    {
      _designer._designerActionUISvc.HideUI(_c1List);
      _designer.ActionLists.Clear();
      _designer.ActionLists.Add(new C1ListActionList(_designer, _c1List));

      _designer._designerActionUISvc.ShowUI(_c1List);
    }

    internal PropertyDescriptor GetProperty(object obj, string propname)
    {
      return TypeDescriptor.GetProperties(obj)[propname];
    }

    internal virtual void SetProperty(string propname, object val)
    {
      SetProperty(_c1List, propname, val);
    }

    /// <summary>
    /// Writes through the property descriptor, the same path the property grid uses, rather than
    /// calling the property setter directly.
    /// </summary>
    internal void SetProperty(object obj, string propname, object val)
    {
      // get property 
      PropertyDescriptor prop = GetProperty(obj, propname);

      // set value
      prop.SetValue(obj, val);
    }

  }
}
