/*
 * Supplies a resizable drop-down for picking a theme name on a proxied object in the designer.
 * EditValue returns the original value if the instance is not an ObjectProxy, or if the designer
 * host, the editor service or a response with built-in themes is missing. Otherwise it shows a
 * ThemeListBox filled from the server's theme names and preselected with the current value. It
 * returns the name selected when the drop-down closes.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.DotNet.DesignTools.Client;
using Microsoft.DotNet.DesignTools.Client.Proxies;
using C1.Win.Design.Protocol.Endpoints.Themes;

namespace C1.Win.Design.Client.Editors.Themes
{
  public class ThemePropertyEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override bool IsDropDownResizable
    {
      get
      {
        return true;
      }
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var obj = context?.Instance as ObjectProxy;
      if (obj is null)
        return value;

      var designerHost = context.GetService<IDesignerHost>();
      if (designerHost is null)
        return value;

      var editorService = provider?.GetRequiredService<IWindowsFormsEditorService>();
      if (editorService is null)
        return value;


      var componentEditorRequest = new GetThemeNamesRequest(obj);
      var response = obj.Client?.SendRequest<GetThemeNamesResponse>(componentEditorRequest);
      if (response?.BuiltinThemes is null)
        return value;

      using (var transaction = designerHost.CreateTransaction("Edit ThemeProperty"))
      using (var lb = new ThemeListBox(editorService, response, context.PropertyDescriptor?.Name != "ApplicationTheme"))
      {
        lb.SelectedThemeName = value as string;
        editorService.DropDownControl(lb);
        // Null when no item is selected, which also happens when the current value matches no
        // theme.
        return lb.SelectedThemeName;
      }
    }
  }
}
