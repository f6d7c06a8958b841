/// <summary>
/// Shows one column entry under a view node, finding its C1ViewColumn by matching the display text
/// against the owner's view columns. The column, whether it belongs to the primary key, and a bold
/// copy of the grid font are cached lazily; Refresh clears all three so the next call recomputes
/// them. Key columns render bold, and the cell never shows an image or a check.
/// </summary>
internal class ColumnCell : NodeItem {
    private C1.C1DataExtender.C1ViewColumn column;
    private System.Drawing.Font boldFont;
    private System.Nullable<bool> isKeyColumn = null;
    internal ColumnCell(C1ViewNodeVisual owner) : base(owner) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    public new C1ViewNodeVisual GetOwner() {
        return (object)base.GetOwner() as C1ViewNodeVisual;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public C1.C1DataExtender.C1ViewColumn Column() {
        // A null lookup result is not cached, so the search runs again on each call until the
        // owner has a view containing that name.
        if (column == null && this.GetOwner().GetView() != null) {
            column = this.GetOwner().GetView().Columns[this.GetDisplayText()];
        }
        return column;
    }
    public override bool Checked {
        get {
            return false;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override System.Drawing.Image GetImage() {
        return null;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetText() {
        return this.GetDisplayText();
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override System.Drawing.Font GetFont() {
        // Non-key columns get null here; OR-ing in Bold keeps the grid font's other styles.
        if (boldFont == null && this.IsKeyColumn()) {
            System.Drawing.Font gridFont = this.GetOwner().GetGridFont();
            boldFont = new System.Drawing.Font(gridFont, gridFont.Style | System.Drawing.FontStyle.Bold);
        }
        return boldFont;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public override object GetValue() {
        return this.Column();
    }
    public override void Refresh() {
        column = null;
        isKeyColumn = null;
        boldFont = null;
        base.Refresh();
    }
    [System.Runtime.CompilerServices.SpecialName]
    private bool IsKeyColumn() {
        // A false result is cached as well, so a column added to the primary key later only turns
        // bold after Refresh.
        if (!isKeyColumn.HasValue) {
            C1.C1DataExtender.C1ViewColumn viewColumn = this.Column();
            bool isKey = false;
            if (viewColumn != null) {
                C1.C1DataExtender.C1DataView dataView = viewColumn.DataView;
                if (dataView != null) {
                    isKey = ((System.Collections.IList)dataView.PrimaryKey).Contains(viewColumn);
                }
            }
            isKeyColumn = isKey;
        }
        return isKeyColumn.Value;
    }
}
