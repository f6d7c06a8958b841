/*
 * A Delete menu command for the component tray. Invoking it takes the selected components that the
 * tray accepts, clears the selection, then has the designer host destroy each one. When the
 * provider or host is missing, it does nothing. Most status getters call QueryStatus first, and a
 * suspend counter can hold back change notifications.
 */
using System;
using System.ComponentModel.Design;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;

internal static partial class TrayCommands
{
	internal partial class DeleteComponentCommand : MenuCommand
	{
		private IServiceProvider serviceProvider;
		private int updateCount;
		private ComponentTray traySvc;

		/// <summary>
		/// The base gets a null handler, so invocation runs only through the Invoke overrides,
		/// which call OnCommandInvoke directly.
		/// </summary>
		public DeleteComponentCommand(IServiceProvider serviceProvider, ComponentTray traySvc) : base(null, StandardCommands.Delete)
		{
			this.serviceProvider = serviceProvider;
			this.traySvc = traySvc;
		}

		protected IServiceProvider GetServiceProvider()
		{
			return serviceProvider;
		}

		protected ComponentTray GetComponentTray()
		{
			return traySvc;
		}
		
		/// <summary>
		/// Never returns null: a missing provider, a missing selection service or a null selection
		/// all yield an empty array, so callers can enumerate the result directly.
		/// </summary>
		protected ICollection GetSelectedComponents()
		{
			if (this.GetServiceProvider() != null)
			{
				ISelectionService selectSvc = (ISelectionService)GetServiceProvider().GetService(typeof(ISelectionService));
				if (selectSvc != null)
				{
					ICollection c = selectSvc.GetSelectedComponents();
					if (c != null)
					{
						return c;
					}
				}
			}
			
			return new object[0];
		}
		
		/// <summary>
		/// Without a selection service the selection is left unchanged, but the tray components are
		/// still destroyed.
		/// </summary>
		private void OnCommandInvoke(object sender, EventArgs e)
		{
			if (GetServiceProvider() == null)
			{
				return;
			}
			IDesignerHost host = (IDesignerHost)GetServiceProvider().GetService(typeof(IDesignerHost));
			if (host == null)
			{
				return;
			}

			// Copy the selected compoents to an ArrayList to avoid side-effects
			// going from MenuCommand to the tray.
			//
			ArrayList componentsCopy = GetTrayComponents();

			// Let the selection service know that we deleted all of the selected
			// components.
			//
			ISelectionService selectSvc = (ISelectionService)GetServiceProvider().GetService(typeof(ISelectionService));
			if (selectSvc != null)
			{
				selectSvc.SetSelectedComponents(new object[0]);
			}

			// Chuck'em!
			//
			foreach(object obj in componentsCopy)
			{
				host.DestroyComponent((IComponent)obj);
			}
		}


		public override void Invoke()
		{
			OnCommandInvoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Checked, OleStatus, Supported and Visible each call QueryStatus(false) before returning
		/// the base value; Enabled and Properties do not.
		/// </summary>
		public override bool Checked
		{
			get
			{
				QueryStatus(false);
				return base.Checked;
			}
			set {base.Checked = value;}
		}

		public override bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set { base.Enabled = value; }
		}

		
		public override int OleStatus
		{
			get
			{
				QueryStatus(false);
				return base.OleStatus;
			}
		}
		
		public override System.Collections.IDictionary Properties
		{
			get
			{
				return base.Properties;
			}
		}

		public override bool Supported
		{
			get
			{
				QueryStatus(false);
				return base.Supported;
			}
			set { base.Supported = value; }
		}
		
		public override bool Visible
		{
			get
			{
				QueryStatus(false);
				return base.Visible;
			}
			set {base.Visible = value; }
		}

		/// <summary>
		/// While the count is above zero, notifications are dropped rather than queued, so
		/// DecrementSuspend raises nothing afterwards.
		/// </summary>
		protected override void OnCommandChanged(EventArgs e)
		{
			if (!IsSuspended)
			{
				base.OnCommandChanged(e);
			}
		}

		/// <summary>
		/// The argument is ignored.
		/// </summary>
		public override void Invoke(object arg)
		{
			Invoke();
		}

		protected void IncrementSuspend()
		{
			updateCount++;
		}

		/// <summary>
		/// Clamped at zero, so an unmatched call cannot drive the count negative.
		/// </summary>
		protected void DecrementSuspend()
		{
			if (updateCount > 0)
			{
				updateCount--;
			}
		}

		protected bool IsSuspended {get{ return (updateCount > 0);}}

		protected bool HasTrayComponents()
		{
			ICollection components = GetSelectedComponents();

			foreach(object obj in components)
			{
				if (IsTrayComponent2(obj))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Keeps the selected objects that pass IsTrayComponent2, in enumeration order.
		/// </summary>
		protected ArrayList GetTrayComponents()
		{
			ICollection components = GetSelectedComponents();
			ArrayList selComps = new ArrayList(components.Count);

			foreach(object obj in components)
			{
				if (IsTrayComponent2(obj))
				{
					selComps.Add(obj);
				}
			}

			return selComps;
		}

		protected bool IsTrayComponent2(object obj)
		{
			// False when no tray was supplied or the object is not an IComponent; otherwise the
			// tray decides.
			return ((GetComponentTray() != null) && (obj is IComponent) &&  GetComponentTray().IsTrayComponent((IComponent)obj));
		}
	}
}
