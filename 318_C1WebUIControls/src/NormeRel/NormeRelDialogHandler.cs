using System;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace C1.Web.UI.Controls.NormeRel
{
    /// <summary>
    /// Handler for editor dialogs.
    /// </summary>
    public class NormeRelDialogHandler : Page, IRequiresSessionState
    {
        ///<summary>
        /// Create doc type for generated html page.
        ///</summary>
        ///<returns>The page doc type.</returns>
        private LiteralControl GetDocType()
        {
            return new LiteralControl("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/tr/xhtml11/dtd/xhtml11.dtd\">" + Environment.NewLine + Environment.NewLine);
        }

        ///<summary>
        /// Set the margin and padding of html element.
        ///</summary>
        private void ResetDefaultMarginAndPadding(HtmlControl control)
        {
            control.Style["margin"] = "3px";
            control.Style["padding"] = "3px";
        }

        ///<summary>
        /// Create the html element.
        ///</summary>
        ///<returns>The html element.</returns>
        private HtmlGenericControl GetHtml()
        {
            HtmlGenericControl html = new HtmlGenericControl("html");
            return html;
        }

        ///<summary>
        /// Create the head element of html element.
        ///</summary>
        ///<returns>The head element of html element.</returns>
        private HtmlHead GetHead()
        {
            HtmlHead head = new HtmlHead();
            head.Controls.Add(new LiteralControl("\r\n"));
            HtmlGenericControl svButtonBaseTagLink = new HtmlGenericControl("base");
            svButtonBaseTagLink.Attributes["target"] = "_self";
            head.Controls.Add(svButtonBaseTagLink);
            head.Controls.Add(new LiteralControl("\r\n"));
            head.Controls.Add(new HtmlTitle());
            head.Controls.Add(new LiteralControl("\r\n"));
            return head;
        }

        ///<summary>
        /// Create the body html element.
        ///</summary>
        ///<returns>The body html element.</returns>
        private HtmlGenericControl GetBody()
        {
            HtmlGenericControl body = new HtmlGenericControl("body");
            ResetDefaultMarginAndPadding(body);
            return body;
        }

        ///<summary>
        /// Create the form element.
        ///</summary>
        ///<returns>The form element.</returns>
        private HtmlForm GetForm()
        {
            HtmlForm form = new HtmlForm();
            form.ID = "Form1";
            ScriptManager manager = new ScriptManager();
            form.Controls.Add(manager);
            string dialogName = Request.QueryString["name"].ToString();
            if (Request.QueryString["ajax"] != null)
            {
                if (Request.QueryString["ajax"].ToString().ToLower() == "true")
                {
                    UpdatePanel panel = new UpdatePanel();
                    panel.ContentTemplateContainer.Controls.Add(GetDialog(dialogName));
                    form.Controls.Add(panel);
                }
                else
                {
                    form.Controls.Add(GetDialog(dialogName));
                }
            }
            else
            {
                form.Controls.Add(GetDialog(dialogName));
            }

            return form;
        }

        ///<summary>
        /// Create page controls used to display the editor dialogs.
        ///</summary>
        private void CreatePageControls()
        {
            Controls.Add(GetDocType());
            HtmlGenericControl html = GetHtml();
            Controls.Add(html);
            html.Controls.Add(GetHead());
            HtmlGenericControl body = GetBody();
            html.Controls.Add(body);
            body.Controls.Add(GetForm());
        }

        /// <summary>
        /// Handles <see cref="E:System.Web.UI.Control.Init"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs" />
        /// object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            this.AppRelativeVirtualPath = Request.AppRelativeCurrentExecutionFilePath;
            CreatePageControls();
            base.OnInit(e);
        }

        ///<summary>
        /// Get editor dialog user control.
        ///</summary>
        ///<param name="name">The editor dialog name.</param>
        ///<returns>The editor dialog user control.</returns>
        private Control GetDialog(string name)
        {
            Control dialog = Page.LoadControl(Type.GetType("C1.Web.UI.Controls.NormeRel.DialogControls." + name), new object[0]);
            return dialog;
        }
    }
}
