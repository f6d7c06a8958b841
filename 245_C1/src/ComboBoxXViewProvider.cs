/*
 * Exposes the scrolling list inside a combo box's drop-down to UI Automation as a List with the
 * Selection and Scroll patterns. It keeps one item provider per child of the form's combo panel
 * and rebuilds them whenever that child list changes; these providers are its embedded children
 * for navigation, hit testing, selection and focus. Subscribe hooks the view's move, resize,
 * scroll-bar, scroll-size, scroll and control events and turns each into a UI Automation property
 * or structure event. Unsubscribe removes the same handlers and disposes the item providers. The
 * cached bounds, scroll percent and view size exist so that those events can report the old value
 * beside the new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;

internal class ComboBoxXViewProvider : UiaControl, IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple, ISelectionProvider, IScrollProvider
{
  private C1ComboBoxItemsForm.ComboBoxXView view;
  private C1ComboBoxItemsForm itemsForm;
  /// <summary>
  /// Last known bounds, scroll percent and view size. Each is read in the constructor and refreshed
  /// by its change handler just before the event is raised, so the event's old value is the
  /// previous reading.
  /// </summary>
  private Rectangle bounds;
  private double scrollPercent;
  private double viewSize;
  /// <summary>
  /// Item providers in panel order; each provider's position matches the index passed to its
  /// constructor.
  /// </summary>
  private List<ComboBoxItemProvider> items;
  internal ComboBoxXViewProvider(C1ComboBoxItemsForm.ComboBoxXView view, C1ComboBoxItemsForm itemsForm)
    : base(view)
  {
    this.view = view;
    this.itemsForm = itemsForm;
    this.bounds = ((Control) this.view).Bounds;
    this.scrollPercent = this.view.GetScrollPercentUia();
    this.viewSize = this.view.GetScrollSizeUia();
    this.RebuildItems();
  }

  private void RebuildItems()
  {
    if (this.items == null)
      this.items = new List<ComboBoxItemProvider>();
    // Old providers are disposed before the list is cleared so that replaced ones are not left
    // live. Then each panel child gets a new provider carrying its index, refreshed before it is
    // added.
    foreach (ComboBoxItemProvider oldItem in this.items)
      oldItem.Dispose();
    this.items.Clear();
    for (int index = 0; index < ((ArrayList) this.itemsForm.ComboPanel.Children).Count; ++index)
    {
      ComboBoxItemProvider item = new ComboBoxItemProvider((ComboBoxItem) this.itemsForm.ComboPanel.Children[index], this.itemsForm.ComboBox, index);
      item.Refresh();
      this.items.Add(item);
    }
  }

  internal override void Subscribe()
  {
    // Returns early when already subscribed so that handlers are not attached twice.
    if (this.IsSubscribed)
      return;
    ((Control) this.view).LocationChanged += new EventHandler(this.OnBoundsChanged);
    ((Control) this.view).Resize += new EventHandler(this.OnBoundsChanged);
    this.view.ScrollBarsChanged += new EventHandler(this.OnScrollBarsChanged);
    // A client size change goes to the same handler as a scroll size change, so VerticalViewSize
    // is re-read and reported after resizes as well.
    this.view.ScrollSizeChanged += new EventHandler(this.OnScrollSizeChanged);
    ((Control) this.view).ClientSizeChanged += new EventHandler(this.OnScrollSizeChanged);
    this.view.Scroll += new EventHandler<ScrollBars>(this.OnScroll);
    ((Control) this.view).ControlAdded += new ControlEventHandler(this.OnControlsChanged);
    ((Control) this.view).ControlRemoved += new ControlEventHandler(this.OnControlsChanged);
    (this.itemsForm.ComboPanel.Children as C1ComboBoxItemsForm.ComboElementList).ListChanged += new EventHandler(this.OnItemsListChanged);
    base.Subscribe();
  }

  internal override void Unsubscribe()
  {
    if (this.IsDetached)
      return;
    ((Control) this.view).LocationChanged -= new EventHandler(this.OnBoundsChanged);
    ((Control) this.view).Resize -= new EventHandler(this.OnBoundsChanged);
    this.view.ScrollBarsChanged -= new EventHandler(this.OnScrollBarsChanged);
    this.view.ScrollSizeChanged -= new EventHandler(this.OnScrollSizeChanged);
    ((Control) this.view).ClientSizeChanged -= new EventHandler(this.OnScrollSizeChanged);
    this.view.Scroll -= new EventHandler<ScrollBars>(this.OnScroll);
    ((Control) this.view).ControlAdded -= new ControlEventHandler(this.OnControlsChanged);
    ((Control) this.view).ControlRemoved -= new ControlEventHandler(this.OnControlsChanged);
    (this.itemsForm.ComboPanel.Children as C1ComboBoxItemsForm.ComboElementList).ListChanged -= new EventHandler(this.OnItemsListChanged);
    // Item providers are disposed here as well, leaving the list empty until RebuildItems runs
    // again.
    foreach (ComboBoxItemProvider item in this.items)
      item.Dispose();
    this.items.Clear();
    base.Unsubscribe();
  }

  private void OnItemsListChanged(object sender, EventArgs e) => this.RebuildItems();

  private void OnScroll(object sender, ScrollBars e)
  {
    // The cached percent is swapped for a fresh reading before the event is raised, so the next
    // scroll reports this one as its old value.
    double percentUia = this.scrollPercent;
    double scrollPercentUia = this.view.GetScrollPercentUia();
    this.scrollPercent = scrollPercentUia;
    this.RaiseUiaEvent((IRawElementProviderSimple) this, new AutomationPropertyChangedEventArgs(ScrollPatternIdentifiers.VerticalScrollPercentProperty, (object) percentUia, (object) scrollPercentUia));
  }

  private void OnScrollSizeChanged(object sender, EventArgs e)
  {
    double scrollSizeUia1 = this.viewSize;
    double scrollSizeUia2 = this.view.GetScrollSizeUia();
    this.viewSize = scrollSizeUia2;
    this.RaiseUiaEvent((IRawElementProviderSimple) this, new AutomationPropertyChangedEventArgs(ScrollPatternIdentifiers.VerticalViewSizeProperty, (object) scrollSizeUia1, (object) scrollSizeUia2));
  }

  private void OnScrollBarsChanged(object sender, EventArgs e)
  {
    // No earlier value is kept, so the old value sent is the opposite of the current one: if the
    // view now has vertical bars, the event reports false changing to true.
    bool verticallyScrollable = this.VerticallyScrollable;
    bool verticallyScrollable1 = this.VerticallyScrollable;
    this.RaiseUiaEvent((IRawElementProviderSimple) this, new AutomationPropertyChangedEventArgs(ScrollPatternIdentifiers.VerticallyScrollableProperty, (object) !verticallyScrollable, (object) verticallyScrollable1));
  }

  private void OnBoundsChanged(object sender, EventArgs e)
  {
    Rectangle oldBounds = this.bounds;
    this.bounds = ((Control) this.view).Bounds;
    this.RaiseUiaEvent((IRawElementProviderSimple) this, new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, (object) oldBounds.ToDouble(), (object) this.bounds.ToDouble()));
  }

  private void OnControlsChanged(object sender, ControlEventArgs e)
  {
    // Adding or removing a child control only raises a structure-changed event with no arguments;
    // the item list itself is rebuilt by OnItemsListChanged.
    this.RaiseUiaEvent((IRawElementProviderSimple) this, AutomationElementIdentifiers.StructureChangedEvent, (AutomationEventArgs) null);
  }

  public override object GetPatternProvider(int patternId)
  {
    if (patternId == SelectionPatternIdentifiers.Pattern.Id)
      return (object) this;
    // Only Selection and Scroll are offered; every other pattern returns null rather than
    // deferring to the base.
    return patternId == ScrollPatternIdentifiers.Pattern.Id ? (object) this : (object) null;
  }

  public override object GetPropertyValue(int propertyId)
  {
    return propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id ? (object) ControlType.List.Id : base.GetPropertyValue(propertyId);
  }

  public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
  {
    // Children are exactly the current item providers in panel order, copied into a new array on
    // each call.
    return Enumerable.ToArray<IRawElementProviderSimple>((IEnumerable<IRawElementProviderSimple>) this.items);
  }

  public override IRawElementProviderFragment Navigate(NavigateDirection direction)
  {
    IRawElementProviderSimple[] embeddedFragmentRoots1 = this.FragmentRoot.GetEmbeddedFragmentRoots();
    this.GetEmbeddedFragmentRoots();
    int index = 0;
    // Siblings come from the items form's embedded roots, which are searched for this provider.
    // FirstChild and LastChild use this provider's own item list instead and return null when it
    // is empty.
    while (index < embeddedFragmentRoots1.Length && embeddedFragmentRoots1[index] != this)
      ++index;
    switch (direction)
    {
      case NavigateDirection.Parent:
        C1ComboBoxItemsForm itemsForm = this.itemsForm;
        return (IRawElementProviderFragment) itemsForm?.UiaElement;
      case NavigateDirection.NextSibling:
        return embeddedFragmentRoots1.Length <= index + 1 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots1[index + 1];
      case NavigateDirection.PreviousSibling:
        return index <= 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots1[index - 1];
      case NavigateDirection.FirstChild:
        IRawElementProviderSimple[] embeddedFragmentRoots2 = this.GetEmbeddedFragmentRoots();
        return embeddedFragmentRoots2.Length == 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots2[0];
      case NavigateDirection.LastChild:
        IRawElementProviderSimple[] embeddedFragmentRoots3 = this.GetEmbeddedFragmentRoots();
        return embeddedFragmentRoots3.Length == 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots3[embeddedFragmentRoots3.Length - 1];
      default:
        return (IRawElementProviderFragment) null;
    }
  }

  public IRawElementProviderSimple[] GetSelection()
  {
    // Returns the first selected item in a one-element array, or null when none is selected.
    // CanSelectMultiple is false, so at most one item is reported.
    foreach (ComboBoxItemProvider item in this.GetEmbeddedFragmentRoots())
    {
      if (item.IsSelected)
      {
        IRawElementProviderSimple[] selection = new ComboBoxItemProvider[1]
        {
          item
        };
        return selection;
      }
    }
    return (IRawElementProviderSimple[]) null;
  }

  public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
  {
    // Items are tested in panel order, and the first whose screen rectangle holds the point wins;
    // a point on no item yields null.
    foreach (IRawElementProviderFragment embeddedFragmentRoot in this.GetEmbeddedFragmentRoots())
    {
      if (embeddedFragmentRoot.BoundingRectangle.Contains(x, y))
        return embeddedFragmentRoot;
    }
    return (IRawElementProviderFragment) null;
  }

  public IRawElementProviderFragment GetFocus()
  {
    // The selected item stands for the focused element; with nothing selected, no focus is
    // reported.
    foreach (ComboBoxItemProvider item in this.GetEmbeddedFragmentRoots())
    {
      if (item.IsSelected)
        return (IRawElementProviderFragment) item;
    }
    return (IRawElementProviderFragment) null;
  }

  public override void SetFocus()
  {
    // Focus moves to the first item, if there is one, not to the selected one.
    IRawElementProviderSimple[] embeddedFragmentRoots = this.GetEmbeddedFragmentRoots();
    if (embeddedFragmentRoots.Length == 0)
      return;
    (embeddedFragmentRoots[0] as ComboBoxItemProvider).SetFocus();
  }

  public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
  {
    // Only the vertical amount is used. The first argument to ScrollVertical is true for
    // decrements and the second is true for small steps, so SmallDecrement passes (true, true).
    // NoChange and the horizontal amount do nothing.
    switch (verticalAmount)
    {
      case ScrollAmount.LargeDecrement:
        this.view.ScrollVertical(true, false);
        break;
      case ScrollAmount.SmallDecrement:
        this.view.ScrollVertical(true, true);
        break;
      case ScrollAmount.LargeIncrement:
        this.view.ScrollVertical(false, false);
        break;
      case ScrollAmount.SmallIncrement:
        this.view.ScrollVertical(false, true);
        break;
    }
  }

  public void SetScrollPercent(double horizontalPercent, double verticalPercent)
  {
    // The horizontal percent is ignored, since the list reports no horizontal scrolling.
    this.view.PercentScrollVertical(verticalPercent);
  }

  public override IRawElementProviderFragmentRoot FragmentRoot
  {
    get
    {
      C1ComboBoxItemsForm itemsForm = this.itemsForm;
      return (IRawElementProviderFragmentRoot) itemsForm?.UiaElement;
    }
  }

  public bool CanSelectMultiple => false;

  public bool IsSelectionRequired => false;

  public double HorizontalScrollPercent => 0.0;

  public double VerticalScrollPercent => this.view.GetScrollPercentUia();

  public double HorizontalViewSize => 0.0;

  public double VerticalViewSize => this.view.GetScrollSizeUia();

  public bool HorizontallyScrollable => false;

  public bool VerticallyScrollable
  {
    get
    {
      return this.view.ScrollBars == ScrollBars.Vertical || this.view.ScrollBars == ScrollBars.Both;
    }
  }
}
