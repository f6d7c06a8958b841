using System;
using C1.C1PrintDocument;

namespace C1.Win.C1PrintPreview {
    /// <summary>
    /// Provides data for the <see cref="C1PrintPreviewControl.FormsUserAction"/> event.
    /// </summary>
    public class FormsUserActionEventArgs : EventArgs {
        /// <summary>
        /// Default false; only the Handled setter changes it after construction, so a handler marks
        /// the action as dealt with through that property.
        /// </summary>
        private bool _handled = false;
        /// <summary>
        /// The constructor assigns all four references as given, with no null checks, so any of
        /// them may be null.
        /// </summary>
        private InputControls _inputControls = null;
        /// <summary>
        /// None is only the field initializer; the constructor always overwrites it with the
        /// userAction argument.
        /// </summary>
        private UserActionEnum _userAction = UserActionEnum.None;
        private InputAction _inputAction = null;
        private InputInfoBase _inputInfo = null;

        ///<summary>Constructor.</summary>
        ///<param name="inputControls">Reference to the input controls object. All the data associated with the input control (input type, input validators, mask settings and others) are here.</param>
        ///<param name="inputInfo">Reference to the input info object. Specifies the type of action event coused the event run.</param>
        ///<param name="userAction">The user action. Specifies the cause for the event.</param>
        ///<param name="inputAction">A predefined input action object. Contains a set of standard commands.</param>
        public FormsUserActionEventArgs(InputControls inputControls, InputInfoBase  inputInfo, UserActionEnum userAction, InputAction inputAction) {
            // Assignment order has no effect: the four fields are independent and none of them
            // depends on another.
            _inputControls = inputControls;
            _userAction = userAction;
            _inputAction = inputAction;
            _inputInfo = inputInfo;
        }

        /// <summary>
        /// Reference to the input controls object. All the data associated with the input control (input type, input validators, mask settings and others) is here.
        /// </summary>
        public InputControls InputControls {
            // These getters are read-only, so a handler can change Handled but cannot swap the
            // controls, info, action or cause it was given.
            get {
                return _inputControls;
            }
        }
        
        /// <summary>
        /// The user action. Specifies the cause for the event.
        /// </summary>
        public UserActionEnum UserAction {
            get {
                return _userAction;
            }
        }

        /// <summary>
        /// A predefined input action object. Contains a range of standard commands.
        /// </summary>
        public InputAction InputAction {
            get {
                return _inputAction;
            }
        }

        /// <summary>
        /// Reference to the input info object. Specifies the type of action event caused the event run.
        /// </summary>
        public InputInfoBase InputInfo {
            get {
                return _inputInfo;
            }
        }

        /// <summary>
        /// Returns <b>true</b> when the event was handled.
        /// </summary>
        public bool Handled {
            get {
                return _handled;
            }
            set {
                _handled = value;
            }
        }
    }
}
