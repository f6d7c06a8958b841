using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.C1DynamicHelp;
using SmartAssembly.Attributes;

namespace C1.Win.C1DynamicHelp.Design
{
	/// <summary>
	/// Provides a user interface for editing HelpTopic.
	/// </summary>
	[DoNotObfuscateType]
	[System.Reflection.ObfuscationAttribute(Exclude = true, ApplyToMembers = true)]
	internal class C1HelpTopicEditor : UITypeEditor
	{
		// indicates the editor style
		/// <summary>
		/// Gets the editor style.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <returns>A <see cref="UITypeEditorEditStyle.Modal"/> value indicating the editor style.</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the property grid show an ellipsis button that calls EditValue.
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Edits the help topic.
		/// </summary>
		/// <param name="context">An <see cref="ITypeDescriptorContext"/> that can be used to gain additional context information.</param>
		/// <param name="provider">An <see cref="IServiceProvider"/>  that this editor can use to obtain services.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			C1DynamicHelp owner = null;
			if ((context != null) && (context.PropertyDescriptor != null))
			{
				// trying to obtain dynamic help instance over property descriptor
				try
				{
					// Reads a field named "provider" from the descriptor's runtime type, ignoring
					// case and visibility. Any failure is swallowed and leaves owner null so the
					// fallback below runs.
					owner = context.PropertyDescriptor.GetType().InvokeMember("provider",
						BindingFlags.IgnoreCase | BindingFlags.Instance |
						BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField, null,
						context.PropertyDescriptor, null) as C1DynamicHelp;
				}
				catch{}

				// still no, trying to obtain from the reference service
				// dynamic help is some time referenced in a way
				// (to reference), that isn't replaced with actual
				// object reference on help source property applying
				if (owner == null)
				{
					// The component name is taken as the last space-separated word of the display
					// name, with quotes removed. For example, 'HelpTopic on "c1DynamicHelp1"'
					// gives c1DynamicHelp1.
					string[] tokens = context.PropertyDescriptor.DisplayName.Split(' ');
					if ((tokens.Length > 0) && (provider != null))
					{
						IReferenceService references =
							(IReferenceService)provider.GetService(typeof(IReferenceService));
						if (references != null)
						{
							// GetReference returns null for an unknown name, and the "as" cast
							// yields null for a non-C1DynamicHelp. In both cases the wizard is
							// opened with a null OwnerHelp.
							owner = references.GetReference(
								tokens[tokens.Length - 1].Replace("\"", "")) as C1DynamicHelp;
						}
					}
				}
			}

			using (C1DynamicHelpWizard editor = new C1DynamicHelpWizard())
			{
				// Null when there is no context or the instance is not a Component. The change
				// notifications are then raised for a null component.
				Component component = (context != null) ? context.Instance as Component : null;

				// notify the host about upcoming changes
				IComponentChangeService iccs = (provider != null)
					? (IComponentChangeService)provider.GetService(typeof(IComponentChangeService))
					: null;
				if (iccs != null)
				{
					// Raised before the dialog is shown and whether or not it is later cancelled.
					// The host can then record the state before any edits.
					iccs.OnComponentChanging(component, null);
				}

				// fill wizard prameters
				editor.OwnerHelp = owner;
				editor.Control = component;
				editor.TopicAssignmentType = MapItemType.UIElement;

				// show the dialog box
				DialogResult result = editor.ShowDialog();

				// notify the host about changes was made
				if ((iccs != null) && (result == DialogResult.OK))
				{
					// Only an OK result reports the component as changed. A cancelled dialog gets
					// no matching changed notification.
					iccs.OnComponentChanged(component, null, null, null);
				}
			}

			// return the original value, so designer will not handle any data changes
			return base.EditValue(context, provider, value);
		}
	}
}
