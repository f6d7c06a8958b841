// Joined from 603_C1SilverlightRichTextBox's copy of this class (the same rich text box on another platform): it stands in no WPF part.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System;
#if WINDOWS_UWP
using Windows.UI.Xaml;
#else
using System.Windows;
#endif
using System.Globalization;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents {
#else
namespace C1.WPF.RichTextBox.Documents {
#endif
	internal class C1CssLength {
		public C1CssLength(double value , C1CssUnit unit) {
			Value = value;
			Unit = unit;
		}

		public override bool Equals(object obj) {
			var length = obj as C1CssLength;
			return length != null && length.Value == Value && length.Unit == Unit; 
		}

		/// <summary>
		/// Hashing on Value alone stays consistent with Equals: lengths equal in value and unit
		/// always share a hash, and lengths differing only by unit just collide.
		/// </summary>
		public override int GetHashCode() {
			return Value.GetHashCode();
		}

		public override string ToString() {
			// Percent prints as "%"; every other unit prints as its enum name in lower case, with
			// the number in invariant culture, e.g. 12.5 with Percent gives "12.5%".
			return this.Value.ToString(CultureInfo.InvariantCulture) + (this.Unit == C1CssUnit.Percent ? "%" : this.Unit.ToString().ToLowerInvariant());
		}

		public double Value { get; private set; }

		public C1CssUnit Unit { get; private set; }

	}
}
