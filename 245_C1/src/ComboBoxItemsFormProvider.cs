/*
 * Exposes a combo box's drop-down items form to UI Automation as a Pane with no control patterns.
 * Its one child is the provider of the form's item view, captured in the constructor, and hit
 * testing and focus are passed on to that view provider. The fragment root is the owner control's
 * provider, and sibling navigation searches that provider's embedded roots for this form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using C1.Win.Accessibility;
using C1.Win.GaldaZo;
using C1.Win.GaldaZo.UIAutomation;

internal class ComboBoxItemsFormProvider : UiaControl, IRawElementProviderFragmentRoot, IRawElementProviderFragment, IRawElementProviderSimple
{
  private C1ComboBoxItemsForm itemsForm;
  private ComboBoxXViewProvider viewProvider;

  internal ComboBoxItemsFormProvider(C1ComboBoxItemsForm itemsForm)
    : base((Control) itemsForm)
  {
    this.itemsForm = itemsForm;
    C1ComboBoxItemsForm.ComboBoxXView comboXView = this.itemsForm.ComboXView;
    // If the view or its provider does not exist yet, viewProvider stays null and the form reports
    // no children, no focus and no hit.
    if (comboXView == null || comboXView == null || comboXView.UiaElement == null)
      return;
    this.viewProvider = (ComboBoxXViewProvider) comboXView.UiaElement;
  }

  public override object GetPatternProvider(int patternId) => (object) null;

  public override object GetPropertyValue(int propertyId)
  {
    return propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id ? (object) ControlType.Pane.Id : base.GetPropertyValue(propertyId);
  }

  public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
  {
    return this.viewProvider != null ? new IRawElementProviderSimple[1]
    {
      (IRawElementProviderSimple) this.viewProvider
    } : new IRawElementProviderSimple[0];
  }

  public override IRawElementProviderFragment Navigate(NavigateDirection direction)
  {
    IRawElementProviderSimple[] embeddedFragmentRoots = this.FragmentRoot.GetEmbeddedFragmentRoots();
    int index = 0;
    // Finds this form's position among the root's children. With roots [A, this, B], index becomes
    // 1, so NextSibling gives B and PreviousSibling gives A. If the form is absent, index ends at
    // the array length.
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

  public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
  {
    // The view's bounds are checked first, so a point outside the list returns null without asking
    // any item.
    return this.viewProvider != null && this.viewProvider.BoundingRectangle.Contains(x, y) ? this.viewProvider.ElementProviderFromPoint(x, y) : (IRawElementProviderFragment) null;
  }

  public IRawElementProviderFragment GetFocus()
  {
    return this.viewProvider != null ? this.viewProvider.GetFocus() : (IRawElementProviderFragment) null;
  }

  public override void SetFocus()
  {
    ComboBoxXViewProvider viewProvider = this.viewProvider;
    if (viewProvider == null)
      return;
    viewProvider.SetFocus();
  }

  public override IRawElementProviderFragmentRoot FragmentRoot
  {
    get => (IRawElementProviderFragmentRoot) this.itemsForm.OwnerControl.UiaElement;
  }
}
