/*
 * Shows a color swatch as a radial-menu item and keeps its Brush and Color dependency properties
 * in step. It also derives Background, Foreground and AccentBrush from them. Setting Brush copies
 * it to Background, pulls a representative color into Color and fills AccentBrush if it is empty.
 * Setting Color wraps it in a new SolidColorBrush and picks black or white text by luminance, with
 * a private flag breaking the loop between the two handlers. When ShowSelectedItem is on, applying
 * the template or changing the selection copies the selected child's brushes onto this item, and
 * clicks on children can be forwarded to such a parent.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media;

namespace C1.Silverlight
{
	public class C1RadialColorItem : C1RadialMenuItem
	{
		internal bool _isLoaded = false;
		/// <summary>
		/// Set true together with _isLoaded when template application finishes with no load error.
		/// </summary>
		internal bool _templateLoadedProperly = false;

		#region Constructor
		public C1RadialColorItem()
		{
			DefaultStyleKey = typeof(C1RadialColorItem);
			// Brush is still null here, so this does nothing until a Brush exists.
			this.SetCustomDefaultValues();
		}
		#endregion

		#region TemplateApply
		private void SetCustomDefaultValues()
		{
			this.UpdateAccentBrush();
		}

		private void OnAfterApplyTemplate()
		{
			// Defaults to this item, so with no qualifying child both assignments copy the item's
			// own values onto itself.
			C1RadialColorItem selected = this;

			if (ShowSelectedItem && SelectedItem != null && (SelectedItem as C1RadialColorItem).Brush != null)
			{
				selected = SelectedItem as C1RadialColorItem;
			}
			// Brush goes first because setting it runs OnBrushChanged, which may derive an
			// AccentBrush. The next line then overwrites that with the source's accent.
			this.Brush = selected.Brush;
			this.AccentBrush = selected.AccentBrush;
		}

		public override void OnApplyTemplate()
		{
			string loadError = string.Empty;

			base.OnApplyTemplate();

			// Marked loaded only after the base template has been applied.
			_isLoaded = true;
			if (!string.IsNullOrEmpty(loadError))
			{
				_templateLoadedProperly = false;
				_isLoaded = false;

				// Is in designtime
				if (Template == null)
					return;

				// Check if it is really design time.
				if (!PlatformIndependent.IsInDesignMode(this))
				{
					throw new System.InvalidOperationException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Template cannot be applied to C1RadialColorItem.\nDetails: {0}", loadError));
				}
			} 
			else
			{
				_templateLoadedProperly = true;
				// Only on this branch is the swatch synced from the selected child.
				OnAfterApplyTemplate();
			}
		}
		#endregion TemplateApply

		#region Dependency Properties

		// Brush

		public System.Windows.Media.Brush Brush
		{
			get { return (System.Windows.Media.Brush)GetValue(BrushProperty); }
			set { this.SetValue(BrushProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty BrushProperty = System.Windows.DependencyProperty.Register(
			"Brush",
			typeof(System.Windows.Media.Brush),
			typeof(C1RadialColorItem),
			new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(OnBrushPropertyChanged)));

		private static void OnBrushPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialColorItem a = d as C1RadialColorItem;
			System.Windows.Media.Brush _oldB = (System.Windows.Media.Brush)e.OldValue;
			// Forwards the old brush to the instance handler, which reads the new one from Brush.
			a.OnBrushChanged(_oldB);
		}

		private bool _isSyncingColor;

		private void OnBrushChanged(System.Windows.Media.Brush oldValue)
		{
			// Transparent is the fallback for a null brush, other brush kinds and gradients with
			// no stops.
			System.Windows.Media.Color color = System.Windows.Media.Colors.Transparent;
			if (this.Brush is System.Windows.Media.SolidColorBrush)
			{
				color = ((System.Windows.Media.SolidColorBrush)Brush).Color;
			} 
			else if (this.Brush is System.Windows.Media.GradientBrush)
			{
				System.Windows.Media.GradientBrush gb = this.Brush as System.Windows.Media.GradientBrush;
				if (gb.GradientStops.Count > 0)
				{
					// Only the first stop counts, so a red-to-blue gradient yields red.
					color = gb.GradientStops[0].Color;
				}
			}
			// Background always mirrors Brush, null included.
			this.Background = this.Brush;
			// A color taken from Brush is written under _isSyncingColor, so OnColorChanged
			// leaves Brush in place.
			if (!color.Equals(this.Color))
			{
				_isSyncingColor = true;
				this.Color = color;
				_isSyncingColor = false;
			}
			
			// An AccentBrush that is already set is kept, not recomputed when Brush changes.
			if (this.AccentBrush == null)
			{
				this.UpdateAccentBrush();
			}
		}

		/// <summary>
		/// Reads Color, which OnBrushChanged has already updated. Alpha is ignored and the accent
		/// is always opaque.
		/// </summary>
		private void UpdateAccentBrush()
		{
			if (Brush != null && AccentBrush == null)
			{
				System.Windows.Media.Color clr = this.Color;
				var perception = clr.R + clr.G + clr.B;
				// The sum runs from 0 to 765. Very dark colors are lifted toward gray: (40,40,40)
				// sums to 120, giving 20+128=148 per channel.
				if (perception < (192))
				{
					AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)((clr.R / 2) + 128), (byte)((clr.G / 2) + 128), (byte)((clr.B / 2) + 128)));
				}
				else if (perception < (256))
				{
					// Sums from 192 to 255 use a quarter of each channel: (80,80,80) gives
					// 20+128=148.
					AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(((double)clr.R * 0.25) + 128), (byte)(((double)clr.G * 0.25) + 128), (byte)(((double)clr.B * 0.25) + 128)));
				}
				else if (perception > (608))
				{
					// A sum above 608 forces each channel to at least 99, so subtracting 64 stays
					// in byte range. White becomes (191,191,191).
					AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)(clr.R - 64), (byte)(clr.G - 64), (byte)(clr.B - 64)));
				}
				else
				{
					// Mid-range colors are halved plus 16: (128,128,128) gives 80.
					AccentBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, (byte)((clr.R / 2) + 16), (byte)((clr.G / 2) + 16), (byte)((clr.B / 2) + 16)));
				}
			}
		}

		// Color

		public System.Windows.Media.Color Color
		{
			get { return (System.Windows.Media.Color)GetValue(ColorProperty); }
			set { this.SetValue(ColorProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty ColorProperty = System.Windows.DependencyProperty.Register(
			"Color",
			typeof(System.Windows.Media.Color),
			typeof(C1RadialColorItem),
			new System.Windows.PropertyMetadata(new System.Windows.PropertyChangedCallback(OnColorPropertyChanged)));

		private static void OnColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			C1RadialColorItem a = d as C1RadialColorItem;
			System.Windows.Media.Color _oldC = (System.Windows.Media.Color)e.OldValue;
			a.OnColorChanged(_oldC);
		}

		private void OnColorChanged(System.Windows.Media.Color oldValue)
		{
			System.Windows.Media.SolidColorBrush sb = new System.Windows.Media.SolidColorBrush(this.Color);
			// A color that comes from Brush itself leaves that brush in place.
			if (!_isSyncingColor && !sb.Equals(this.Brush))
			{
				// Replacing Brush runs OnBrushChanged, which updates Background and may derive an
				// AccentBrush.
				this.Brush = sb;
			}
			// Integer luminance with weights 299/587/114 per thousand. Red (255,0,0) gives 76, so
			// white text; yellow (255,255,0) gives 225, so black text.
			this.Foreground = new System.Windows.Media.SolidColorBrush(
				((((Color.R * 299) + (Color.G * 587) + (Color.B * 114))/1000) >= 128) ? Colors.Black : Colors.White
			);
		}

		// Focus cues and disabled cues visibility

		public System.Windows.Visibility FocusCuesVisibility
		{
			get { return (System.Windows.Visibility)GetValue(FocusCuesVisibilityProperty); }
			set { this.SetValue(FocusCuesVisibilityProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty FocusCuesVisibilityProperty = System.Windows.DependencyProperty.Register(
			"FocusCuesVisibility",
			typeof(System.Windows.Visibility),
			typeof(C1RadialColorItem),
			new System.Windows.PropertyMetadata(System.Windows.Visibility.Visible));

		public System.Windows.Visibility DisabledCuesVisibility
		{
			get { return (System.Windows.Visibility)GetValue(DisabledCuesVisibilityProperty); }
			set { this.SetValue(DisabledCuesVisibilityProperty, value); }
		}

		public static readonly System.Windows.DependencyProperty DisabledCuesVisibilityProperty = System.Windows.DependencyProperty.Register(
			"DisabledCuesVisibility",
			typeof(System.Windows.Visibility),
			typeof(C1RadialColorItem),
			new System.Windows.PropertyMetadata(System.Windows.Visibility.Visible));

		#endregion

		#region Abstract members implementation

		public override bool HasContent
		{
			get
			{
				// Counts as having content when it has child items or a Brush.
				return (HasItems || (Brush != null));
			}
		}

		public override int Index
		{
			get
			{
				// Picks whichever presenter is visible by opacity: the color presenter when its
				// Opacity is above zero, otherwise the current-item presenter. The index is 0 when
				// the chosen presenter is null.
				System.Windows.Controls.ItemsControl elements = (Menu._elementColorPresenter.Opacity > 0)
					? Menu._elementColorPresenter : Menu._elementCurrentItemPresenter;
				return (elements != null)
					? elements.ItemContainerGenerator.IndexFromContainer(this) : 0;
			}
		}

		internal override object ToolTipInternal
		{
			get
			{
				object ttip = base.ToolTipInternal;
				// Without an explicit tooltip, the color's text form in the current UI culture is
				// shown.
				return (ttip != null) ? ttip : this.Color.ToString(System.Globalization.CultureInfo.CurrentUICulture);
			}
		}

		protected override void OnSelectedIndexChanged(int oldValue)
		{
			base.OnSelectedIndexChanged(oldValue);

			// Same rule as OnAfterApplyTemplate, except that with no qualifying child the item
			// keeps its current brushes.
			if (ShowSelectedItem && SelectedItem != null && (SelectedItem as C1RadialColorItem).Brush != null)
			{
				C1RadialColorItem c = SelectedItem as C1RadialColorItem;
				this.Brush = c.Brush;
				this.AccentBrush = c.AccentBrush;
			}
		}


		protected override void OnClick(SourcedEventArgs e)
		{
			// A child with no Click subscriber and no Command hands its click to a parent color
			// item that shows its selected item. That parent's OnClick may pass it further up.
			// Otherwise the base click handling runs.
			if (!IsClickSubscribed && (Command == null) && (ParentItem is C1RadialColorItem)
				&& (ParentItem as C1RadialColorItem).ShowSelectedItem)
			{
				(ParentItem as C1RadialColorItem).OnClick(e);
			}
			else
			{
				base.OnClick(e);
			}
		}

		#endregion
	}
}
