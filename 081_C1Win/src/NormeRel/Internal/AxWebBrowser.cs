/*
 * Hosts an ActiveX control through AxHost and forwards navigation and ready-state queries to the
 * IWebBrowser2 interface it exposes. AttachInterfaces captures that interface once the control
 * exists. Until then, Navigate and ReadyState throw InvalidActiveXStateException. A change of
 * parent also makes the former parent lay out again.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{   
  [ComVisible(false)]
  internal class AxWebBrowser : AxHost
  {   
    private IWebBrowser2 ocx;

    /// <summary>
    /// AxHost creates the ActiveX object from this class id string.
    /// </summary>
    public AxWebBrowser() : base("8856f961-340a-11d0-a96b-00c04fd705a2")
    {
    }
    
  
    protected override void AttachInterfaces() 
    {
      // If GetOcx fails or the cast fails, the exception is swallowed and ocx stays null, so later
      // Navigate and ReadyState calls throw instead.
      try 
      {
        this.ocx = (IWebBrowser2)GetOcx();
      }
      catch 
      {
      }
    }
        
    public virtual void Navigate(string uRL, ref object flags, ref object targetFrameName, ref object postData, ref object headers) 
    {
      if (this.ocx == null) 
      {
        throw new AxHost.InvalidActiveXStateException("Navigate", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      this.ocx.Navigate(uRL, ref flags, ref targetFrameName, ref postData, ref headers);
    }
    
    public object Document 
    {
      get 
      {
        return this.ocx.Document;
      }
    }
    
    public virtual void Navigate(string uRL) 
    {
      if (this.ocx == null) 
      {
        throw new AxHost.InvalidActiveXStateException("Navigate", AxHost.ActiveXInvokeKind.MethodInvoke);
      }
      // One null object is passed by ref for flags, target frame, post data and headers alike.
      object obj = null;
      this.ocx.Navigate(uRL, ref obj, ref obj, ref obj, ref obj);
    }
    
    internal virtual tagREADYSTATE ReadyState 
    {
      get 
      {
        if (this.ocx == null) 
        {
          throw new AxHost.InvalidActiveXStateException("ReadyState", AxHost.ActiveXInvokeKind.PropertyGet);
        }
        return this.ocx.ReadyState;
      }
    }

    private Control _parent = null;
    protected override void OnParentChanged(EventArgs e)
    {
      base.OnParentChanged(e);

      Control parent = this.Parent;
      // The former parent is asked to lay out again only when the parent really differs, not on
      // every notification.
      if (parent != _parent)
      {
        if (_parent != null)
          _parent.PerformLayout();
        _parent = parent;
      }
    }
  }

}
