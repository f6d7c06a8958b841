using C1.Win.Accessibility.Items.BaseInterfaces;
using System;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Exposes a window for accessibility clients.
    /// </summary>
    public class UiaWindow : UiaItem, IWindowProvider
    {
        private IUiaWindowProvider windowProvider;

        /// <inheritdoc cref="UiaItem.UiaControlType"/>
        protected override int UiaControlType => ControlType.Window.Id;

        /// <summary>
        /// Initializes a new instance of the <see cref="UiaWindow"/> class.
        /// </summary>
        /// <param name="sourceItem">The <see cref="ISupportUia"/> item the uia element provider represents.</param>
        /// <param name="uiaParent">Parent of uia element provider that represents sourceItem.</param>
        /// <param name="rootControl">Root control</param>
        /// <param name="uiaName">UIAutomation name</param>
        /// <param name="objectToCache">Object used for obtaining specific accessibility properties.</param>
        /// <param name="sourceContainer">The <see cref="ISupportUiaContainer"/> item that contains the uia element provider.</param>
        public UiaWindow(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null) :
            base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, null, objectToCache)
        {
            // The window pattern works only when the source item itself implements the window
            // provider; otherwise the field stays null.
            if (sourceItem is IUiaWindowProvider)
            {
                windowProvider = (IUiaWindowProvider)sourceItem;
            }
        }

        /// <inheritdoc cref="UiaItem.GetPatternProvider(int)"/>
        public override object GetPatternProvider(int patternId)
        {
            // Unlike the other adapters, unmatched ids fall through to the base, so inherited
            // patterns stay available.
            if (windowProvider != null && patternId == WindowPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            return base.GetPatternProvider(patternId);
        }

        /// <inheritdoc cref="IWindowProvider.InteractionState"/>
        public WindowInteractionState InteractionState => windowProvider.InteractionState;

        /// <inheritdoc cref="IWindowProvider.IsModal"/>
        public bool IsModal => windowProvider.IsModal;

        /// <inheritdoc cref="IWindowProvider.IsTopmost"/>
        public bool IsTopmost => windowProvider.IsTopmost;

        /// <inheritdoc cref="IWindowProvider.Maximizable"/>
        public bool Maximizable => windowProvider.Maximizable;

        /// <inheritdoc cref="IWindowProvider.Minimizable"/>
        public bool Minimizable => windowProvider.Minimizable;

        /// <inheritdoc cref="IWindowProvider.VisualState"/>
        public WindowVisualState VisualState => windowProvider.VisualState;

        /// <inheritdoc cref="IWindowProvider.Close"/>
        public void Close()
        {
            // Window members assume the provider exists, which holds only when the pattern was
            // offered above.
            windowProvider.Close();
        }

        /// <inheritdoc cref="IWindowProvider.SetVisualState(WindowVisualState)"/>
        public void SetVisualState(WindowVisualState state)
        {
            windowProvider.SetVisualState(state);
        }

        /// <inheritdoc cref="IWindowProvider.WaitForInputIdle(int)"/>
        public bool WaitForInputIdle(int milliseconds)
        {
            // The timeout is passed on unchanged, and the result comes from the provider.
            return windowProvider.WaitForInputIdle(milliseconds);
        }
    }
}
