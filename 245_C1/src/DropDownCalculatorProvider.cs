/*
 * Exposes the drop-down calculator host to UI Automation as a Pane fragment root with no control
 * patterns. Its only child is the provider of the first NumericEditCalculator among its controls,
 * and that calculator also answers focus and hit-test queries. Its own fragment root is the owner
 * control's provider, whose embedded roots are searched to find this pane's siblings.
 */
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.UIAutomation;

internal class DropDownCalculatorProvider : UiaControl, IRawElementProviderFragmentRoot
{
  private DropDownCalculator calculator;

  internal DropDownCalculatorProvider(DropDownCalculator calculator)
    : base((Control) calculator)
  {
    this.calculator = calculator;
  }

  public override object GetPatternProvider(int patternId) => (object) null;

  public override object GetPropertyValue(int propertyId)
  {
    return propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id ? (object) ControlType.Pane.Id : base.GetPropertyValue(propertyId);
  }

  public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
  {
    // Stops at the first NumericEditCalculator found, so at most one child is reported; with none,
    // the array is empty.
    foreach (object control in this.calculator.Controls)
    {
      if (control is NumericEditCalculator numericEditCalculator)
        return new IRawElementProviderSimple[1]
        {
          (IRawElementProviderSimple) numericEditCalculator.UiaElement
        };
    }
    return new IRawElementProviderSimple[0];
  }

  public override IRawElementProviderFragment Navigate(NavigateDirection direction)
  {
    IRawElementProviderSimple[] embeddedFragmentRoots = this.FragmentRoot.GetEmbeddedFragmentRoots();
    int index = 0;
    // Locates this pane in the owner's roots. With roots [A, this], index is 1, so PreviousSibling
    // is A and NextSibling is null.
    while (index < embeddedFragmentRoots.Length && embeddedFragmentRoots[index] != this)
      ++index;
    switch (direction)
    {
      case NavigateDirection.Parent:
        return this.FragmentRoot;
      case NavigateDirection.NextSibling:
        return embeddedFragmentRoots.Length <= index + 1 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots[index + 1];
      case NavigateDirection.PreviousSibling:
        return index <= 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots[index - 1];
      default:
        return (IRawElementProviderFragment) null;
    }
  }

  // The form is the root of its calculator's fragment (the calculator's provider reads its siblings from it).
  public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
  {
    // Tests each child's screen rectangle, so only the numeric calculator can be hit and a point
    // outside it returns null.
    foreach (IRawElementProviderFragment child in this.GetEmbeddedFragmentRoots())
    {
      if (child.BoundingRectangle.Contains(x, y))
        return child;
    }
    return (IRawElementProviderFragment) null;
  }

  public IRawElementProviderFragment GetFocus()
  {
    foreach (object control in this.calculator.Controls)
    {
      // Unlike GetEmbeddedFragmentRoots, this checks every NumericEditCalculator, and one counts
      // only if ContainsFocus says it or a control inside it holds keyboard focus.
      if (control is NumericEditCalculator numericEditCalculator && numericEditCalculator.ContainsFocus)
        return (IRawElementProviderFragment) numericEditCalculator.UiaElement;
    }
    return (IRawElementProviderFragment) null;
  }

  public override IRawElementProviderFragmentRoot FragmentRoot
  {
    get
    {
      return (IRawElementProviderFragmentRoot) this.calculator.OwnerControl.UiaElement;
    }
  }
}
