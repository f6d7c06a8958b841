using System.Linq;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Automation;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Automation.Provider;

namespace C1.Xaml.Automation
{
  /// <summary>
  /// Represents an automation peer for a TabItem object.
  /// </summary>
  public class C1TabItemAutomationPeer : FrameworkElementAutomationPeer, ISelectionItemProvider, IScrollItemProvider
  {
    /// <summary>
    /// Held as dynamic so Header, IsSelected and Parent resolve at run time on whatever owner is
    /// passed; a member the owner lacks fails only when called.
    /// </summary>
    private dynamic _owner;
    /// <summary>
    /// Initializes a new instance of the <see cref="C1TabItemAutomationPeer"/> class.
    /// </summary>
    /// <param name="owner">
    /// The <see cref="T:Windows.UI.Xaml.FrameworkElement"/> that is associated with this <see cref="T:Windows.UI.Xaml.Automation.Peers.AutomationPeer"/>. 
    /// </param>
    public C1TabItemAutomationPeer(FrameworkElement owner)
      : base(owner)
    {
      _owner = owner;
    }

    // Summary:
    //    Returns the control type for the element that is associated with the UI Automation
    //    peer. 
    protected override AutomationControlType GetAutomationControlTypeCore()
    {
      return AutomationControlType.TabItem;
    }

    //
    // Summary:
    //     Gets the name of the type of the element that is associated with this peer.
    //
    // Returns:
    //     The type name of the owner element.
    protected override string GetClassNameCore()
    {
      return _owner.GetType().Name;
    }

    // Summary:
    //    Gets the control pattern that is associated with the specified Windows.UI.Xaml.Automation.Peers.PatternInterface.
    // Parameters:
    //  patternInterface:
    //    A value of the enumeration.
    // Returns:
    //  The object that supports the control pattern, or null if unsupported.
    protected override object GetPatternCore(PatternInterface patternInterface)
    {
      // Both patterns are served by this peer itself, so one object answers either request.
      if (patternInterface == PatternInterface.ScrollItem)
      {
        return this;
      }

      if (patternInterface == PatternInterface.SelectionItem)
      {
        return this;
      }

      return base.GetPatternCore(patternInterface);
    }
    // Summary:
    //  Gets the text label of the AutomationPeer, for example the header of a TabItem.
    // Returns:
    //  The text label.
    protected override string GetNameCore()
    {
      // A non-string Header, such as an element, yields an empty name rather than its text.
      return _owner.Header as string ?? string.Empty;
    }

    void ISelectionItemProvider.AddToSelection()
    {
      Select(true);
    }

    bool ISelectionItemProvider.IsSelected
    {
      get { return _owner.IsSelected; }
    }

    IRawElementProviderSimple ISelectionItemProvider.SelectionContainer
    {
      get
      {
        // The tab container is taken to be the item's Parent; if that parent has no automation
        // peer, p is null and the container reported follows from a null peer.
        FrameworkElementAutomationPeer p = FrameworkElementAutomationPeer.FromElement(TabControlParent);

        return ProviderFromPeer(p);
      }
    }

    /// <summary>
    /// Deselecting only clears IsSelected on this item; no other tab is chosen in its place.
    /// </summary>
    void ISelectionItemProvider.RemoveFromSelection()
    {
      Select(false);
    }

    void ISelectionItemProvider.Select()
    {
      Select(true);
    }

    void IScrollItemProvider.ScrollIntoView()
    {
      // Bound at run time, so this throws if the parent has no ScrollIntoView taking the owner.
      TabControlParent.ScrollIntoView(_owner);
    }

    private void Select(bool value = true)
    {
      _owner.IsSelected = value;
    }

    private dynamic TabControlParent
    {
      get
      {
        return _owner.Parent;
      }
    }
  }
}
