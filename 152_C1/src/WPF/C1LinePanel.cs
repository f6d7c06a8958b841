using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace C1.WPF
{
	/// <summary>
	/// Arranges child elements horizontally or vertically, as specified by the <see cref="Orientation"/>.
	/// </summary>
	public class C1LinePanel : System.Windows.Controls.Panel
	{
		#region ** fields

		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="Orientation"/> property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
			"Orientation", typeof(Orientation), typeof(C1LinePanel),
			new PropertyMetadata(Orientation.Horizontal, OnAnyPropertyChanged));

		/// <summary>
		/// The <see cref="DependencyProperty"/> for the <see cref="Reverse"/> property.
		/// </summary>
		public static readonly DependencyProperty ReverseProperty = DependencyProperty.Register(
			"Reverse", typeof(bool), typeof(C1LinePanel), new PropertyMetadata(false, OnAnyPropertyChanged));

		#endregion ** fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="C1LinePanel"/> class.
		/// </summary>
		public C1LinePanel()
		{
			// Adding or removing definitions remeasures the panel. Changing Length on an existing
			// LineDefinition does not, because LineDefinition has no change notification.
			_lineDefinitions.CollectionChanged += (s, e) => { InvalidateMeasure(); };
		}

		#endregion Constructors

		#region ** object model

		/// <summary>
		/// Gets or sets the orientation of children.
		/// </summary>
		/// <value>
		/// The orientation of children.
		/// </value>
		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Gets a value indicating whether to reverse children arranging.
		/// </summary>
		/// <value><c>True</c> to move children in a reverse direction, otherwise <c>false</c>.</value>
		public bool Reverse
		{
			get { return (bool)GetValue(ReverseProperty); }
			set { SetValue(ReverseProperty, value); }
		}
		
		private ObservableCollection<LineDefinition> _lineDefinitions = new ObservableCollection<LineDefinition>();
		/// <summary>
		/// Gets the line definitions collection.
		/// </summary>
		/// <value>The line definitions collection.</value>
		public Collection<LineDefinition> LineDefinitions
		{
			get { return _lineDefinitions; }
		}

		#endregion ** object model

		#region ** implementation

		/// <summary>
		/// Orientation and Reverse both affect sizes, so any change to them remeasures.
		/// </summary>
		private static void OnAnyPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			((C1LinePanel)sender).InvalidateMeasure();
		}

		struct ChildLength
		{
			public UIElement Child;
			public GridLength Length;
		}

		class Trace
		{
			public static void Assert(bool b)
			{
				if (!b)
				{
					("").ToString();
				}
			}
		}

		/// <summary>
		/// Children are paired with definitions by index. Children beyond the definition count are
		/// never measured or arranged. Definitions beyond the child count get a null Child but
		/// still count toward star totals.
		/// </summary>
		private List<ChildLength> Pairs()
		{
			List<ChildLength> pairs = new List<ChildLength>();
			var childrenCount = this.Children.Count;
			for (int i = 0; i < this._lineDefinitions.Count; i++)
			{
				pairs.Add(
					new ChildLength()
					{
						Child = i < childrenCount ? this.Children[i] : null,
						Length = this._lineDefinitions[i].Length,
					});
			}
			// Reversing happens after pairing, so child 0 keeps definition 0 but is placed last.
			if (this.Reverse) pairs.Reverse(); // 126604
			return pairs;
		}

		/// <summary>
		/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the FrameworkElement-derived class.
		/// </summary>
		/// <param name="availableSize">The available size that parent elements can give to child elements.</param>
		/// <returns>
		/// The size that this element determines it needs during layout, based on its calculations of child element sizes.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize)
		{
			var pairs = this.Pairs();

			// размеры линий

			double maxLength = 0;
			double totalLength = 0;

			foreach (var pair in pairs)
			{
				var child = pair.Child;
				if (child == null) continue;
				var length = pair.Length;
				// Non-star lengths, Pixel or Auto, size the child by its desired size, and their
				// numeric value is not used. These children are measured unconstrained along the
				// line.
				if (length.IsStar) continue;

				if (this.Orientation == Orientation.Vertical)
				{
					child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
					totalLength += child.DesiredSize.Height;
					maxLength = Math.Max(maxLength, child.DesiredSize.Width);
				}
				else
				{
					child.Measure(new Size(double.PositiveInfinity, availableSize.Height));
					totalLength += child.DesiredSize.Width;
					maxLength = Math.Max(maxLength, child.DesiredSize.Height);
				}
			}

			// реальные размеры линий

			double total1 = 0;

			foreach (var pair in pairs)
			{
				if (pair.Length.IsStar)
				{
					total1 += pair.Length.Value;
				}
			}

			// Whatever the fixed children leave is shared among stars. Example: 300 available,
			// fixed children 100, then 1* and 3* get 50 and 150.
			double totalLength1 = Math.Max(0, (this.Orientation == Orientation.Vertical ? availableSize.Height : availableSize.Width) - totalLength);

			double totalLength2 = 0;

			foreach (var pair in pairs)
			{
				var child = pair.Child;
				var length = pair.Length;

				double fraction = 0;
				if (length.IsStar)
				{
					// With unconstrained available size, star children are measured with infinite
					// space and size to their content.
					fraction = totalLength1 * length.Value / total1;
				}

				// 111357: if at least star lengths are used, wide is calculated more exactly 
				if (child != null && length.IsStar)
				{
					if (this.Orientation == Orientation.Vertical)
					{
						child.Measure(new Size(availableSize.Width, fraction));
						totalLength2 += child.DesiredSize.Height;
						maxLength = Math.Max(maxLength, child.DesiredSize.Width);
					}
					else
					{
						child.Measure(new Size(fraction, availableSize.Height));
						totalLength2 += child.DesiredSize.Width;
						maxLength = Math.Max(maxLength, child.DesiredSize.Height);
					}
				}
			}

			if (this.Orientation == Orientation.Vertical)
			{
				// The cross axis takes the widest child, and the main axis is clamped to the
				// available length.
				return new Size(maxLength, Math.Min(availableSize.Height, totalLength + totalLength2));
			}
			else
			{
				return new Size(Math.Min(availableSize.Width, totalLength + totalLength2), maxLength);
			}
		}

		/// <summary>
		/// When overridden in a derived class, positions child elements and determines a size for a FrameworkElement derived class.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
		/// <returns>
		/// The actual size that is used after the element is arranged in layout.
		/// </returns>
		protected override Size ArrangeOverride(Size finalSize)
		{
			var pairs = this.Pairs();

			// размеры линий

			double totalLength = 0;

			// Uses DesiredSize from the last measure pass and does not remeasure fixed children.
			foreach (var pair in pairs)
			{
				var child = pair.Child;
				if (child == null) continue;
				var length = pair.Length;
				if (length.IsStar) continue;

				if (this.Orientation == Orientation.Vertical)
				{
					totalLength += child.DesiredSize.Height;
				}
				else
				{
					totalLength += child.DesiredSize.Width;
				}
			}

			// реальные размеры линий

			double total = 0;

			foreach (var pair in pairs)
			{
				if (pair.Length.IsStar)
				{
					total += pair.Length.Value;
				}
			}

			double totalLength1 = Math.Max(0, (this.Orientation == Orientation.Vertical ? finalSize.Height : finalSize.Width) - totalLength);

			double totalLength2 = 0;

			foreach (var pair in pairs)
			{
				var child = pair.Child;
				var length = pair.Length;

				double fraction = 0;
				if (length.IsStar)
				{
					fraction = totalLength1 * length.Value / total;
				}
				else if (child != null)
				{
					if (this.Orientation == Orientation.Vertical)
					{
						// A fixed child gets its desired length, cut to the space left on the
						// line.
						fraction = Math.Min(child.DesiredSize.Height, finalSize.Height - totalLength2);
					}
					else
					{
						fraction = Math.Min(child.DesiredSize.Width, finalSize.Width - totalLength2);
					}
				}

				// A star definition without a child does not advance the position, so its share
				// stays empty at the end. Example: 1* and 1* with one child in 200 leaves the last
				// 100 blank.
				if (child != null)
				{
					if (this.Orientation == Orientation.Vertical)
					{
						// Each child fills the whole cross-axis extent, regardless of its desired
						// size.
						child.Arrange(new Rect(0, totalLength2, finalSize.Width, fraction));
					}
					else
					{
						child.Arrange(new Rect(totalLength2, 0, fraction, finalSize.Height));
					}
					totalLength2 += fraction;
				}
			}

			// Always claims the full final size, even when the children use less.
			return finalSize;
		}

		#endregion ** implementation
	}
}
