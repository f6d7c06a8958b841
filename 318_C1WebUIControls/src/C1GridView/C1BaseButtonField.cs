/*
 * Provides the shared settings and control factory for grid columns that put one command button in
 * each row. ButtonType, CausesValidation and ValidationGroup raise OnColumnChanged only when the
 * value actually changes. GetContentControl reads them to build a link, push or image button that
 * carries a command name and the row index.
 */
using System.Collections;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using C1.Web.UI.Controls.C1GridView.Controls;

namespace C1.Web.UI.Controls.C1GridView
{
    public abstract class C1BaseButtonField : C1Field
    {
        private const bool DEF_CAUSESVALIDATION = false;
        private const ButtonType DEF_BUTTONTYPE = System.Web.UI.WebControls.ButtonType.Link;
        private const string DEF_VALIDATIONGROUP = "";
        private bool _causesValidation;
        private ButtonType _buttonType = System.Web.UI.WebControls.ButtonType.Link;
        private string _validationGroup = "";

        /// <summary>
        /// Copies through the public setters, so each value that differs raises OnColumnChanged; a
        /// source that is not a button field gets only the base copy.
        /// </summary>
        protected override void CopyPropertiesFrom(C1BaseField other)
        {
            base.CopyPropertiesFrom(other);
            C1BaseButtonField otherButtonField = other as C1BaseButtonField;
            if (otherButtonField != null)
            {
                this.ButtonType = otherButtonField.ButtonType;
                this.CausesValidation = otherButtonField.CausesValidation;
                this.ValidationGroup = otherButtonField.ValidationGroup;
            }
        }

        [Json(true, true, false)]
        [DefaultValue(false)]
        public virtual bool CausesValidation
        {
            get { return _causesValidation; }
            set
            {
                if (_causesValidation != value)
                {
                    _causesValidation = value;
                    OnColumnChanged();
                }
            }
        }

        [DefaultValue(ButtonType.Link)]
        [Json(true, true, ButtonType.Link)]
        public virtual ButtonType ButtonType
        {
            get { return _buttonType; }
            set
            {
                if (_buttonType != value)
                {
                    _buttonType = value;
                    OnColumnChanged();
                }
            }
        }

        [Json(true, true, "")]
        [DefaultValue("")]
        public virtual string ValidationGroup
        {
            get { return _validationGroup; }
            set
            {
                if (_validationGroup != value)
                {
                    _validationGroup = value;
                    OnColumnChanged();
                }
            }
        }

        /// <summary>
        /// Picks the control from ButtonType. validate decides whether the second constructor
        /// argument is GridOwner (no validation) or null, and whether ValidationGroup is applied.
        /// An image button that validates without a callback is a C1ImageButtonValidationOnPostback
        /// instead of a C1ImageButton. For images, text becomes the tooltip.
        /// </summary>
        protected Control GetContentControl(int rowIndex, string command, string text, bool validate, string validationGroup, string imageUrl, bool useCallback)
        {
            IButtonControl buttonControl = null;
            switch (ButtonType)
            {
                case ButtonType.Button:
                    buttonControl = new C1Button(GridOwner, validate ? null : GridOwner, useCallback) { Text = text };
                    break;
                case ButtonType.Image:
                    IButtonControl ibc = null;
                    if (useCallback || !validate)
                        ibc = new C1ImageButton(GridOwner, validate ? null : GridOwner, useCallback);
                    else
                        ibc = new C1ImageButtonValidationOnPostback();
                    ((Image)ibc).ToolTip = text;
                    ((Image)ibc).ImageUrl = imageUrl;
                    buttonControl = ibc;
                    break;
                case ButtonType.Link:
                    buttonControl = new C1LinkButton(GridOwner, validate ? null : GridOwner, useCallback) { Text = text };
                    break;
            }
            buttonControl.CausesValidation = validate;
            if (validate)
                buttonControl.ValidationGroup = validationGroup;
            // CommandArgument carries the row index as decimal text, e.g. row 4 gives "4".
            buttonControl.CommandName = command;
            buttonControl.CommandArgument = rowIndex.ToString();
            return (Control)buttonControl;
        }

        /// <summary>
        /// A null table or a missing entry falls back to the defaults false, Link and an empty
        /// string. Fields are set directly, so restoring raises no OnColumnChanged.
        /// </summary>
        protected override void RestoreStateFromJson(object state)
        {
            base.RestoreStateFromJson(state);
            Hashtable h = (Hashtable)state;
            _causesValidation = h != null && h["CausesValidation"] != null ? (bool)h["CausesValidation"] : false;
            _buttonType = h != null && h["ButtonType"] != null ? (ButtonType)h["ButtonType"] : ButtonType.Link;
            _validationGroup = h != null && h["ValidationGroup"] != null ? (string)h["ValidationGroup"] : "";
        }
    }
}
