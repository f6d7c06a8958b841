/*
 * Designer for the C1SizerLight component. When the component is dropped onto a Form that it can
 * extend, the designer turns on auto-resize for that Form inside a designer transaction. It
 * listens for ComponentAdded from IComponentChangeService, acts only when the added component is
 * this sizer, and unsubscribes in Dispose. It also adds an About verb.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Win.C1Sizer;
using C1.Win.C1Sizer.Localization;

internal class SizerLightDesigner : ComponentDesigner
{
  C1SizerLight _sizer;
  IComponentChangeService _cs;

  public override void Initialize(IComponent component)
  {
    // The direct cast throws if the component is not a C1SizerLight.
    _sizer = (C1SizerLight)component;
    base.Initialize(component);
    _cs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
    if (_cs != null)
    {
      // when this component is added to a form in the designer, ensure that
      // C1SizerLight can resize that form.
      _cs.ComponentAdded += new ComponentEventHandler(cs_ComponentAdded);
    }

    string aboutDesignerVerb = String.Format(DesignStrings.AboutSizer, component.GetType().Name);
    Verbs.Add(new DesignerVerb(aboutDesignerVerb, ShowAboutBox));
  }

  protected override void Dispose(bool disposing)
  {
    // Detaches the handler so the change service no longer calls into a disposed designer.
    if (disposing && _cs != null)
      _cs.ComponentAdded -= new ComponentEventHandler(cs_ComponentAdded);
    base.Dispose(disposing);
  }

  void cs_ComponentAdded(object sender, ComponentEventArgs e)
  {
    // ComponentAdded fires for every component added to the host, so every component other than
    // this sizer is ignored.
    if (e.Component != _sizer)
      return;
    IDesignerHost host = GetService(typeof(IDesignerHost)) as IDesignerHost;
    if (host == null)
      return;
    System.Windows.Forms.Form f = host.RootComponent as System.Windows.Forms.Form;
    if (f == null)
      return;
    if (!((System.ComponentModel.IExtenderProvider)_sizer).CanExtend(f))
      return;

    // The changing and changed calls around SetAutoResize let the designer serialize and undo the
    // new value. If SetAutoResize throws, the using block disposes the transaction without Commit,
    // which cancels it.
    using (DesignerTransaction tx = host.CreateTransaction("SetAutoResize"))
    {
      _cs.OnComponentChanging(f, null);
      _sizer.SetAutoResize(f, true);
      _cs.OnComponentChanged(f, null, null, null);
      tx.Commit();
    }
  }

  void ShowAboutBox(object sender, EventArgs e)
  {
    ((C1SizerLight)Component).ShowAboutBox();
  }
}
