/*
 * Designs command components, including commands that are themselves bar hosts. The designer
 * shadows Visible: the component is kept visible on the design surface while the grid edits a
 * designer-held value, and GetVisibility reports that value to bars. Component changes refresh
 * every linked bar and move a detached control off a bar to the holder's owner. Removing a command
 * detaches it from its control, its holder and every link that uses it.
 */
namespace C1.Win.CalviNix.Design
{
	using C1.Win.CalviNix;
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;


	internal class CalviNixDesigner : ComponentDesigner, IInheritanceInfo
	{
		/// <summary>
		/// Cached once in Initialize: whether the command is itself a bar host.
		/// </summary>
		private bool _componentIsBar;
		protected IDesignerHost				_designerHost;
		private IComponentChangeService	_componentChangeService;
		/// <summary>
		/// When true, OnComponentChanged skips all bar refreshes.
		/// </summary>
		protected bool _suppressRefresh;

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		public override void Initialize (IComponent component)
		{
			base.Initialize (component);
			_componentIsBar = Component is ICommandBarHost;

			_designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
			_componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

			if(_componentChangeService != null)
			{
				_componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
			}

			if(_designerHost != null)
			{
				// While the host is loading, SetOwner waits for LoadComplete; otherwise it runs at
				// once.
				if(_designerHost.Loading)
				{
					_designerHost.LoadComplete += new EventHandler(OnDesignerHostLoadComplete);
				}
				else
				{
					BarDesignHelper.SetOwner(Component as CalviNix, _componentChangeService);
				}
			}
			// The component's own Visible is copied into the designer shadow and then forced true,
			// so the control stays visible on the design surface while the grid edits the shadow
			// value.
			Visible = ((CalviNix)component).Visible;
			((CalviNix)component).Visible = true;
		}

		protected override void Dispose (bool disposing)
		{
			if(_componentChangeService != null)
			{
				_componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
				_componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				_componentChangeService = null;
			}

			_designerHost = null;

			base.Dispose (disposing);
		}

		/// <summary>
		/// Exposes the designer's inheritance attribute through the interface.
		/// </summary>
		InheritanceAttribute IInheritanceInfo.InheritanceAttribute
		{
			get { return this.InheritanceAttribute; }
		}

		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			base.InitializeNewComponent (defaultValues);
			// A new bar host with no links gets one link added.
			if (_componentIsBar && ((ICommandBarHost) Component).CommandLinks.Count == 0)
				BarDesignHelper.AddLink(Component as ICommandBarHost);
		}


		#region Event Handler

		private void OnDesignerHostLoadComplete (object sender, EventArgs e)
		{
			if(_designerHost == null)
				return;
			BarDesignHelper.SetOwner(Component as CalviNix, _componentChangeService);
			// The handler detaches itself, so this SetOwner runs once after loading.
			_designerHost.LoadComplete -= new EventHandler(OnDesignerHostLoadComplete);
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Component != Component) return;

			// When the hosted Control is swapped for a different object, the previous control is
			// rehomed.
			if (e.Member != null && e.Member.Name == "Control" && e.NewValue!=e.OldValue)
				_findNewControlParent(e.OldValue as Control);

			if (!_suppressRefresh)
			{
				// Each linked bar whose collection manager is not suppressing refresh is redrawn,
				// followed by the command itself if it is a bar.
				C1Stack links = ((CalviNix)Component).LinkedCommandLinks;
				for (int i=0; i<links.Count; i++) 
				{
					CalviNixLink cl = links[i] as CalviNixLink;
					if (cl.Bar != null && cl.Bar.CollectionManager != null && !cl.Bar.CollectionManager.SuppressRefresh)
						cl.Bar.Refresh();
				}
				if (_componentIsBar && !((ICommandBarHost) Component).CollectionManager.SuppressRefresh)
					((ICommandBarHost) Component).Refresh();
			}
		}

		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component == Component) 
			{
				if (Component is CalviNixControl)
					((CalviNixControl)Component).Control = null;

				if (_componentIsBar)
				{
					((ICommandBarHost)Component).OwnerContainer.ClearErrors();
					// Undocking applies only to commands still present in the registry.
					if (ComponentRegistry.Instance.Contains(Component))
						((ICommandBarHost)Component).SetDockable(false);
					BarDesignHelper.SuppressImage(_designerHost, Component);
				}

				// Passing false means no holder is created when none exists; the command is
				// removed from the holder's list only if one is found.
				CalviNixHolder ch = BarDesignHelper.GetCommandHolder(Component, false);
				if (ch != null)
					ch.Commands.Remove(Component);

				CalviNix c = (CalviNix) Component;
				// Walks backwards, so indices stay valid should clearing a link's Command drop
				// that link from LinkedCommandLinks.
				for (int i=c.LinkedCommandLinks.Count-1; i>=0; i--) 
				{
					CalviNixLink cl = c.LinkedCommandLinks[i] as CalviNixLink;
					if (cl != null)
						TypeDescriptor.GetProperties(cl)["Command"].SetValue(cl, null);
				}
			}
		}

		public override ICollection AssociatedComponents
		{
			get	{return BarDesignHelper.GetAssociatedComponents(Component);}
		}

		public override DesignerVerbCollection Verbs
		{
			get { return BarDesignHelper.GetVerbs(Component); }
		}

		#endregion

		/// <summary>
		/// Gets or sets the design-time visibility of the command.
		/// </summary>
		/// <returns>
		/// True if this command is visible at design time, false otherwise.
		/// </returns>
		public bool Visible
		{
			// Without a stored shadow value, a command counts as visible.
			get {return ShadowProperties.Contains("Visible") ? (bool) ShadowProperties["Visible"] : true;}
			set 
			{
				ShadowProperties["Visible"] = value;
				foreach (CalviNixLink cl in ((CalviNix)Component).LinkedCommandLinks)
					if (cl.Bar != null && cl.Bar.CollectionManager != null && !cl.Bar.CollectionManager.SuppressRefresh)
						cl.Bar.Refresh();
			}
		}

		protected override void PreFilterProperties(IDictionary props)
		{
			base.PreFilterProperties (props);

			// Replaces the Visible descriptor with one declared on the designer type with the same
			// attributes. Property grid reads and writes then go to the designer's Visible and its
			// shadow value instead of the component.
			props["Visible"] = TypeDescriptor.CreateProperty(GetType(), (PropertyDescriptor)props["Visible"]);
		}

		private void _findNewControlParent(Control c)
		{
			// The old control is moved only inside a designer transaction and only while still
			// parented to a bar host. It is then reparented to the holder's Owner at the origin
			// through its descriptors.
			if (c == null || c.IsDisposed)
				return;
			if (_designerHost == null || !_designerHost.InTransaction)
				return;

			if (!(c.Parent is ICommandBarHost))
				return;
			CalviNixHolder ch = BarDesignHelper.GetCommandHolder(Component, false);
			if (ch != null)
			{
				PropertyDescriptorCollection coll = TypeDescriptor.GetProperties(c);
				coll["Parent"].SetValue(c, ch.Owner);
				coll["Location"].SetValue(c, Point.Empty);
			}
		}


		#region Internal interface

		// Get the "root" designer associated with cmd.
		internal static CalviNixDesigner GetCalviNixDesigner(CalviNix cmd)
		{
			// Returns null when the command is null, unsited, or its site offers no designer host.
			if (cmd == null || cmd.Site == null)
				return null;

			IDesignerHost dh = cmd.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (dh == null)
				return null;
			return dh.GetDesigner(cmd) as CalviNixDesigner;
		}


		internal static bool GetVisibility(CalviNixLink cl)
		{
			// The shadow visibility wins only when a designer exists for the link's command and
			// the relevant ShowInvisibleItems flag is off. The root bar designer supplies that
			// flag if there is one, otherwise the bar's holder does. In every other case the
			// link's own Visible is returned.
			CalviNixDesigner cd = GetCalviNixDesigner(cl.Command);
			if (cd != null) 
			{
				RootBarDesigner rbd = RootBarDesigner.GetBarDesigner(cl.Bar.RootBar);
				if (rbd != null)
				{
					if (!rbd.ShowInvisibleItems)
						return cd.Visible;
				}
				else 
				{
					CalviNixHolder ch = CalviNixHolder.GetHolder(cl.Bar);
					if (ch != null && !ch.ShowInvisibleItems)
						return cd.Visible;
				}
			}
			return cl.Visible;
		}


		#endregion
	}
}
