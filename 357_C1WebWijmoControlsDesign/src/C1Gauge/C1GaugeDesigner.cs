/*
 * Renders gauge controls at design time by drawing a picture from an off-screen browser.
 * GetDesignTimeHtml sizes the browser to the control and renders the control to markup. It wraps
 * that markup in a full page, with the widget scripts inlined and the widget init calls run on
 * document ready, and writes the page to the browser. When the browser raises ImageComplete, the
 * picture is cached and the designer invalidated, so OnPaint draws it. C1GaugeActionList gives the
 * smart tag only the base items, with theme and Bootstrap options turned off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Web.UI.Design;
using System.IO;
using System.Text;
using System.Windows.Forms.Design;

namespace C1.Web.Wijmo.Controls.Design.C1Gauge
{
  public class C1GaugeDesigner : C1ControlDesinger
  {
    private DorviRoCore.DorviRoBrowser _browser;
    private System.Drawing.Image _image;

    public C1GaugeDesigner():base()
    {
    }

    public override void Initialize(IComponent component)
    {
      // With a null component nothing is set up, the browser included.
      if (component != null)
      {
        base.Initialize(component);
        SetViewFlags(ViewFlags.DesignTimeHtmlRequiresLoadComplete, true);
        // CustomPaint makes the designer call OnPaint, where the captured browser image is drawn.
        SetViewFlags(ViewFlags.CustomPaint, true);

        _browser = new DorviRoCore.DorviRoBrowser();
        _browser.ImageComplete += new DorviRoCore.DorviRoBrowser.ImageCompleteEventHandler(_browser_ImageComplete);
        _browser.ScriptErrorsSuppressed = true;
      }
    }

    void _browser_ImageComplete(object sender, EventArgs e)
    {
      // Raised once the browser has an image of the written page; Invalidate requests the repaint
      // that draws it.
      _image = _browser.Image;
      this.Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // Until the first ImageComplete there is no image, so only the base painting happens.
      if (_image != null)
      {
        e.Graphics.DrawImage(_image, new Point(0, 0));
      }

      base.OnPaint(e);
    }

    public override string GetDesignTimeHtml()
    {
      var target = Component as C1TargetControlBase;

      // An empty Width or Height falls back to 600 by 400; otherwise the unit's value is truncated
      // to int, e.g. 250.7 gives 250.
      if (target.Width.IsEmpty)
      {
        _browser.Width = 600;
      }
      else
      {
        _browser.Width = (int) target.Width.Value;
      }

      if (target.Height.IsEmpty)
      {
        _browser.Height = 400;
      }
      else
      {
        _browser.Height = (int) target.Height.Value;
      }

      // Mobile mode returns the placeholder after the browser has been sized but before any page
      // is written.
      if (target.WijmoControlMode == WijmoControlMode.Mobile)
      {
        return string.Format("<span style=\"color:white;background-color:gray;\">{0}</span>", "Design time is not supported in mobile mode.");
      }

      // Visible is forced on while rendering and restored after the page is written, because
      // RenderControl emits nothing for a control whose Visible is false.
      var visible = target.Visible;
      target.Visible = true;

      StringBuilder sb = new StringBuilder();
      HtmlTextWriter writer = new HtmlTextWriter(new StringWriter(sb));
      target.RenderControl(writer);
      string html = sb.ToString();

      StringBuilder doc = new StringBuilder();
      doc.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
      doc.AppendLine("<html  xmlns=\"http://www.w3.org/1999/xhtml\">");
      doc.AppendLine("<body style=\"margin: 0\">");
      doc.AppendLine(GetScriptReferences());
      doc.AppendLine("<script type=\"text/javascript\">");
      doc.AppendLine("$(document).ready(function () {");
      doc.AppendLine(GetScriptDescriptors());
      doc.AppendLine("new Raphael(-100, -100, 1, 1).circle().hide();");
      doc.AppendLine("});");
      doc.AppendLine("</script>");
      doc.AppendLine(html);
      doc.AppendLine("</body>");
      doc.AppendLine("</html>");

      // The page is written to the browser, and the base HTML is returned right away; the picture
      // arrives later through ImageComplete.
      _browser.DocumentWrite(doc.ToString(), target, this.RootDesigner.DocumentUrl);
      target.Visible = visible;
      return base.GetDesignTimeHtml();
    }

    private string GetScriptReference(WijmoResourceInfo resource)
    {
      StringBuilder sb = new StringBuilder();
      sb.AppendLine("<script type='text/javascript'>");
      sb.AppendLine(resource.ResourceContent);
      sb.AppendLine("</script>");

      return sb.ToString();
    }

    private string GetScriptReferences()
    {
      StringBuilder sb = new StringBuilder();
      // Components without IWijmoWidgetSupport get no script blocks; each resource's content is
      // inlined in its own script element.
      if (Component is IWijmoWidgetSupport)
      {
        foreach (var resInfo in WijmoResourceManager.GetScriptReferenceForControl(Component as IWijmoWidgetSupport))
        {
          sb.AppendLine(GetScriptReference(resInfo));
        }
      }
            
      return sb.ToString();
    }

    private string GetScriptDescriptors()
    {
      string descriptors = "";
      foreach(WidgetDescriptor descriptor in 
        (Component as IScriptControl).GetScriptDescriptors())
      {
        descriptors += GetScriptInternal(descriptor);
      }
      return descriptors;
    }

    private string GetScriptInternal(WidgetDescriptor desc)
    {
      StringBuilder scriptInit = new StringBuilder();
      // Builds a jQuery call on the client id, e.g. ClientID "Gauge1", Type "widgetname" and
      // Options "{}" give $("#Gauge1").widgetname({});.
      scriptInit.Append("$(\"#");
      scriptInit.Append((this.Component as C1TargetControlBase).ClientID);
      scriptInit.Append("\").");
      scriptInit.Append(desc.Type);
      scriptInit.Append("(");
      scriptInit.Append(desc.Options);
      scriptInit.Append(");");
      return scriptInit.ToString();
    }

    public override DesignerActionListCollection ActionLists
    {
      get
      {
        // A new collection is built on every read: the base lists first, then C1GaugeActionList.
        DesignerActionListCollection actionLists = new DesignerActionListCollection();
        actionLists.AddRange(base.ActionLists);
        actionLists.Add(new C1GaugeActionList(this, Component));
        return actionLists;
      }
    }
  }

  internal class C1GaugeActionList : DesignerActionListBase
  {
    private C1GaugeDesigner _designer;

    public C1GaugeActionList(C1GaugeDesigner designer, IComponent component)
      : base(designer)
    {
      _designer = designer;
    }

    internal override bool DisplayThemeSupport()
    {
      return false;
    }
    protected internal override bool SupportBootstrap()
    {
      return false;
    }

    public override DesignerActionItemCollection GetSortedActionItems()
    {
      DesignerActionItemCollection ret = new DesignerActionItemCollection();

      AddBaseSortedActionItems(ret);

      return ret;
    }
  }
}
