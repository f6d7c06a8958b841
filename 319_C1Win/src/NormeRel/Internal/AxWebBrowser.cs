using System;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// This class acts as a wrapper for the AxHost class, thus exposing the ActiveX control
	/// as a .NET component. We will need this wrapper to manipulate the control as we need.
	/// </summary>
	[ComVisible(false)]
	internal class AxWebBrowser : AxHost
	{
		/// <summary>
		/// Stays null if the cast in AttachInterfaces fails, and every member below checks for
		/// that.
		/// </summary>
		private IWebBrowser2 ocx;
		/// <summary>
		/// Last known parent, kept so the old one can be re-laid out once the control moves.
		/// </summary>
		private Control parent;

		public AxWebBrowser() : base("8856f961-340a-11d0-a96b-00c04fd705a2")
		{
		}

		// Called by the base class' constructor after the underlying ActiveX control
		// is created, to set up the managed wrapper for it.
		protected override void AttachInterfaces()
		{
			try 
			{
				// Any failure here is swallowed, so the caller learns about it only later, when a
				// member throws InvalidActiveXStateException.
				ocx = (IWebBrowser2) GetOcx();
			}
			catch (Exception)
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
				// Has no null check, so this throws NullReferenceException rather than
				// InvalidActiveXStateException when no ocx is attached.
				return ocx.Document;
			}
		}

		public virtual void Navigate(string uRL)
		{
			if (this.ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("Navigate", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// The same null object is passed by ref for all four optional arguments.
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

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			Control parent = Parent;
			// Only the parent being left is re-laid out, which updates its layout once the control
			// is gone.
			if (parent != this.parent)
			{
				if (this.parent != null)
					this.parent.PerformLayout();
				this.parent = parent;
			}
		}
	}
}
