/*
 * Four classes derived from DrawelInput tie a document input element to a Windows Forms control: a
 * Button, a TextBox, a ScalableComboBox and a ScalableCheckBox. Each one hides the base Control
 * and InputInfo members with versions cast to its own control and info types. The text, combo box
 * and check box classes copy the control's value into InputInfo.RawValue in SaveState and write it
 * back in RestoreState. RestoreState does nothing while RawValue is null. The combo box and check
 * box also pass the current zoom factor to their control whenever its bounds are set.
 */
#region using

using System.Windows.Forms;
using C1.C1PrintDocument;
using System.Drawing;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

    #endregion

namespace C1.C1PrintDocument.DocEngine.Src
{
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class DrawelInputButton : DrawelInput
    {
        #region ** ctor
        /// <summary>
        /// The parameterless constructor passes the default name "button" to the base constructor.
        /// The other classes do the same with their own default names.
        /// </summary>
        public DrawelInputButton()
            : base("button")
        {
        }
        public DrawelInputButton(string name)
            : base(name)
        {
        }
        #endregion
        #region ** overrides
  
        /// <summary>
        /// Hides the base Control with a Button-typed view. The cast throws if the base control is
        /// not a Button.
        /// </summary>
        protected Button Control
        {
            get { return (Button)base.Control; }
        }
  
        /// <summary>
        /// Because KeyData includes modifier flags, this returns true only for Space with no Shift,
        /// Ctrl or Alt held.
        /// </summary>
        public override bool HandleKeyEvent(KeyEventArgs e)
        {
            return e.KeyData == Keys.Space;
        }
        #endregion
        #region ** info
        /// <summary>
        /// Hidden from designer serialization, so the designer does not write this typed view of
        /// the base info out a second time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputInfoButton InputInfo
        {
            get { return (InputInfoButton)base.InputInfo; }
            set { base.InputInfo = value; }
        }

        /// <summary>
        /// Reads and writes the same base InputInfo as the property above, but is hidden from
        /// IntelliSense.
        /// </summary>
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public InputInfoButton InputInfoAlias
        {
            get { return (InputInfoButton)base.InputInfo; }
            set { base.InputInfo = value; }
        }
        #endregion
    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class DrawelInputText : DrawelInput
    {
        #region ** ctor

        public DrawelInputText()
            : base("text")
        {
        }

        public DrawelInputText(string name)
            : base(name)
        {
        }

        #endregion

        #region ** overrides

        protected override void SetControlBounds(Rectangle controlBounds)
        {
            base.SetControlBounds(controlBounds);
        }

        /// <summary>
        /// Stores the text box's current text as the raw value, so that RestoreState can put it
        /// back later.
        /// </summary>
        protected override void SaveState(Control control)
        {
            InputInfo.RawValue = control.Text;
        }

        /// <summary>
        /// A null RawValue means nothing has been saved or assigned, so the control keeps its
        /// current text. Any other value is turned into text with ToString.
        /// </summary>
        protected override void RestoreState(Control control)
        {
            if (InputInfo.RawValue != null)
            {
                control.Text = InputInfo.RawValue.ToString();
            }
        }

        protected TextBox Control
        {
            get { return (TextBox)base.Control; }
        }

        public override bool HandleKeyEvent(KeyEventArgs e)
        {
            // Any key that the base already accepts is accepted here as well, before the
            // text-editing keys below are checked.
            if (base.HandleKeyEvent(e))
            {
                return true;
            }

            return
                e.KeyData == Keys.Home
                || e.KeyData == Keys.End
                || e.KeyData == Keys.PageDown
                || e.KeyData == Keys.PageDown
                || e.KeyData == Keys.Insert | e.Control
                || e.KeyData == Keys.Insert | e.Shift
                || e.KeyData == Keys.Delete | e.Shift
                ;
        }
        #endregion

        #region ** info
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputInfoText InputInfo
        {
            get { return (InputInfoText)base.InputInfo; }
            set { base.InputInfo = value; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public InputInfoText InputInfoAlias
        {
            get { return (InputInfoText)base.InputInfo; }
            set { base.InputInfo = value; }
        }
        #endregion

    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class DrawelInputComboBox : DrawelInput
    {
        #region ** ctor

        public DrawelInputComboBox()
            : base("combobox")
        {
        }

        public DrawelInputComboBox(string name)
            : base(name)
        {
        }

        #endregion

        #region ** overrides

        /// <summary>
        /// The base first places the control. The control's zoom factor is then set from jog, so
        /// the scalable combo box draws at the current zoom.
        /// </summary>
        protected override void SetControlBounds(Rectangle controlBounds)
        {
            base.SetControlBounds(controlBounds);
            Control.ZoomFactor = jog.ZoomFactor;
        }

        protected override void SaveState(Control control)
        {
            // The control is cast to ScalableComboBox, so this throws if a different control type
            // is passed in.
            InputInfo.RawValue = ((ScalableComboBox)control).Text;
        }

        /// <summary>
        /// As with the text input, a null RawValue leaves the combo box text unchanged.
        /// </summary>
        protected override void RestoreState(Control control)
        {
            if (InputInfo.RawValue != null)
            {
                ((ScalableComboBox)control).Text = InputInfo.RawValue.ToString();
            }
        }

        protected ScalableComboBox Control
        {
            get { return (ScalableComboBox)base.Control; }
        }

        public override bool HandleKeyEvent(KeyEventArgs e)
        {
            if (base.HandleKeyEvent(e))
            {
                return true;
            }

            // Same checks as the text input, plus terms for the Up and Down keys with Alt.
            return
                e.KeyData == Keys.Home
                || e.KeyData == Keys.End
                || e.KeyData == Keys.PageDown
                || e.KeyData == Keys.PageDown
                || e.KeyData == Keys.Insert | e.Control
                || e.KeyData == Keys.Insert | e.Shift
                || e.KeyData == Keys.Delete | e.Shift
                || e.KeyData == Keys.Up | e.Alt
                || e.KeyData == Keys.Down | e.Alt
                ;
        }
        #endregion

        #region ** info
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputInfoComboBox InputInfo
        {
            get { return (InputInfoComboBox)base.InputInfo; }
            set { base.InputInfo = value; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public InputInfoComboBox InputInfoAlias
        {
            get { return (InputInfoComboBox)base.InputInfo; }
            set { base.InputInfo = value; }
        }
        #endregion

    }

    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public class DrawelInputCheckBox : DrawelInput
    {
        #region ** ctor
        public DrawelInputCheckBox()
            : base("checkBox")
        {
        }

        public DrawelInputCheckBox(string name)
            : base(name)
        {
        }
        #endregion

        #region ** overrides
        /// <summary>
        /// After the base places the control, the zoom factor from jog is copied to the check box
        /// so it scales like the combo box.
        /// </summary>
        protected override void SetControlBounds(Rectangle controlBounds)
        {
            base.SetControlBounds(controlBounds);
            Control.ZoomFactor = jog.ZoomFactor;
        }

        protected override void SaveState(Control control)
        {
            // The raw value is stored as a boxed bool, which is the type RestoreState casts it
            // back to.
            InputInfo.RawValue = ((ScalableCheckBox)control).Checked;
        }

        protected override void RestoreState(Control control)
        {
            // The RawValue must hold a bool, as SaveState stores; any other non-null value makes
            // this cast throw.
            if (InputInfo.RawValue != null)
            {
                ((ScalableCheckBox)control).Checked = (bool)InputInfo.RawValue;
            }
        }

        protected ScalableCheckBox Control
        {
            get { return (ScalableCheckBox)base.Control; }
        }
        #endregion

        #region ** info
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public InputInfoCheckBox InputInfo
        {
            get { return (InputInfoCheckBox)base.InputInfo; }
            set { base.InputInfo = value; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public InputInfoCheckBox InputInfoAlias
        {
            get { return (InputInfoCheckBox)base.InputInfo; }
            set { base.InputInfo = value; }
        }
        #endregion
    }
}
