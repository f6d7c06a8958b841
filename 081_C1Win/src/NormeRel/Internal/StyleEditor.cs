/*
 * Wraps a style string in a text box next to an Edit button. The button opens a modal
 * StyleEditorForm filled with the current text, and OK writes the edited style back into the box.
 * Text reads and writes the box directly, and edits in the box are raised as this control's
 * TextChanged.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
  [System.Reflection.Obfuscation( Exclude=true, ApplyToMembers=true)]
  [SmartAssembly.Attributes.DoNotObfuscateType]
  [C1.Win.Localization.EndUserLocalizeOptions()]
  internal partial class StyleEditor : UserControl
  {
    private StyleEditorForm _styleEditor;
    private StyleEditorMode _mode;

    public StyleEditor()
    {
      this.InitializeComponent();

      _btnEditStyle.Click += new EventHandler( _btnEditStyle_Click );
      _tbStyle.TextChanged += new EventHandler( _tbStyle_TextChanged );

      // localize
      C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(StyleEditor));
    }

    public override string Text
    {
      get
      {
        return _tbStyle.Text;
      }
      set
      {
        _tbStyle.Text = value;
      }
    }

    public StyleEditorMode Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        _mode = value;
      }
    }

    private void _btnEditStyle_Click( object sender, EventArgs e )
    {
      // The form is built on the first click and reused after that. Mode is copied only at that
      // point, so a Mode set after the first click never reaches the form.
      if( _styleEditor == null )
      {
        _styleEditor = new StyleEditorForm();
        _styleEditor.Mode = _mode;
      }

      _styleEditor.Style = _tbStyle.Text;

      DialogResult result = _styleEditor.ShowDialog( this );

      if( result == DialogResult.OK )
      {
        _tbStyle.Text = _styleEditor.Style;
      }
    }

    private void _tbStyle_TextChanged( object sender , EventArgs e )
    {
        OnTextChanged(e);
    }
  }
}
