using System;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.Accessibility.Items.BaseInterfaces;

namespace C1.Win.Accessibility.Items
{
    /// <summary>
    /// Window element that exposes the Window pattern only when the source item also implements the
    /// window provider interface.
    /// </summary>
    public class UiaWindow : UiaItem, IWindowProvider
    {
        IUiaWindowProvider _uiaWindowProvider;

        /// <summary>
        /// Returns the value for Automation ControlType.
        /// </summary>
        protected override int UiaControlType
        {
            get { return ControlType.Window.Id; }
        }

        /// <summary>
        /// Allows to create a UiaWindow object.
        /// Base class for movable and resizable UI Windows.
        /// </summary>
        /// <param name="sourceItem">Source item that owns the window.</param>
        /// <param name="uiaParent">UiaParent UiaItem.</param>
        /// <param name="rootControl">The root control to which this item belongs.</param>
        /// <param name="uiaName">A custom name for this object.</param>
        /// <param name="objectToCache">Sets cache for this object.</param>
        /// <param name="sourceContainer">Source container (grid) where the item is located.</param>
        public UiaWindow(ISupportUia sourceItem, UiaItem uiaParent = null, Control rootControl = null, string uiaName = null, object objectToCache = null, ISupportUiaContainer sourceContainer = null)
            : base(sourceItem, uiaParent, rootControl, sourceContainer, uiaName, null, objectToCache)
        {
            // When the source does not implement the provider, the field stays null and the Window
            // pattern is not advertised.
            if (sourceItem is IUiaWindowProvider)
            {
                _uiaWindowProvider = (IUiaWindowProvider)sourceItem;
            }
        }

        #region Pattern override

        /// <summary>
        /// Used by Microsoft UI Automation to retrieve a control pattern provider.
        /// </summary>
        /// <param name="patternId">Integer that identifies the pattern to retrieve.</param>
        /// <returns>The UiaWindow object itself or the default from base class.</returns>
        public override object GetPatternProvider(int patternId)
        {
            // Unlike the toolbar, unsupported patterns fall back to the base class instead of
            // returning null.
            if (_uiaWindowProvider != null && patternId == WindowPatternIdentifiers.Pattern.Id)
            {
                return this;
            }
            
            // If the requested pattern is not supported by this class, then
            // try default implementation from base class.
            return base.GetPatternProvider(patternId);
        }

        #endregion

        #region IWindowProvider members

        ///<summary>
        ///Gets the interaction state of the window.
        ///</summary>
        ///<returns>
        ///A value of the <see cref="T:System.Windows.Automation.WindowInteractionState"/> enumeration.
        ///</returns>
        public WindowInteractionState InteractionState
        {
            // Every Window member dereferences the provider without a null check, so these are
            // only valid to call after the pattern was handed out.
            get { return _uiaWindowProvider.InteractionState; }
        }

        ///<summary>
        ///Gets a value that specifies whether the window is modal.
        ///</summary>
        ///<returns>
        ///true if the window is modal; otherwise, false.
        ///</returns>
        public bool IsModal
        {
            get { return _uiaWindowProvider.IsModal; }
        }

        ///<summary>
        ///Determines whether the window is the topmost element in the z-order.
        ///</summary>
        ///<returns>
        ///true if the window is the topmost element in the z-order; otherwise, false.
        ///</returns>
        public bool IsTopmost
        {
            get { return _uiaWindowProvider.IsTopmost; }
        }

        ///<summary>
        ///Determines whether the window can be maximized.
        ///</summary>
        ///<returns>
        ///true if the window can be maximized; otherwise, false.
        ///</returns>
        public bool Maximizable
        {
            get { return _uiaWindowProvider.Maximizable; }
        }

        ///<summary>
        ///Determines whether the window can be minimized.
        ///</summary>
        ///<returns>
        ///true if the window can be minimized; otherwise, false.
        ///</returns>
        public bool Minimizable
        {
            get { return _uiaWindowProvider.Minimizable; }
        }

        ///<summary>
        ///Gets a value that specifies the visual state of the window.
        ///</summary>
        ///<returns>
        ///A <see cref="T:System.Windows.Automation.WindowVisualState"/> value that specifies the visual state of the window.
        ///</returns>
        public WindowVisualState VisualState
        {
            get { return _uiaWindowProvider.VisualState; }
        }

        ///<summary>
        ///Closes the window.
        ///</summary>
        public void Close()
        {
            _uiaWindowProvider.Close();
        }

        ///<summary>
        ///Changes the visual state of the window.
        ///</summary>
        ///<param name="state">
        ///A <see cref="T:System.Windows.Automation.WindowVisualState"/> value that indicates the visual state to change the window to.
        ///</param>
        ///<exception cref="T:System.InvalidOperationException">
        ///The window cannot be transformed to the desired state.
        ///</exception>
        public void SetVisualState(WindowVisualState state)
        {
            _uiaWindowProvider.SetVisualState(state);
        }

        ///<summary>
        ///Causes the calling code to block for the specified time or until the associated process enters an idle state, 
        ///whichever completes first.
        ///</summary>
        ///<returns>
        ///true if the window has entered the idle state; false if the timeout occurred.
        ///</returns>
        ///<param name="milliseconds">
        ///The amount of time, in milliseconds, to wait for the associated process to become idle. 
        ///The maximum is <see cref="F:System.Int32.MaxValue"/>.
        ///</param>
        public bool WaitForInputIdle(int milliseconds)
        {
            return _uiaWindowProvider.WaitForInputIdle(milliseconds);
        }

        #endregion
    }
}
