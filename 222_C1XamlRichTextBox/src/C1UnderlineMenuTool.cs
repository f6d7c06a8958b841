using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Media;
using C1.Xaml.RichTextBox.Documents;

namespace C1.Xaml.RichTextBox
{
	/// <summary>
	/// Implements a C1UnderlineMenuTool menu tool.
	/// </summary>
	public class C1UnderlineMenuTool : C1ToggleMenuTool
	{ 
		private C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection _effectiveValue;

		#region public

		/// <summary>
		/// Initializes a new instance of C1UnderlineMenuTool class.
		/// </summary>
		public C1UnderlineMenuTool()
		{
			DefaultStyleKey = typeof(C1UnderlineMenuTool);
		}

		#endregion

		#region protected

		/// <summary>
		/// Adds or removes the underline decoration of the runs in the text range.
		/// </summary>
		/// <param name="range">Text range.</param>
		protected override void SetValue(C1.Xaml.RichTextBox.Documents.C1TextRange range)
		{
			// Each run is rebuilt on its own, so runs with other decorations keep them.
			foreach (var run in range.Runs)
			{
				var collection = new C1.Xaml.RichTextBox.Documents.C1TextDecorationCollection();

				// A null effective value means the underline is removed.
				if (_effectiveValue == null)
				{

					foreach (var c in run.TextDecorations ?? new C1TextDecorationCollection())
					{
						collection.Add(c);
					}
					// Only the underline is dropped; the other decorations stay.
					collection.Remove(C1TextDecorations.Underline[0]);

					if (collection.Count == 0)
					{
						// A run with no decorations left gets null instead of an empty collection.
						collection = null;
					}
				}
				else if (run.TextDecorations == null)
				{
					collection.Add(_effectiveValue[0]);
				}
				else
				{

					// A run that is already underlined is left untouched.
					if (run.TextDecorations.Contains(_effectiveValue[0]))
						continue;

					foreach (var c in run.TextDecorations)
					{
						collection.Add(c);
					}
					collection.Add(_effectiveValue[0]);
				}

				// Clearing to null first forces a change notification even when the new collection
				// is equal.
				run.TextDecorations = null;
				run.TextDecorations = collection;
			}
		}

		/// <summary>
		/// This member overrides <see cref="M:C1.Xaml.RichTextBox.C1FormattingMenuTool.SetEffectiveValue" />.
		/// </summary>
		protected override void SetEffectiveValue()
		{
			// When the tool is checked the click removes the underline; otherwise it adds it.
			_effectiveValue = IsChecked ? null : C1TextDecorations.Underline;
		}


		/// <summary>
		/// Updates the C1UnderlineMenuTool.
		/// </summary>
		public override void Update()
		{
			if (this.RichTextBox != null)
			{
				// An empty selection shows unchecked, because All is true for no runs.
				IsChecked = this.RichTextBox.Selection.Runs.Any() && this.RichTextBox.Selection.Runs.All(r => r.TextDecorations != null && r.TextDecorations.Contains(C1TextDecorations.Underline[0]));
			}
		}
		#endregion
	}
}
