using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Win.NormeRel.Internal;

/// <summary>
/// Hosts the WebBrowser ActiveX control and wraps some of its functionality
/// in a .NET-friendly manner.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)] 
internal class WebBrowserAxHost: AxHost
{

	/// <summary>
	/// The CLSID of WebBrowser, used by AxHost to actually create the activeX
	/// control
	/// </summary>
	public WebBrowserAxHost(): base("8856f961-340a-11d0-a96b-00c04fd705a2")
	{
	}

	#region AxHost overrides

	/// <summary>
	/// Called to give the control a pointer to its native object in its required
	/// format (no, you don't want to try Marshal.GetObjectForIUnknown on it)
	/// </summary>
	protected override void AttachInterfaces()
	{
		try 
		{ 
			// If the control is not yet available, m_Browser stays null and the wrapper members
			// throw InvalidActiveXStateException instead.
			m_Browser = (IWebBrowser2)this.GetOcx(); 
		}
		catch(Exception)
		{
		}
	}

	#endregion

	#region ActiveX interface wrapper

	public virtual void Navigate ( string URL, ref object flags, ref object targetFrameName, ref object postData, ref object headers) 
	{
		if (m_Browser == null)
			throw new InvalidActiveXStateException("Navigate", ActiveXInvokeKind.MethodInvoke);
		m_Browser.Navigate(URL, ref flags, ref targetFrameName, ref postData, ref headers);
	}

	public object Document
	{
		get
		{
			// Unlike the other members there is no null check here, so a missing browser gives a
			// NullReferenceException.
			return m_Browser.Document;
		}
	}
	
	public virtual void Navigate ( string URL) 
	{
		if (m_Browser == null)
			throw new InvalidActiveXStateException("Navigate", ActiveXInvokeKind.MethodInvoke);
		// One null object is passed for all four optional arguments, each by reference.
		object o = null;
		m_Browser.Navigate( URL, ref o, ref o, ref o, ref o);
	}
	
	internal virtual tagREADYSTATE ReadyState
	{
		get
		{
			if (m_Browser == null)
				throw new InvalidActiveXStateException("ReadyState", ActiveXInvokeKind.PropertyGet);
			return (tagREADYSTATE)m_Browser.ReadyState;
		}
	}

	#endregion

	/// <summary>
	/// Handle the parent change to make sure host control parent and host parent
	/// are in sync
	/// </summary>
	protected override void OnParentChanged(EventArgs e)
	{
		base.OnParentChanged(e);
		Control parent = this.Parent;
		// The old parent is asked to lay out again when the host moves, so it reflects the
		// removal.
		if (parent != this.m_PreviousParent)
		{
			if (this.m_PreviousParent != null)
				this.m_PreviousParent.PerformLayout();
			this.m_PreviousParent = parent;
		}
	}

	// Maintained to work around a problem with AxHost
	private Control m_PreviousParent = null;

	/// <summary>
	/// The WebBrowser's native control
	/// </summary>
	private C1.Win.NormeRel.Internal.IWebBrowser2 m_Browser;
}
