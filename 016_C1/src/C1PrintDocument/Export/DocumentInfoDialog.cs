/*
 * Dialog for editing document info that hosts a DocumentInfoForm, or a named form type that
 * derives from it. It forwards DocumentInfo and SupportedFields straight to that form.
 */
using System;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
  public class DocumentInfoDialog : C1BaseDialog
  {
    public DocumentInfoDialog() :
      base()
    {
      // The base parameterless constructor creates no form, so this one must supply it and link it
      // back as owner.
      this.DialogFormProtected = new DocumentInfoForm();
      this.DialogFormProtected.OwnerDialog = this;
    }

    public DocumentInfoDialog( string dialogFormClassName ) :
      base( dialogFormClassName )
    {
    }

    protected override System.Type GetDefaultDialogFormType()
    {
      return typeof( DocumentInfoForm );
    }

    new public DocumentInfoForm DialogForm
    {
      get { return base.DialogForm as DocumentInfoForm; }
    }

    public virtual DocumentInfo DocumentInfo
    {
      get { return this.DialogForm.DocumentInfo; }
      set { this.DialogForm.DocumentInfo = value; }
    }

    public virtual DocumentInfoFields SupportedFields
    {
      get { return this.DialogForm.SupportedFields; }
      set { this.DialogForm.SupportedFields = value; }
    }
  }
}
