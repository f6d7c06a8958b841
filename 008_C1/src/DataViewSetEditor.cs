/*
 * Shows a C1DataViewSet as a diagram, with its views as nodes and its relations as links, built by
 * the CreateNode and CreateLink overrides.
 */
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using C1.C1DataExtender;


internal class DataViewSetEditor : DiagramBase
{
    IContainer aeh;
    public DataViewSetEditor()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Yields null when DataSource is unset or holds another type.
    /// </summary>
    public C1DataViewSet GetViewSet()
    {
        return DataSource as C1DataViewSet;
    }

    /// <summary>
    /// Copies the views into a new ArrayList, so the returned list is separate from the view set's
    /// own collection; expects DataSource to hold a C1DataViewSet.
    /// </summary>
    protected override IList NodeDataItems()
    {
        C1DataViewSet dataViewSet = this.GetViewSet();
        ArrayList list = new ArrayList((ICollection)dataViewSet.Views);
        return list;
    }

    protected override IList LinkDataItems()
    {
        C1DataViewSet dataViewSet = this.GetViewSet();
        ArrayList list = new ArrayList((ICollection)dataViewSet.Relations);
        return list;
    }

    /// <summary>
    /// Items that are not a C1DataView still get a node, but with no search text.
    /// </summary>
    protected override BoundNodeVisual CreateNode(object elem)
    {
        C1ViewNodeVisual editor = new C1ViewNodeVisual(this);

        if (elem is C1DataView)
        {
            editor.SetSearchText(((C1DataView)elem).ViewName);
        }

        return editor;
    }

    /// <summary>
    /// Items that are not a C1ViewRelation still get a link editor, which is not opened.
    /// </summary>
    protected override DiagramLink CreateLink(object elem)
    {
        RelationEditor editor = new RelationEditor(this);
        
        if (elem is C1ViewRelation)
        {
            editor.Open((object)(C1ViewRelation)elem);
        }

        return editor;
    }

    /// <summary>
    /// Disposes the container created in InitializeComponent only on explicit disposal.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && aeh != null)
        {
            aeh.Dispose();
        }
        base.Dispose(disposing);
    }

    #region "InitializeComponent"

    void InitializeComponent()
    {
            this.aeh = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    #endregion
}
