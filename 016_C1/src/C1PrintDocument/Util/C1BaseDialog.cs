/*
 * Common dialog that delegates display to a separate form, chosen and instantiated by the
 * constructor. RunDialog keeps the owner handle that CommonDialog.ShowDialog passes in, then shows
 * the form modally with this dialog as its owner window. The IWin32Window.Handle implementation
 * returns that stored handle, so the form is parented to the caller's window.
 */
using C1.Util;
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.C1PrintDocument.Util
{
  [ToolboxItem(false)]
  public class C1BaseDialog : CommonDialog, IWin32Window
  {
    public C1BaseDialog()
    {

    }
    public C1BaseDialog(string dialogFormClassName)
    {
      // A null or empty name falls back to the type returned by the virtual
      // GetDefaultDialogFormType.
      if ( dialogFormClassName == null || dialogFormClassName.Length == 0 )
      {
        m_dialogForm = Activator.CreateInstance( GetDefaultDialogFormType() ) as C1BaseDialogForm;
      }
      else
      {
        Type t = FindTypeByName.Find( dialogFormClassName );
        if ( t == null )
        {
          throw new ArgumentException( string.Format( "Could not find dialog form type {0}.", dialogFormClassName ) );
        }
        else if ( !GetDefaultDialogFormType().IsAssignableFrom( t ) )
        {
          throw new ArgumentException( string.Format( "{0} must inherit from {1}.", t.FullName, GetDefaultDialogFormType().FullName ) );
        }
        m_dialogForm = Activator.CreateInstance( t ) as C1BaseDialogForm;
        if ( m_dialogForm == null )
        {
          throw new ArgumentException( string.Format( "Could not create dialog form of type {0}.", t.FullName ) );
        }
      }
      // The form gets a link back to this dialog; the parameterless constructor skips this step,
      // leaving a derived class to assign a form.
      m_dialogForm.OwnerDialog = this;
    }

    protected virtual Type GetDefaultDialogFormType()
    {
      return typeof( C1BaseDialogForm );
    }

    /// <summary>
    /// Returns true only when the form closes with OK, which CommonDialog.ShowDialog reports to its
    /// caller as DialogResult.OK.
    /// </summary>
    protected override Boolean RunDialog( IntPtr hwndOwner )
    {
      m_ownerHandle = hwndOwner;
      bool res = ( DialogForm.ShowDialog( this ) == DialogResult.OK );
      return res;
    }

    private C1BaseDialogForm m_dialogForm = null;

    protected C1BaseDialogForm DialogFormProtected
    {
      get { return m_dialogForm; }
      set { m_dialogForm = value; }
    }

    IntPtr m_ownerHandle = System.IntPtr.Zero;
    C1.Util.UIStrings m_uiStrings = null;

    IntPtr IWin32Window.Handle
    {
      get { return m_ownerHandle; }
    }

    public override void Reset()
    {
    }

    public C1BaseDialogForm DialogForm
    {
      get { return m_dialogForm; }
    }

    [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
    Browsable( false )]
    public C1.Util.UIStrings UIStrings
    {
      get { return m_uiStrings; }
      set { m_uiStrings = value; }
    }
  }
}
