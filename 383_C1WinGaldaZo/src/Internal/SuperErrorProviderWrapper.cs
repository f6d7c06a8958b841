using System;
using System.Windows.Forms;
using System.Reflection;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo.Internal
{
	/// <summary>
	/// Faciliitate work with SuperErrorProvider
	/// </summary>
	internal class SuperErrorProviderWrapper
	{
		ErrorProvider _errorProvider;
		System.ComponentModel.Component _superErrorProvider;

		/// <summary>
		/// extract standard ErrorProvider from wrapper
		/// </summary>
		/// <param name="control">control for which standard ErrorProvider should be returned</param>
		/// <returns>A standard ErrorProvider</returns>
		internal ErrorProvider GetErrorProvider(Control control)
		{
			UpdateContainerControl(control);

			return _errorProvider;
		}

		/// <summary>
		/// set standard ErrorProvider to wrapper
		/// </summary>
		/// <param name="errorProvider">standard errorProvider</param>
		internal void SetErrorProvider(ErrorProvider errorProvider)
		{
			_errorProvider = errorProvider;
		}

		/// <summary>
		/// extract SuperErrorProvider from wrapper
		/// </summary>
		/// <param name="control">control for which SuperErrorProvider should be returned</param>
		/// <returns>A SuperErrorProvider</returns>
		internal System.ComponentModel.Component GetSuperErrorProvider(Control control)
		{
			UpdateContainerControl(control);

			return _superErrorProvider;
		}

		/// <summary>
		/// set superErrorProvider to wrapper. SuperErrorProvider is accessed by reflection.
		/// </summary>
		/// <param name="errorProvider">superError provider</param>
		internal void SetSuperErrorProvider(System.ComponentModel.Component errorProvider)
		{
			if (errorProvider != null)
			{
				// Validated here so SetSepError can invoke SetError by reflection without a null
				// check; a null argument skips the check and clears the provider.
				CheckSuperErrorProvider(errorProvider);
			}

			_superErrorProvider = errorProvider;
		}

		/// <summary>
		/// set error to control
		/// </summary>
		internal void SetError(Control c, string message)
		{
			// The standard ErrorProvider takes precedence; when both are assigned the
			// SuperErrorProvider never receives the message.
			if (_errorProvider != null)
			{
				_errorProvider.SetError(c, message);
				return;
			}

			if (_superErrorProvider != null)
			{
				SetSepError(c, message);
			}
		}

		/// <summary>
		/// check if superErrorProvider has a ContainerControl property and a SetError method
		/// </summary>
		private void CheckSuperErrorProvider(System.ComponentModel.Component value)
		{
			Type type = value.GetType();

			// The property must be typed exactly ContainerControl; a property of another type by
			// that name does not satisfy the check.
			PropertyInfo propertyContainerControl = type.GetProperty("ContainerControl", typeof(ContainerControl));
			MethodInfo methodSetError = type.GetMethod("SetError", new Type[] { typeof(Control), typeof(string) });

			if (propertyContainerControl == null || methodSetError == null)
			{
				throw new ArgumentException(Strings.MiscStrings.ArgumentMustBeC1SuperErrorProvider);
			}
		}

		/// <summary>
		/// Set error using SuperErrorProvider class.
		/// </summary>
		private void SetSepError(Control c, string message)
		{
			Type type = _superErrorProvider.GetType();

			// CheckSuperErrorProvider guarantees this lookup succeeds for any instance accepted by
			// SetSuperErrorProvider.
			MethodInfo methodSetError = type.GetMethod("SetError", new Type[] { typeof(Control), typeof(string) });

			methodSetError.Invoke(_superErrorProvider, new object[] { c, message });
		}


		/// <summary>
		/// update contaioner control for SEP or set contaioner control for C1SuperErrorProvider
		/// </summary>
		private void UpdateContainerControl(Control control)
		{
			// Runs on every Get call, so the container is resolved from whichever control asks
			// first.
			ContainerControl = Util.GetGrandParent(control);
		}

		/// <summary>
		/// set ContainerControl to SuperErrorProviderWrapper
		/// </summary>
		private ContainerControl ContainerControl
		{
			set
			{
				// Only filled in while still unset, so a container assigned earlier is never
				// overwritten by a later control.
				if (_errorProvider != null && _errorProvider.Container == null)
				{
					_errorProvider.ContainerControl = value;
				}

				// Read through TypeDescriptor, which throws if the component has no
				// ContainerControl descriptor.
				if (_superErrorProvider != null && GetSepValue("ContainerControl") == null)
				{
					SetSepValue("ContainerControl", value);
				}
			}
		}


		/// <summary>
		/// Get value from superErrorProvider
		/// </summary>
		private object GetSepValue(string propertyName)
		{
			// Indexing the collection yields null for an unknown name, so a missing property fails
			// on GetValue.
			return System.ComponentModel.TypeDescriptor.GetProperties(
				_superErrorProvider)[propertyName].GetValue(_superErrorProvider);
		}

		/// <summary>
		/// Set value to superErrorPrivder
		/// </summary>
		private void SetSepValue(string propertyName, object value)
		{
			System.ComponentModel.TypeDescriptor.GetProperties(
				_superErrorProvider)[propertyName].SetValue(_superErrorProvider, value);

		}

		/// <summary>
		/// return true if superErrorProvider of errprProvider has been set
		/// </summary>
		internal bool Assigned
		{
			get
			{
				// True when either provider is set; SetError is a no-op only when this is false.
				return _errorProvider != null || _superErrorProvider != null;
			}
		}
	}
}
