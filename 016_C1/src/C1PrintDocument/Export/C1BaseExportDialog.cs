/*
 * Wraps an export dialog form and forwards the document-info settings to it, which keeps every
 * value in the form itself. The default form type is C1BaseExportDialogForm, and subclasses
 * replace it by overriding GetDefaultDialogFormType.
 */
using System;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
  /// <summary>
  /// Base class for C1PrintDocument export dialogs.
  /// </summary>
  public class C1BaseExportDialog : C1BaseDialog
  {
    #region ** ctor

    public C1BaseExportDialog() : base() 
    {
    }

    public C1BaseExportDialog(string dialogFormClassName) : base(dialogFormClassName) 
    {
    }

    #endregion

  #region ** overrides

    /// <summary>
    /// Returns the base export form type; subclasses such as the HTML options dialog return their
    /// own form type here.
    /// </summary>
    protected override Type GetDefaultDialogFormType()
    {
      return typeof(C1BaseExportDialogForm);
    }
    #endregion

  #region ** object model

    /// <summary>
    /// Gets the associated DialogForm object.
    /// </summary>
    public C1BaseExportDialogForm DialogForm
    {
      get
      {
        // The cast gives null when the base form is of another type, so the forwarding properties
        // below need a form derived from C1BaseExportDialogForm.
        return base.DialogForm as C1BaseExportDialogForm;
      }
    }

    public DocumentInfo DocumentInfo
    {
      get
      {
        return DialogForm.DocumentInfo;
      }
      set
      {
        DialogForm.DocumentInfo = value;
      }
    }

    public DocumentInfoFields SupportedFields
    {
      get
      {
        return DialogForm.SupportedFields;
      }
      set
      {
        DialogForm.SupportedFields = value;
      }
    }

    public string DocumentInfoFormClassName
    {
      get
      {
        return DialogForm.DocumentInfoFormClassName;
      }
      set
      {
        DialogForm.DocumentInfoFormClassName = value;
      }
    }

    #endregion
  }
}
