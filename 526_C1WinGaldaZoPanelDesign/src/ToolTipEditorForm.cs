namespace C1.Win.GaldaZoPanel.Design
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Xml;
	using C1.Win.C1SuperTooltip;
	using C1.Win.C1SuperTooltip.Design;

	// Tooltip editor form
	internal class ToolTipEditorForm : TooltipBaseEditorForm
	{
		internal ToolTipEditorForm(ToolTipEditor toolTipEditor)
		{
			_toolTipEditor = toolTipEditor;
			// Initialize the dialog
			InitializeTooltipForm();
		}

		#region Input properties

		/// <summary>
		/// Returns the owner tooltip.
		/// </summary>
		public override C1SuperTooltipBase OwnerTip
		{
			// This is valid only while the owning editor holds a panel, which means only during
			// EditValue.
			get { return _toolTipEditor.InputPanel.EffectiveTooltip; }
		}

		/// <summary>
		/// Returns the connected context.
		/// </summary>
		public override ITypeDescriptorContext Context
		{
			get { return _toolTipEditor.Context; }
		}

		/// <summary>
		/// Provides a list of tooltip images.
		/// </summary>
		public override ImageCollection Images
		{
			get { return OwnerTip.Images; }
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Create a new image object.
		/// </summary>
		/// <returns>A <see cref="C1.Win.C1SuperTooltip.ImageEntry"/> object.</returns>
		public override ImageEntry GetNewImage()
		{
			// Check and initialize image
			ImageEntry image = ImageEntry.NewEntry();
			if (image != null)
			{
				// An entry with no key or no image counts as cancelled, and null is returned.
				if (string.IsNullOrEmpty(image.Key) || image.Image == null)
					image = null;
				else
				{
					// An image goes into the panel's own ToolTipSettings unless the panel uses an
					// external tooltip, in which case it goes into that tooltip's collection.
					if (!_toolTipEditor.InputPanel.IsExternalTooltip)
					{
						#region Add image to ToolTipSettings.Images collection
						// Add image to ToolTipSettings.Images
						ToolTipSettings images = _toolTipEditor.InputPanel.ToolTipSettings;
						// Keys are matched first, so choosing an existing key reuses the stored
						// entry and never adds a duplicate.
						int index = images.Images.IndexOf(image.Key);
						if (index >= 0)
						// Image with the same key is avaliable
						// in the collection
							image = images.Images[index];
						else
						{
							// The Changing and Changed calls around Add let the designer record
							// the change for undo and serialization; without the service the image
							// is added silently.
							IComponentChangeService componentChangeSvc = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
							if (componentChangeSvc == null)
								images.Images.Add(image);
							else
							{
								PropertyDescriptor prop = TypeDescriptor.GetProperties(images)["Images"];
								componentChangeSvc.OnComponentChanging(images, prop);
								images.Images.Add(image);
								componentChangeSvc.OnComponentChanged(images, prop, null, null);
							}
						}
						#endregion
					}
					else
					{
						#region Add image to externally connected images collection
						C1SuperTooltipBase tip = OwnerTip;
						// Add image to tooltip.Images
						int index = tip.Images.IndexOf(image.Key);
						// This has the same key reuse rule as the ToolTipSettings branch.
						if (index >= 0)
							// Image with the same key is avaliable
							// in the collection
							image = tip.Images[index];
						else
						{
							// The notification here is raised on the tooltip component, because
							// that is where this collection lives.
							IComponentChangeService componentChangeSvc = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
							if (componentChangeSvc == null)
								tip.Images.Add(image);
							else
							{
								PropertyDescriptor prop = TypeDescriptor.GetProperties(tip)["Images"];
								componentChangeSvc.OnComponentChanging(tip, prop);
								tip.Images.Add(image);
								componentChangeSvc.OnComponentChanged(tip, prop, null, null);
							}
						}
						#endregion
					}
				}
			}
			return image;
		}

		#endregion

		#region Help methods

		// Store ToolTipSettings to memory
		protected override void SaveTooltipSettings()
		{
			// The settings are snapshotted as XML bytes so LoadTooltipSettings can restore them
			// later.
			MemoryStream stream = new MemoryStream();
			XmlWriter writer = XmlWriter.Create(stream);
			_toolTipEditor.InputPanel.ToolTipSettings.Save(writer);
			// The writer is closed before ToArray so that buffered XML reaches the stream.
			writer.Close();
			_storedSettings = stream.ToArray();
			stream.Dispose();
		}

		// Restore ToolTipSettings from memory
		protected override void LoadTooltipSettings()
		{
			MemoryStream stream = new MemoryStream(_storedSettings);
			XmlDocument doc = new XmlDocument();
			// Turning off the resolver means no external DTDs or entities are fetched while the
			// snapshot is parsed.
			doc.XmlResolver = null;
			doc.Load(stream);
			// The loader expects a "toolTipSettings" root element.
			XmlNode node = doc.SelectSingleNode("toolTipSettings");
			_toolTipEditor.InputPanel.ToolTipSettings.Load(node);
			stream.Dispose();
		}

		#endregion

		#region Private data
		private ToolTipEditor _toolTipEditor;
		private byte[] _storedSettings;
		#endregion
	}
}
