internal class ViewRowCollection : C1.C1DataExtender.KeyedObjectCollection<C1.C1DataExtender.C1ViewRow> {
    private C1.C1DataExtender.C1DataView view;
    internal ViewRowCollection(C1.C1DataExtender.C1DataView view) {
        if (view == null) {
            throw new System.ArgumentNullException();
        }
        this.view = view;
        ((ViewRowComparer)StandardComparer).SetView(view);
    }
    protected override C1.C1DataExtender.KeyedObjectCollection<C1.C1DataExtender.C1ViewRow>.KeyComparer CreateKeyComparer(int keyIndex) { return new ViewRowComparer(View, keyIndex); }
    /// <summary>
    /// String keys compare using the view's locale and case-sensitivity setting.
    /// </summary>
    protected internal override CultureStringComparer CreateComparer() { return new CultureStringComparer(View.Locale, View.CaseSensitive); }
    private C1.C1DataExtender.C1DataView View { get { return view; } }
    internal class ViewRowComparer : C1.C1DataExtender.KeyedObjectCollection<C1.C1DataExtender.C1ViewRow>.KeyComparer {
        private C1.C1DataExtender.C1DataView view;
        internal ViewRowComparer(C1.C1DataExtender.C1DataView view, int keyIndex) : base(keyIndex, new CultureStringComparer(view.Locale, view.CaseSensitive)) { this.view = view; }
        protected override int CompareItems(object x, object y, int keyIndex) {
            int result = base.CompareItems(x, y, keyIndex);
            // A descending sort column negates the base result, so a result of 1 becomes -1.
            if (SortColumns.a(keyIndex).e()) {
                return -result;
            }
            return result;
        }
        private C1.C1DataExtender.C1DataView View { get { return view; } }
        /// <summary>
        /// Uses the effective sort columns, indexed by the same keyIndex as the comparison.
        /// </summary>
        private SortColumnSet SortColumns { get { return View.SortColumnsEffective; } }
        internal void SetView(C1.C1DataExtender.C1DataView view) { this.view = view; }
    }
}
