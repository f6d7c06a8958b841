/// <summary>
/// Keeps C1ViewRow objects ordered by a C1DataView's sort. Every comparer it creates is bound to
/// the view, as is the inherited StandardComparer, and each uses the view's Locale and
/// CaseSensitive settings.
/// </summary>
internal class ComparerFactory : C1.C1DataExtender.KeyedObjectCollection<C1.C1DataExtender.C1ViewRow> {
    private C1.C1DataExtender.C1DataView view;
    internal ComparerFactory(C1.C1DataExtender.C1DataView view) {
        if (view == null) {
            throw new System.ArgumentNullException();
        }
        this.view = view;
        ((KeyComparer2)StandardComparer).SetView(view);
    }
    protected override C1.C1DataExtender.KeyedObjectCollection<C1.C1DataExtender.C1ViewRow>.KeyComparer CreateKeyComparer(int keyIndex) { return new KeyComparer2(View, keyIndex); }
    /// <summary>
    /// A new value is built on each read, so it follows the view's current Locale and
    /// CaseSensitive.
    /// </summary>
    protected internal override CultureOptions ComparisonInfo { get { return new CultureOptions(View.Locale, View.CaseSensitive); } }
    private C1.C1DataExtender.C1DataView View { get { return view; } }
    internal class KeyComparer2 : C1.C1DataExtender.KeyedObjectCollection<C1.C1DataExtender.C1ViewRow>.KeyComparer {
        private C1.C1DataExtender.C1DataView view;
        internal KeyComparer2(C1.C1DataExtender.C1DataView view, int keyIndex) : base(keyIndex, new CultureOptions(view.Locale, view.CaseSensitive)) { this.view = view; }
        protected override int CompareValues(object x, object y, int keyIndex) {
            int result = base.CompareValues(x, y, keyIndex);
            // On IsChild sort columns the base result is negated, so a result of 1 becomes -1 and
            // that key's order flips.
            if (SortColumns.ItemAt(keyIndex).IsChild) {
                return -result;
            }
            return result;
        }
        private C1.C1DataExtender.C1DataView View { get { return view; } }
        private SortColumnCollection SortColumns { get { return View.SortColumnsEffective; } }
        internal void SetView(C1.C1DataExtender.C1DataView view) { this.view = view; }
    }
}
