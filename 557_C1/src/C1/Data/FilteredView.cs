using System;
using System.Windows.Data;
using C1.Data.DataSource;
using C1.LiveLinq;
using C1.LiveLinq.Expressions;
using C1.LiveLinq.LiveViews;
using C1.LiveLinq.LiveViews.Relation;
using System.Linq.Expressions;

namespace C1.Data
{

    /// <summary>
    /// Represents a filtered view to a server-side entity whose filter key can be set or bound.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FilteredView<T> : ClientView<T>
    {
        /// <summary>
        /// The cast succeeds only because FilteredView instances are built solely over
        /// FilteredViewImpl.
        /// </summary>
        internal FilteredViewImpl<T> FilterRoot
        {
            get { return (FilteredViewImpl<T>)Root; }
        }

        /// <summary>
        /// Holds a reference to an object that can be used as <see cref="FilterKey"/> to reset it. Reset means <see cref="ClientView{T}"/> return unfiltered.
        /// </summary>
        public static readonly object Unfiltered = FilteredViewImpl<T>.UnfilteredSentinel;

        /// <summary>
        /// Gets or sets the value that <see cref="FilteredView{T}"/> compares with.
        /// </summary>
        public object FilterKey
        {
            get { return FilterRoot.FilterValue; }
            set { FilterRoot.FilterValue = value; }
        }

        /// <summary>
        /// Gets the type of the value that <see cref="FilterKey"/> is required to be.
        /// </summary>
        public Type FilterKeyType
        {
            // The type comes from the key selector's body, so for x => x.Id it is the type of Id.
            get { return FilterRoot.FilterExpression.Body.Type; }
        }

        internal FilteredView(FilteredViewImpl<T> viewImpl)
            : base(viewImpl)
        {
        }

        /// <summary>
        /// Set binding to <see cref="FilterKey"/>.
        /// </summary>
        /// <param name="binding"></param>
        /// <returns></returns>
        /// <seealso cref="FilterKey"/>
        /// <exception cref="ArgumentException">Binding path refers to invalid keys.</exception>
        public FilteredView<T> BindFilterKey(Binding binding)
        {
            // TrySetBinding returning false means the path could not be resolved; the message
            // quotes Path, or XPath when there is no Path.
            if (!FilterRoot.TrySetBinding(binding))
            {
                throw new ArgumentException(EMData.FilteredView_ErrorInFilterKeyBindingPath.InvariantFormat((binding.Path != null ? binding.Path.Path : null) ?? binding.XPath));
            }
            return this;
        }

        /// <summary>
        /// Set binding to <see cref="FilterKey"/>.
        /// </summary>
        /// <param name="path">A dotted path from <paramref name="source"/>.</param>
        /// <param name="source">The object to use as the binding source.</param>
        /// <remarks>
        /// Alias of <see cref="BindFilterKey(Binding)">BindFilterKey(new Binding(path) {Source = source}).</see>.
        /// </remarks>
        /// <returns></returns>
        /// <seealso cref="FilterKey"/>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
        /// <exception cref="ArgumentException">Binding path refers to invalid keys.</exception>
        public FilteredView<T> BindFilterKey(object source, string path)
        {
            // The path itself is not checked here; an invalid path surfaces as the
            // ArgumentException from BindFilterKey(Binding).
            Argument.NotNull(source, "source");
            return BindFilterKey(new Binding(path) { Source = source });
        }

        /// <summary>
        /// Gets or sets the operator with which to compare <see cref="FilterKey"/> with.
        /// </summary>
        public FilterOperator Operator
        {
            // Both accessors go through the FilterRoot member named AutoLoad.
            get
            {
                return FilterRoot.AutoLoad;
            }
            set
            {
                FilterRoot.AutoLoad = value;
            }
        }
    }
}
