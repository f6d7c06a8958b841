using System.Reflection;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.BrateTra;

/// <summary>
/// EmbeddedEditorAdapter allows the FlexGrid to work with 3rd party editing controls.
/// </summary>
internal class EmbeddedEditorAdapter : IC1EmbeddedEditor
{
    private readonly Control _editor;

    private MethodInfo InitializeMethod;
    private MethodInfo GetValueMethod;
    private MethodInfo GetStyleMethod;
    private MethodInfo ValueIsValidMethod;
    private MethodInfo UpdateBoundsMethod;
    private MethodInfo KeyDownFinishEditMethod;
    private MethodInfo FormatMethod;

    /// <summary>
    /// Creates an instance of EmbeddedEditorAdapter. 
    /// </summary>
    /// <param name="editor">Specifies the editor control to use.</param>
    internal EmbeddedEditorAdapter(Control editor)
    {
        // Each method found is cached once here. A null entry means that call uses the standard
        // behaviour.
        _editor = editor;
        // check for methods
        InitializeMethod = GetMethod("NormeRelInitialize", typeof(void), _InitSig);
        GetValueMethod = GetMethod("NormeRelGetValue", typeof(object), _GetValueSig);
        GetStyleMethod = GetMethod("NormeRelGetStyle", typeof(UITypeEditorEditStyle), _GetValueSig);
        ValueIsValidMethod = GetMethod("NormeRelValueIsValid", typeof(bool), _GetValueSig);
        UpdateBoundsMethod = GetMethod("NormeRelUpdateBounds", typeof(void), _UpdateSig);
        KeyDownFinishEditMethod = GetMethod("NormeRelKeyDownFinishEdit", typeof(bool), _KeyDownSig);
        FormatMethod = GetMethod("NormeRelFormat", typeof(string), _TranslateSig);
    }

    /// <summary>
    /// Initializes the embedded editor.
    /// </summary>
    /// <param name="text">Specifies the current value of the grid cell.</param>
    /// <param name="item">Specifies contents of the Grid.EditOptions property for the current cell.</param>
    public void NormeRelInitialize(object text, IDictionary item)
    {
        if (InitializeMethod != null)
        {
            // Invoke wraps any exception the editor throws, and the catch below swallows it. The
            // Text fallback then still runs, even if the editor's method had partly run.
            try { object[] p = new object[] { text, item }; InitializeMethod.Invoke(_editor, p); return; }
            catch { }
        }
        try { _editor.Text = text != null ? text.ToString() : string.Empty; }
        catch { }
    }

    /// <summary>
    /// Gets the value of the grid cell.
    /// </summary>
    /// <returns>The value of the cell</returns>
    public object NormeRelGetValue()
    {
        if (GetValueMethod != null)
        {
            try { return GetValueMethod.Invoke(_editor, null); }
            catch { }
        }
        return _editor.Text;
    }

    /// <summary>
    /// Gets the editing style for the embedded editor.
    /// </summary>
    /// <returns>Returns the editing style of the embedded editor.</returns>
    public UITypeEditorEditStyle NormeRelGetStyle()
    {
        if (GetStyleMethod != null)
        {
            try { return (UITypeEditorEditStyle)GetStyleMethod.Invoke(_editor, null); }
            catch { }
        }
        // These control types open a drop-down. Any other control gets no editing button.
        return _editor is ComboBox
               || _editor is DateTimePicker
               || _editor is UpDownBase ? UITypeEditorEditStyle.DropDown : UITypeEditorEditStyle.None;
    }

    /// <summary>
    /// Gets whether the new editor value is valid.
    /// This is used to determine whether the edit changes should be accepted or not.
    /// </summary>
    /// <returns>Returns a value indicating whether the editor value is valid.</returns>
    public bool NormeRelValueIsValid()
    {
        if (ValueIsValidMethod != null)
        {
            try { return (bool)ValueIsValidMethod.Invoke(_editor, null); }
            catch { }
        }
        // With no validation method, or if it fails, the edit is always accepted.
        return true;
    }

    /// <summary>
    /// Called when grid cell's location or size changes to update the editor size and location.
    /// </summary>
    /// <param name="bounds">Specifies the new cell boundaries.</param>
    public void NormeRelUpdateBounds(Rectangle bounds)
    {
        if (UpdateBoundsMethod != null)
        {
            try { object[] p = new object[] { bounds }; UpdateBoundsMethod.Invoke(_editor, p); return; }
            catch { }
        }
        _editor.Bounds = bounds;
    }

    /// <summary>
    /// Determines whether a keystroke should accept changes.
    /// </summary>
    /// <param name="e">Contains information about the keystroke.</param>
    /// <returns>True if the changes should be accepted, otherwise false.</returns>
    public bool NormeRelKeyDownFinishEdit(KeyEventArgs e)
    {
        if (KeyDownFinishEditMethod != null)
        {
            // If the editor's method throws or returns a non-bool, the standard key handling below
            // is used.
            try { object[] p = new object[] { e }; return (bool)KeyDownFinishEditMethod.Invoke(_editor, p); }
            catch { }
        }
        if (_editor is TextBoxBase)
            return GridEditorTextBox.KeyDownFinishEdit((TextBoxBase)_editor, e);
        if (_editor is ComboBox)
            return GridEditorComboBox.KeyDownFinishEdit((ComboBox)_editor, e);
        if (_editor is DateTimePicker)
            return GridEditorDatePicker.KeyDownFinishEdit((DateTimePicker)_editor, e);

        switch (e.KeyCode)
        {
            // Escape finishes the edit and is marked handled. The finishing keys below end the
            // edit but stay unhandled.
            case Keys.Escape:
                e.Handled = true;
                return true;
            case Keys.Return:
            case Keys.Tab:
            case Keys.PageUp:
            case Keys.PageDown:
                return true;
        }
        // Any other key keeps the editor open.
        return false;
    }

    /// <summary>
    /// Translates a value change into a display string.
    /// </summary>
    /// <param name="value">Specifies the value being edited.</param>
    /// <param name="format">A string specifying the format.</param>
    /// <returns>The string content to be displayed in the grid cell.</returns>
    public string NormeRelFormat(object value, string format)
    {
        if (FormatMethod != null)
        {
            try
            {
                object[] p = new object[] { value, format };
                return (string)FormatMethod.Invoke(_editor, p);
            }
            catch { }
        }
        return value != null ? value.ToString() : string.Empty;
    }

    static Type[] _InitSig = new Type[] { typeof(object), typeof(IDictionary) };
    static Type[] _UpdateSig = new Type[] { typeof(Rectangle) };
    static Type[] _KeyDownSig = new Type[] { typeof(KeyEventArgs) };
    /// <summary>
    /// An empty signature matches only the parameterless overload.
    /// </summary>
    static Type[] _GetValueSig = new Type[] { };
    static Type[] _TranslateSig = new Type[] { typeof(object), typeof(string) };

    MethodInfo GetMethod(string name, Type returnType, Type[] args)
    {
        // Only a public method with exactly these parameter types matches, so an overload taking
        // other types is not picked up.
        MethodInfo mi = _editor.GetType().GetMethod(name, args);
        if (mi == null)
        {
            // If the editor has no public method with that signature, look on its
            // IC1EmbeddedEditor interface, where the method may be implemented explicitly.
            Type itype = _editor.GetType().GetInterface("IC1EmbeddedEditor");
            if (itype != null)
                mi = itype.GetMethod(name, args);
            if (mi == null)
                return null;
        }
        // The return type must match exactly; a derived type is rejected. Lookups given
        // typeof(void) skip this check and accept any return type.
        if (returnType != typeof(void) && mi.ReturnType != returnType)
            return null;
        return mi;
    }

    internal static object GetDictionaryValue(IDictionary item, string name, object defvalue)
    {
        object val = item[name];
        // A key whose entry is null also yields defvalue.
        return val ?? defvalue;
    }
}
