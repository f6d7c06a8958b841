/*
 * Edits the Text of the MaskedTextBox inside an InputMaskedTextBox by passing the work to that
 * MaskedTextBox's own Text editor. The class hands itself to that editor as both context and
 * service provider. The editor therefore sees the inner box as the instance and its Text
 * descriptor as the property, while services and change notifications reach the outer designer
 * context. The three fields hold this state only during one EditValue call.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
	// UI type editor for the text of an input masked text box.
	[Obfuscation(Exclude=true,ApplyToMembers=true)]
	[DoNotObfuscateType]
	internal class InputMaskedTextEditor : UITypeEditor, IServiceProvider, ITypeDescriptorContext
	{
		private ITypeDescriptorContext _context;
		private PropertyDescriptor _pd;
		private MaskedTextBox _mtb;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context.Instance is InputMaskedTextBox)
			{
				// editor for MaskedTextBox
				_mtb = (context.Instance as InputMaskedTextBox).MaskedTextBox;
				_context = context;
				_pd = TypeDescriptor.GetProperties(_mtb).Find("Text", false);
				// Every forwarded interface member dereferences _context, so it must be set before
				// this call and is cleared only after the call returns.
				value = (_pd.GetEditor(typeof(UITypeEditor)) as UITypeEditor).EditValue(this, this, value);
				_mtb = null;
				_context = null;
				_pd = null;
			}
			else
			{
				value = base.EditValue(context, provider, value);
			}

			return value;
		}

		#region IServiceProvider
		object IServiceProvider.GetService(Type serviceType)
		{
			return _context.GetService(serviceType);
		}
		#endregion

		#region ITypeDescriptorContext
		IContainer ITypeDescriptorContext.Container
		{
			get { return _context.Container; }
		}

		object ITypeDescriptorContext.Instance
		{
			get { return _mtb; }
		}

		PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
		{
			get { return _pd; }
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			return _context.OnComponentChanging();
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
			_context.OnComponentChanged();
		}
		#endregion
	}
}
