/*
 * Gives the designed component a smart-tag panel: the first request builds an action list
 * collection holding one CommandDesignerActionList for the component, and later requests return
 * that same collection.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix.Design
{
  internal class C1RadialMenuDesigner : System.ComponentModel.Design.ComponentDesigner
  {
    private DesignerActionListCollection _actionLists;

    public override DesignerActionListCollection ActionLists
    {
      get
      {
        if (_actionLists == null)
        {
          _actionLists = new DesignerActionListCollection();
          _actionLists.Add(new CommandDesignerActionList(this.Component, true));
        }
        return _actionLists;
      }
    }
  }
}
