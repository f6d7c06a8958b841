// Written from its callers: no part holds the mask editor. ResourcesWorker names it with its scripts (the masked
// text provider's and the masked edit's, which the date and numeric editors share: they derive from it), the toolbox
// markup in Constants names its tag, and the mask-text editor reads its Mask, Culture, PromptChar, PasswordChar and
// UseSystemPasswordChar. The mask (with the enumeration parts <<a|b>> and <<1...12>>) is C1MaskedTextProvider's.
using System.ComponentModel;
using System.Web.UI;
using C1.Web.GaldaZo.Common;

namespace C1.Web.GaldaZo
{
	/// <summary>
	/// A web text box that takes its input through a mask.
	/// </summary>
	[ToolboxData(Constants.C1WebMaskEditToolboxData)]
	[Designer(typeof(C1.Web.GaldaZo.Design.C1WebInputDesigner))]
	public class C1WebMaskEdit : C1WebInputBase
	{
		/// <summary>
		/// The input mask; none takes any text.
		/// </summary>
		[Category("Behavior"), DefaultValue("")]
		public string Mask
		{
			get { return (string)ViewState["Mask"] ?? string.Empty; }
			set { ViewState["Mask"] = value; }
		}

		/// <summary>
		/// The character shown where the mask awaits input.
		/// </summary>
		[Category("Behavior"), DefaultValue('_')]
		public char PromptChar
		{
			get { object o = ViewState["PromptChar"]; return o == null ? '_' : (char)o; }
			set { ViewState["PromptChar"] = value; }
		}

		/// <summary>
		/// The character shown in place of each character typed; none shows the text.
		/// </summary>
		[Category("Behavior"), DefaultValue("")]
		public string PasswordChar
		{
			get { return (string)ViewState["PasswordChar"] ?? string.Empty; }
			set { ViewState["PasswordChar"] = value; }
		}

		/// <summary>
		/// Whether the text is hidden behind the system's password character.
		/// </summary>
		[Category("Behavior"), DefaultValue(false)]
		public bool UseSystemPasswordChar
		{
			get { object o = ViewState["UseSystemPasswordChar"]; return o != null && (bool)o; }
			set { ViewState["UseSystemPasswordChar"] = value; }
		}

		private C1MaskedTextProvider CreateProvider()
		{
			C1MaskedTextProvider provider = new C1MaskedTextProvider(Mask, Culture);
			provider.PromptChar = PromptChar;
			if (UseSystemPasswordChar)
				provider.PasswordChar = '*';
			else if (PasswordChar.Length > 0)
				provider.PasswordChar = PasswordChar[0];
			return provider;
		}

		/// <summary>
		/// Puts the posted text through the mask: accepted when every character fits it; kept with its literals.
		/// </summary>
		protected override bool ParseText(string postedText, out string text)
		{
			if (Mask.Length == 0)
			{
				text = postedText;
				return true;
			}
			C1MaskedTextProvider provider = CreateProvider();
			bool accepted = provider.Set(postedText);
			text = provider.ToString(false, true).TrimEnd();
			return accepted;
		}

		/// <summary>
		/// The text in its mask, with the prompt characters where input is awaited (hidden behind the password
		/// character when there is one).
		/// </summary>
		protected override string GetDisplayText()
		{
			if (Mask.Length == 0)
				return Text;
			C1MaskedTextProvider provider = CreateProvider();
			provider.Set(Text);
			return UseSystemPasswordChar || PasswordChar.Length > 0 ? provider.ToString(false) : provider.ToString(true, true);
		}
	}
}
