/*
 * Attaches the shared adorner behavior base to a TreeMap and keeps a typed reference to it, adding
 * no hit testing or drawing of its own.
 */
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using C1.Win.Chart;

internal class TreeMapBehavior : AdornerBehaviorBase
{
    TreeMap _treemap;
    public TreeMapBehavior(BehaviorService service, DesignerActionUIService actionService, ISelectionService selectionService, TreeMap control)
        : base(service, actionService, selectionService, control)
    {
        _treemap = control;
    }
}
