/*
 * Binds a toolbar combo box to a NormeRel editor and a CommandComboBox, with ComboBoxAdapter doing
 * the work in both directions. A change of command, of editor, or of the editor's selection,
 * document or mode refreshes the box's contents and Enabled state through ComboBoxAdapter.Update
 * and GetControlEnabled. Losing focus, changing the selected index or pressing Enter sends the
 * current text and all item strings to ComboBoxAdapter.DoAction. Replacing the editor first
 * detaches the handlers from the previous one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.NormeRel.ToolStrips
{
  public class NormeRelToolStripComboBox : ToolStripComboBox
  {
    CommandComboBox _command;
    NormeRel _editor;

    #region Command

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public CommandComboBox Command
    {
      get { return _command; }
      set
      {
        if (_command != value)
        {
          _command = value;
          OnCommandChanged();
        }
      }
    }

    #endregion

    #region Editor

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public NormeRel Editor
    {
      get { return _editor; }
      set
      {
        // Both sides are cast to object so the test compares references and ignores any ==
        // overload on NormeRel.
        if ((object)_editor != (object)value)
        {
          // Handlers are removed from the old editor before the field changes; otherwise its
          // events would still refresh this box.
          OnEditorChanging();
          _editor = value;
          OnEditorChanged();
        }
      }
    }

    #endregion

    #region Items

    /// <summary>
    /// Items and Text are hidden from the designer, so they are neither shown nor serialized.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    new public ComboBox.ObjectCollection Items
    {
      get { return base.Items; }
    }

    #endregion

    #region Text

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    new public string Text
    {
      get { return base.Text; }
      set { base.Text = value; }
    }

    #endregion

    #region Change handlers

    protected virtual void OnCommandChanged()
    {
      SetComboBoxLook();
      UpdateComboBox();
    }

    protected virtual void OnEditorChanging()
    {
      UnsubscribeEditorEvents();
    }

    protected virtual void OnEditorChanged()
    {
      SubscribeEditorEvents();
      UpdateComboBox();
    }

    #endregion

    #region Overrides

    /// <summary>
    /// Focus loss, index change and Enter each call ApplyValue. One user edit can therefore reach
    /// DoAction more than once.
    /// </summary>
    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      ApplyValue();
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);
      ApplyValue();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.KeyCode == Keys.Return)
      {
        ApplyValue();
      }
    }

    #endregion

    #region Helpers

    private void SetComboBoxLook()
    {
      ComboBoxAdapter.Init(this, _command);
    }

    private void UnsubscribeEditorEvents()
    {
      if (_editor != null)
      {
        // Removing a newly created delegate works because delegate equality compares target and
        // method.
        _editor.SelectionChanged -= new EventHandler(EditorSelectionChanged);
        _editor.DocumentChanged -= new EventHandler(EditorDocumentChanged);
        _editor.ModeChanged -= new EventHandler(EditorModeChanged);
      }
    }

    private void SubscribeEditorEvents()
    {
      if (_editor != null)
      {
        _editor.SelectionChanged += new EventHandler(EditorSelectionChanged);
        _editor.DocumentChanged += new EventHandler(EditorDocumentChanged);
        _editor.ModeChanged += new EventHandler(EditorModeChanged);
      }
    }

    private void EditorSelectionChanged(object sender, EventArgs e)
    {
      UpdateComboBox();
    }

    private void EditorDocumentChanged(object sender, EventArgs e)
    {
      UpdateComboBox();
    }

    private void EditorModeChanged(object sender, EventArgs e)
    {
      UpdateComboBox();
    }

    /// <summary>
    /// This also runs when the editor or command is null, for instance after Editor is set to null;
    /// the adapter then receives the null.
    /// </summary>
    private void UpdateComboBox()
    {
      ComboBoxAdapter.Update(_editor, this, _command);
      this.Enabled = ComboBoxAdapter.GetControlEnabled(_editor, _command);
    }

    private void ApplyValue()
    {
      // Items are copied into a string array, so every item must be a string or CopyTo throws.
      string[] source = new string[Items.Count];
      Items.CopyTo(source, 0);
      ComboBoxAdapter.DoAction(_editor, Text, source, _command);
    }

    #endregion
  }
}
