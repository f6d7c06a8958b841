using System.Windows.Forms;

namespace C1.Framework
{
	// Defines page displayed by a TabElement
	internal class TabPageElement : RadioButtonElement
	{
		// members
		private Element _content;

		#region constructor

		public TabPageElement(Style style, string text)
			: base(style, text)
		{
		}

		public TabPageElement(string text)
			: this(null, text)
		{
		}

		public TabPageElement()
			: this(null, null)
		{
		}

		#endregion

		#region object model

		// tab content
		public Element Content
		{
			get { return _content; }
			set
			{
				_content = value;
				UpdateTabContent();
			}
		}

		private void UpdateTabContent()
		{
			// Only a checked page rebuilds its TabElement's content area. Content set on an
			// unchecked page is added when that page is selected.
			if (Checked)
			{
				var tab = GetParentOfType(typeof(TabElement)) as TabElement;
				if (tab != null)
				{
					tab.UpdateContentArea();
				}
			}
		}

		protected override void OnCheckedChanged()
		{
			base.OnCheckedChanged();
			UpdateTabContent();
		}

		// deep clone
		public override Element Clone()
		{
			var e = (TabPageElement)base.Clone();
			// Content is cloned with the page. A page with null content gets null content.
			e.Content = Content != null ? Content.Clone() : null;

			return e;
		}
		#endregion
	}
}
