using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using C1.Xaml.RichTextBox.Documents;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Documents;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI;
using Windows.UI.Text;

namespace C1.Xaml.RichTextBox.Documents
{
	/// <summary>
	/// Represents a basic element of a <see cref="C1RichTextBox"/>.
	/// </summary>
	public class C1TextElement : IEnumerable, IEnumerable<C1TextElement>
	{
		private static int _nextUniqueId;

		internal bool PreventCollectionChanged { get; set; }

		internal bool UnsafeCollectionChange { get; set; }

		internal bool HasSetMargin { get; set; }

		internal int? Charset { get; set; }

		/// <summary>
		/// Determines the font family.
		/// </summary>
		public static readonly StyleProperty FontFamilyProperty = StyleProperty.Create<FontFamily>(TextHelper.DefaultFontFamily, TextHelper.EncodeFamily, TextHelper.DecodeFamily);

		/// <summary>
		/// Determines the font style.
		/// </summary>
		public static readonly StyleProperty FontStyleProperty = StyleProperty.Create(FontStyle.Normal, TextHelper.EncodeStyle, TextHelper.DecodeStyle);

		/// <summary>
		/// Determines the font weight.
		/// </summary>
		public static readonly StyleProperty FontWeightProperty = StyleProperty.Create(FontWeights.Normal, TextHelper.EncodeWeight, TextHelper.DecodeWeight);

		/// <summary>
		/// Identifies the font size property.
		/// </summary>
		public static readonly StyleProperty FontSizeProperty = new StyleProperty(
			11d,
			v => Math.Max((double)v, 1));

		/// <summary>
		/// Identifies the text decorations property.
		/// </summary>
		public static readonly StyleProperty TextDecorationsProperty = new StyleProperty(
			null,
			true);

		#region ** layout properties

		/// <summary>
		/// Identifies the <see cref="Foreground"/> dependency property.
		/// </summary>
		public static readonly StyleProperty ForegroundProperty = new StyleProperty(
			new SolidColorBrush(Colors.Black), 
			true);

		/// <summary>
		/// Identifies the <see cref="Background"/> dependency property.
		/// </summary>
		public static readonly StyleProperty BackgroundProperty = new StyleProperty(
			null);

		/// <summary>
		/// Identifies the <see cref="BorderBrush"/> dependency property.
		/// </summary>
		public static readonly StyleProperty BorderBrushProperty = new StyleProperty(
			new SolidColorBrush(Colors.Black));

		/// <summary>
		/// Identifies the <see cref="Margin"/> dependency property.
		/// </summary>
		public static readonly StyleProperty MarginProperty = new StyleProperty(
			new Thickness());

		/// <summary>
		/// Identifies the <see cref="Padding"/> dependency property.
		/// </summary>
		public static readonly StyleProperty PaddingProperty = new StyleProperty(
			new Thickness());

		/// <summary>
		/// Identifies the <see cref="BorderThickness"/> dependency property.
		/// </summary>
		public static readonly StyleProperty BorderThicknessProperty = new StyleProperty(
			new Thickness());

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly StyleProperty CornerRadiusProperty = new StyleProperty(
			new CornerRadius());

		#endregion

		#region ** other properties 

		/// <summary>
		/// Identifies the <see cref="Cursor"/> dependency property.
		/// </summary>
		public static readonly StyleProperty CursorProperty = new StyleProperty(
			null,
			true);

		/// <summary>
		/// Identifies the <see cref="ToolTip"/> dependency property.
		/// </summary>
		public static readonly StyleProperty ToolTipProperty = new StyleProperty(
			null,
			true);

		/// <summary>
		/// Identifies the <see cref="VerticalAlignment"/> dependency property.
		/// </summary>
		public static readonly StyleProperty VerticalAlignmentProperty = new StyleProperty(
			C1VerticalAlignment.Baseline);

		/// <summary>
		/// Identifies the <see cref="LineHeight"/> dependency property.
		/// </summary>
		public static readonly StyleProperty LineHeightProperty = new StyleProperty(
			1.45);

		/// <summary>
		/// Identifies the <see cref="IsEditable"/> dependency property.
		/// </summary>
		public static readonly StyleProperty IsEditableProperty = new StyleProperty(
			true,
			true);

		/// <summary>
		/// Specifies whether the element must be visible or collapsed.
		/// </summary>
		public static readonly StyleProperty VisibilityProperty = new StyleProperty(C1Visibility.Visible);

		/// <summary>
		/// Identifies the TextEffect dependency property.
		/// </summary>
		public static readonly StyleProperty TextEffectProperty = new StyleProperty(
			null,
			true);

		/// <summary>
		/// Identifies the <see cref="Width"/> dependency property.
		/// </summary>
		public static readonly StyleProperty WidthProperty = new StyleProperty(
			C1Length.Auto);

		/// <summary>
		/// Identifies the <see cref="Height"/> dependency property.
		/// </summary>
		public static readonly StyleProperty HeightProperty = new StyleProperty(
			C1Length.Auto);


		/// <summary>
		/// Identifies the <see cref="MaxWidth"/> dependency property.
		/// </summary>
		public static readonly StyleProperty MaxWidthProperty = new StyleProperty(
			C1Length.Auto);

		/// <summary>
		/// Identifies the <see cref="MaxHeight"/> dependency property.
		/// </summary>
		public static readonly StyleProperty MaxHeightProperty = new StyleProperty(
			C1Length.Auto);

		/// <summary>
		/// Identifies the <see cref="MinWidth"/> dependency property.
		/// </summary>
		public static readonly StyleProperty MinWidthProperty = new StyleProperty(
			C1Length.Auto);

		/// <summary>
		/// Identifies the <see cref="MinHeight"/> dependency property.
		/// </summary>
		public static readonly StyleProperty MinHeightProperty = new StyleProperty(
			C1Length.Auto);

		internal static readonly StyleProperty ClearProperty = new StyleProperty(C1Clear.Initial);

#endregion

		internal static readonly DependencyProperty LogicalParentProperty =
			DependencyProperty.RegisterAttached("LogicalParent", typeof(Panel), typeof(C1TextElement),
			new PropertyMetadata(null));

		#region ** members

		[ThreadStatic]
		internal static bool? HasSetDefaultValue;
		private C1ObservableCollection<C1TextElement> _children = new C1ObservableCollection<C1TextElement>();
		private C1TextElementStyle _style;
		private TextGeneration _lastGeneration;
		private StartTag _startTag;
		private EndTag _endTag;
		#endregion

		#region ** ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="C1TextElement"/> class.
		/// </summary>
		public C1TextElement()
		{
			// This check is thread-static, so the brush defaults are reset once per thread, the
			// first time an element is constructed on that thread.
			if (!HasSetDefaultValue.HasValue)
			{
				ForegroundProperty.DefaultValue = new SolidColorBrush(Colors.Black);
				BorderBrushProperty.DefaultValue = new SolidColorBrush(Colors.Black);
				HasSetDefaultValue = true;
			}

			// The id is unique only within this counter's lifetime. It is not thread-safe, and
			// clones receive new ids.
			UniqueId = _nextUniqueId++;
			Style = new C1TextElementStyle();
			HandleCollectionChanges();
		}
		#endregion

		#region ** public properties 
		/// <summary>
		/// Specifies the background brush.
		/// </summary>
		public Brush Background
		{
			get { return GetValue<Brush>(BackgroundProperty); }
			set { this.SetValue(BackgroundProperty, value); }
		}

		/// <summary>
		/// Specifies the font family.
		/// </summary>
		public FontFamily FontFamily
		{
			get { return GetValue<FontFamily>(FontFamilyProperty); }
			set { this.SetValue(FontFamilyProperty, value); }
		}

		/// <summary>
		/// Specifies the font size.
		/// </summary>
		public double FontSize
		{
			get { return GetValue<double>(FontSizeProperty); }
			set { this.SetValue(FontSizeProperty, value); }
		}

		/// <summary>
		/// Specifies the font style.
		/// </summary>
		public FontStyle FontStyle
		{
			get { return GetValue<FontStyle>(FontStyleProperty); }
			set { this.SetValue(FontStyleProperty, value); }
		}

		/// <summary>
		/// Specifies the font weight.
		/// </summary>
		public FontWeight FontWeight
		{
			get { return GetValue<FontWeight>(FontWeightProperty); }
			set { this.SetValue(FontWeightProperty, value); }
		}

		/// <summary>
		/// Specifies the foreground brush.
		/// </summary>
		public Brush Foreground
		{
			get { return GetValue<Brush>(ForegroundProperty); }
			set { this.SetValue(ForegroundProperty, value); }
		}

		/// <summary>
		/// Specifies the text decorations.
		/// </summary>
		public C1TextDecorationCollection TextDecorations
		{
			get { return GetValue<C1TextDecorationCollection>(TextDecorationsProperty); }
			set { this.SetValue(TextDecorationsProperty, value); }
		}

		/// <summary>
		/// Gets or sets the vertical alignment of the element.
		/// </summary>
		public C1VerticalAlignment VerticalAlignment
		{
			get { return GetValue<C1VerticalAlignment>(VerticalAlignmentProperty); }
			set { this.SetValue(VerticalAlignmentProperty, value); }
		}

		/// <summary>
		/// Gets or sets the height of lines in this element.
		/// </summary>
		public double LineHeight
		{
			get { return GetValue<double>(LineHeightProperty); }
			set { this.SetValue(LineHeightProperty, value); }
		}

		/// <summary>
		/// Gets or sets the outer margin of the element.
		/// </summary>
		public virtual Thickness Margin
		{
			get { return GetValue<Thickness>(MarginProperty); }
			set
			{
				this.SetValue(MarginProperty, value);
				HasSetMargin = true;
			}
		}

		/// <summary>
		/// Gets or sets the padding inside the element.
		/// </summary>
		public Thickness Padding
		{
			get { return GetValue<Thickness>(PaddingProperty); }
			set { this.SetValue(PaddingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the border thickness of the element.
		/// </summary>
		public Thickness BorderThickness
		{
			get { return GetValue<Thickness>(BorderThicknessProperty); }
			set { this.SetValue(BorderThicknessProperty, value); }
		}

		/// <summary>
		/// Gets or sets the corner radius of the element's border.
		/// </summary>
		public CornerRadius CornerRadius
		{
			get { return GetValue<CornerRadius>(CornerRadiusProperty); }
			set { this.SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the border brush of the element.
		/// </summary>
		public Brush BorderBrush
		{
			get { return GetValue<Brush>(BorderBrushProperty); }
			set { this.SetValue(BorderBrushProperty, value); }
		}

		private void HandleCollectionChanges()
		{
			Func<int, int, C1TextRange> range = (start, end) =>
				new C1TextRange(new C1TextPointer(this, start), new C1TextPointer(this, end) { InsertBefore = true });

			C1TextChangedEventArgs textChangedArgs = null;

			// Runs before the collection mutates, so removed items are still in Children and can
			// be cloned and walked for the undo action and the transform.
			_children.CollectionChanging += (s, e) =>
			{
				// Ignore insert/remove change, when load with parse method
				if (PreventCollectionChanged || UnsafeCollectionChange)
				{
					return;
				}

				var ignore = IgnoreCollectionChanged();

				Action<C1TextPointer> undo = null;
				Action<C1TextPointer> redo = null;
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:

						if (!ignore)
						{
							// Only the first new item is cloned. The undo removes one element and
							// the redo inserts one, so a multi-item add is undone one element per
							// action.
							var itemClone = (e.NewItems[0] as C1TextElement).Clone();
							undo = p => p.Element.Remove(p.Offset, 1);
							// Every redo inserts a fresh clone of the stored snapshot. The
							// snapshot is never itself placed in a tree, so repeated redo and undo
							// cycles do not share one instance.
							redo = p => p.Element.Children.Insert(p.Offset, itemClone.Clone());
						}

						textChangedArgs = new C1TextChangedEventArgs(
								this,
								TextChangedAction.Add,
								range(e.NewStartingIndex, e.NewStartingIndex),
								new InsertTransform(this, e.NewStartingIndex, e.NewItems.Count),
								undo,
								redo);

						break;

					case NotifyCollectionChangedAction.Remove:

						// The subtree is collected while the removed children are still in
						// Children. The CollectionChanged handler later detaches them and clears
						// their Parent.
						var removedDescendants = Enumerable.Empty<C1TextElement>();

						for (var i = 0; i < e.OldItems.Count; i++)
						{
							// Each removed child is read at OldStartingIndex + i. For example,
							// removing 2 items at index 3 reads Children[3] and Children[4].
							removedDescendants = removedDescendants.Concat(Children[e.OldStartingIndex + i].EnumerateSubtree());
						}

						if (!ignore)
						{
							var itemClone = (e.OldItems[0] as C1TextElement).Clone();
							undo = p => p.Element.Children.Insert(p.Offset, itemClone.Clone());
							redo = p => p.Element.Remove(p.Offset, 1);
						}

						textChangedArgs = new C1TextChangedEventArgs(
								this,
								TextChangedAction.Remove,
								range(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count),
								new RemoveTransform(this, e.OldStartingIndex, e.OldItems.Count, removedDescendants),
								undo,
								redo);

						break;

					case NotifyCollectionChangedAction.Replace:

						if (!ignore)
						{
							var oldItemClone = (e.OldItems[0] as C1TextElement).Clone();
							var newItemClone = (e.NewItems[0] as C1TextElement).Clone();
							undo = p => p.Element.Children[p.Offset] = oldItemClone.Clone();
							redo = p => p.Element.Children[p.Offset] = newItemClone.Clone();
						}

						textChangedArgs = new C1TextChangedEventArgs(
								this,
								TextChangedAction.Replace,
								range(e.NewStartingIndex, e.NewStartingIndex + 1),
								new ReplaceTransform(this, e.NewStartingIndex, Children[e.NewStartingIndex].EnumerateSubtree()),
								undo,
								redo);

						break;

					case NotifyCollectionChangedAction.Reset:
						// The current children are snapshotted as clones before the reset clears
						// them. The undo re-adds clones of these to p.Element's Children.
						var oldItems = Children.Select(el => el.Clone()).ToList();
						if (!ignore)
						{
							undo = p => oldItems.ForEach(el => p.Element.Children.Add(el.Clone()));
							redo = p => p.Element.Children.Clear();
						}

						// A reset is reported as a Remove of the whole content range from 0 to
						// Children.Count. The RemoveTransform is given this element's full
						// subtree, including this element itself.
						textChangedArgs = new C1TextChangedEventArgs(
								this,
								TextChangedAction.Remove,
								range(0, Children.Count),
								new RemoveTransform(this, 0, oldItems.Count, EnumerateSubtree()),
								undo,
								redo);
						break;
				}

				// OnTextChanging sets PreventCollectionChanged to true, and this line clears it at
				// once. The flag set by OnTextChanging therefore does not suppress the TextChanged
				// raised after the mutation.
				OnTextChanging(textChangedArgs);
				PreventCollectionChanged = false;
			};

			// Runs after the collection mutates. It rewires Parent, Index and the sibling links,
			// then raises TextChanged with the args built in the CollectionChanging handler.
			_children.CollectionChanged += (s, e) =>
			{
				if (UnsafeCollectionChange)
				{
					return;
				}
				// parent-child relationship
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
						foreach (var el in e.NewItems.Cast<C1TextElement>())
						{
							el.Parent = this;
						}
						break;
					case NotifyCollectionChangedAction.Replace:
						(e.NewItems[0] as C1TextElement).Parent = this;
						break;
					case NotifyCollectionChangedAction.Reset:
						foreach (var el in Children)
						{
							el.Parent = this;
						}
						break;
				}

				// remove parent-child references from the old elements in order to gc them
				if (e.OldItems != null)
				{
					// Detached elements are fully cut off from this tree, with Parent, Index and
					// both sibling links reset, so they keep no references back into it.
					foreach (var el in e.OldItems.Cast<C1TextElement>())
					{
						el.Parent = null;
						el.Index = 0;
						el.PreviousSibling = null;
						el.NextSibling = null;
					}
				}

				// update sibling-sibling order
				var i = 0;
				switch (e.Action)
				{
					case NotifyCollectionChangedAction.Add:
						i = e.NewStartingIndex;
						break;
					case NotifyCollectionChangedAction.Remove:
						i = e.OldStartingIndex;
						break;
				}
				// Renumbering starts one slot before the change, so the previous sibling's
				// NextSibling is relinked. For example, an add at index 3 starts at i = 2 and
				// links Children[1] to Children[2] first. Reset and Replace start from 0.
				i = Math.Max(i - 1, 0);

				// When i is 0 there is no previous sibling, so the first child gets
				// PreviousSibling null.
				var prevSibling = i > 0 ? Children[i - 1] : null;
				for (; i < Children.Count; i++)
				{
					var child = Children[i];
					child.Index = i;
					child.PreviousSibling = prevSibling;
					// NextSibling is cleared first. The last child in the loop therefore ends with
					// null, and each earlier child is relinked on the next pass.
					child.NextSibling = null;
					if (prevSibling != null)
					{
						prevSibling.NextSibling = child;
					}
					prevSibling = child;
				}

				OnChildrenChanged(e);
				// Ignore insert/remove change, when load with parse method
				if (!PreventCollectionChanged)
				{
					OnTextChanged(textChangedArgs);
				}
				// The args are consumed once, so a later change that skipped CollectionChanging
				// cannot reuse stale args.
				textChangedArgs = null;
			};
		}

		/// <summary>
		/// A change is ignored for undo and redo unless this element is inside a BeldaTor whose
		/// RichTextBox is set. A detached subtree, or a document not hosted in a box, records no
		/// undo action.
		/// </summary>
		private bool IgnoreCollectionChanged()
		{
			var parent = this;

			// When remove child, if child parent is null
			// then if the parent of parent is previous logical tree,
			// we should ignore inset/remove change
			while (!(parent is BeldaTor))
			{
				parent = parent.Parent;
				if (parent == null)
				{
					return true;
				}
			}

			var doc = parent as BeldaTor;
			if (doc.RichTextBox == null)
			{
				return true;
			}

			return false;
		}

		#endregion

		#region ** public properties

		/// <summary>
		/// Gets or sets the mouse <see cref="Cursor"/> to display while the mouse pointer is over this element.
		/// </summary>
		public Windows.UI.Core.CoreCursor Cursor
		{
			get { return GetValue<Windows.UI.Core.CoreCursor>(CursorProperty); }
			set { this.SetValue(CursorProperty, value); }
		}

		/// <summary>
		/// Gets or sets a tool tip object that is displayed for this element in the user interface (UI).
		/// </summary>
		public object ToolTip
		{
			get { return GetValue<object>(ToolTipProperty); }
			set { this.SetValue(ToolTipProperty, value); }
		}
		/// <summary>
		/// Gets or sets a value that indicates whether the text can be changed in the <see cref="C1RichTextBox"/>.
		/// </summary>
		public virtual bool IsEditable
		{
			get { return this.GetValue<bool>(IsEditableProperty); }
			set { this.SetValue(IsEditableProperty, value); }
		}

		internal virtual bool IsEditableComposite
		{
			get
			{
				var element = this;
				while (!element.IsRoot)
				{
					if (!element.IsEditable)
						return false;
					element = element.Parent;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets a value specifying whether the element is visible.
		/// </summary>
		public C1Visibility Visibility
		{
			get { return this.GetValue<C1Visibility>(VisibilityProperty); }
			set { this.SetValue(VisibilityProperty, value); }
		}

		/// <summary>
		/// Gets or sets the width of the element.
		/// </summary>
		public C1Length Width
		{
			get { return GetValue<C1Length>(WidthProperty); }
			set
			{
				var width = value;
				// A pixel minimum or maximum clamps the width as it is set. A non-pixel limit such
				// as Auto is ignored. The maximum is applied last, so it wins when it is smaller
				// than the minimum.
				if (MinWidth.UnitType == C1LengthUnitType.Pixel)
				{
					width = C1Length.Max(MinWidth, value);
				}
				if (MaxWidth.UnitType == C1LengthUnitType.Pixel)
				{
					width = C1Length.Min(width, MaxWidth);
				}
				this.SetValue(WidthProperty, width);
			}
		}

		/// <summary>
		/// Gets or sets the height of the element.
		/// </summary>
		public C1Length Height
		{
			get { return GetValue<C1Length>(HeightProperty); }
			set
			{
				var height = value;
				if (MinHeight.UnitType == C1LengthUnitType.Pixel)
				{
					height = C1Length.Max(MinHeight, value);
				}
				if (MaxHeight.UnitType == C1LengthUnitType.Pixel)
				{
					height = C1Length.Min(height, MaxHeight);
				}
				this.SetValue(HeightProperty, height);
			}
		}

		/// <summary>
		/// Gets or sets the maximum width of the element.
		/// </summary>
		public C1Length MaxWidth
		{
			get { return GetValue<C1Length>(MaxWidthProperty); }
			set
			{
				this.SetValue(MaxWidthProperty, value);
				// Lowering the limit also shrinks the current width at once, with the change
				// reported through SetValue.
				if (value.UnitType == C1LengthUnitType.Pixel)
				{
					this.SetValue(WidthProperty, C1Length.Min(Width, value));
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum height of the element.
		/// </summary>
		public C1Length MaxHeight
		{
			get { return GetValue<C1Length>(MaxHeightProperty); }
			set
			{
				this.SetValue(MaxHeightProperty, value);
				if (value.UnitType == C1LengthUnitType.Pixel)
				{
					this.SetValue(HeightProperty, C1Length.Min(Height, value));
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum width of the element.
		/// </summary>
		public C1Length MinWidth
		{
			get { return GetValue<C1Length>(MinWidthProperty); }
			set
			{
				this.SetValue(MinWidthProperty, value);
				if (value.UnitType == C1LengthUnitType.Pixel)
				{
					this.SetValue(WidthProperty, C1Length.Max(value, Width));
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum height of the element.
		/// </summary>
		public C1Length MinHeight
		{
			get { return GetValue<C1Length>(MinHeightProperty); }
			set
			{
				this.SetValue(MinHeightProperty, value);
				if (value.UnitType == C1LengthUnitType.Pixel)
				{
					this.SetValue(HeightProperty, C1Length.Max(value, Height));
				}
			}
		}


		/// <summary>
		/// Gets the child elements.
		/// </summary>
		public Collection<C1TextElement> Children
		{
			get { return _children; }
		}

		/// <summary>
		/// Gets the index of this element in its parent's children.
		/// </summary>
		public int Index { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether the element is collapsed.
		/// </summary>
		public bool IsCollapsed
		{
			get
			{
				// The walk checks only explicitly set Visibility values up the chain. A Collapsed
				// value on any ancestor collapses this element.
				for (var element = this; element != null; element = element.Parent)
				{
					object value;
					if (element.Style.TryGetValue(VisibilityProperty, out value) && value.Equals(C1Visibility.Collapsed))
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		public string Id { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		public string Name { get; set; }

		/// <summary>
		/// Gets the content start.
		/// </summary>
		public virtual C1TextPointer ContentStart
		{
			get { return new C1TextPointer(this, 0); }
		}

		/// <summary>
		/// Gets the content end.
		/// </summary>
		public virtual C1TextPointer ContentEnd
		{
			get { return new C1TextPointer(this, Children.Count); }
		}

		/// <summary>
		/// Gets the content range.
		/// </summary>
		public C1TextRange ContentRange
		{
			get { return new C1TextRange(ContentStart, ContentEnd); }
		}

		#endregion

		#region ** parsing

		/// <summary>
		/// Gets the start tag.
		/// </summary>
		public StartTag StartTag
		{
			get { return _startTag ?? (_startTag = new StartTag(this)); }
		}

		/// <summary>
		/// Gets the end tag.
		/// </summary>
		public EndTag EndTag
		{
			get { return _endTag ?? (_endTag = new EndTag(this)); }
		}

		#endregion

		#region ** public methods and events 

		/// <summary>
		/// Occurs when children are added or removed from this element.
		/// </summary>
		public event NotifyCollectionChangedEventHandler ChildrenChanged;
		private void OnChildrenChanged(NotifyCollectionChangedEventArgs args)
		{
			if (ChildrenChanged != null)
			{
				ChildrenChanged(this, args);
			}
		}

		/// <summary>
		/// Gets the parent element.
		/// </summary>
		public C1TextElement Parent { get; internal set; }

		/// <summary>
		/// Gets the previous sibling element or null, if there is no such element.
		/// </summary>
		public C1TextElement PreviousSibling { get; internal set; }

		/// <summary>
		/// Gets the next sinbling element or null, if this is the last child.
		/// </summary>
		public C1TextElement NextSibling { get; internal set; }

		/// <summary>
		/// Gets a value indicating whether this element has children.
		/// </summary>
		public bool IsLeaf
		{
			get { return Children.Count == 0; }
		}

		/// <summary>
		/// Gets a value indicating whether this element is logically a root element.
		/// </summary>
		public bool IsRoot
		{
			get { return Parent == null; }
		}

		/// <summary>
		/// Occurs when the content is changing.
		/// </summary>
		public event EventHandler<C1TextChangedEventArgs> TextChanging;
		/// <summary>
		/// Called before an element is about to change.
		/// </summary>
		/// <param name="args">An instance of <see cref="C1TextChangedEventArgs"/>.</param>
		protected virtual void OnTextChanging(C1TextChangedEventArgs args)
		{
			// The flag is set on the changing element. The collection handlers read it to skip
			// raising TextChanged a second time. TextChanged clears it again.
			PreventCollectionChanged = true;
			// The event bubbles from this element up to the root. The sender is always the element
			// that is changing, not the handler's owner.
			for (var el = this; el != null; el = el.Parent)
			{
				if (el.TextChanging != null)
				{
					el.TextChanging(this, args);
				}
			}
		}

		/// <summary>
		/// Occurs when the content has changed.
		/// </summary>
		public event EventHandler<C1TextChangedEventArgs> TextChanged;

		/// <summary>
		/// Occurs when text is changed, but before routed events are fired.
		/// </summary>
		internal event EventHandler<C1TextChangedEventArgs> PreviewTextChanged;

		/// <summary>
		/// Called after an element has changed. 
		/// </summary>
		/// <param name="args">An instance of <see cref="C1TextChangedEventArgs"/>.</param>
		protected void OnTextChanged(C1TextChangedEventArgs args)
		{
			var root = Root;
			// Each transform links the root's current generation to a new one, forming a chain.
			// The new generation becomes the root's last generation, so pointers created earlier
			// can be mapped forward.
			if (args.TextTransform != null)
			{
				root.LastGeneration.Transform = args.TextTransform;
				args.TextTransform.Next = new TextGeneration(root);
				root._lastGeneration = args.TextTransform.Next;
			}

			if (root.PreviewTextChanged != null)
			{
				// PreviewTextChanged is raised only on the root, and before any TextChanged
				// handler runs.
				root.PreviewTextChanged(Root, args);
			}

			for (var el = this; el != null; el = el.Parent)
			{
				if (el.TextChanged != null)
				{
					// Unlike TextChanging, the sender here is each element on the path, not the
					// element that changed.
					el.TextChanged(el, args);
				}
			}

			PreventCollectionChanged = false;
		}

		/// <summary>
		/// Wraps a mutation so that TextChanging, the change itself and TextChanged always run in
		/// that order with the same args. The mutation runs with PreventCollectionChanged set, so
		/// the inner collection events do not report it again.
		/// </summary>
		internal void TextChange(TextChangedAction action, C1TextRange range, TextTransform transform, Action<C1TextPointer> undo, Action<C1TextPointer> redo, Action change)
		{
			var args = new C1TextChangedEventArgs(this, action, range, transform, undo, redo);
			OnTextChanging(args);
			change();
			OnTextChanged(args);
		}

		/// <summary>
		/// Splits a current element at the specified offset.
		/// </summary>
		/// <param name="offset">The splitting offset.</param>
		/// <param name="splitEdges">When true, new element is cretaed and insterted even if the split position is at the beggining or at the end of this element.</param>
		/// <returns>A text pointer pointing at the closing boundary of the newly created element.</returns>
		/// <remarks>The new element is inserted as a next sibling of this element.</remarks>
		public virtual C1TextPointer Split(int offset, bool splitEdges)
		{
			if (Parent == null)
			{
				throw new InvalidOperationException("Root element cannot be split.");
			}

			// Without splitEdges, a split at either edge creates no element. It returns the parent
			// position after or before this element instead.
			if (offset >= ContentEnd.Offset && !splitEdges)
				return new C1TextPointer(Parent, Index + 1);

			if (offset == 0 && !splitEdges)
				return new C1TextPointer(Parent, Index);

			var newElement = CreateNewElement();
			// The new element copies this element's own style, not the computed style. Inherited
			// values still come from the shared parent.
			newElement.Style = new C1TextElementStyle(Style);

			TextChange(
					TextChangedAction.Insert,
					new C1TextRange(new C1TextPointer(this, offset), new C1TextPointer(this, offset) { InsertBefore = true }),
					new SplitTransform(this, newElement, Parent, offset, Index),
					p => p.Element.JoinSibling(),
					p => p.Element.Split(offset, splitEdges),
					() =>
					{
						// Children are moved quietly into the new element. Their removal from this
						// element is still reported by this element's handlers.
						newElement.PreventCollectionChanged = true;
						while (offset < Children.Count)
						{
							var child = Children[offset];
							Children.RemoveAt(offset);
							newElement.Children.Add(child);
						}
						newElement.PreventCollectionChanged = false;

						Parent.PreventCollectionChanged = true;
						// The new element goes directly after this element, and the pointer
						// returned at the end refers to that slot.
						Parent.Children.Insert(Index + 1, newElement);
						Parent.PreventCollectionChanged = false;
					});

			return new C1TextPointer(Parent, Index + 1);
		}

		/// <summary>
		/// Joins this element with its next sibling.
		/// </summary>
		public virtual void JoinSibling()
		{
			if (NextSibling == null)
			{
				throw new InvalidOperationException("Invalid join: this element doesn't have a following sibling");
			}
			// Only elements of the exact same runtime type can be joined. A subclass and its base
			// class never join.
			if (GetType() != NextSibling.GetType())
			{
				throw new InvalidOperationException("Invalid join: next sibling has a different type");
			}

			var oldEnd = ContentEnd.Offset;
			// The next sibling's own style is snapshotted, because it disappears after the join.
			// The undo restores it onto the element that the split recreates.
			var oldStyle = new C1TextElementStyle(NextSibling.Style);

			TextChange(
					TextChangedAction.Remove,
					new C1TextRange(ContentEnd, NextSibling.ContentStart),
					new JoinTransform(this, Parent, NextSibling, oldEnd, Index),
					p =>
					{
						// The undo splits at the old content end with splitEdges set, so an
						// element is recreated even when the next sibling was empty.
						var split = p.Element.Split(oldEnd, true);
						var insert = split.Element.Children[split.Offset];

						// The recreated element starts with a copy of this element's style. Keys
						// that were not in the old sibling are cleared and missing or differing
						// keys are set back, so its style matches the snapshot.
						foreach (var entry in insert.Style.ToList())
						{
							if (!oldStyle.ContainsKey(entry.Key))
							{
								insert.ClearValue(entry.Key);
							}
						}

						foreach (var entry in oldStyle)
						{
							if (!insert.Style.ContainsKey(entry.Key) || !object.Equals(insert.Style[entry.Key], entry.Value))
							{
								insert.SetValue(entry.Key, entry.Value);
							}
						}
					},
					p => p.Element.JoinSibling(),
					() =>
					{
						// The children are copied out first, because clearing the sibling's
						// collection empties the list that is enumerated.
						var nextChildren = NextSibling.Children.ToList();
						NextSibling.PreventCollectionChanged = true;
						NextSibling.Children.Clear();
						NextSibling.PreventCollectionChanged = false;

						foreach (var child in nextChildren)
						{
							Children.Add(child);
						}

						Parent.PreventCollectionChanged = true;
						Parent.Children.RemoveAt(Index + 1);
						Parent.PreventCollectionChanged = false;
					});
		}

		/// <summary>
		/// Creates a new instance of the type of this element.
		/// </summary>
		/// <returns>A newly created instance of a <see cref="C1TextElement"/>-derived class.</returns>
		/// <remarks>The default implementation uses reflection, you should override this method
		/// if your derived class doesn't have default (parameterless) constructor.</remarks>
		public virtual C1TextElement CreateNewElement()
		{
			// A public parameterless constructor is required unless a subclass overrides this
			// method. Split, Clone and ShallowClone all depend on it.
			var ctor = GetType().GetDefaultPublicCtor();
			if (ctor == null)
			{
				throw new InvalidOperationException("C1TextElement subclasses should have default constructors or override the CreateNewElement method.");
			}
			return ctor.Invoke(null) as C1TextElement;
		}

		/// <summary>
		/// Splits a current element at the specified text offset. If the offset is equal to zero or ContentEnd.Offset, nothing happens.
		/// </summary>
		/// <param name="offset">The splitting offset.</param>
		/// <returns>A text pointer pointing at the closing boundary of the newly created element.</returns>
		/// <remarks>The new element is inserted as a next sibling of this element.</remarks>
		public C1TextPointer Split(int offset)
		{
			return Split(offset, false);
		}

		/// <summary>
		/// Removes a number of child elements.
		/// </summary>
		/// <param name="start">The index of the first child element to remove.</param>
		/// <param name="count">The number of child elements to remove.</param>
		public virtual void Remove(int start, int count)
		{
			// Removing at the same index count times removes consecutive children. The loop stops
			// early once start runs past the end, so an oversized count is tolerated.
			for (var i = 0; i < count; i++)
			{
				if (start >= Children.Count)
					break;
				Children.RemoveAt(start);
			}
		}

		/// <summary>
		/// Removes this element.
		/// </summary>
		public void Remove()
		{
			// A root element has no parent, so this call needs a parent to exist.
			Parent.Remove(Index, 1);
		}

		/// <summary>
		/// Returns an enumerator over the child elements.
		/// </summary>
		/// <returns>An enumerator.</returns>
		public IEnumerator GetEnumerator()
		{
			return Children.GetEnumerator();
		}

		IEnumerator<C1TextElement> IEnumerable<C1TextElement>.GetEnumerator()
		{
			return Children.GetEnumerator();
		}
		/// <summary>
		/// Gets the list of Parent elements.
		/// </summary>
		/// <returns>A list of parent elements, from outmost to inmost.</returns>
		public List<C1TextElement> GetParents()
		{
			var parents = new List<C1TextElement>();
			AddParents(parents);
			parents.Reverse();
			return parents;
		}

		internal void AddParents(List<C1TextElement> parents)
		{
			for (var p = Parent; p != null; p = p.Parent)
			{
				parents.Add(p);
			}
		}

		internal IEnumerable<C1TextElement> GetLazyParents()
		{
			for (var p = Parent; p != null; p = p.Parent)
			{
				yield return p;
			}
		}

		/// <summary>
		/// Walks the whole chain and keeps the last match, which is the outermost matching
		/// ancestor. GetClosestParent stops at the first match instead.
		/// </summary>
		internal C1TextElement GetTopParent(Predicate<C1TextElement> pre)
		{
			C1TextElement result = null;
			for (var p = this.Parent; p != null; p = p.Parent)
			{
				if (pre(p))
				{
					result = p;
				}
			}

			return result;
		}

		internal C1TextElement GetClosestParent(Predicate<C1TextElement> pre)
		{
			for (var p = this.Parent; p != null; p = p.Parent)
			{
				if (pre(p))
				{
					return p;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the root element of this element.
		/// </summary>
		public C1TextElement Root
		{
			get
			{
				var root = this;
				while (root.Parent != null)
				{
					root = root.Parent;
				}

				return root;
			}
		}

		/// <summary>
		/// Gets the <see cref="C1TextElement"/>'s style.
		/// </summary>
		public C1TextElementStyle Style
		{
			get { return _style; }
			internal set
			{
				_style = value;
			}
		}

		/// <summary>
		/// Gets the value of the specified property of type <typeparamref name="T"/> from this element or its parents.
		/// </summary>
		/// <typeparam name="T">The type of value requested.</typeparam>
		/// <param name="prop">The property whose value is requested.</param>
		/// <returns>The value of the specified property if it is set; otherwise the default value of the property.</returns>
		public T GetValue<T>(StyleProperty prop)
		{
			object value;
			// Only an explicit local value is looked up here. Inheritance is walked recursively
			// and stops at the first ancestor holding a value.
			if (Style.TryGetValue(prop, out value))
			{
				return (T)value;
			}

			// A non-inherited property falls back straight to its default, even when a parent sets
			// it.
			if (Parent != null && prop.Inherited)
			{
				return Parent.GetValue<T>(prop);
			}

			return (T)prop.DefaultValue;
		}

		/// <summary>
		/// Sets the value of the specified property from type <typeparamref name="T"/>.
		/// </summary>
		/// <typeparam name="T">The type of value to set.</typeparam>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value to assign to the specified property.</param>
		/// <remarks>Note that setting a value of inheritable property may also result in calling <see cref="OnTextChanged"/> for all the descendants.</remarks><br/>
		/// <remarks>By design, can set the value even if not editable.</remarks>
		public void SetValue<T>(StyleProperty prop, T value)
		{
			Action<C1TextPointer> undo;
			if (Style.ContainsKey(prop))
			{
				var oldValue = (T)Style[prop];

				// compare old and new value
				if (Equals(oldValue, value)) return;

				undo = p => p.Element.SetValue(prop, oldValue);
			}
			else
			{
				// When the property was not set before, the undo removes the key from Style
				// directly rather than calling ClearValue. That step raises no events and does not
				// reset HasSetMargin.
				undo = p => p.Element.Style.Remove(prop);
			}

			var args = new C1TextChangedEventArgs(
					this,
					prop,
					undo,
					p => p.Element.SetValue(prop, value));

			OnTextChanging(args);

			this.Style[prop] = value;

			if (prop == MarginProperty)
				HasSetMargin = true;

			OnTextChanged(args);
		}

		/// <summary>
		/// Writes the value with no change events and no undo record, while keeping HasSetMargin in
		/// step with SetValue.
		/// </summary>
		internal void InternalSetValue<T>(StyleProperty prop, T value)
		{
			this.Style[prop] = value;
			if (prop == MarginProperty)
				HasSetMargin = true;
		}

		/// <summary>
		/// Clears the value of the specified property.
		/// </summary>
		/// <param name="prop">The property to clear.</param>
		/// <remarks>By design, can set the value even if not editable.</remarks>
		public void ClearValue(StyleProperty prop)
		{

			if (!Style.ContainsKey(prop))
				return;

			var oldValue = Style[prop];

			var args = new C1TextChangedEventArgs(
					this,
					prop,
					p => p.Element.SetValue(prop, oldValue),
					p => p.Element.ClearValue(prop));

			OnTextChanging(args);

			this.Style.Remove(prop);

			if (prop == MarginProperty)
				HasSetMargin = false;

			OnTextChanged(args);
		}

		#endregion

		#region ** traversal and cloning

		/// <summary>
		/// Returns this element and all its descendants in document order.
		/// </summary>
		/// <returns>An enumeration of the subtree elements.</returns>
		public IEnumerable<C1TextElement> EnumerateSubtree()
		{
			var stack = new Stack<C1TextElement>();
			stack.Push(this);
			while (stack.Count > 0)
			{
				var cur = stack.Pop();
				yield return cur;

				// Children are pushed in reverse, so the first child is popped first. This yields
				// a pre-order walk in document order without recursion.
				foreach (var child in cur.Children.Reverse())
				{
					stack.Push(child);
				}
			}
		}

		/// <summary>
		/// Returns an enumeration of child elements in the specified direction starting at this element. 
		/// </summary>
		/// <param name="dir">The enumeration order.</param>
		/// <returns>An enumerator.</returns>
		public IEnumerable<C1TextElement> Enumerate(LogicalDirection dir)
		{
			var step = dir == LogicalDirection.Forward ? +1 : -1;
			// The walk moves one offset at a time. An element is yielded when the position lands
			// on its ContentStart. Leaf contents are jumped over in one step, to the end when
			// moving forward or to the start when moving backward.
			var pos = this.ContentStart.GetPositionAtOffset(step);
			while (pos != null)
			{
				if (pos == pos.Element.ContentStart)
				{
					yield return pos.Element;
				}
				if (pos.Element.IsLeaf && pos != pos.Element.ContentStart && dir == LogicalDirection.Backward)
				{
					pos = pos.Element.ContentStart;
				}
				else if (pos.Element.IsLeaf && pos != pos.Element.ContentEnd && dir == LogicalDirection.Forward)
				{
					pos = pos.Element.ContentEnd;
				}
				else
				{
					pos = pos.GetPositionAtOffset(step);
				}
			}
		}

		/// <summary>
		/// Creates a deep copy of the element and all its children.
		/// </summary>
		/// <returns>The clone of this element</returns>
		public virtual C1TextElement Clone()
		{
			var result = ShallowClone();
			// Cloned children are added quietly, so building a clone raises no text change events.
			result.PreventCollectionChanged = true;

			foreach (var child in Children)
			{
				result.Children.Add(child.Clone());
			}

			result.PreventCollectionChanged = false;

			// HasSetMargin is copied after the children, because the style copy made in
			// ShallowClone does not carry this flag.
			result.HasSetMargin = this.HasSetMargin;
			return result;
		}

		/// <summary>
		/// Performs a shallow copy of this element, copying its style, but without also copying the children.
		/// </summary>
		/// <returns>The shallow copy of this element.</returns>
		public virtual C1TextElement ShallowClone()
		{
			var result = CreateNewElement();
			result.Style = new C1TextElementStyle(Style);
			result.Id = Id;
			result.Name = Name;
			return result;
		}

		#endregion

		#region ** general stuff

		/// <summary>
		/// Gets a value indicating whether the specified child is allowed. 
		/// </summary>
		/// <param name="type">The type of the child.</param>
		/// <returns>True if the element can be a child of this element; false otherwise.</returns>
		/// <remarks>Inline element should accept inline and group elements as children, and group element accept any child.</remarks>
		public virtual bool IsValidChild(Type type)
		{
			return false;
		}

		/// <summary>
		/// Groups children in the specified range into new parent.
		/// </summary>
		/// <param name="parent">The parent for the group.</param>
		/// <param name="start">The index of the first child to include in the group.</param>
		/// <param name="count">The number of children to include in the group.</param>
		public void Group(C1TextElement parent, int start, int count)
		{
			if (count == 0)
				return;

			// The redo regroups with a fresh clone of a template, because the parent instance
			// passed in is already attached to the tree by then.
			var parentCopy = parent.ShallowClone();

			TextChange(
					TextChangedAction.Format,
					new C1TextRange(new C1TextPointer(this, start), new C1TextPointer(this, start + count) { InsertBefore = true }),
					new GroupTransform(this, parent, start, count),
					p => p.Element.Children[p.Offset].UnGroup(),
					p => p.Element.Group(parentCopy.ShallowClone(), start, count),
					() =>
					{
						// The range is copied before it is removed, so the same elements can be
						// re-added under the new parent in their original order.
						var children = Children.Skip(start).Take(count).ToList();

						this.Remove(start, count);
						children.ForEach(e => parent.Children.Add(e));
						// The group element takes the place of the first grouped child, at the
						// start index.
						Children.Insert(start, parent);
					});
		}

		/// <summary>
		/// Removes this element and simply replaces it with its children.
		/// </summary>
		public void UnGroup()
		{
			if (this.Parent == null)
				return;

			// Index and Parent are captured first, because removing this element resets both of
			// them.
			var index = Index;
			var parent = Parent;
			var count = Children.Count;

			var thisCopy = ShallowClone();

			parent.TextChange(
					TextChangedAction.Replace,
					new C1TextRange(new C1TextPointer(parent, index), new C1TextPointer(parent, index + 1)),
					new UngroupTransform(this, Parent, index, count),
					p => p.Element.Group(thisCopy.ShallowClone(), index, count),
					p => p.Element.Children[index].UnGroup(),
					() =>
					{
						parent.Remove(index, 1);
						var currentIndex = index;
						// Children are read after this element is detached but are not removed
						// from it here. Each child's insertion into the parent sets its Parent
						// again.
						foreach (var child in Children)
						{
							parent.Children.Insert(currentIndex, child);
							currentIndex++;
						}
					});
		}
		#endregion

		#region ** transformations

		internal int UniqueId { get; private set; }

		internal C1TextElement FindUniqueId(int id)
		{
			return EnumerateSubtree().FirstOrDefault(e => e.UniqueId == id);
		}
		#endregion

		#region ** internal properties

		// Note: when accessing from other sites, remember to encode and decode the codes where appropriate.

		internal uint FontWeightCode { get { return GetCodedValue<uint>(C1TextElement.FontWeightProperty); } }

		internal uint FontStyleCode { get { return GetCodedValue<uint>(C1TextElement.FontStyleProperty); } }

		internal uint FontFamilyCode { get { return GetCodedValue<uint>(C1TextElement.FontFamilyProperty); } }

		internal T GetCodedValue<T>(StyleProperty prop)
		{
			object value;
			if (Style.CodedDictionary.TryGetValue(prop, out value))
			{
				return (T)value;
			}

			if (Parent != null && prop.Inherited)
			{
				return Parent.GetCodedValue<T>(prop);
			}

			return (T)prop.CodedDefaultValue;
		}

		internal C1TextElementStyle ComputedStyle
		{
			get
			{
				var computedStyle = new C1TextElementStyle(Style);

				// Ancestors are visited from the innermost outward, so the nearest ancestor's
				// inherited value wins. Local values always take precedence over any ancestor.
				foreach (var parent in Enumerable.Reverse(GetParents()))
				{
					foreach (var entry in parent.Style)
					{
						if (entry.Key.Inherited && !computedStyle.ContainsKey(entry.Key))
						{
							computedStyle[entry.Key] = entry.Value;
						}
					}
				}

				return computedStyle;
			}
		}

		internal virtual object GetContent(int index)
		{
			return null;
		}

		internal virtual object GetContent(int start, int count)
		{
			return null;
		}

		internal virtual void SetContent(int index, object content)
		{
		}



		internal bool HasContent
		{
			// When the first child is a block, two offsets are treated as empty structure. Content
			// is then reported only when the distance exceeds 2.
			get { return ContentEnd.DistanceTo(ContentStart) > (Children.FirstOrDefault() is C1Block ? 2 : 0); }
		}

		internal TextGeneration LastGeneration
		{
			get
			{
				var root = Root;
				// The generation chain lives only on the root and is created lazily on first
				// access. Moving an element under another root makes it use that root's chain.
				if (root._lastGeneration == null)
				{
					root._lastGeneration = new TextGeneration(root);
				}
				return root._lastGeneration;
			}
		}
		#endregion

	}
}
