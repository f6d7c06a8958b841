using System.ComponentModel;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// A base component that keeps related data in schedule.
	/// </summary>
	[DesignerCategory("Data")]
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	public class StorageComponent : Component, System.ComponentModel.ISite
	{
		private IContainer components;

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageComponent"/> class.
		/// </summary>
		public StorageComponent()
		{
			// Required for Windows Form Designer support
			this.InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StorageComponent"/> class within the specified container.
		/// </summary>
		/// <param name="container"><see cref="System.ComponentModel.IContainer"/> component container.</param>
		public StorageComponent(IContainer container)
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			// The component is added to the container before initialization, so the container
			// disposes it. A null container throws here.
			this.InitializeComponent();
		}

		#region ISite Members

		[Browsable(false)]
		IComponent ISite.Component
		{
			get
			{
				// The ISite members let child components be sited on this one. The site names
				// itself as the component and offers no name and no services.
				return this;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		IContainer ISite.Container
		{
			get
			{
				return this.Container;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		bool ISite.DesignMode
		{
			get
			{
				return this.DesignMode;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the component is currently in design mode.
		/// </summary>
		protected internal new bool DesignMode
		{
			get
			{
				// Re-exposed as protected internal so other types in the assembly, such as
				// BaseStorage's site, can read design mode.
				return base.DesignMode;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		string ISite.Name
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		object System.IServiceProvider.GetService(System.Type serviceType)
		{
			return null;
		}

		#endregion

		override protected void Dispose(bool disposing)
		{
			// Owned components are released only on an explicit dispose, not from a finalizer.
			if (disposing && this.components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
