/*
 * Hosts a numeric calculator inside a drop-down form and writes its result back to the owning edit
 * control. The calculator is created lazily through the Calculator property, initialized from the
 * owner when the form opens, and sized to fit once the handle exists or the form becomes visible.
 * Key events are routed to the calculator unless something has already handled them. Posting
 * converts the calculator's decimal value to the owner's data type, and cancelling restores the
 * owner's edit text.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

namespace C1.Win.GaldaZo {
  public class DropDownCalculator : DropDownForm {
    private IContainer components = null;
    private NumericEditCalculator m_calculator = null;

    /// <summary>
    /// WndProc forwards this message to the calculator's window instead of letting the form process
    /// it.
    /// </summary>
    private const int WM_GETEDITSTYLE = 123;

    public DropDownCalculator() {
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (m_calculator != null)
          m_calculator.Dispose();
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      this.m_calculator = new NumericEditCalculator();
      this.SuspendLayout();
      //
      // m_calculator
      //
      this.m_calculator.TabIndex = 0;
      //
      // DropDownCalculator
      //
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.m_calculator);
      this.Name = "DropDownCalculator";
      this.Options = DropDownFormOptionsFlags.Focusable | DropDownFormOptionsFlags.FixedWidth | DropDownFormOptionsFlags.FixedHeight | DropDownFormOptionsFlags.AlwaysPostChanges;
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// The first read of this property runs InitializeComponent, so any handler that uses
    /// Calculator creates the control. Handlers that read m_calculator directly may still find it
    /// null.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public NumericEditCalculator Calculator {
      get {
        if (m_calculator == null)
          InitializeComponent();
        return m_calculator;
      }
    }

    protected override void OnPostChanges(EventArgs e) {
      base.OnPostChanges(e);

      // A null calculator value posts DBNull instead of a number.
      if (Calculator.ValueIsNull)
        OwnerControl.SetProposedValue(DBNull.Value);
      else {
        decimal calcValue = m_calculator.CurValue;
        object valueToSet;
        Type ownerDataType = OwnerControl.DataType;
        // Convert rounds to the nearest even integer for integral types, so 2.5 becomes 2 for
        // Int32. It throws OverflowException when the value is out of range, such as 300 into
        // Byte. Types not listed here receive the decimal unchanged.
        if (ownerDataType.Equals(typeof(decimal))) valueToSet = calcValue;
        else if (ownerDataType.Equals(typeof(Byte))) valueToSet = Convert.ToByte(calcValue);
        else if (ownerDataType.Equals(typeof(double))) valueToSet = Convert.ToDouble(calcValue);
        else if (ownerDataType.Equals(typeof(Int16))) valueToSet = Convert.ToInt16(calcValue);
        else if (ownerDataType.Equals(typeof(Int32))) valueToSet = Convert.ToInt32(calcValue);
        else if (ownerDataType.Equals(typeof(Int64))) valueToSet = Convert.ToInt64(calcValue);
        else if (ownerDataType.Equals(typeof(SByte))) valueToSet = Convert.ToSByte(calcValue);
        else if (ownerDataType.Equals(typeof(float))) valueToSet = Convert.ToSingle(calcValue);
        else if (ownerDataType.Equals(typeof(UInt16))) valueToSet = Convert.ToUInt16(calcValue);
        else if (ownerDataType.Equals(typeof(UInt32))) valueToSet = Convert.ToUInt32(calcValue);
        else if (ownerDataType.Equals(typeof(UInt64))) valueToSet = Convert.ToUInt64(calcValue);
        else valueToSet = calcValue;

        OwnerControl.SetProposedValue(valueToSet);
        // If the owner's mask reports erroneous text after the value is proposed, the text is
        // rebuilt from the value and focus returns to the owner.
        if (OwnerControl.MaskInfo.TextErroneous) {
          OwnerControl.UpdateValueWithCurrentText();
          OwnerControl.ResetText();
          OwnerControl.Focus();
        }
      }

      // Numeric input is suspended after posting, whether the posted value was null or not.
      if (OwnerControl.NumericInput)
        OwnerControl.SuspendNumericInput( /*reset editing flag*/ false, /*don't recalc expr*/ false);
    }

    protected override void OnCancelChanges(EventArgs e) {
      base.OnCancelChanges(e);
      ResetEditTextOnCancel();
    }

    private void ResetEditTextOnCancel() {
      // after editing calculator didn't get set in NumericInput editing 
      if (OwnerControl.NumericInput && !OwnerControl.MaskInfo.IsMaskedMode())
        OwnerControl.NumericPostHelper(true); // this resets editing mode and sets NumericInput edit entries back to original
      else
        OwnerControl.RestartEdit();
    }

    protected override void OnKeyDown(KeyEventArgs e) {
      // The calculator's return value decides whether the key counts as handled. The base handler
      // still runs either way.
      if (!e.Handled)
        e.Handled = Calculator.CalcKeyDown(e);
      base.OnKeyDown(e);
    }

    protected override void OnKeyUp(KeyEventArgs e) {
      // Key up always reaches the calculator, even when the key down was handled elsewhere.
      Calculator.CalcKeyUp();
      base.OnKeyUp(e);
    }

    protected override void OnKeyPress(KeyPressEventArgs e) {
      if (!e.Handled)
        e.Handled = Calculator.CalcKeyPress(e.KeyChar);
      base.OnKeyPress(e);
    }

    protected override void OnHandleCreated(EventArgs e) {
      base.OnHandleCreated(e);
      if (m_calculator != null)
        ClientSize = m_calculator.Size;
    }

    protected override void OnVisibleChanged(EventArgs e) {
      base.OnVisibleChanged(e);
      if (m_calculator != null && Visible) {
        m_calculator.PostInitialize();
        ClientSize = m_calculator.Size;
      }
    }

    protected override void OnOpen(EventArgs e) {
      base.OnOpen(e);
      // The owner is cast to C1NumericEdit, so an owner of any other type throws
      // InvalidCastException here.
      Calculator.PostInitialize();
      Calculator.Initialize((C1NumericEdit)OwnerControl);
    }

    [SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m) {
      // The message is forwarded only after the calculator exists; before that, the base form
      // handles it.
      if (m.Msg == WM_GETEDITSTYLE && m_calculator != null)
        Win32.SendMessage(m_calculator.Handle, WM_GETEDITSTYLE, m.WParam, m.LParam);
      else
        base.WndProc(ref m);
    }
  }
}
