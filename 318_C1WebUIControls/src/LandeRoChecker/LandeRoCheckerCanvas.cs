/*
 * Builds the contents of the spell-check dialog when the popup window instantiates its template. A
 * 480x160 panel holds two columns floated side by side. The left column has localized labels with
 * a read-only field, an editable field and a suggestions drop-down. The right column has five
 * localized buttons. Each field and button gets an id attribute prefixed with the owner's
 * ClientID, so the owner's client script can find the elements of its own instance.
 */
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using C1.Web.UI.Localization;
using SLO = System.Globalization;

namespace C1.Web.UI.Controls.LandeRoChecker
{
	/// <summary>
	/// The template represents the canvas of the LandeRoChecker dialog
	/// </summary>
	internal class LandeRoCheckerCanvas : ITemplate
	{
		/// <summary>
		/// Read only inside InstantiateIn, for its ClientID and its page's request.
		/// </summary>
		private LandeRoChecker _owner;

		/// <summary>
		/// LandeRoChecker dialog constructor
		/// </summary>
		/// <param name="owner">The template owner</param>
		public LandeRoCheckerCanvas(LandeRoChecker owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// Create controls on the dialog
		/// </summary>
		/// <param name="container">The placeholder for the controls</param>
		public void InstantiateIn(Control container)
		{
			// A placeholder 
			Panel dlg = new Panel();
			dlg.Width = Unit.Pixel(480);
			dlg.Height = Unit.Pixel(160);
			// Hidden overflow clips anything past 480x160. The columns take 330 + 130 = 460 pixels
			// plus the 5px wrapper margin.
			dlg.Style[HtmlTextWriterStyle.Overflow] = "hidden";

			Panel wrapper = new Panel();
			wrapper.Style.Add(HtmlTextWriterStyle.MarginLeft, "5px");
			wrapper.Style.Add(HtmlTextWriterStyle.MarginTop, "5px");

			Panel step1 = new Panel();
			step1.Width = Unit.Pixel(330);
			step1.Height = Unit.Pixel(150);
			// Both columns float left, so the button column sits to the right of the fields.
			step1.Style.Add("float", "left");

			// 1. Add NotInDictionary controls
			Label lbl1 = new Label();
			lbl1.Text = C1Localizer.GetString("LandeRoChecker.NotInDictionary");
			step1.Controls.Add(lbl1);

			TextBox nm = new TextBox();
			// The id is set as a raw attribute, not as the server ID, so it renders exactly as
			// "<ownerClientID>_NotInDictField", e.g. "Chk_NotInDictField".
			nm.Attributes.Add("id", _owner.ClientID + "_NotInDictField");
			nm.Width = Unit.Pixel(300);
			nm.ReadOnly = true;
			step1.Controls.Add(nm);


			// 2. Add ChangeTo field controls
			Label lbl3 = new Label();
			lbl3.Text = C1Localizer.GetString("LandeRoChecker.ChangeTo");
			step1.Controls.Add(lbl3);

			TextBox ct = new TextBox();
			ct.Attributes.Add("id", _owner.ClientID + "_ChangeToField");
			ct.Width = Unit.Pixel(300);
			step1.Controls.Add(ct);


			// 3. Add Suggestions combo box
			Label lbl5 = new Label();
			lbl5.Text = C1Localizer.GetString("LandeRoChecker.Suggestions");
			step1.Controls.Add(lbl5);

			DropDownList sg = new DropDownList();
			sg.Attributes.Add("id", _owner.ClientID + "_SuggestionsCombo");
			sg.Width = Unit.Pixel(300);
			// The 5px left margin is added only when the browser name is exactly "IE".
			if (_owner.Page.Request.Browser.Browser == "IE")
			{
				sg.Style.Add(HtmlTextWriterStyle.MarginLeft, "5px");
			}
			step1.Controls.Add(sg);

			wrapper.Controls.Add(step1);

			// Buttons placeholder
			Panel step2 = new Panel();
			step2.Width = Unit.Pixel(130);
			step2.Height = Unit.Pixel(150);
			step2.Style.Add("float", "left");
			step2.Style.Add(HtmlTextWriterStyle.TextAlign, "center");

			// 3.1 Add Ignore button
			HtmlInputButton ib = new HtmlInputButton();
			ib.Value = C1Localizer.GetString("LandeRoChecker.Ignore");
			ib.Attributes.Add("id", _owner.ClientID + "_BtnIgnore");
			ib.Style.Add(HtmlTextWriterStyle.MarginTop, "5px");
            ib.Style.Add(HtmlTextWriterStyle.Width, "100px");
			step2.Controls.Add(ib);

			// 3.2 Add Change button
			HtmlInputButton cb = new HtmlInputButton();
			cb.Value = C1Localizer.GetString("LandeRoChecker.Change");
			cb.Attributes.Add("id", _owner.ClientID + "_BtnChange");
			cb.Style.Add(HtmlTextWriterStyle.MarginTop, "5px");
            cb.Style.Add(HtmlTextWriterStyle.Width, "100px");
			step2.Controls.Add(cb);

			// 3.3 Add IgnoreAll button
			HtmlInputButton iab = new HtmlInputButton();
			iab.Value = C1Localizer.GetString("LandeRoChecker.IgnoreAll");
			iab.Attributes.Add("id", _owner.ClientID + "_BtnIgnoreAll");
			iab.Style.Add(HtmlTextWriterStyle.MarginTop, "5px");
            iab.Style.Add(HtmlTextWriterStyle.Width, "100px");
			step2.Controls.Add(iab);

			// 3.4 Add ChangeAll button
			HtmlInputButton cab = new HtmlInputButton();
			cab.Value = C1Localizer.GetString("LandeRoChecker.ChangeAll");
			cab.Attributes.Add("id", _owner.ClientID + "_BtnChangeAll");
			cab.Style.Add(HtmlTextWriterStyle.MarginTop, "5px");
            cab.Style.Add(HtmlTextWriterStyle.Width, "100px");
			step2.Controls.Add(cab);

			// 3.5 Add Cancel button
			HtmlInputButton cnb = new HtmlInputButton();
			cnb.Value = C1Localizer.GetString("LandeRoChecker.Cancel");
			cnb.Attributes.Add("id", _owner.ClientID + "_BtnCancel");
			cnb.Style.Add(HtmlTextWriterStyle.MarginTop, "5px");
            cnb.Style.Add(HtmlTextWriterStyle.Width, "100px");
			step2.Controls.Add(cnb);

			wrapper.Controls.Add(step2);
			
			dlg.Controls.Add(wrapper);
			
			// The finished panel goes into the container supplied by the window.
			container.Controls.Add(dlg);
		}
	}
}
