namespace C1.Win.C1List.Util
{
  /// <summary>
  /// Provides extension of textbox visualization so as it allows dropdown lists for selection.
  /// </summary>
  public class NumberFormatTypeEditor : System.Drawing.Design.UITypeEditor
  {
    private System.Windows.Forms.Design.IWindowsFormsEditorService edSvc = default(System.Windows.Forms.Design.IWindowsFormsEditorService);
    /// <summary>
    /// Initializes a new instance of the <see cref="C1.Win.C1List.Util.NumberFormatTypeEditor"/> class.
    /// </summary>
    public NumberFormatTypeEditor()
    {
    }
    /// <summary>
    /// Gets the editor style used by the <see cref="System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)"/> method.
    /// </summary>
    /// <param name="context">
    /// A <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be
    /// used to gain additional context information.
    /// </param>
    /// <returns>
    /// <see cref="UITypeEditorEditStyle.DropDown"/> enum or the result of the base call.
    /// </returns>
    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
    {
      if (context != null && context.Instance != null)
      {
        return System.Drawing.Design.UITypeEditorEditStyle.DropDown;
      }
      return base.GetEditStyle(context);
    }
    /// <summary>
    /// Raised when an item from dropdown list is clicked. 
    /// </summary>
    /// <param name="sender">
    /// The object which raised the event. 
    /// </param>
    /// <param name="e">
    /// The <see cref="System.EventArgs"/>
    /// instance containing the event data.
    /// </param>
    public void OnListBoxClick(object sender, System.EventArgs e)
    {
      edSvc.CloseDropDown();
    }
    /// <summary>
    /// Edits the specified value using the editor style provided by <see cref="C1.Win.C1List.Util.NumberFormatTypeEditor.GetEditStyle(System.ComponentModel.ITypeDescriptorContext)"/>.
    /// </summary>
    /// <param name="context">
    /// A <see cref="System.ComponentModel.ITypeDescriptorContext"/> that can be
    /// used to gain additional context information.
    /// </param>
    /// <param name="provider">
    /// An <see cref="System.IServiceProvider"/> that this editor can
    /// use to obtain services.
    /// </param>
    /// <param name="value">
    /// The object to edit.
    /// </param>
    /// <returns>
    /// The new value of the object, or the generic result of the base call.
    /// </returns>
    public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
    {
      if (context != null && context.Instance != null && provider != null)
      {
        // The editor service only exists while a designer is editing the property; without it the
        // value is returned unchanged.
        edSvc = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
        if (edSvc != null)
        {
          System.Windows.Forms.ListBox listBox = new System.Windows.Forms.ListBox();
          listBox.Click += new System.EventHandler(OnListBoxClick);
          listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
          // currentIndex stays -1 when the value matches no entry, and then nothing is
          // preselected.
          int currentIndex = -1;
          for (int i = 0; i < NumberFormatOptions.formatList.GetLength(0); i++)
          {
            listBox.Items.Add(NumberFormatOptions.formatList[i]);
            // The comparison is an ordinal match against the known format names; a null value
            // compares as greater, so it never matches.
            if (NumberFormatOptions.formatList[i].CompareTo((string)value) == 0)
            {
              currentIndex = i;
            }
          }
          if (currentIndex > -1)
          {
            listBox.SelectedIndex = currentIndex;
          }
          // DropDownControl blocks until the drop-down closes, either from a click on an item or
          // from the user dismissing it.
          edSvc.DropDownControl(listBox);
          // If the drop-down is closed without a selection, the value being edited is kept.
          if (listBox.SelectedItem == null)
          {
            return value;
          }
          return NumberFormatOptions.formatList[listBox.SelectedIndex];
        }
      }
      return value;
    }
  }
}
