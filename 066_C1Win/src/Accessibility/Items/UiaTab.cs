using C1.Win.Accessibility.Items.BaseInterfaces;
using C1.Win.Internal;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a tab for accessibility clients.
    /// </summary>
    public class UiaTab : UiaItem, ISelectionProvider, IScrollProvider
    {
        /// <summary>
        /// <see cref="IUiaSelectionProvider"/>
        /// </summary>
        private IUiaSelectionProvider selectionProvider;

        /// <summary>
        /// <see cref="IUiaScrollProvider"/>
        /// </summary>
        private IUiaScrollProvider scrollProvider;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.Tab.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaTab"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        /// <param name="selectItem">.The <see cref="IUiaSelectionProvider"/> item the selectable uia element provider represents.</param>
        /// <param name="scrollItem">The <see cref="IUiaScrollProvider"/> item the scroll uia element provider represents.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="itemControl">Hosting control</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        public UiaTab(ISupportUia sourceItem, ISupportUiaContainer sourceContainer, IUiaSelectionProvider selectItem, IUiaScrollProvider scrollItem = null, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, Control itemControl = null, object objectToCache = null) : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, itemControl, objectToCache)
        {
            // The selection source is required, since selection members use it without a null
            // check.
            selectionProvider = selectItem;
            // The scroll source is optional; when it is null the scroll members return neutral
            // values and do nothing.
            scrollProvider = scrollItem;
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Selection is always offered, because a tab always has a selection source to answer
            // it.
            if (patternId == SelectionPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            // Scrolling is offered only when a scroll source was given, so clients do not see a
            // pattern that could not act.
            if (scrollProvider != null && patternId == ScrollPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return null;
        }

        /// <inheritdoc cref="IScrollProvider.HorizontallyScrollable"/>
        public bool HorizontallyScrollable => scrollProvider != null && scrollProvider.HorizontallyScrollable;

        /// <inheritdoc cref="IScrollProvider.HorizontalScrollPercent"/>
        public double HorizontalScrollPercent => scrollProvider == null ? -1 : scrollProvider.HorizontalScrollPercent;

        /// <inheritdoc cref="IScrollProvider.HorizontalViewSize"/>
        public double HorizontalViewSize => scrollProvider == null ? -1 : scrollProvider.HorizontalViewSize;

        /// <inheritdoc cref="IScrollProvider.VerticallyScrollable"/>
        public bool VerticallyScrollable => scrollProvider != null && scrollProvider.VerticallyScrollable;

        /// <inheritdoc cref="IScrollProvider.VerticalScrollPercent"/>
        public double VerticalScrollPercent => scrollProvider == null ? -1 : scrollProvider.VerticalScrollPercent;

        /// <inheritdoc cref="IScrollProvider.VerticalViewSize"/>
        public double VerticalViewSize => scrollProvider == null ? -1 : scrollProvider.VerticalViewSize;

        /// <inheritdoc cref="IScrollProvider.Scroll(ScrollAmount, ScrollAmount)"/>
        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            // With no scroll source the call does nothing instead of throwing.
            scrollProvider?.Scroll(horizontalAmount, verticalAmount);
        }

        /// <inheritdoc cref="IScrollProvider.SetScrollPercent(double, double)"/>
        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            // A missing scroll source makes this a no-op, as with Scroll.
            scrollProvider?.SetScrollPercent(horizontalPercent, verticalPercent);
        }

        /// <inheritdoc cref="ISelectionProvider.CanSelectMultiple"/>
        public bool CanSelectMultiple => selectionProvider.CanSelectMultiple;

        /// <inheritdoc cref="ISelectionProvider.IsSelectionRequired"/>
        public bool IsSelectionRequired => true;

        /// <inheritdoc cref="ISelectionProvider.GetSelection"/>
        public IRawElementProviderSimple[] GetSelection()
        {
            // The returned array comes straight from the selection source and is not copied or
            // filtered here.
            return selectionProvider.GetSelection();
        }
    }
}
