/*
 * Base form for export dialogs that holds its own document info and a set of supported fields.
 * EditDocumentInfo does nothing when no fields are supported. Otherwise it passes both values to a
 * document info dialog, shows it modally, and reads them back only when the user confirms with OK.
 */
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
  public class C1BaseExportDialogForm : C1BaseDialogForm
  {
    private DocumentInfoFields m_supFields = DocumentInfoFields.All;
    public DocumentInfo DocumentInfo
    {
      get { return m_documentInfo; }
      set 
      { 
        // The value is handed to Assign on the held instance instead of replacing the reference,
        // so m_documentInfo keeps the object created with the form.
        m_documentInfo.Assign( value );
      }
    }
    public DocumentInfoFields SupportedFields
    {
      get { return m_supFields; }
      set { m_supFields = value; }
    }
    private DocumentInfo m_documentInfo = new DocumentInfo();
    /// <summary>
    /// A null or empty name makes the dialog build its default DocumentInfoForm.
    /// </summary>
    private string m_DocumentInfoFormClassName = null;
    public string DocumentInfoFormClassName
    {
      get { return m_DocumentInfoFormClassName; }
      set { m_DocumentInfoFormClassName = value; }
    }
    public void EditDocumentInfo()
    {
      if ( SupportedFields == DocumentInfoFields.None )
      {
        return;
      }
      using ( DocumentInfoDialog dlg = new DocumentInfoDialog( m_DocumentInfoFormClassName ) )
      {
        dlg.DocumentInfo = DocumentInfo;
        dlg.SupportedFields = SupportedFields;
        if ( dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK )
        {
          DocumentInfo = dlg.DocumentInfo;
          SupportedFields = dlg.SupportedFields;
        }
      }
    }
  }
}
