/*
 * A text box for editing a Color as hexadecimal text. Changes flow both ways. Setting Color stores
 * its alpha, rewrites Text through FormatColor, and then raises ColorChanged. Typed text goes
 * through C1HexColorBox_TextChanged, which filters it to hex digits, enforces the optional '#' and
 * the maximum length, and writes Color back only once a complete code is present. ShowAlphaChannel
 * and ShowSharpPrefix change only the format and the expected length, and each one re-renders the
 * text. Losing focus reformats the text from Color.
 */
using System;
using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Extended
{
	public partial class C1HexColorBox : C1TextBoxBase
	{
		#region static fields (3) 

		/// <summary>
		/// The default Color has all four channels at zero.
		/// </summary>
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Windows.UI.Color), typeof(C1HexColorBox), new PropertyMetadata(default(Windows.UI.Color), OnColorPropertyChanged));
		public static readonly DependencyProperty ShowAlphaChannelProperty = DependencyProperty.Register("ShowAlphaChannel", typeof(bool), typeof(C1HexColorBox), new PropertyMetadata(true, OnShowAlphaChannelPropertyChanged));
		public static readonly DependencyProperty ShowSharpPrefixProperty = DependencyProperty.Register("ShowSharpPrefix", typeof(bool), typeof(C1HexColorBox), new PropertyMetadata(false, OnShowSharpPrefixPropertyChanged));

		#endregion static fields 

		#region Fields (3) 

		/// <summary>
		/// The alpha of the current Color. It is passed to WebColor.ToColor when typed text is
		/// parsed.
		/// </summary>
		byte _alpha = 255;
		/// <summary>
		/// ColorChanged is raised only while this is true.
		/// </summary>
		bool _throwColorChanged = true;

		#endregion Fields 

		#region constructors (1) 

		public C1HexColorBox()
		{
			// The style key is the base type, so this control uses C1TextBoxBase's default style.
			this.DefaultStyleKey = typeof(C1TextBoxBase);
		}

		#endregion constructors 

		#region public events (1) 

		public event EventHandler<PropertyChangedEventArgs<Windows.UI.Color>> ColorChanged;

		#endregion public events 

		#region public properties (3) 

		public Windows.UI.Color Color
		{
			get { return (Windows.UI.Color)GetValue(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1HexColorBox;
			var oldValue = (Windows.UI.Color)e.OldValue;
			// The text is refreshed before handlers are notified, so they already see the matching
			// Text.
			ctl.OnColorChanged(oldValue);

			// raise ColorChanged event
			if (ctl.ColorChanged != null && ctl._throwColorChanged)
			{
				ctl.ColorChanged(ctl, new PropertyChangedEventArgs<Windows.UI.Color>()
				{
					OldValue = (Windows.UI.Color)e.OldValue,
					NewValue = (Windows.UI.Color)e.NewValue
				});
			}
		}

		public bool ShowAlphaChannel
		{
			get { return (bool)GetValue(ShowAlphaChannelProperty); }
			set { SetValue(ShowAlphaChannelProperty, value); }
		}

		static void OnShowAlphaChannelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1HexColorBox;
			var oldValue = (bool)e.OldValue;
			ctl.OnShowAlphaChannelChanged(oldValue);
		}

		public bool ShowSharpPrefix
		{
			get { return (bool)GetValue(ShowSharpPrefixProperty); }
			set { SetValue(ShowSharpPrefixProperty, value); }
		}

		static void OnShowSharpPrefixPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var ctl = d as C1HexColorBox;
			var oldValue = (bool)e.OldValue;
			ctl.OnShowSharpPrefixChanged(oldValue);
		}
		#endregion public properties 

		#region protected methods (1) 

		protected override void OnApplyTemplate()
		{
			string errors = string.Empty;
			base.OnApplyTemplate();

			// check for problems
			if (!string.IsNullOrEmpty(errors))
			{
				if (this.Template == null)
				{
					return;
				}
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new InvalidOperationException(
						string.Format(
							System.Globalization.CultureInfo.InvariantCulture,
							"Template cannot be applied to C1HexColorBox.\nDetails: {0}", errors));
				}
			}
			else
			{
				OnAfterApplyTemplate();
			}
		}
		#endregion protected methods 

		#region event handlers (1) 

		void OnColorChanged(Windows.UI.Color oldValue)
		{
			// Keeps the alpha so that parsing the text later can carry it over.
			_alpha = Color.A;
			this.UpdateText();
		}

		void OnShowAlphaChannelChanged(bool oldValue)
		{
			this.UpdateText();
		}
		// change the sharp prefix
		void OnShowSharpPrefixChanged(bool oldValue)
		{
			this.UpdateText();
		}
		#endregion event handlers 

		#region private methods (5) 

		private void C1HexColorBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Uppercasing lets lowercase a to f pass the digit filter below.
			string hex = this.Text.Trim().ToUpper();

			string res = "";
			// Once any character has been accepted, '#' is rejected, so '#' can only survive in
			// first position. For example, "1#2" filters to "12", and "#12" then becomes the
			// result once the prefix is added.
			bool tryadd = true;

			// filter out unwanted chars
			foreach (char ch in hex.ToCharArray())
			{
				if ((ch >= '0' && ch <= '9')
					|| (ch >= 'A' && ch <= 'F')
					|| (ch == '#' && ShowSharpPrefix && tryadd != false))
				{
					res += ch;
					tryadd = false;
				}

			}
			// make sure we have a sharp prefix
			if (ShowSharpPrefix && !res.StartsWith("#"))
			{
				res = "#" + res;
			}
			// limit max length
			int COL_LEN = (ShowSharpPrefix ? 1 : 0) + (ShowAlphaChannel ? 8 : 6);
			if (res.Length > COL_LEN)
			{
				res = res.Substring(0, COL_LEN);
			}

			// restore filtered text
			if (this.Text != res)
			{
				int clen = this.SelectionStart;
				// When the '#' has just been inserted in front, the caret moves one place right to
				// stay after the same character.
				if (ShowSharpPrefix && !this.Text.StartsWith("#")) clen++;
				this.Text = res;
				// Keeps the caret after the '#' and no further than the full length. Typing "1A2"
				// with the caret at 3 and the prefix on gives "#1A2" with the caret at 4.
				this.SelectionStart = Math.Max(ShowSharpPrefix ? 1 : 0, Math.Min(COL_LEN, clen));
				// Color is not updated from text that was just rewritten.
				return;
			}

			// update color
			if (this.Text.Length == COL_LEN && Color != WebColor.ToColor(this.Text, _alpha))
			{
				Color = WebColor.ToColor(this.Text, _alpha);
			}
		}
		private void UpdateText()
		{
			this.Text = FormatColor(Color, ShowSharpPrefix, ShowAlphaChannel);
		}
		private void C1HexColorBox_LostFocus(object sender, RoutedEventArgs e)
		{
			// Discards any partial or invalid input and shows the current Color again.
			UpdateText();
		}
		#endregion private methods 

		#region Utility (1) 

		private static string FormatColor(Windows.UI.Color color, bool showSharpPrefix, bool showAlphaChannel)
		{
			// A=255, R=16, G=32, B=255 formats as "#FF1020FF" with both flags on, and as "1020FF"
			// with both off.
			return (showSharpPrefix ? "#" : "")
				+ (showAlphaChannel ? string.Format("{0:X2}", color.A) : "")
				+ string.Format("{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		#endregion Utility 
		internal override void DoSelectOnFocus()
		{
			if (
				this.SelectOnFocus == SelectOnFocusCondition.Always
				||
				(this.SelectOnFocus == SelectOnFocusCondition.OnDefaultSelection && this.SelectionStart == 0 && this.SelectionLength == 0)
			)
			{
				try
				{
					// The selection starts after the '#', so the prefix is left out of the
					// selection.
					this.Select(ShowSharpPrefix ? 1 : 0, this.Text.Length);
				}
				catch (Exception)
				{
					// catch exceptions setting the selection
					// (because control doesn't have the focus)
				}
			}
		}

	}
}
