#if !MOBILE
using System.Drawing.Design;
using System.Windows.Forms;

namespace C1.Util.Design
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	internal class CollectionEditorControl : ExternalEditorWrapper
	{
		public CollectionEditorControl()
		{
		}

		[System.ComponentModel.Browsable(false)]
		public ComboBoxStyle DropDownStyle
		{
			get { return ComboBoxStyle.DropDownList; }
			set { }
		}

		protected override string GetValueAsString()
		{
			var coll = Value as System.Collections.ICollection;
			if (coll == null)
			{
				return string.Empty;
			}
			var sb = new System.Text.StringBuilder();

			foreach (var obj in coll)
			{
				sb.AppendFormat("{0}, ", obj);
			}

			if (sb.Length > 2)
			{
				sb.Remove(sb.Length - 2, 2);
			}
			return sb.ToString();
		}
	}
}
#endif
