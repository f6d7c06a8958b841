/*
 * Exposes HTML export options as properties of a dialog object by forwarding each one to an
 * HtmlOptionsForm, so every value is stored in and read from that form's controls. The
 * parameterless constructor builds the form itself and links it back to this dialog.
 */
using System;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.Export
{
  /// <summary>
  /// Summary description for HtmlOptionsDialog.
  /// </summary>
  public class HtmlOptionsDialog : C1BaseExportDialog
  {
    #region ** ctor

    public HtmlOptionsDialog() : base() 
    {
      // Setting OwnerDialog links the form back to this dialog, which the form's OwnerDialog
      // property then returns as an HtmlOptionsDialog.
      DialogFormProtected = new HtmlOptionsForm();
      DialogFormProtected.OwnerDialog = this;
    }

    /// <summary>
    /// Unlike the parameterless overload, this one creates no HtmlOptionsForm and only passes the
    /// class name to the base.
    /// </summary>
    public HtmlOptionsDialog(string dialogFormClassName) : base(dialogFormClassName) 
    {
    }
    #endregion

  #region ** overrides

    protected override Type GetDefaultDialogFormType()
    {
      return typeof(HtmlOptionsForm);
    }
    #endregion

  #region ** object model

        /// <summary>
        /// Gets the associated DialogForm object.
        /// </summary>
    public HtmlOptionsForm DialogForm
    {
      get
      {
        // Gives null when the base form is not an HtmlOptionsForm, and every forwarding property
        // below needs it to be non-null.
        return base.DialogForm as HtmlOptionsForm;
      }
    }

    public bool PreviewInBrowser
    {
      get
      {
        return DialogForm.PreviewInBrowser;
      }
      set
      {
        DialogForm.PreviewInBrowser = value;
      }
    }

    public HtmlExporter.LinksLocations LinksLocation
    {
      get
      {
        return DialogForm.LinksLocation;
      }
      set
      {
        DialogForm.LinksLocation = value;
      }
    }

    public string ImagesFolderName
    {
      get
      {
        return DialogForm.ImagesFolderName;
      }
      set
      {
        DialogForm.ImagesFolderName = value;
      }
    }

    public float Scaling
    {
      get
      {
        return DialogForm.Scaling;
      }
      set
      {
        // A percentage that the form's spin box limits to the range 10 to 500.
        DialogForm.Scaling = value;
      }
    }

    public bool PagePerFile
    {
      get
      {
        return DialogForm.PagePerFile;
      }
      set
      {
        DialogForm.PagePerFile = value;
      }
    }

    public bool GeneratePageSeparators
    {
      get
      {
        return DialogForm.GeneratePageSeparators;
      }
      set
      {
        DialogForm.GeneratePageSeparators = value;
      }
    }

    public HtmlExporter.LinksMode LinksMode
    {
      get
      {
        return DialogForm.LinksMode;
      }
      set
      {
        // The form reacts to a mode change by re-selecting the location radio button, so assign
        // this before LinksLocation.
        DialogForm.LinksMode = value;
      }
    }

    public bool PreserveExactHeight
    {
      get
      {
        return DialogForm.PreserveExactHeight;
      }
      set
      {
        DialogForm.PreserveExactHeight = value;
      }
    }

    public bool DocumentHasOutlineEntries
    {
      get
      {
        return DialogForm.DocumentHasOutlineEntries;
      }
      set
      {
        // Enables or disables the form's outline check box; it does not check or uncheck it.
        DialogForm.DocumentHasOutlineEntries = value;
      }
    }

    #endregion
  }
}
