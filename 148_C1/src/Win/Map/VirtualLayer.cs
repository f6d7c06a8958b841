using C1.Win.Map.Rendering;
using System.ComponentModel;

namespace C1.Win.Map
{
	/// <summary>
	/// Contains a collection of <see cref="MapVector"/> that represents
	/// real-world objects in map virtualization.
	/// </summary>
	public class VirtualLayer : VectorLayerBase
	{
		private IMapVirtualSource _itemsSource;
		private readonly MapSlicesCollection _slices = new MapSlicesCollection();
		private VirtualLayerUpdater _updater;

		/// <summary>
		/// Initializes a new instance of the <see cref="VirtualLayer"/> class.
		/// </summary>
		public VirtualLayer()
		{
			// The layer listens to its own slices, so adding or removing a slice raises change
			// notifications through the layer.
			_slices.SetNotify(this);
		}

		internal VirtualLayerUpdater Updater
		{
			get
			{
				// The updater is created lazily. ResetUpdater clears it so that the next access
				// builds a new one for the current source.
				if (_updater == null)
					_updater = new VirtualLayerUpdater(this);
				return _updater;
			}
		}

		/// <summary>
		/// Gets the <see cref="MapSlicesCollection"/> specifying
		/// how the layer is partitioned for virtualizaiton.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("VirtualLayer.Slices", "Gets the MapSlicesCollection specifying how the layer is partitioned for virtualizaiton.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.ComponentModel.Editor("C1.Win.Map.Design.MapSlicesCollectionEditor, C1.Win.Map.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[NotifyParentProperty(true)]
		public MapSlicesCollection Slices
		{
			get { return _slices; }
		}
		private bool ShouldSerializeSlices()
		{
			return _slices != null && _slices.Count > 0;
		}
		private void ResetSlices()
		{
			if (_slices != null)
				_slices.Clear();
		}

		/// <summary>
		///Gets or sets the current <see cref="IMapVirtualSource"/> for this virtual layer.
		/// </summary>
		[C1Category("Data")]
		[C1Description("VirtualLayer.ItemsSource", "Gets or sets the current IMapVirtualSource for this virtual layer.")]
		[DefaultValue(null)]
		[NotifyParentProperty(true)]
		[Browsable(false)]
		public IMapVirtualSource ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				if (_itemsSource == value)
					return;
				// Items loaded from the previous source are cleared and the updater is discarded
				// before the new source is stored. This keeps items from the old source from
				// staying in the layer.
				InternalItems.Clear();
				ResetUpdater();
				_itemsSource = value;
				NotifyChanges();
			}
		}

		internal void ResetUpdater()
		{
			_updater = null;
		}

		internal override bool ShouldSerialize()
		{
			return base.ShouldSerialize() || ShouldSerializeSlices()
				|| _itemsSource != null;
		}

		internal override void Reset()
		{
			base.Reset();
			ResetSlices();
			// The source is cleared directly, not through ItemsSource, so no notification is
			// raised and the loaded items and updater are left as they are.
			_itemsSource = null;
		}
	}
}
