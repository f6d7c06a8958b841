using System;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Defines a base class for inheritors of the <see cref="C1.Web.Mvc.Fluent.ColumnBaseBuilder{TControl,TBuilder} "/> class.
    /// </summary>
    /// <typeparam name="TControl">Specifies the type of instance to be created by this builder.</typeparam>
    /// <typeparam name="TBuilder">Specifies the type of this builder.</typeparam>
    public abstract class ColumnBaseBuilder<TControl, TBuilder> : C1.Web.Mvc.Fluent.BaseBuilder<TControl, TBuilder>
        where TBuilder : ColumnBaseBuilder<TControl, TBuilder>
        where TControl : ColumnBase
    {

        /// <summary>
        /// Gets a builder for specifying child column of a column group.
        /// </summary>
        /// <returns>A builder for specifying child Columns a grid column group.</returns>
        public virtual TBuilder Columns(Action<ListItemFactory<Column, ColumnBuilder>> builder)
        {
            // The factory gets this column's own Columns list and a creator that builds each child
            // with this column's Helper. Children always use the plain ColumnBuilder, whatever
            // TBuilder is.
            builder(new ListItemFactory<Column, ColumnBuilder>(Object.Columns, () => new Column(Object.Helper), c => new ColumnBuilder(c)));
            // Returning this as TBuilder keeps the chain typed as the derived builder, so
            // derived-only members stay reachable after this call.
            return this as TBuilder;
        }

        /// <summary>
        /// Gets a builder for specifying <see cref="ColumnGroup.Columns"/> of a column group.
        /// </summary>
        /// <returns>A builder for specifying <see cref="ColumnGroup.Columns"/> of a grid column group.</returns>
        public virtual TBuilder ColumnGroups(Action<ListItemFactory<Column, ColumnBuilder>> builder)
        {
            // Fills the same Object.Columns list with the same factory as Columns, so the two
            // methods produce the same kind of children in the same list.
            builder(new ListItemFactory<Column, ColumnBuilder>(Object.Columns, () => new Column(Object.Helper), c => new ColumnBuilder(c)));
            return this as TBuilder;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnBaseBuilder{TControl,TBuilder}"/> class.
        /// </summary>
        /// <param name="obj">The extender object to be created and configured with the builder.</param>
        protected ColumnBaseBuilder(TControl obj)
            : base(obj)
        {
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.AllowDragging"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder AllowDragging(bool value)
        {
        	// Only some setters are virtual (AllowDragging, AllowMerging, AllowResizing, Visible,
        	// WordWrap, TemplateFunction, DataMapEditor). A derived builder can override these,
        	// but not the others.
        	Object.AllowDragging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.AllowMerging"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder AllowMerging(bool value)
        {
        	Object.AllowMerging = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.AllowResizing"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder AllowResizing(bool value)
        {
        	Object.AllowResizing = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.CssClass"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder CssClass(string value)
        {
            // Like the other non-virtual setters, this stores the value as given; this builder
            // does no validation.
            Object.CssClass = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.IsContentHtml"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsContentHtml(bool value)
        {
            Object.IsContentHtml = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.IsReadOnly"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsReadOnly(bool value)
        {
            Object.IsReadOnly = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.IsSelected"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsSelected(bool value)
        {
            Object.IsSelected = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.Visible"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder Visible(bool value)
        {
            Object.Visible = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="ColumnBase.WordWrap"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public virtual TBuilder WordWrap(bool value)
        {
            Object.WordWrap = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Aggregate"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Aggregate(C1.Web.Mvc.Grid.Aggregate value) 
        {
             // Aggregate takes the enum from C1.Web.Mvc.Grid, so only its defined members can be
             // passed without a cast.
             Object.Aggregate = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Align"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Align(string value) 
        {
             // Align is a free-form string; nothing here limits it to a fixed set of values.
             Object.Align = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.AllowSorting"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder AllowSorting(bool value) 
        {
             Object.AllowSorting = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Binding"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Binding(string value) 
        {
             // The binding name is stored unchecked, so a name that matches no member of the item
             // type passes this builder.
             Object.Binding = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.DataType"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder DataType(C1.Web.Mvc.Grid.DataType? value) 
        {
             // Nullable, so null is stored as is instead of forcing a concrete data type.
             Object.DataType = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Format"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Format(string value) 
        {
             Object.Format = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Header"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Header(string value) 
        {
             Object.Header = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.InputType"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder InputType(string value) 
        {
             Object.InputType = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Mask"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Mask(string value) 
        {
             Object.Mask = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.MaxWidth"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder MaxWidth(int? value) 
        {
             // MaxWidth and MinWidth are stored independently; this builder does not check their
             // relative order.
             Object.MaxWidth = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.MinWidth"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder MinWidth(int? value) 
        {
             // Null is accepted and stored as is, the same as for MaxWidth.
             Object.MinWidth = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Name"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Name(string value) 
        {
             Object.Name = value;
             return this as TBuilder;
        }

        /// <exclude/>
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public TBuilder Required(bool? value)
        {
            // Sets only Required, which is a separate property from IsRequired. Calling this does
            // not touch IsRequired here.
            Object.Required = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.IsRequired"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsRequired(bool? value)
        {
            // Nullable, so null is stored as is alongside true and false.
            Object.IsRequired = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Width"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Width(string value) 
        {
             // Width is a string and is not parsed or checked here, so any text reaches the
             // column.
             Object.Width = value;
             return this as TBuilder;
        }

        /// <summary>
        /// Configure this column's <see cref="Column.CellTemplate"/> property.
        /// </summary>
        /// <param name="build">Callback of a <see cref="CellTemplateBuilder"/> instance that will be used to configure the
        /// <see cref="Column.CellTemplate"/> property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder CellTemplate(Action<CellTemplateBuilder> build)
        {
            // The builder wraps the column's existing CellTemplate, so the callback edits that
            // instance in place and never replaces it.
            build(new CellTemplateBuilder(Object.CellTemplate));
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.SortMemberPath"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder SortMemberPath(string value)
        {
            Object.SortMemberPath = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Configure this column's <see cref="Column.DataMap"/> property.
        /// </summary>
        /// <param name="build">Callback of a <see cref="DataMapBuilder"/> instance that will be used to configure the
        /// <see cref="Column.DataMap"/> property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder DataMap(Action<DataMapBuilder> build)
        {
            // Wraps the column's existing DataMap instance, so the callback configures it in place
            // rather than assigning a new map.
            build(new DataMapBuilder(Object.DataMap));
            return this as TBuilder;
        }

        /// <exclude/>
        [Obsolete("Please use DataMapEditor instead.")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public TBuilder ShowDropDown(bool value)
        {
            // Still sets ShowDropDown even though it is obsolete and hidden from editor browsing;
            // it does not set DataMapEditor.
            Object.ShowDropDown = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.DropDownCssClass"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder DropDownCssClass(string value)
        {
            Object.DropDownCssClass = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.MaxLength"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder MaxLength(int? value)
        {
            Object.MaxLength = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.QuickAutoSize"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder QuickAutoSize(bool? value)
        {
            // Nullable, so null is stored as is rather than being turned into false.
            Object.QuickAutoSize = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.MultiLine"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder MultiLine(bool value)
        {
            Object.MultiLine = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.CssClassAll"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder CssClassAll(string value)
        {
            Object.CssClassAll = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.Template"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Template(string value)
        {
            Object.Template = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.TemplateFunction"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        public virtual TBuilder TemplateFunction(string value)
        {
            // TemplateFunction and Template are separate properties; setting one does not clear
            // the other here.
            Object.TemplateFunction = value;

            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.CollapseTo"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder CollapseTo(string value)
        {
            // Stored as given; nothing here checks that the value names a real binding or column.
            Object.CollapseTo = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.IsCollapsed"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder IsCollapsed(bool value)
        {
            Object.IsCollapsed = value;
            return this as TBuilder;
        }

        /// <summary>
        /// Sets the value of the <see cref="Column.DataMapEditor"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        public virtual TBuilder DataMapEditor(C1.Web.Mvc.Grid.DataMapEditor value)
        {
            // Separate from the obsolete ShowDropDown; setting one leaves the other as it was.
            Object.DataMapEditor = value;

            return this as TBuilder;
        }
    
        /// <summary>
        /// Sets the value of the <see cref="Column.Editor"/> property.
        /// </summary>
        /// <param name="value">The new value of the property.</param>
        /// <returns>Current builder.</returns>
        public TBuilder Editor(string value)
        {
            // Editor is a plain string and is stored unchecked.
            Object.Editor = value;
            return this as TBuilder;
        }
    }
}
