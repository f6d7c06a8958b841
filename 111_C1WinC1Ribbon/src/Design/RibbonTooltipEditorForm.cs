/*
 * Provides a tooltip editor form bound to a ribbon control through a ToolTipEditor, which supplies
 * the effective tooltip and descriptor context. GetNewImage asks for a new image entry and stores
 * it in an image collection, reusing an existing entry with the same key. SaveSettings serializes
 * the ribbon's tooltip settings to an in-memory XML snapshot, and LoadSettings restores them from
 * it, so SaveSettings must run first.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Ribbon;
using C1.Win.C1SuperTooltip;
using C1.Win.C1SuperTooltip.Design;
using System.Drawing;

namespace C1.Win.C1Ribbon.Design
{
	internal class RibbonTooltipEditorForm : TooltipBaseEditorForm
	{
		private ToolTipEditor _editor;
		private byte[] _settingsSnapshot;

		internal RibbonTooltipEditorForm(ToolTipEditor editor)
		{
			this._editor = editor;
			base.InitializeTooltipForm();
		}

		public override C1SuperTooltipBase GetEffectiveTooltip()
		{
			return _editor.RibbonControl.EffectiveTooltip;
		}

		public override ITypeDescriptorContext GetDescriptorContext()
		{
			return _editor.Context;
		}

		public override ImageCollection GetImages()
		{
			return this.OwnerTip.Images;
		}

		public override ImageEntry GetNewImage()
		{
			ImageEntry newEntry = ImageEntry.NewEntry();
			if (newEntry != null)
			{
				// An entry without a key or an image is discarded, and null is returned.
				if (string.IsNullOrEmpty(newEntry.Key) || newEntry.Image == null)
				{
					newEntry = null;
				}
				else if (!_editor.RibbonControl.m())
				{
					ToolTipSettings settings = _editor.RibbonControl.n();
					// An existing entry with the same key is returned instead of adding a
					// duplicate.
					int index = settings.Images.IndexOf(newEntry.Key);
					if (index >= 0)
					{
						newEntry = settings.Images[index];
					}
					else
					{
						IComponentChangeService service = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
						if (service == null)
						{
							settings.Images.Add(newEntry);
						}
						else
						{
							// Wrapping the Add in OnComponentChanging and OnComponentChanged lets
							// the designer see the change to the Images property; without the
							// service the entry is added silently.
							PropertyDescriptor member = TypeDescriptor.GetProperties(settings)["Images"];
							service.OnComponentChanging(settings, member);
							settings.Images.Add(newEntry);
							service.OnComponentChanged(settings, member, null, null);
						}
					}
				}
				else
				{
					C1SuperTooltipBase owner = OwnerTip;
					int num2 = owner.Images.IndexOf(newEntry.Key);
					if (num2 >= 0)
					{
						newEntry = owner.Images[num2];
					}
					else
					{
						IComponentChangeService service2 = (IComponentChangeService)Context.GetService(typeof(IComponentChangeService));
						if (service2 == null)
						{
							owner.Images.Add(newEntry);
						}
						else
						{
							PropertyDescriptor descriptor2 = TypeDescriptor.GetProperties(owner)["Images"];
							service2.OnComponentChanging(owner, descriptor2);
							owner.Images.Add(newEntry);
							service2.OnComponentChanged(owner, descriptor2, null, null);
						}
					}
				}
			}
			return newEntry;
		}
		protected override void SaveSettings()
		{
			// Snapshot save
			MemoryStream stream = new MemoryStream();
			XmlWriter writer = XmlWriter.Create(stream);
			_editor.RibbonControl.n().a(writer);
			writer.Close();
			_settingsSnapshot = stream.ToArray();
			stream.Dispose();
		}

		protected override void LoadSettings()
		{
			// Restore snapshot
			MemoryStream inStream = new MemoryStream(_settingsSnapshot);
			XmlDocument doc = new XmlDocument();
			// No external resources are resolved while parsing the snapshot.
			doc.XmlResolver = null;
			doc.Load(inStream);
			// Only a root element named toolTipSettings is passed back to the settings object.
			XmlNode n = doc.SelectSingleNode("toolTipSettings");
			_editor.RibbonControl.n().a(n);
			inStream.Dispose();
		}
	}
}
