// What the navigator's UI Automation provider and the label's theme renderer call on C1Label and this copy of the
// class does not hold, written from those callers: the label's automation element (the LabelProvider of
// 098_GaldaZo's UIAutomation folder), the ShowKeyboardCues value the renderer draws mnemonics by, and its
// renderer, which the data navigator asks whether a colour is the style's.
using System.ComponentModel;
using System.Windows.Automation.Provider;
using C1.Win.GaldaZo.UIAutomation;

namespace C1.Win.GaldaZo
{
	public partial class C1Label
	{
		private LabelProvider _uiaProvider;

		/// <summary>The visual-style renderer of the label (the data navigator asks it whether a colour is the style's).</summary>
		internal IVisualStyleRenderer RendererHost
		{
			get { return visualStyleRenderer; }
		}

		/// <summary>Whether the keyboard cues (mnemonic underlines) are shown.</summary>
		internal bool ShowKeyboardCuesInternal
		{
			get { return ShowKeyboardCues; }
		}

		/// <summary>The UI Automation element of the label.</summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IRawElementProviderSimple UiaElement
		{
			get
			{
				if (_uiaProvider == null)
				{
					_uiaProvider = new LabelProvider(this);
					_uiaProvider.Attach();
				}
				return _uiaProvider;
			}
		}
	}
}
