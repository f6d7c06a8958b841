/*
 * Serves as the abstract base for UI Automation providers over Element objects rather than window
 * controls. It answers the common properties from the element: enabled, focusable, visibility, its
 * type name, a fixed name and a screen rectangle. It also reports every element as both content
 * and control. Derived classes supply patterns and can override navigation, children and fragment
 * root, which all return null here. Refresh and Dispose only set one-way flags, so repeated calls
 * have no further effect.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Framework;
using C1.Win.Accessibility;
using C1.Win.GaldaZo.Localization;
using C1.Win.GaldaZo.UIAutomation;

internal abstract class ElementProviderBase : IRawElementProviderFragment, IRawElementProviderSimple, IDisposable, IRefreshable
{
  private Element element;
  private string name;
  private bool isInitialized;
  private bool isDisposed;

  public abstract object GetPatternProvider(int patternId);

  internal bool IsInitialized
  {
    get => this.isInitialized;
    private set => this.isInitialized = value;
  }

  internal bool IsDisposed
  {
    get => this.isDisposed;
    private set => this.isDisposed = value;
  }

  internal ElementProviderBase(Element element, string name)
  {
    // A null element is rejected at once, since the properties and SetFocus all read it.
    if (element == null)
      throw new Exception(Strings.MiscStrings.NullParameter);
    this.element = element;
    this.name = name;
  }

  public virtual void Refresh()
  {
    if (this.IsInitialized)
      return;
    this.IsInitialized = true;
  }

  public virtual void Dispose()
  {
    if (this.IsDisposed)
      return;
    this.IsDisposed = true;
  }

  public virtual object GetPropertyValue(int propertyId)
  {
    if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
      return (object) this.BoundingRectangle;
    if (propertyId == AutomationElementIdentifiers.ClassNameProperty.Id)
      return (object) ((object) this.element).GetType().ToString();
    if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id || propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
      return (object) true;
    if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
      return (object) this.element.Enabled;
    if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
      return (object) this.element.Focusable;
    // An invisible element is reported as offscreen; nothing here compares its position with the
    // screen.
    if (propertyId == AutomationElementIdentifiers.IsOffscreenProperty.Id)
      return (object) !this.element.Visible;
    // Any property not listed returns null, which tells UI Automation to fall back to its default.
    return propertyId == AutomationElementIdentifiers.NameProperty.Id ? (object) this.name : (object) null;
  }

  public virtual void SetFocus() => this.element.Focus();

  public virtual IRawElementProviderSimple[] GetEmbeddedFragmentRoots() => (IRawElementProviderSimple[]) null;

  public virtual int[] GetRuntimeId() => (int[]) null;

  public virtual IRawElementProviderFragment Navigate(NavigateDirection direction)
  {
    return (IRawElementProviderFragment) null;
  }

  public virtual Rect BoundingRectangle
  {
    get
    {
      if (this.element == null || this.element.Parent == null)
        return new Rect(0.0, 0.0, 0.0, 0.0);
      // Element bounds are relative to the parent, so the top-left corner is mapped through the
      // parent to screen coordinates. An element with no parent gets an empty rectangle at the
      // origin.
      System.Drawing.Point screen = this.element.Parent.PointToScreen(new System.Drawing.Point(this.element.Bounds.X, this.element.Bounds.Y));
      // Negative sizes are clamped to 0 because Rect rejects a negative width or height; bounds of
      // width -5 give width 0.
      double width = this.element.Bounds.Width >= 0 ? (double) this.element.Bounds.Width : 0.0;
      double height = this.element.Bounds.Height >= 0 ? (double) this.element.Bounds.Height : 0.0;
      return new Rect((double) screen.X, (double) screen.Y, width, height);
    }
  }

  public virtual IRawElementProviderSimple HostRawElementProvider => (IRawElementProviderSimple) null;

  public virtual IRawElementProviderFragmentRoot FragmentRoot
  {
    get => (IRawElementProviderFragmentRoot) null;
  }

  public virtual ProviderOptions ProviderOptions
  {
    get
    {
      return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;
    }
  }
}
