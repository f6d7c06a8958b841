using C1.CollectionView;
using System;
using Xamarin.Forms;
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Grid
{
    /// <summary>
    /// Cell that represents the row header and can allow to expand and collapse the detail rows in <see cref="C1.Xamarin.Forms.Grid.FlexGrid"/>.
    /// </summary>
    public class DetailProviderRowHeaderCell : View
    {
        /// <summary>Identifies the <see cref="IsExpanded"/> dependency property.</summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindablePropertyEx.Register<DetailProviderRowHeaderCell, bool>(
                nameof(IsExpanded), true,
                (s, o, n) => s.UpdateIsExpanded()
            );
        
        /// <summary>Identifies the <see cref="ExpandedIconTemplate"/> dependency property.</summary>
        public static readonly BindableProperty ExpandedIconTemplateProperty =
            BindablePropertyEx.Register<DetailProviderRowHeaderCell, C1IconTemplate>(
                nameof(ExpandedIconTemplate), null,
                (s, o, n) => s.UpdateIcons()
            );

        /// <summary>Identifies the <see cref="CollapsedIconTemplate"/> dependency property.</summary>
        public static readonly BindableProperty CollapsedIconTemplateProperty =
            BindablePropertyEx.Register<DetailProviderRowHeaderCell, C1IconTemplate>(
                nameof(CollapsedIconTemplate), null,
                (s, o, n) => s.UpdateIcons()
            );

        /// <summary>
        /// Initializes a new instance of the <see cref="DetailProviderRowHeaderCell"/> class.
        /// </summary>
        public DetailProviderRowHeaderCell()
        {
            Initialize();
        }

        private void Initialize()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether the detail row is expanded or collapsed.
        /// Set to False to collapse the detail row and set to True to expand.
        /// </summary>
        public bool IsExpanded
        {
            // Defaults to true, so a new header cell starts expanded. Every change runs
            // UpdateIsExpanded.
            get
            {
                return (bool)this.GetValue(IsExpandedProperty);
            }
            set
            {
                this.SetValue(IsExpandedProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the template of the icon to show when detail row is collapsed.
        /// Icon is set by <see cref="C1.Xamarin.Forms.Core.C1IconTemplate"/>.
        /// </summary>
        public C1IconTemplate ExpandedIconTemplate
        {
            // Setting either icon template runs UpdateIcons.
            get
            {
                return (C1IconTemplate)this.GetValue(ExpandedIconTemplateProperty);
            }
            set
            {
                this.SetValue(ExpandedIconTemplateProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the template of the icon to show when detail row is expanded.
        /// Icon is set by <see cref="C1.Xamarin.Forms.Core.C1IconTemplate"/>.
        /// </summary>
        public C1IconTemplate CollapsedIconTemplate
        {
            get
            {
                return (C1IconTemplate)this.GetValue(CollapsedIconTemplateProperty);
            }
            set
            {
                this.SetValue(CollapsedIconTemplateProperty, value);
            }
        }

        /// <summary>
        /// Occurs when expanded state changed by user or programmatically.
        /// </summary>
        public event EventHandler ExpandedChanged;

        /// <summary>
        /// Internal protected, so code in this assembly and derived classes can raise
        /// ExpandedChanged.
        /// </summary>
        internal protected void OnExpandedChanged(EventArgs e)
        {
            // Raising the event with no subscribers does nothing.
            ExpandedChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Only code inside this assembly can assign the row index.
        /// </summary>
        internal int RowIndex { get; set; }

        void UpdateIsExpanded()
        {
        }

        void UpdateIcons()
        {
        }
    }
}
