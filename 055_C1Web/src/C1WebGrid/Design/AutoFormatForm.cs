/*
 * Shows a design-time Windows Forms dialog that offers a fixed list of grid formatting schemes,
 * previews the selected one, and applies it to a C1WebGrid component. The constructor lays out the
 * controls and translates their captions. Initialize must then be called with the grid's designer
 * and the component change service before the form is shown, because it both captures the target
 * grid and fills the scheme list. On load the first entry is selected, and every selection change
 * replaces the preview picture with that scheme's preview image. OK applies the selected scheme
 * between changing and changed notifications and closes; Cancel closes without touching the grid.
 */
namespace C1.Web.C1WebGrid.Design
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Web.UI.WebControls;
	using C1.Util.Localization;

	/// <summary>
	/// Dialog that holds the grid being formatted and the change service between Initialize and the
	/// OK click. Being internal, it can only be created from inside this assembly.
	/// </summary>
	internal class AutoFormatForm : System.Windows.Forms.Form
    {
		/// <summary>
		/// Static captions for the list and the preview. The ampersand in label1's text makes Alt+S
		/// move focus to the next control in tab order, which is the scheme list at TabIndex 1.
		/// </summary>
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Opens the help index. It is anchored bottom-right together with OK and Cancel, so the
		/// three buttons stay in the corner if the client area changes size.
		/// </summary>
		private System.Windows.Forms.Button _btnHelp;
		/// <summary>
		/// Registered as the form's CancelButton, so pressing Esc has the same effect as clicking
		/// it.
		/// </summary>
		private System.Windows.Forms.Button _btnCancel;
		/// <summary>
		/// Registered as the form's AcceptButton, so pressing Enter clicks it unless another button
		/// has focus.
		/// </summary>
		private System.Windows.Forms.Button _btnOK;
		/// <summary>
		/// Items are GridScheme objects themselves, not strings. Only GridScheme items should be
		/// added: the OK handler reads a different type as no selection, and the preview handler
		/// casts SelectedItem directly.
		/// </summary>
		private System.Windows.Forms.ListBox _lstSchemes;
		/// <summary>
		/// Uses CenterImage, so each preview is drawn at its own size, centered in the 240 by 184
		/// box and not scaled.
		/// </summary>
		private System.Windows.Forms.PictureBox _picPreview;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The instance of C1WebGrid that we are formatting.
		/// </summary>
		private C1WebGrid _grid = null;

		/// <summary>
		/// Component change processing service.
		/// </summary>
		private IComponentChangeService _componentChanger = null;

		/// <summary>
		/// Creates the dialog and localizes its controls.
		/// </summary>
		internal AutoFormatForm()
		{
			// Localization runs after InitializeComponent because InitializeComponent assigns the
			// English captions. Translating first would let those assignments overwrite the
			// translated text.
			InitializeComponent();
			// apply localization
			C1.Util.Localization.Localizer.Translate(this, components);
		}

		/// <summary>
		/// Initializes the dialog for display.
		/// </summary>
		/// <param name="designer">
		/// The designer instance we are helping out.
		/// </param>
		/// <param name="changer">
		/// The component change processing service.
		/// </param>
		internal void Initialize(C1WebGridDesigner designer, IComponentChangeService changer)
		{
			// Direct cast, so a designer whose Component is not a C1WebGrid throws
			// InvalidCastException here. The list items below are appended without clearing first,
			// so each further call to Initialize would add another full set of schemes.
			_grid = (C1WebGrid)designer.Component;
			// May be null. In that case the OK handler still applies the scheme but sends no
			// change notifications.
			_componentChanger = changer;

			// create a reset scheme
			GridScheme reset = new GridScheme(Localizer.GetString("Remove Auto Format"), Localizer.GetString("afReset"));
			// The reset scheme stores the empty or unset form of each value type it uses:
			// Color.Empty, BorderStyle.NotSet, a null for Mu, and the literal values that follow.
			// It fetches no item styles at all, unlike every scheme after it.
			reset.SetValue(SecondPanelMode.Iota, System.Drawing.Color.Empty);
			reset.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.Empty);
			reset.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.NotSet);
			reset.SetValue(SecondPanelMode.Mu, null);
			reset.SetValue(SecondPanelMode.Nu, -1);
			reset.SetValue(SecondPanelMode.Xi, 0);
			reset.SetValue(SecondPanelMode.Omicron, System.Web.UI.WebControls.GridLines.Both);
			// Added first, so it sits at index 0. AutoFormat_Load selects that index, so the
			// dialog opens on this entry and its preview.
			this._lstSchemes.Items.Add(reset);

			// create colorful 1 scheme
			GridScheme colorful1 = new GridScheme(Localizer.GetString("Colorful 1"), Localizer.GetString("afColorful1"));
			// Every scheme below follows the same order. First come SetValue calls on
			// SecondPanelMode keys: seven in each scheme, and six in colorful5. Then comes a run
			// of GetItemStyle calls on FirstPanelMode keys, each followed by property assignments
			// on the returned TableItemStyle.
			colorful1.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			// FromArgb with three arguments builds an opaque color. For example, (204, 153, 102)
			// becomes alpha 255, red 204, green 153, blue 102.
			colorful1.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(204, 153, 102));
			colorful1.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			// Unit parses the string into a pixel measure, so "1px" yields value 1 with type
			// Pixel. A string that cannot be parsed would throw here, in the middle of filling the
			// list.
			colorful1.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			colorful1.SetValue(SecondPanelMode.Nu, 4);
			colorful1.SetValue(SecondPanelMode.Xi, 0);
			colorful1.SetValue(SecondPanelMode.Omicron, GridLines.Both);						
			// The local styleColorful1 is reused for every item style of every scheme in this
			// method. Each GetItemStyle call retargets it, and only the assignments up to the next
			// call apply to that style.
			TableItemStyle styleColorful1 =
				colorful1.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(255, 255, 204);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(51, 0, 153);			
			styleColorful1 = colorful1.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(153, 0, 0);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(255, 255, 204);
			// Font is a FontInfo sub-object of the style, so setting Bold changes that object in
			// place rather than assigning a new font.
			styleColorful1.Font.Bold = true;					
			styleColorful1 = colorful1.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(51, 0, 153);			
			styleColorful1 = colorful1.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(255, 255, 204);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(51, 0, 153);
			// Across all schemes, only the Zeta style gets a HorizontalAlign, and the value
			// changes from scheme to scheme: Center, Left or Right.
			styleColorful1.HorizontalAlign = HorizontalAlign.Center;
			styleColorful1 = colorful1.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(255, 204, 102);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 153);
			styleColorful1.Font.Bold = true;
			// The order of the Add calls is the order shown in the list.
			this._lstSchemes.Items.Add(colorful1);

			// create colorful 2 scheme
			GridScheme colorful2 = new GridScheme(Localizer.GetString("Colorful 2"), Localizer.GetString("afColorful2"));
			// Same SetValue values as colorful1 except Kappa. The item styles differ in colors,
			// and Zeta is aligned Left instead of Center.
			colorful2.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			colorful2.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(51, 204, 102));
			colorful2.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			colorful2.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			colorful2.SetValue(SecondPanelMode.Nu, 4);
			colorful2.SetValue(SecondPanelMode.Xi, 0);
			colorful2.SetValue(SecondPanelMode.Omicron, GridLines.Both);					
			styleColorful1 = colorful2.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(153, 204, 204);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);			
			styleColorful1 = colorful2.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(153, 204, 204);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
			styleColorful1.Font.Bold = true;					
			styleColorful1 = colorful2.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);			
			styleColorful1 = colorful2.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(153, 204, 204);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 51, 153);
			styleColorful1.HorizontalAlign = HorizontalAlign.Left;
			styleColorful1 = colorful2.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(0, 153, 153);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(204, 255, 153);
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(colorful2);

			// create colorful 3 scheme
			GridScheme colorful3 = new GridScheme(Localizer.GetString("Colorful 3"), Localizer.GetString("afColorful3"));
			// Iota and Kappa get the same color here. Nu and Xi also differ from the first two
			// colorful schemes.
			colorful3.SetValue(SecondPanelMode.Iota, System.Drawing.Color.FromArgb(222, 186, 132));
			colorful3.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(222, 186, 132));
			colorful3.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			colorful3.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			colorful3.SetValue(SecondPanelMode.Nu, 3);
			colorful3.SetValue(SecondPanelMode.Xi, 2);
			colorful3.SetValue(SecondPanelMode.Omicron, GridLines.Both);	
			styleColorful1 = colorful3.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(247, 223, 181);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(140, 69, 16);			
			styleColorful1 = colorful3.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(165, 81, 41);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;					
			styleColorful1 = colorful3.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(255, 247, 231);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(140, 69, 16);			
			// In this scheme Zeta gets only a ForeColor and an alignment and no BackColor, so its
			// back color is left as GetItemStyle returns it.
			styleColorful1 = colorful3.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(140, 69, 16);
			styleColorful1.HorizontalAlign = HorizontalAlign.Center;
			styleColorful1 = colorful3.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(115, 138, 149);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(colorful3);

			// create colorful 4 scheme
			GridScheme colorful4 = new GridScheme(Localizer.GetString("Colorful 4"), Localizer.GetString("afColorful4"));
			// First scheme whose Omicron is GridLines.Horizontal rather than Both.
			colorful4.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			colorful4.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(231, 231, 255));
			colorful4.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			colorful4.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			colorful4.SetValue(SecondPanelMode.Nu, 3);
			colorful4.SetValue(SecondPanelMode.Xi, 0);
			colorful4.SetValue(SecondPanelMode.Omicron, GridLines.Horizontal);				
			// Alpha is fetched only in colorful4, colorful5, professional1, simple1 and classic2,
			// and each of them sets only its BackColor.
			styleColorful1 = colorful4.GetItemStyle(FirstPanelMode.Alpha);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);			
			styleColorful1 = colorful4.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(181, 199, 222);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(74, 60, 140);			
			styleColorful1 = colorful4.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(74, 60, 140);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(247, 247, 247);
			styleColorful1.Font.Bold = true;					
			styleColorful1 = colorful4.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(231, 231, 255);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(74, 60, 140);		
			styleColorful1 = colorful4.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(74, 60, 140);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(231, 231, 255);
			styleColorful1.HorizontalAlign = HorizontalAlign.Right;
			styleColorful1 = colorful4.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(115, 138, 156);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(247, 247, 247);
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(colorful4);

			// create colorful 5 scheme
			GridScheme colorful5 = new GridScheme(Localizer.GetString("Colorful 5"), Localizer.GetString("afColorful5"));
			// This scheme uses named System.Drawing colors instead of FromArgb values.
			colorful5.SetValue(SecondPanelMode.Iota, System.Drawing.Color.LightGoldenrodYellow);
			colorful5.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.Tan);						
			// Unlike every other scheme, colorful5 makes no SetValue call for Lambda, so that key
			// stays as the new GridScheme holds it.
			colorful5.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			colorful5.SetValue(SecondPanelMode.Nu, 2);
			colorful5.SetValue(SecondPanelMode.Xi, 0);
			colorful5.SetValue(SecondPanelMode.Omicron, GridLines.None);		
			styleColorful1 = colorful5.GetItemStyle(FirstPanelMode.Alpha);
			styleColorful1.BackColor = System.Drawing.Color.PaleGoldenrod;			
			styleColorful1 = colorful5.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.Tan;			
			// Delta in this scheme gets a BackColor and bold text but no ForeColor.
			styleColorful1 = colorful5.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.Tan;
			styleColorful1.Font.Bold = true;							
			// No Epsilon style is fetched in this scheme; simple1 and classic1 also skip it.
			styleColorful1 = colorful5.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.PaleGoldenrod;
			styleColorful1.ForeColor = System.Drawing.Color.DarkSlateBlue;
			styleColorful1.HorizontalAlign = HorizontalAlign.Center;
			styleColorful1 = colorful5.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.DarkSlateBlue;
			styleColorful1.ForeColor = System.Drawing.Color.GhostWhite;
			this._lstSchemes.Items.Add(colorful5);

			// create professional 1 scheme
			GridScheme professional1 = new GridScheme(Localizer.GetString("Professional 1"), Localizer.GetString("afProfessional1"));
			// Omicron is GridLines.Vertical here; simple1 and classic2 use the same setting.
			professional1.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			professional1.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(153, 153, 153));
			professional1.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			professional1.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			professional1.SetValue(SecondPanelMode.Nu, 3);
			professional1.SetValue(SecondPanelMode.Xi, 0);
			professional1.SetValue(SecondPanelMode.Omicron, GridLines.Vertical);					
			styleColorful1 = professional1.GetItemStyle(FirstPanelMode.Alpha);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(220, 220, 220);			
			styleColorful1 = professional1.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
			styleColorful1.ForeColor = System.Drawing.Color.Black;			
			styleColorful1 = professional1.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(0, 0, 132);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;				
			styleColorful1 = professional1.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(238, 238, 238);
			styleColorful1.ForeColor = System.Drawing.Color.Black;		
			styleColorful1 = professional1.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(153, 153, 153);
			styleColorful1.ForeColor = System.Drawing.Color.Black;
			styleColorful1.HorizontalAlign = HorizontalAlign.Center;
			styleColorful1 = professional1.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(0, 138, 140);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(professional1);

			// create professional 2 scheme
			GridScheme professional2 = new GridScheme(Localizer.GetString("Professional 2"), Localizer.GetString("afProfessional2"));
			// Kappa is the only SetValue that differs from colorful1 and colorful2; the item
			// styles carry the differences.
			professional2.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			professional2.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(0, 0, 102));
			professional2.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			professional2.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			professional2.SetValue(SecondPanelMode.Nu, 3);
			professional2.SetValue(SecondPanelMode.Xi, 0);
			professional2.SetValue(SecondPanelMode.Omicron, GridLines.Both);					
			styleColorful1 = professional2.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 102);			
			styleColorful1 = professional2.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(0, 102, 153);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;			
			styleColorful1 = professional2.GetItemStyle(FirstPanelMode.Epsilon);
			// Epsilon gets only a ForeColor here, so its back color is left as GetItemStyle
			// returns it.
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 102);			
			styleColorful1 = professional2.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(0, 0, 102);
			styleColorful1.HorizontalAlign = HorizontalAlign.Left;
			styleColorful1 = professional2.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(102, 153, 153);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(professional2);

			// create professional 3 scheme
			GridScheme professional3 = new GridScheme(Localizer.GetString("Professional 3"), Localizer.GetString("afProfessional3"));
			// The only scheme with a Ridge border, a 2px Mu and Xi set to 1. It also uses
			// GridLines.None, as colorful5 does.
			professional3.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			professional3.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.White);
			professional3.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.Ridge);
			professional3.SetValue(SecondPanelMode.Mu, new Unit("2px"));
			professional3.SetValue(SecondPanelMode.Nu, 3);
			professional3.SetValue(SecondPanelMode.Xi, 1);
			professional3.SetValue(SecondPanelMode.Omicron, GridLines.None);				
			styleColorful1 = professional3.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(198, 195, 198);
			styleColorful1.ForeColor = System.Drawing.Color.Black;			
			styleColorful1 = professional3.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(74, 60, 142);
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(231, 231, 255);
			styleColorful1.Font.Bold = true;			
			styleColorful1 = professional3.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(222, 223, 222);
			styleColorful1.ForeColor = System.Drawing.Color.Black;			
			styleColorful1 = professional3.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(198, 195, 198);
			styleColorful1.ForeColor = System.Drawing.Color.Black;
			styleColorful1.HorizontalAlign = HorizontalAlign.Right;
			styleColorful1 = professional3.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(148, 113, 222);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(professional3);

			// create simple 1 scheme
			GridScheme simple1 = new GridScheme(Localizer.GetString("Simple 1"), Localizer.GetString("afSimple1"));
			// Solid border. Its Gamma style, like simple2's, gets only a BackColor.
			simple1.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			simple1.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(153, 153, 153));
			simple1.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.Solid);
			simple1.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			simple1.SetValue(SecondPanelMode.Nu, 3);
			simple1.SetValue(SecondPanelMode.Xi, 0);
			simple1.SetValue(SecondPanelMode.Omicron, GridLines.Vertical);			
			styleColorful1 = simple1.GetItemStyle(FirstPanelMode.Alpha);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);			
			styleColorful1 = simple1.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);			
			styleColorful1 = simple1.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.Black;
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;				
			styleColorful1 = simple1.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(153, 153, 153);
			styleColorful1.ForeColor = System.Drawing.Color.Black;
			styleColorful1.HorizontalAlign = HorizontalAlign.Right;
			styleColorful1 = simple1.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(0, 0, 153);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(simple1);

			// create simple 2 scheme
			GridScheme simple2 = new GridScheme(Localizer.GetString("Simple 2"), Localizer.GetString("afSimple2"));
			// Iota is gray here rather than white. Mu is 3px and Xi is 2, values that no other
			// scheme combines.
			simple2.SetValue(SecondPanelMode.Iota, System.Drawing.Color.FromArgb(204, 204, 204));
			simple2.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(153, 153, 153));
			simple2.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.Solid);
			simple2.SetValue(SecondPanelMode.Mu, new Unit("3px"));
			simple2.SetValue(SecondPanelMode.Nu, 4);
			simple2.SetValue(SecondPanelMode.Xi, 2);
			simple2.SetValue(SecondPanelMode.Omicron, GridLines.Both);				
			styleColorful1 = simple2.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);			
			styleColorful1 = simple2.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.Black;
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;		
			styleColorful1 = simple2.GetItemStyle(FirstPanelMode.Epsilon);
			// Epsilon gets only a BackColor in this scheme.
			styleColorful1.BackColor = System.Drawing.Color.White;			
			styleColorful1 = simple2.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
			styleColorful1.ForeColor = System.Drawing.Color.Black;
			styleColorful1.HorizontalAlign = HorizontalAlign.Left;
			styleColorful1 = simple2.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(0, 0, 153);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(simple2);

			// create simple 3 scheme
			GridScheme simple3 = new GridScheme(Localizer.GetString("Simple 3"), Localizer.GetString("afSimple3"));
			// The only scheme with a Double border style, drawn with the 3px Mu.
			simple3.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			simple3.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(51, 102, 102));
			simple3.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.Double);
			simple3.SetValue(SecondPanelMode.Mu, new Unit("3px"));
			simple3.SetValue(SecondPanelMode.Nu, 4);
			simple3.SetValue(SecondPanelMode.Xi, 0);
			simple3.SetValue(SecondPanelMode.Omicron, GridLines.Horizontal);				
			styleColorful1 = simple3.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);			
			styleColorful1 = simple3.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(51, 102, 102);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;			
			styleColorful1 = simple3.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);			
			styleColorful1 = simple3.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(51, 51, 102);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.HorizontalAlign = HorizontalAlign.Center;
			styleColorful1 = simple3.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(51, 153, 102);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(simple3);

			// create classic 1 scheme
			GridScheme classic1 = new GridScheme(Localizer.GetString("Classic 1"), Localizer.GetString("afClassic1"));
			// Fetches neither Alpha nor Epsilon; only Gamma, Delta, Zeta and Eta are styled.
			classic1.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			classic1.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(204, 204, 204));
			classic1.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			classic1.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			classic1.SetValue(SecondPanelMode.Nu, 4);
			classic1.SetValue(SecondPanelMode.Xi, 0);
			classic1.SetValue(SecondPanelMode.Omicron, GridLines.Horizontal);				
			styleColorful1 = classic1.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 153);
			styleColorful1.ForeColor = System.Drawing.Color.Black;			
			styleColorful1 = classic1.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(51, 51, 51);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;						
			styleColorful1 = classic1.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.White;
			styleColorful1.ForeColor = System.Drawing.Color.Black;
			styleColorful1.HorizontalAlign = HorizontalAlign.Right;
			styleColorful1 = classic1.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 51, 51);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			this._lstSchemes.Items.Add(classic1);

			// create classic 2 scheme
			GridScheme classic2 = new GridScheme(Localizer.GetString("Classic 2"), Localizer.GetString("afClassic2"));
			// Alpha is set to White here, while Epsilon and Zeta below share the same light back
			// color.
			classic2.SetValue(SecondPanelMode.Iota, System.Drawing.Color.White);
			classic2.SetValue(SecondPanelMode.Kappa, System.Drawing.Color.FromArgb(222, 223, 222));
			classic2.SetValue(SecondPanelMode.Lambda, System.Web.UI.WebControls.BorderStyle.None);
			classic2.SetValue(SecondPanelMode.Mu, new Unit("1px"));
			classic2.SetValue(SecondPanelMode.Nu, 4);
			classic2.SetValue(SecondPanelMode.Xi, 0);
			classic2.SetValue(SecondPanelMode.Omicron, GridLines.Vertical);		
			styleColorful1 = classic2.GetItemStyle(FirstPanelMode.Alpha);
			styleColorful1.BackColor = System.Drawing.Color.White;			
			styleColorful1 = classic2.GetItemStyle(FirstPanelMode.Gamma);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(204, 204, 153);			
			styleColorful1 = classic2.GetItemStyle(FirstPanelMode.Delta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(107, 105, 107);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;					
			styleColorful1 = classic2.GetItemStyle(FirstPanelMode.Epsilon);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(247, 247, 222);
			styleColorful1 = classic2.GetItemStyle(FirstPanelMode.Zeta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(247, 247, 222);
			styleColorful1.ForeColor = System.Drawing.Color.Black;
			styleColorful1.HorizontalAlign = HorizontalAlign.Right;
			styleColorful1 = classic2.GetItemStyle(FirstPanelMode.Eta);
			styleColorful1.BackColor = System.Drawing.Color.FromArgb(206, 93, 90);
			styleColorful1.ForeColor = System.Drawing.Color.White;
			styleColorful1.Font.Bold = true;
			// Last entry, giving fourteen items in all: reset, five colorful, three professional,
			// three simple and two classic.
			this._lstSchemes.Items.Add(classic2);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// InitializeComponent never assigns a container, so components can still be null here.
			// The null check keeps Dispose from dereferencing it.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			// Called on both the disposing and the finalizer path, so the Form base class always
			// releases its own resources.
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._btnHelp = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this._btnOK = new System.Windows.Forms.Button();
			this._lstSchemes = new System.Windows.Forms.ListBox();
			this._picPreview = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(89, 14);
			this.label1.TabIndex = 0;
			this.label1.Text = "&Select a scheme:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(192, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(43, 14);
			this.label2.TabIndex = 2;
			this.label2.Text = "Preview";
			// 
			// _btnHelp
			// 
			this._btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnHelp.Location = new System.Drawing.Point(356, 216);
			this._btnHelp.Name = "_btnHelp";
			this._btnHelp.Size = new System.Drawing.Size(75, 25);
			this._btnHelp.TabIndex = 5;
			this._btnHelp.Text = "Help";
			this._btnHelp.Click += new System.EventHandler(this._btnHelp_Click);
			// 
			// _btnCancel
			// 
			this._btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(274, 216);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.Size = new System.Drawing.Size(75, 25);
			this._btnCancel.TabIndex = 4;
			this._btnCancel.Text = "Cancel";
			this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
			// 
			// _btnOK
			// 
			this._btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this._btnOK.Location = new System.Drawing.Point(192, 216);
			this._btnOK.Name = "_btnOK";
			this._btnOK.Size = new System.Drawing.Size(75, 25);
			this._btnOK.TabIndex = 3;
			this._btnOK.Text = "OK";
			this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
			// 
			// _lstSchemes
			// 
			this._lstSchemes.IntegralHeight = false;
			this._lstSchemes.Location = new System.Drawing.Point(8, 24);
			this._lstSchemes.Name = "_lstSchemes";
			this._lstSchemes.Size = new System.Drawing.Size(175, 184);
			this._lstSchemes.TabIndex = 1;
			this._lstSchemes.SelectedIndexChanged += new System.EventHandler(this._lstSchemes_SelectedIndexChanged);
			// 
			// _picPreview
			// 
			this._picPreview.BackColor = System.Drawing.SystemColors.Window;
			this._picPreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._picPreview.Location = new System.Drawing.Point(192, 24);
			this._picPreview.Name = "_picPreview";
			this._picPreview.Size = new System.Drawing.Size(240, 184);
			this._picPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this._picPreview.TabIndex = 3;
			this._picPreview.TabStop = false;
			// 
			// AutoFormat
			//
			this.AcceptButton = this._btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(442, 247);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.label1, this.label2, this._lstSchemes, this._picPreview, this._btnOK, this._btnCancel, this._btnHelp});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AutoFormat";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Auto Format";
			this.Load += new System.EventHandler(this.AutoFormat_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Load the dialog box.
		/// </summary>
		private void AutoFormat_Load(object sender, System.EventArgs e)
		{
			// Setting SelectedIndex raises SelectedIndexChanged, which builds the first preview.
			// This requires Initialize to have run: on an empty list, index 0 is out of range and
			// the setter throws ArgumentOutOfRangeException.
			this._lstSchemes.SelectedIndex = 0;
		}

		/// <summary>
		/// Select an format scheme and exit the dialog
		/// </summary>
		private void _btnOK_Click(object sender, System.EventArgs e)
		{			
			// The as cast yields null when nothing is selected. The notifications below are still
			// sent in that case, around an apply that does not happen.
			GridScheme scheme = this._lstSchemes.SelectedItem as GridScheme;
			// The changing notification must come before any edit to the grid. The null member
			// means the change is not limited to one named property.
			if (this._componentChanger != null)
			{
				// Notify the component change service that we are changing the component
				this._componentChanger.OnComponentChanging(this._grid, null);
			}
			// With no scheme selected the grid is left unchanged.
			if (scheme != null)
			{
				// ApplyTo receives the grid captured in Initialize. This is the only place in this
				// form where the grid is modified.
				scheme.ApplyTo(this._grid);
			}
			// The changed notification follows ApplyTo, so the design environment sees the grid as
			// modified after the edit. Null member, old value and new value match the
			// whole-component changing call above.
			if (this._componentChanger != null)
			{
				// Notify the component is changed
				this._componentChanger.OnComponentChanged(this._grid, null, null, null);
			}
			// The form closes whether or not a scheme was applied.
			this.Close();
		}

		/// <summary>
		/// Refuse to format, and exit the dialog.
		/// </summary>
		private void _btnCancel_Click(object sender, System.EventArgs e)
		{
			// The button's DialogResult of Cancel already ends a modal ShowDialog session. Close
			// also closes the form when it was shown with Show. No change notification is sent and
			// the grid is untouched.
			this.Close();	
		}

		/// <summary>
		/// Apply the newly selected scheme to the preview.
		/// </summary>
		private void _lstSchemes_SelectedIndexChanged(object sender, System.EventArgs e)
		{		
			// This also runs when AutoFormat_Load sets index 0. The direct cast expects a selected
			// item that is a GridScheme.
			GridScheme scheme = (GridScheme)this._lstSchemes.SelectedItem;
			// Each change swaps in the image returned by GetPreviewImage for the newly selected
			// scheme, and CenterImage centers it in the box.
			this._picPreview.Image = scheme.GetPreviewImage();			
		}		

		/// <summary>
		/// Opens the index of the help collection named by the fixed string. The Help button is
		/// passed as the parent control for the help window.
		/// </summary>
		private void _btnHelp_Click(object sender, System.EventArgs e)
		{
			Help.ShowHelpIndex(this._btnHelp,"ms-help://C1.Web.C1WebGrid/C1.Web.C1WebGrid/usingtheautoformatdialogbox.htm");
		}
    }

}
