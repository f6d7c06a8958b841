/*
 * A column style tied to one C1ViewColumn, which also becomes its Owner. It adds a BaseColumnStyle
 * setting whose declared default is BaseField. It hides the inherited ItemList from the property
 * browser while still returning it.
 */
using System;

namespace C1.C1DataExtender
{
    public class ViewSetColumnStyle : ColumnStyle
    {
        private readonly C1ViewColumn _viewColumn;
        private BaseColumnStyleEnum _baseColumnStyle;

        internal ViewSetColumnStyle(C1ViewColumn viewColumn)
        {
            if (viewColumn == null)
                throw new ArgumentNullException();
            _viewColumn = viewColumn;
			base.Owner = viewColumn;
        }

        [System.ComponentModel.DefaultValue(BaseColumnStyleEnum.BaseField)]
        public BaseColumnStyleEnum BaseColumnStyle
        {
            get { return _baseColumnStyle; }
            set { _baseColumnStyle = value; }
        }

        [System.ComponentModel.Browsable(false)]            
        public new LookupItemList ItemList
        {
            get { return base.ItemList; }
        }
    }
}
