/*
 * Sets up a color-picker dialog whose markup comes from the embedded resource named by
 * UserControlFileName. OnInit looks up the parsed child controls and points the OK button at a
 * client-side script. OnLoad seeds the starting color and the command from the query string, on
 * the first request only.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.NormeRel.DialogControls
{
    public class ColorDialog : UserControlBase
    {
        private Button _btn_OK;
        private Label _lb_RGB;
        private TextBox _txt_SelColor;
        private Panel _pl_ShowColor;
        private HiddenField _hid_CmdID;
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            _btn_OK = this.FindControlRecursive("btn_OK") as Button;
            _lb_RGB = this.FindControlRecursive("RGB") as Label;
            _txt_SelColor = this.FindControlRecursive("SelColor") as TextBox;
            _pl_ShowColor = this.FindControlRecursive("ShowColor") as Panel;
            _hid_CmdID = this.FindControlRecursive("hid_CmdID") as HiddenField;
            // The query-string id is JavaScript-encoded before it goes inside the quoted script
            // argument, and the trailing return false keeps the click from posting the form back.
            _btn_OK.OnClientClick = "UpdateActionForm('" +
                    System.Web.HttpUtility.JavaScriptStringEncode(this.Page.Request.QueryString["id"].ToString()) +
                    "');return false;";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.Page.IsPostBack)
            {
                String queryStrValue = this.Page.Request.QueryString["type"].ToString();
                // Only the exact value fore picks black and the ForeColor command; any other type
                // value falls through to white and BackColor.
                if (queryStrValue == "fore")
                {
                    _lb_RGB.Text = "#000000";
                    _txt_SelColor.Text = "#000000";
                    _pl_ShowColor.Style[HtmlTextWriterStyle.BackgroundColor] = "#000000";
                    _hid_CmdID.Value = "ForeColor";
                }
                else
                {
                    _lb_RGB.Text = "#ffffff";
                    _txt_SelColor.Text = "#ffffff";
                    _pl_ShowColor.Style[HtmlTextWriterStyle.BackgroundColor] = "#ffffff";
                    _hid_CmdID.Value = "BackColor";
                }
            }
        }

        public override string UserControlFileName
        {
            get
            {
                return "ColorDialog.ascx";
            }
        }
    }
}
