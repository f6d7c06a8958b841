/*
 * Exposes the numeric calculator panel to UI Automation as a Pane named NumericEditCalculator with
 * no control patterns. Its children are the providers of its visible C1Label and C1Button
 * controls, gathered fresh on every call in control order. It sits under the DropDownCalculator
 * that holds it, and siblings are found by searching that parent's embedded roots for this
 * provider.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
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
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.UIAutomation;

internal class NumericEditCalculatorProvider : UiaControl
{
  private NumericEditCalculator calculator;

  public NumericEditCalculatorProvider(NumericEditCalculator calculator)
    : base((Control) calculator)
  {
    this.calculator = calculator;
  }

  public override object GetPatternProvider(int patternId) => (object) null;

  public override object GetPropertyValue(int propertyId)
  {
    if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
      return (object) ControlType.Pane.Id;
    // The name is a fixed string rather than text taken from the control.
    return propertyId == AutomationElementIdentifiers.NameProperty.Id ? (object) "NumericEditCalculator" : base.GetPropertyValue(propertyId);
  }

  public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
  {
    List<IRawElementProviderSimple> simpleList = new List<IRawElementProviderSimple>();
    foreach (Control control in this.calculator.Controls)
    {
      // Hidden labels and buttons are left out, and controls of any other type are ignored, so the
      // child list changes as controls are shown or hidden.
      if (control is C1Label c1Label && control.Visible)
        simpleList.Add(c1Label.UiaElement);
      else if (control is C1Button c1Button && control.Visible)
        simpleList.Add(c1Button.UiaElement);
    }
    return simpleList.ToArray();
  }

  public override IRawElementProviderFragment Navigate(NavigateDirection direction)
  {
    IRawElementProviderSimple[] embeddedFragmentRoots1 = this.GetEmbeddedFragmentRoots();
    // A missing root gives an empty list, so both sibling directions return null instead of
    // failing.
    IRawElementProviderSimple[] embeddedFragmentRoots2 = this.FragmentRoot?.GetEmbeddedFragmentRoots() ?? new IRawElementProviderSimple[0];
    int index = 0;
    while (index < embeddedFragmentRoots2.Length && embeddedFragmentRoots2[index] != this)
      ++index;
    switch (direction)
    {
      case NavigateDirection.Parent:
        return this.FragmentRoot;
      case NavigateDirection.NextSibling:
        return embeddedFragmentRoots2.Length <= index + 1 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots2[index + 1];
      case NavigateDirection.PreviousSibling:
        return index <= 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) embeddedFragmentRoots2[index - 1];
      case NavigateDirection.FirstChild:
        IRawElementProviderSimple[] elementProviderSimpleArray1 = embeddedFragmentRoots1;
        // First and last child come from the list of visible labels and buttons; with none
        // visible, both return null.
        return elementProviderSimpleArray1.Length == 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) elementProviderSimpleArray1[0];
      case NavigateDirection.LastChild:
        IRawElementProviderSimple[] elementProviderSimpleArray2 = embeddedFragmentRoots1;
        return elementProviderSimpleArray2.Length == 0 ? (IRawElementProviderFragment) null : (IRawElementProviderFragment) elementProviderSimpleArray2[elementProviderSimpleArray2.Length - 1];
      default:
        return (IRawElementProviderFragment) null;
    }
  }

  public override IRawElementProviderFragmentRoot FragmentRoot
  {
    get
    {
      // The parent is cast to DropDownCalculator, so a panel with no parent gives a null root, and
      // a parent of another type throws InvalidCastException.
      DropDownCalculator parent = (DropDownCalculator) this.calculator.Parent;
      return (IRawElementProviderFragmentRoot) parent?.UiaElement;
    }
  }
}
