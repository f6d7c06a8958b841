/*
 * Exposes a C1ComboBox to UI Automation as a ComboBox control with the ExpandCollapse pattern.
 * Attach hooks the box's drop-down opened and closed events so that each change raises an
 * ExpandCollapseState property event, and Detach unhooks them; both return early when the step is
 * already done. Expand and Collapse drive the box directly, and the state is read from
 * DroppedDown. While the list is open, the items form's provider is added to the embedded roots so
 * clients can reach the list.
 */
using System;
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
using C1.Win.GaldaZo.UIAutomation;

internal class ComboBoxDropDownProvider : UiaDropDownControl, IExpandCollapseProvider
{
  private C1ComboBox comboBox;

  internal ComboBoxDropDownProvider(C1ComboBox comboBox)
    : base(comboBox)
  {
    this.comboBox = comboBox;
  }

  internal override void Attach()
  {
    if (this.IsAttached)
      return;
    this.comboBox.DropDownClosed += new DropDownClosedEventHandler(this.OnDropDownStateChanged);
    this.comboBox.DropDownOpened += new EventHandler(this.OnDropDownStateChanged);
    base.Attach();
  }

  internal override void Detach()
  {
    if (this.IsDetached)
      return;
    this.comboBox.DropDownClosed -= new DropDownClosedEventHandler(this.OnDropDownStateChanged);
    this.comboBox.DropDownOpened -= new EventHandler(this.OnDropDownStateChanged);
    base.Detach();
  }

  private void OnDropDownStateChanged(object sender, EventArgs e)
  {
    // Only Collapsed (0) and Expanded (1) are ever reported, so 1 minus the current value gives
    // the prior state: after opening, the state is Expanded (1) and the old value sent is
    // Collapsed (0).
    ExpandCollapseState expandCollapseState = (ExpandCollapseState) (1 - (int) this.ExpandCollapseState);
    this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(ExpandCollapsePatternIdentifiers.ExpandCollapseStateProperty, (object) expandCollapseState, (object) this.ExpandCollapseState));
  }

  public override object GetPatternProvider(int patternId)
  {
    return patternId == ExpandCollapsePatternIdentifiers.Pattern.Id ? (object) this : base.GetPatternProvider(patternId);
  }

  public override object GetPropertyValue(int propertyId)
  {
    return propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id ? (object) ControlType.ComboBox.Id : base.GetPropertyValue(propertyId);
  }

  public override IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
  {
    List<IRawElementProviderSimple> simpleList = new List<IRawElementProviderSimple>();
    simpleList.AddRange((IEnumerable<IRawElementProviderSimple>) base.GetEmbeddedFragmentRoots() ?? new IRawElementProviderSimple[0]);
    // The open list's provider is listed only while the box is dropped down, and it comes after
    // any roots from the base.
    if (this.comboBox.DroppedDown)
      simpleList.Add((this.comboBox.DropDownForm as C1ComboBoxItemsForm).UiaElement);
    return simpleList.ToArray();
  }

  public void Expand() => this.comboBox.OpenDropDown();

  public void Collapse() => this.comboBox.CloseDropDown();

  public ExpandCollapseState ExpandCollapseState
  {
    get
    {
      return !this.comboBox.DroppedDown ? ExpandCollapseState.Collapsed : ExpandCollapseState.Expanded;
    }
  }
}
