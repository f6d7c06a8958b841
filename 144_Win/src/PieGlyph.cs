/*
 * Glyph for FlexPie charts that keeps a typed reference to the pie and otherwise uses the base
 * highlight and selection behavior.
 */
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using C1.Win.Chart;

internal class PieGlyph : AdornerBehaviorBase
{
    private FlexPie _flexPie;
    public PieGlyph(BehaviorService behaviorService, DesignerActionUIService designerActionUIService, ISelectionService selectionService, FlexPie control) : base(behaviorService, designerActionUIService, selectionService, control)
    {
        this._flexPie = control;
    }
}
