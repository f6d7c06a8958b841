using System;
using System.ComponentModel;

namespace C1.MisaVia
{
	/// <summary>
	/// Hidden component that acts as its own site.
	/// </summary>
	[ToolboxItem(false)]
	[DesignerCategory("Data")]
	[DesignTimeVisible(false)]
	public class StorageComponent : Component, ISite, IServiceProvider
	{
		private IContainer components;

		/// <summary>
		/// Creates a new instance of the StorageComponent class.
		/// </summary>
		public StorageComponent()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Creates a new instance of the StorageComponent class.
		/// </summary>
		/// <param name="container">The container to add the component to.</param>
		public StorageComponent(IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new Container();
		}

		[Browsable(false)]
		IComponent ISite.Component
		{
			get { return this; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		IContainer ISite.Container
		{
			get { return Container; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool ISite.DesignMode
		{
			get { return DesignMode; }
		}

		protected internal new bool DesignMode
		{
			get
			{
				return base.DesignMode;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		string ISite.Name
		{
			get { return null; }
			set { }
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
