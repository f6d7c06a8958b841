/*
 * Models a node in a rich-text document tree whose style values, child lists and structural edits
 * are reported through change events that carry undo and redo actions. Each element keeps a local
 * style dictionary, and reads fall back to ancestors for inherited properties and then to the
 * property's default. Split, JoinSibling, Group, UnGroup, SetValue and ClearValue raise
 * TextChanging, apply the change, then raise TextChanged. OnTextChanging sets
 * PreventCollectionChanged, so the child-collection moves made during the change raise no events
 * of their own. Direct edits to Children are caught by handlers attached in the constructor, which
 * build the event arguments before the change and repair Parent, Index and sibling links after it,
 * while the root keeps the chain of text generations that each transform is appended to.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Collections.Specialized;
using System.Windows.Documents;
using C1.WPF.Core;
using SmartAssembly.Attributes;
using SmartAssembly;
using System.Windows.Input;
using System.Collections.ObjectModel;

namespace C1.WPF.RichTextBox.Documents
{
  public class C1TextElement : IEnumerable<C1TextElement>
  {
    /// <summary>
    /// Font family, style and weight are created with encode and decode functions, which give them
    /// a coded form read back through GetCodedValue.
    /// </summary>
    public static readonly StyleProperty FontFamilyProperty = StyleProperty.Create<FontFamily>(TextHelper.DefaultFontFamily, TextHelper.EncodeFamily, TextHelper.DecodeFamily);
    public static readonly StyleProperty FontStyleProperty = StyleProperty.Create<FontStyle>(FontStyles.Normal, TextHelper.EncodeStyle, TextHelper.DecodeStyle);
    public static readonly StyleProperty FontWeightProperty = StyleProperty.Create<FontWeight>(FontWeights.Normal, TextHelper.EncodeWeight, TextHelper.DecodeWeight);
    /// <summary>
    /// The coercion clamps font sizes below 1 up to 1, so a value of 0.5 becomes 1.0.
    /// </summary>
    public static readonly StyleProperty FontSizeProperty = new StyleProperty(11.0, v => Math.Max((double)v, 1), null);
    public static readonly StyleProperty TextDecorationsProperty = new StyleProperty(null, true);
    public static readonly StyleProperty ForegroundProperty = new StyleProperty(new SolidColorBrush(Colors.Black), true);
    public static readonly StyleProperty BackgroundProperty = new StyleProperty(null, false);
    public static readonly StyleProperty BorderBrushProperty = new StyleProperty(new SolidColorBrush(Colors.Black), false);
    public static readonly StyleProperty MarginProperty = new StyleProperty(new Thickness(), false);
    public static readonly StyleProperty PaddingProperty = new StyleProperty(new Thickness(), false);
    public static readonly StyleProperty BorderThicknessProperty = new StyleProperty(new Thickness(), false);
    public static readonly StyleProperty CornerRadiusProperty = new StyleProperty(new CornerRadius(), false);
    public static readonly StyleProperty CursorProperty = new StyleProperty(null, true);
    public static readonly StyleProperty ToolTipProperty = new StyleProperty(null, true);
    public static readonly StyleProperty VerticalAlignmentProperty = new StyleProperty(C1VerticalAlignment.Baseline, false);
    public static readonly StyleProperty LineHeightProperty = new StyleProperty(1.45);
    public static readonly StyleProperty IsEditableProperty = new StyleProperty(true, true);
    public static readonly StyleProperty VisibilityProperty = new StyleProperty(C1Visibility.Visible);
    public static readonly StyleProperty TextEffectProperty = new StyleProperty(null, true);
    public static readonly StyleProperty WidthProperty = new StyleProperty(C1Length.Auto, false);
    public static readonly StyleProperty HeightProperty = new StyleProperty(C1Length.Auto, false);
    public static readonly StyleProperty MaxWidthProperty = new StyleProperty(C1Length.Auto, false);
    public static readonly StyleProperty MaxHeightProperty = new StyleProperty(C1Length.Auto, false);
    public static readonly StyleProperty MinWidthProperty = new StyleProperty(C1Length.Auto, false);
    public static readonly StyleProperty MinHeightProperty = new StyleProperty(C1Length.Auto, false);
    internal static readonly StyleProperty ClearProperty = new StyleProperty(C1Clear.Initial, false);
    /// <summary>
    /// Shared by every instance and incremented in the constructor, so UniqueId values rise in
    /// creation order across all element types.
    /// </summary>
    private static int _nextUniqueId = 0;

    // C1TextElement has now overrode its deault constructor
    // to accommadate the XAML reader, each property now has a static default value, and if we assign it within constructor, then every subclass constructor
    // will need to set the default static attributes themselves, which could otherwise have been done automatically when the static constructor
    // of C1TextElement is called.
    // static constructor wouldn't work here, since static constructor of subclasses won't tigger until the subclass constructor itself is called

    // a quick and flexible way to solve this problem, is to set a static flag to trigger a lazy load of static attributes assignment. 
    // [ThreadStatic] is used to avoid issues like race condition and etc." 
    [ThreadStatic]
    internal static bool? HasSetDefaultValue; 

    private StartTag _startTag;
    private EndTag _endTag;

    /// <summary>
    /// On the first construction on a thread, HasSetDefaultValue is still null, so the two brush
    /// defaults are replaced with new brushes. An unfrozen WPF brush belongs to the thread that
    /// created it.
    /// </summary>
    public C1TextElement()
    {
      if (HasSetDefaultValue == null)
      {
        ForegroundProperty.DefaultValue = new SolidColorBrush(Colors.Black);
        BorderBrushProperty.DefaultValue = new SolidColorBrush(Colors.Black);
        HasSetDefaultValue = true;
      }
      // FindUniqueId relies on this value to locate an element again within a subtree.
      UniqueId = _nextUniqueId++;
      // A fresh, empty style means every property reads as inherited or default until it is set.
      Style = new C1TextElementStyle();
      // The collection handlers must be attached before any child is added, or that first change
      // would skip parent and sibling bookkeeping.
      HandleCollectionChanges();
    }

    /// <summary>
    /// While true, changes to this element's Children raise neither TextChanging nor TextChanged.
    /// The surrounding edit reports the change as a single event instead.
    /// </summary>
    internal bool PreventCollectionChanged { get; set; }
    /// <summary>
    /// When true, both collection handlers return at once, so Parent, Index and sibling links are
    /// not updated either.
    /// </summary>
    internal bool UnsafeCollectionChange { get; set; }
    /// <summary>
    /// Becomes true when Margin is set through the property, SetValue or InternalSetValue, and
    /// false again when ClearValue removes the margin.
    /// </summary>
    internal bool HasSetMargin { get; set; }
    internal int? Charset { get; set; }

    C1ObservableCollection<C1TextElement> _children = new C1ObservableCollection<C1TextElement>();
    public Brush Background { get { return GetValue<Brush>(BackgroundProperty); } set { SetValue(BackgroundProperty, value); } }
    public FontFamily FontFamily { get { return GetValue<FontFamily>(FontFamilyProperty); } set { SetValue(FontFamilyProperty, value); } }
    public double FontSize { get { return GetValue<double>(FontSizeProperty); } set { SetValue(FontSizeProperty, value); } }
    public FontStyle FontStyle { get { return GetValue<FontStyle>(FontStyleProperty); } set { SetValue(FontStyleProperty, value); } }
    public FontWeight FontWeight { get { return GetValue<FontWeight>(FontWeightProperty); } set { SetValue(FontWeightProperty, value); } }
    public Brush Foreground { get { return GetValue<Brush>(ForegroundProperty); } set { SetValue(ForegroundProperty, value); } }
    public C1TextDecorationCollection TextDecorations { get { return GetValue<C1TextDecorationCollection>(TextDecorationsProperty); } set { SetValue(TextDecorationsProperty, value); } }
    public C1VerticalAlignment VerticalAlignment { get { return GetValue<C1VerticalAlignment>(VerticalAlignmentProperty); } set { SetValue(VerticalAlignmentProperty, value); } }
    public double LineHeight { get { return GetValue<double>(LineHeightProperty); } set { SetValue(LineHeightProperty, value); } }
    public virtual Thickness Margin { get { return GetValue<Thickness>(MarginProperty); } set { SetValue(MarginProperty, value); HasSetMargin = true; } }
    public Thickness Padding { get { return GetValue<Thickness>(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
    public Thickness BorderThickness { get { return GetValue<Thickness>(BorderThicknessProperty); } set { SetValue(BorderThicknessProperty, value); } }
    public CornerRadius CornerRadius { get { return GetValue<CornerRadius>(CornerRadiusProperty); } set { SetValue(CornerRadiusProperty, value); } }
    public Brush BorderBrush { get { return GetValue<Brush>(BorderBrushProperty); } set { SetValue(BorderBrushProperty, value); } }
    public Cursor Cursor { get { return GetValue<Cursor>(CursorProperty); } set { SetValue(CursorProperty, value); } }
    public object ToolTip { get { return GetValue<object>(ToolTipProperty); } set { SetValue(ToolTipProperty, value); } }
    public virtual bool IsEditable { get { return GetValue<bool>(IsEditableProperty); } set { SetValue(IsEditableProperty, value); } }
    /// <summary>
    /// Walks up from this element and returns false at the first non-editable one. The loop stops
    /// before the root, so the root's own IsEditable value is never checked.
    /// </summary>
    [DoNotObfuscate]
    internal virtual bool IsEditableComposite
    {
      [DoNotObfuscate]
      get
      {
        var element = this;
        while (!element.IsRoot)
        {
          if (!element.IsEditable)
          {
            return false;
          }
          element = element.Parent;
        }
        return true;
      }
    }
    public C1Visibility Visibility { get { return GetValue<C1Visibility>(VisibilityProperty); } set { SetValue(VisibilityProperty, value); } }
    public Effect TextEffect { get { return GetValue<Effect>(TextEffectProperty); } set { SetValue(TextEffectProperty, value); } }
    /// <summary>
    /// Width is clamped only by pixel bounds. With MinWidth 50px and MaxWidth 200px, setting 300
    /// gives Max(50, 300) = 300 and then Min(300, 200) = 200, while a non-pixel MinWidth leaves the
    /// value unchanged before the MaxWidth check.
    /// </summary>
    public C1Length Width { get { return GetValue<C1Length>(WidthProperty); } set { var width = value; if (MinWidth.UnitType == C1LengthUnitType.Pixel) width = C1Length.Max(MinWidth, value); if (MaxWidth.UnitType == C1LengthUnitType.Pixel) width = C1Length.Min(width, MaxWidth); SetValue(WidthProperty, width); } }
    public C1Length Height { get { return GetValue<C1Length>(HeightProperty); } set { var height = value; if (MinHeight.UnitType == C1LengthUnitType.Pixel) height = C1Length.Max(MinHeight, value); if (MaxHeight.UnitType == C1LengthUnitType.Pixel) height = C1Length.Min(height, MaxHeight); SetValue(HeightProperty, height); } }
    /// <summary>
    /// Setting a pixel MaxWidth also shrinks the current Width to fit. With Width 300 and MaxWidth
    /// 200, Width becomes 200.
    /// </summary>
    public C1Length MaxWidth { get { return GetValue<C1Length>(MaxWidthProperty); } set { SetValue(MaxWidthProperty, value); if (value.UnitType == C1LengthUnitType.Pixel) SetValue(WidthProperty, C1Length.Min(Width, value)); } }
    public C1Length MaxHeight { get { return GetValue<C1Length>(MaxHeightProperty); } set { SetValue(MaxHeightProperty, value); if (value.UnitType == C1LengthUnitType.Pixel) SetValue(HeightProperty, C1Length.Min(Height, value)); } }
    /// <summary>
    /// Setting a pixel MinWidth also grows the current Width to fit. With Width 30 and MinWidth 50,
    /// Width becomes 50.
    /// </summary>
    public C1Length MinWidth { get { return GetValue<C1Length>(MinWidthProperty); } set { SetValue(MinWidthProperty, value); if (value.UnitType == C1LengthUnitType.Pixel) SetValue(WidthProperty, C1Length.Max(value, Width)); } }
    public C1Length MinHeight { get { return GetValue<C1Length>(MinHeightProperty); } set { SetValue(MinHeightProperty, value); if (value.UnitType == C1LengthUnitType.Pixel) SetValue(HeightProperty, C1Length.Max(value, Height)); } }
    public Collection<C1TextElement> Children { get { return _children; } }
    /// <summary>
    /// Index, PreviousSibling and NextSibling are maintained by the CollectionChanged handler and
    /// reset to 0 and null when the element leaves its parent.
    /// </summary>
    public int Index { get; internal set; }
    //Defines whether content is hidden or displayed.
    public bool IsCollapsed
    {
      // Only values set locally in each style are checked, not defaults, so any ancestor
      // explicitly marked Collapsed collapses this element too.
      get
      {
        var el = this;
        while (el != null)
        {
          object val;
          if (el.Style.TryGetValue(VisibilityProperty, out val) && val.Equals(C1Visibility.Collapsed))
            return true;
          el = el.Parent;
        }
        return false;
      }
    }

    public string Id { get; set; }
    public string Name { get; set; }
    public virtual C1TextPointer ContentStart { get { return new C1TextPointer(this, 0); } }
    /// <summary>
    /// The end offset equals the child count. Subclasses may override both ends for content that is
    /// not child elements.
    /// </summary>
    public virtual C1TextPointer ContentEnd { get { return new C1TextPointer(this, Children.Count); } }
    public C1TextRange ContentRange { get { return new C1TextRange(ContentStart, ContentEnd); } }
    /// <summary>
    /// Tags are created on first access and reused afterwards.
    /// </summary>
    public StartTag StartTag { get { return _startTag ?? (_startTag = new StartTag(this)); } }
    public EndTag EndTag { get { return _endTag ?? (_endTag = new EndTag(this)); } }
    public C1TextElement Parent { get; internal set; }
    public C1TextElement PreviousSibling { get; internal set; }
    public C1TextElement NextSibling { get; internal set; }
    public bool IsLeaf { get { return Children.Count == 0; } }
    public bool IsRoot { get { return Parent == null; } }
    public event NotifyCollectionChangedEventHandler ChildrenChanged;

    void OnChildrenChanged(NotifyCollectionChangedEventArgs args)
    {
      if (ChildrenChanged != null)
        ChildrenChanged(this, args);
    }

    public event EventHandler<C1TextChangedEventArgs> TextChanging;

    /// <summary>
    /// Handlers on this element and then on each ancestor up to the root are called, and each one
    /// receives this element as the sender. PreventCollectionChanged stays true until OnTextChanged
    /// resets it.
    /// </summary>
    protected virtual void OnTextChanging(C1TextChangedEventArgs args)
    {
      //prevent collection side-effect 
      PreventCollectionChanged = true;

      //TextChanging event should be raised bottom-up by invalidating bubbling event via sender of event
      for (var src = this; src != null; src = src.Parent)
      {
        if (src.TextChanging != null)
        {
          src.TextChanging(this, args);
        }
      }
    }

    public event EventHandler<C1TextChangedEventArgs> TextChanged;
    internal event EventHandler<C1TextChangedEventArgs> PreviewTextChanged;

    /// <summary>
    /// A transform in the arguments is stored on the current last generation, and a new generation
    /// is linked after it and becomes the root's last one. PreviewTextChanged then fires on the
    /// root before TextChanged bubbles up, and here each handler receives its own element as the
    /// sender.
    /// </summary>
    protected void OnTextChanged(C1TextChangedEventArgs args)
    {
      var doc = Root;
      if (args.TextTransform != null)
      {
        doc.LastGeneration.Transform = args.TextTransform;
        args.TextTransform.Next = new TextGeneration(doc);
        doc._lastGeneration = args.TextTransform.Next;
      }
      if (doc.PreviewTextChanged != null)
      {
        doc.PreviewTextChanged(Root, args);
      }

      for (var src = this; src != null; src = src.Parent)
      {
        if (src.TextChanged != null)
        {
          src.TextChanged(src, args);
        }
      }

      // resume side-effect
      PreventCollectionChanged = false;
    }

    /// <summary>
    /// The change delegate runs between the two events, so TextChanging handlers see the tree
    /// before the edit and TextChanged handlers see it after.
    /// </summary>
    internal void TextChange(TextChangedAction action, C1TextRange range, TextTransform transform, System.Action<C1TextPointer> undo,
      System.Action<C1TextPointer> redo, System.Action change)
    {
      var args = new C1TextChangedEventArgs(this, action, range, transform, undo, redo);
      OnTextChanging(args);
      change();
      OnTextChanged(args);
    }

    /// <summary>
    /// With splitEdges false, an offset at either edge creates nothing and returns the parent
    /// position before or after this element. Otherwise a new element of the same type with a copy
    /// of the style receives the children from the offset onward and is placed right after this
    /// one.
    /// </summary>
    public virtual C1TextPointer Split(int offset, bool splitEdges)
    {
      var parent = Parent;
      if (parent == null)
        throw new InvalidOperationException("Root element cannot be split.");
      // An offset at or past ContentEnd with splitEdges false returns the position just after this
      // element in its parent.
      if (offset >= ContentEnd.Offset && !splitEdges)
        return new C1TextPointer(parent, Index + 1);
      if (offset == 0 && !splitEdges)
        return new C1TextPointer(parent, Index);

      // CreateNewElement builds the new element by reflection, so a subclass without a public
      // default constructor must override it.
      var newElement = CreateNewElement();
      newElement.Style = new C1TextElementStyle(Style);

      // Undo joins the two halves again at the returned pointer, and redo repeats the same split.
      TextChange(TextChangedAction.Split, new C1TextRange(new C1TextPointer(this, offset), new C1TextPointer(this, offset) { InsertBefore = true }),
        new SplitTransform(this, newElement, parent, offset, Index),
        p => p.Element.JoinSibling(),
        p => p.Element.Split(offset, splitEdges),
        () =>
        {
          newElement.PreventCollectionChanged = true;
          // RemoveAt shifts later children down, so the index stays at the offset until the count
          // drops to it. With five children and offset 2, children 2, 3 and 4 move in turn.
          while (offset < Children.Count)
          {
            var child = Children[offset];
            Children.RemoveAt(offset);
            newElement.Children.Add(child);
          }
          newElement.PreventCollectionChanged = false;
          // Flags on the new element and on the parent silence their collection events, while this
          // element's removals are already silenced by OnTextChanging.
          parent.PreventCollectionChanged = true;
          parent.Children.Insert(Index + 1, newElement);
          parent.PreventCollectionChanged = false;
        });
      return new C1TextPointer(parent, Index + 1);
    }

    /// <summary>
    /// Requires a next sibling of exactly the same runtime type. Its children are appended to this
    /// element, and the sibling itself, along with its style, is removed from the parent.
    /// </summary>
    public virtual void JoinSibling()
    {
      if (NextSibling == null)
        throw new InvalidOperationException("Invalid join: this element doesn't have a following sibling");
      if (GetType() != NextSibling.GetType())
        throw new InvalidOperationException("Invalid join: next sibling has a different type");
      var parent = Parent;


      // The old end offset and the sibling's style are saved before the join, so undo can split at
      // the same point and restore the removed element's style.
      var oldEnd = ContentEnd.Offset;
      var oldStyle = new C1TextElementStyle(NextSibling.Style);

      TextChange(TextChangedAction.Remove, new C1TextRange(ContentEnd, NextSibling.ContentStart),
        new JoinTransform(this, parent, NextSibling, oldEnd, Index),
        p =>
        {
          // Undo splits at the old end, then makes the new element's own style match the saved one
          // exactly. Keys the saved style lacks are cleared and saved keys that are missing or
          // differ are set again.
          var c = p.Element.Split(oldEnd, true);
          var el = c.Element.Children[c.Offset];
          foreach (var prop in el.Style.ToList())
          {
            if (!oldStyle.ContainsKey(prop.Key))
              el.ClearValue(prop.Key);
          }
          foreach (var prop in oldStyle)
          {
            if (!el.Style.ContainsKey(prop.Key) || !object.Equals(el.Style[prop.Key], prop.Value))
              el.SetValue(prop.Key, prop.Value);
          }
        },
        p => p.Element.JoinSibling(),
        () =>
        {
          // The children are copied to a list before the sibling's collection is cleared, then
          // added here while this element's events are already suppressed.
          var oldItems = NextSibling.Children.ToList();
          NextSibling.PreventCollectionChanged = true;
          NextSibling.Children.Clear();
          NextSibling.PreventCollectionChanged = false;
          foreach (var item in oldItems)
            Children.Add(item);
          parent.PreventCollectionChanged = true;
          // This element's Index does not change during the join, so Index + 1 still addresses the
          // sibling being removed.
          parent.Children.RemoveAt(Index + 1);
          parent.PreventCollectionChanged = false;
        });
    }

    public virtual C1TextElement CreateNewElement()
    {
      var ctor = GetType().GetDefaultPublicCtor();
      if (ctor == null)
        throw new InvalidOperationException("C1TextElement subclasses should have default constructors or override the CreateNewElement method.");
      return ctor.Invoke(null) as C1TextElement;
    }

    public C1TextPointer Split(int offset)
    {
      return Split(offset, false);
    }

    /// <summary>
    /// Removal stops when no children remain at the start index. With three children, Remove(1, 5)
    /// removes only two.
    /// </summary>
    public virtual void Remove(int start, int count)
    {
      for (int i = 0; i < count && start < Children.Count; i++)
      {
        Children.RemoveAt(start);
      }
    }

    /// <summary>
    /// Only valid when the element has a parent.
    /// </summary>
    public void Remove()
    {
      Parent.Remove(Index, 1);
    }

    #region IEnumerable
    public IEnumerator GetEnumerator()
    {
      return Children.GetEnumerator();
    }
    IEnumerator<C1TextElement> IEnumerable<C1TextElement>.GetEnumerator()
    {
      return Children.GetEnumerator();
    }
    #endregion

    /// <summary>
    /// Ancestors are collected nearest-first and then reversed, so the root comes first and the
    /// direct parent comes last, with this element excluded.
    /// </summary>
    public List<C1TextElement> GetParents()
    {
      List<C1TextElement> ret = new List<C1TextElement>();
      AddParents(ret);
      ret.Reverse();
      return ret;
    }

    internal void AddParents(List<C1TextElement> parents)
    {
      for (C1TextElement p = Parent; p != null; p = p.Parent)
        parents.Add(p);
    }

    internal IEnumerable<C1TextElement> GetLazyParents()
    {
      var element = Parent;
      while (element != null)
      {
        yield return element;
        element = element.Parent;
      }
    }

    [DoNotObfuscate]
    internal C1TextElement GetTopParent(System.Predicate<C1TextElement> pre)
    {
      C1TextElement top = null;
      for (C1TextElement p = Parent; p != null; p = p.Parent)
      {
        if (pre(p))
          top = p;
      }
      return top;
    }
    [DoNotObfuscate]
    internal C1TextElement GetClosestParent(System.Predicate<C1TextElement> pre)
    {
      for (C1TextElement p = Parent; p != null; p = p.Parent)
      {
        if (pre(p))
          return p;
      }
      return null;
    }

    public C1TextElement Root
    {
      get
      {
        var root = this;
        while (root.Parent != null)
          root = root.Parent;
        return root;
      }
    }

    public C1TextElementStyle Style { get { return _style; } internal set { _style = value; } }

    /// <summary>
    /// Looks in the local style first, then asks the parent when the property is inherited, and
    /// finally falls back to the property's default. A non-inherited property never reads an
    /// ancestor's value.
    /// </summary>
    public T GetValue<T>(StyleProperty prop)
    {
      object val;
      if (Style.TryGetValue(prop, out val))
        return (T)val;
      if (Parent != null && prop.Inherited)
        return Parent.GetValue<T>(prop);
      return (T)prop.DefaultValue;
    }
    /// <summary>
    /// Only a locally stored value is compared, so setting a value equal to an inherited one still
    /// stores it. Undo restores the previous local value, or removes the key when there was none.
    /// </summary>
    public void SetValue<T>(StyleProperty prop, T value)
    {
      System.Action<C1TextPointer> undo;
      if (Style.ContainsKey(prop))
      {
        var oldVal = (T)Style[prop];
        if (object.Equals(oldVal, value))
          return;
        undo = p => p.Element.SetValue(prop, oldVal);
      }
      else
      {
        undo = p => p.Element.Style.Remove(prop);
      }
      var args = new C1TextChangedEventArgs(this, prop, undo, p => p.Element.SetValue(prop, value));
      OnTextChanging(args);
      Style[prop] = value;
      if (prop == MarginProperty)
      {
        HasSetMargin = true;
      }
      OnTextChanged(args);
    }

    /// <summary>
    /// Writes the style directly, with no events and no undo record.
    /// </summary>
    internal void InternalSetValue<T>(StyleProperty prop, T value)
    {
      Style[prop] = value;
      if (prop == MarginProperty)
      {
        HasSetMargin = true;
      }
    }

    /// <summary>
    /// Clearing a property that is not set locally does nothing. Otherwise undo sets the old value
    /// again and the margin flag is reset.
    /// </summary>
    public void ClearValue(StyleProperty prop)
    {
      if (!Style.ContainsKey(prop))
        return;
      var oldValue = Style[prop];
      var args = new C1TextChangedEventArgs(this, prop,
      p => p.Element.SetValue(prop, oldValue),
      p => p.Element.ClearValue(prop));
      OnTextChanging(args);
      Style.Remove(prop);
      if (prop == MarginProperty)
      {
        HasSetMargin = false;
      }
      OnTextChanged(args);
    }

    /// <summary>
    /// Walks the subtree depth-first in pre-order, this element first. Children are pushed in
    /// reverse so the first child is popped first, so A with children B and C, where B holds D,
    /// yields A, B, D, C.
    /// </summary>
    public IEnumerable<C1TextElement> EnumerateSubtree()
    {
      var stack = new Stack<C1TextElement>();
      stack.Push(this);
      while (stack.Count > 0)
      {
        var head = stack.Pop();
        yield return head;
        foreach (var child in head.Children.Reverse())
          stack.Push(child);
      }
    }

    /// <summary>
    /// Steps one position at a time in the given direction and yields each element whose content
    /// start is reached. Leaf elements are jumped to their far edge instead of being walked offset
    /// by offset.
    /// </summary>
    public IEnumerable<C1TextElement> Enumerate(LogicalDirection dir)
    {
      int offset = dir == LogicalDirection.Forward ? 1 : -1;
      var position = ContentStart.GetPositionAtOffset(offset);
      while (position != null)
      {
        if (position == position.Element.ContentStart)
          yield return position.Element;
        if (position.Element.IsLeaf && position != position.Element.ContentStart && dir == LogicalDirection.Backward)
          position = position.Element.ContentStart;
        else if (position.Element.IsLeaf && position != position.Element.ContentEnd && dir == LogicalDirection.Forward)
          position = position.Element.ContentEnd;
        else
          position = position.GetPositionAtOffset(offset);
      }
    }

    /// <summary>
    /// Children are cloned recursively while events on the copy are suppressed. HasSetMargin is
    /// copied here because ShallowClone does not copy it.
    /// </summary>
    public virtual C1TextElement Clone()
    {
      var ret = ShallowClone();
      ret.PreventCollectionChanged = true;
      foreach (var child in Children)
      {
        ret.Children.Add(child.Clone());
      }
      ret.PreventCollectionChanged = false;
      ret.HasSetMargin = HasSetMargin;
      return ret;
    }

    /// <summary>
    /// Copies the style dictionary, Id and Name into a new instance of the same type. Children are
    /// not copied.
    /// </summary>
    public virtual C1TextElement ShallowClone()
    {
      var ret = CreateNewElement();
      ret.Style = new C1TextElementStyle(Style);
      ret.Id = Id;
      ret.Name = Name;
      return ret;
    }

    public virtual bool IsValidChild(Type type)
    {
      return false;
    }

    /// <summary>
    /// Moves count children starting at start into the given element, which is then inserted at
    /// start. Children [a, b, c, d] with Group(g, 1, 2) become [a, g, d], with g holding [b, c].
    /// </summary>
    public void Group(C1TextElement parent, int start, int count)
    {
      if (count == 0)
        return;
      // A copy is taken before the change so that redo can group into a fresh element with the
      // original style.
      var parentCopy = parent.ShallowClone();
      TextChange(TextChangedAction.Group, new C1TextRange(new C1TextPointer(this, start), new C1TextPointer(this, start + count) { InsertBefore = true }),
        new GroupTransform(this, parent, start, count),
        p => p.Element.Children[p.Offset].UnGroup(),
        p => p.Element.Group(parentCopy.ShallowClone(), start, count),
        () =>
        {
          var items = Children.Skip(start).Take(count).ToList();
          Remove(start, count);
          items.ForEach(e => parent.Children.Add(e));
          Children.Insert(start, parent);
        });
    }

    /// <summary>
    /// Replaces this element in its parent with its own children at the same position, so [a, g, d]
    /// with g holding [b, c] becomes [a, b, c, d]. On a root element it does nothing.
    /// </summary>
    public void UnGroup()
    {
      var parent = Parent;
      if (parent == null)
        return;
      var index = Index;
      var count = Children.Count;
      var thisCopy = ShallowClone();
      parent.TextChange(TextChangedAction.Replace, new C1TextRange(new C1TextPointer(parent, index), new C1TextPointer(parent, index + 1)),
        new UngroupTransform(this, Parent, index, count),
        p => p.Element.Group(thisCopy.ShallowClone(), index, count),
        p => p.Element.Children[index].UnGroup(),
        () =>
        {
          parent.Remove(index, 1);
          int i = index;
          foreach (var c in Children)
          {
            parent.Children.Insert(i, c);
            i++;
          }
        });
    }

    internal int UniqueId { get; private set; }
    /// <summary>
    /// Searches this element and its subtree, and returns null when no element has the id.
    /// </summary>
    internal C1TextElement FindUniqueId(int id)
    {
      return EnumerateSubtree().FirstOrDefault(e => e.UniqueId == id);
    }

    internal uint FontWeightCode { get { return GetCodedValue<uint>(FontWeightProperty); } }
    internal uint FontStyleCode { get { return GetCodedValue<uint>(FontStyleProperty); } }
    internal uint FontFamilyCode { get { return GetCodedValue<uint>(FontFamilyProperty); } }

    /// <summary>
    /// Same lookup order as GetValue, but reads the coded dictionary and the coded default.
    /// </summary>
    internal T GetCodedValue<T>(StyleProperty prop)
    {
      object val;
      if (Style.CodedDictionary.TryGetValue(prop, out val))
        return (T)val;
      if (Parent != null && prop.Inherited)
        return Parent.GetCodedValue<T>(prop);
      return (T)prop.CodedDefaultValue;
    }

    /// <summary>
    /// Starts from a copy of the local style, then visits ancestors from nearest to root and adds
    /// only inherited keys not yet present, so nearer values win. Defaults are not filled in.
    /// </summary>
    internal C1TextElementStyle ComputedStyle
    {
      get
      {
        var ret = new C1TextElementStyle(Style);
        foreach (var parent in Enumerable.Reverse(GetParents()))
          foreach (var p in parent.Style)
              if (p.Key.Inherited && !ret.ContainsKey(p.Key))
                ret[p.Key] = p.Value;
        return ret;
      }
    }

    private TextGeneration _lastGeneration;
    private C1TextElementStyle _style;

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
      get
      {
        // Content counts only when the distance between the ends exceeds 2 if the first child is a
        // C1Block, or exceeds 0 otherwise.
        return
          ContentEnd.DistanceTo(ContentStart) >
          (Children.FirstOrDefault() is C1Block ? 2 : 0);
      }
    }

    /// <summary>
    /// Only the root's field is used, and it is created on first access, so every element in the
    /// tree shares one generation chain.
    /// </summary>
    internal TextGeneration LastGeneration
    {
      get
      {
        var doc = Root;
        if (doc._lastGeneration == null)
          doc._lastGeneration = new TextGeneration(doc);
        return doc._lastGeneration;
      }
    }

    /// <summary>
    /// The two handlers share textChangedArgs: the Changing handler builds it before the collection
    /// changes, and the Changed handler raises TextChanged with it and then clears it.
    /// </summary>
    void HandleCollectionChanges()
    {
      C1TextChangedEventArgs textChangedArgs = null;
      Func<int, int, C1TextRange> range = (start, end) =>
        new C1TextRange(new C1TextPointer(this, start), new C1TextPointer(this, end) { InsertBefore = true });

      this._children.CollectionChanging += (s, e) =>
        {
          // If the change is suppressed at this point, the arguments stay null, and the Changed
          // handler also skips TextChanged because the flag is still set.
          if (PreventCollectionChanged || UnsafeCollectionChange)
            return;

          // Undo and redo are built only when the element sits under a BeldaTor that has a
          // RichTextBox. Otherwise the change event is still raised, but with null undo and redo.
          bool ignore = IgnoreCollectionChanged();
          Action<C1TextPointer> undo = null;
          Action<C1TextPointer> redo = null;

          switch (e.Action)
          {
            case NotifyCollectionChangedAction.Add:
              if (!ignore)
              {
                // The item is cloned when the change happens, and each undo or redo inserts a
                // fresh clone of that snapshot. Later edits to the live element therefore do not
                // alter history, and the snapshot can be reused.
                var itemClone = (e.NewItems[0] as C1TextElement).Clone();
                undo = p => p.Element.Remove(p.Offset, 1);
                redo = p => p.Element.Children.Insert(p.Offset, itemClone.Clone());
              }

              textChangedArgs = new C1TextChangedEventArgs(this,
                TextChangedAction.Add, range(e.NewStartingIndex, e.NewStartingIndex),
                new InsertTransform(this, e.NewStartingIndex, e.NewItems.Count),
                undo, redo);
              break;

            case NotifyCollectionChangedAction.Remove:
              // The removed subtrees are gathered here because the items are still in Children
              // until the Changed handler runs.
              var removedElements = Enumerable.Empty<C1TextElement>();
              for (int i = 0; i < e.OldItems.Count; ++i)
                removedElements = removedElements.Concat(Children[e.OldStartingIndex + i].EnumerateSubtree());
              

              if (!ignore)
              {
                var itemClone = (e.OldItems[0] as C1TextElement).Clone();
                redo = p => p.Element.Remove(p.Offset, 1);
                undo = p => p.Element.Children.Insert(p.Offset, itemClone.Clone());
              }
              textChangedArgs = new C1TextChangedEventArgs(this,
                TextChangedAction.Remove, range(e.OldStartingIndex, e.OldStartingIndex + e.OldItems.Count),
                new RemoveTransform(this, e.OldStartingIndex, e.OldItems.Count, removedElements),
                undo, redo);
              break;

            case NotifyCollectionChangedAction.Replace:
              if (!ignore)
              {
                var oldItemClone = (e.OldItems[0] as C1TextElement).Clone();
                var newItemClone = (e.NewItems[0] as C1TextElement).Clone();
                undo = p => p.Element.Children[p.Offset] = oldItemClone.Clone();
                redo = p => p.Element.Children[p.Offset] = newItemClone.Clone();
              }

              textChangedArgs = new C1TextChangedEventArgs(this,
                TextChangedAction.Replace, range(e.NewStartingIndex, e.NewStartingIndex + 1),
                new ReplaceTransform(this, e.NewStartingIndex, Children[e.NewStartingIndex].EnumerateSubtree()),
                undo, redo);
              break;

            case NotifyCollectionChangedAction.Reset:
              // Every current child is snapshotted before the reset, and the range covers them
              // all.
              var oldItems = Children.Select(el => el.Clone()).ToList();
              if (!ignore)
              {
                undo = p => oldItems.ForEach(el => p.Element.Children.Add(el.Clone()));
                redo = p => p.Element.Children.Clear();
              }
              textChangedArgs = new C1TextChangedEventArgs(this,
                TextChangedAction.Remove, range(0, Children.Count),
                new RemoveTransform(this, 0, oldItems.Count, EnumerateSubtree()),
                undo, redo);
              break;
          }

          // OnTextChanging sets PreventCollectionChanged. It is reset right after so that the
          // Changed handler still raises TextChanged for this direct edit.
          OnTextChanging(textChangedArgs);

          PreventCollectionChanged = false;
        };

      this._children.CollectionChanged += (s, e) =>
        {
          if (UnsafeCollectionChange)
            return;
          // New items get this element as their parent. Removed items are detached below and lose
          // their index and sibling links.
          switch (e.Action)
          {
            case NotifyCollectionChangedAction.Add:
              foreach (C1TextElement item in e.NewItems)
              {
                item.Parent = this;
              }
              break;
            case NotifyCollectionChangedAction.Replace:
              (e.NewItems[0] as C1TextElement).Parent = this;
              break;
            case NotifyCollectionChangedAction.Reset:
              foreach (C1TextElement child in Children)
                child.Parent = this;
              break;
         }
          if (e.OldItems != null)
          {
            
            foreach (C1TextElement old in e.OldItems)
            {
                old.Parent = null;
                old.Index = 0;
                old.PreviousSibling = null;
                old.NextSibling = null;
            }
          }
         
          int start = 0;
          switch (e.Action)
          {
            case NotifyCollectionChangedAction.Add:
              start = e.NewStartingIndex;
              break;
            case NotifyCollectionChangedAction.Remove:
              start = e.OldStartingIndex;
              break;

          }
          // Renumbering starts one slot before the change. After removing the last of k children,
          // slot k - 1 is revisited so its NextSibling is cleared, while Replace and Reset start
          // at 0 and renumber every child. An Add at 3 starts at 2, takes child 1 as previous, and
          // relinks from there to the end.
          start = Math.Max(start - 1, 0);
          var previous = start > 0 ? Children[start - 1] : null;
          for (; start<Children.Count; start++)
          {
            var child = Children[start];
            child.Index = start;
            child.PreviousSibling = previous;
            child.NextSibling = null;
            if (previous!=null)
                previous.NextSibling = child;
            previous = child;
          }

          // ChildrenChanged always fires, but TextChanged fires only when the change was not
          // suppressed.
          OnChildrenChanged(e);
          if (!PreventCollectionChanged)
            OnTextChanged(textChangedArgs);

          textChangedArgs = null;
        };
    }

    /// <summary>
    /// Walks up from this element until it finds a BeldaTor, which may be this element itself.
    /// Having none above it, or having one whose RichTextBox is null, makes the change ignored for
    /// undo.
    /// </summary>
    private bool IgnoreCollectionChanged()
    {
      var el = this;
      while (el != null && !(el is BeldaTor))
      {
        el = el.Parent;
        if (el == null)
          return true;
      }
      var doc = el as BeldaTor;
      if (doc != null && doc.RichTextBox == null)
        return true;
      return false;
    }
  }
}
