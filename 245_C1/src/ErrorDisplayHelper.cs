/// <summary>
/// Routes an error message for a control to one of two sinks: a WinForms ErrorProvider, or any
/// Component that has a public SetError(Control, string) method and a ContainerControl property,
/// which it reaches through reflection and TypeDescriptor. When both sinks are set, the
/// ErrorProvider wins. Each getter first binds the sink to the control's parent container, so
/// callers should pass the control they are about to flag. The ContainerControl setter fills in a
/// container only where the sink has none, so an earlier binding is kept.
/// </summary>
internal class ErrorDisplayHelper
{
	private System.Windows.Forms.ErrorProvider errorProvider;

	private System.ComponentModel.Component errorComponent;

	internal System.Windows.Forms.ErrorProvider GetErrorProvider(System.Windows.Forms.Control control)
	{
		UpdateContainerControl(control);
		return this.errorProvider;
	}

	internal void SetErrorProvider(System.Windows.Forms.ErrorProvider provider)
	{
		this.errorProvider = provider;
	}

	internal System.ComponentModel.Component GetComponent(System.Windows.Forms.Control control)
	{
		UpdateContainerControl(control);
		return this.errorComponent;
	}

	internal void SetComponent(System.ComponentModel.Component component)
	{
		// A null component skips the check, so passing null clears this sink instead of throwing.
		if (component != null)
		{
			ValidateComponent(component);
		}
		this.errorComponent = component;
	}

	/// <summary>
	/// True when either sink is set, even if SetError would use only the ErrorProvider.
	/// </summary>
	internal bool HasProvider => this.errorProvider != null || this.errorComponent != null;

	internal void SetError(System.Windows.Forms.Control control, string error)
	{
		// With neither sink set, the call does nothing and the error is dropped.
		if (this.errorProvider != null)
		{
			this.errorProvider.SetError(control, error);
		}
		else if (this.errorComponent != null)
		{
			InvokeComponentSetError(control, error);
		}
	}

	private void ValidateComponent(System.ComponentModel.Component component)
	{
		System.Type type = component.GetType();
		System.Reflection.MethodInfo method = type.GetMethod("SetError", new System.Type[2]
		{
			typeof(System.Windows.Forms.Control),
			typeof(string)
		});
		// GetProperty with a return type also matches a property of that exact type, so a
		// ContainerControl property of any other type fails the check and throws.
		if (type.GetProperty("ContainerControl", typeof(System.Windows.Forms.ContainerControl)) == null || method == null)
		{
			throw new System.ArgumentException(C1.Win.GaldaZo.Localization.Strings.MiscStrings.ArgumentMustBeC1SuperErrorProvider);
		}
	}

	private void InvokeComponentSetError(System.Windows.Forms.Control control, string error)
	{
		this.errorComponent.GetType().GetMethod("SetError", new System.Type[2]
		{
			typeof(System.Windows.Forms.Control),
			typeof(string)
		}).Invoke(this.errorComponent, new object[2] { control, error });
	}

	private void UpdateContainerControl(System.Windows.Forms.Control control)
	{
		// Runs on every call to GetErrorProvider or GetComponent, so the sink follows the
		// container of the most recent control asked about, unless it already has one.
		ContainerControl = TextHelper.GetParentContainer(control);
	}

	private System.Windows.Forms.ContainerControl ContainerControl
	{
		set
		{
			// The provider is changed only when its Container (the designer site) is null; a sited
			// provider keeps its own ContainerControl.
			if (this.errorProvider != null && this.errorProvider.Container == null)
			{
				this.errorProvider.ContainerControl = value;
			}
			// A non-null ContainerControl already on the component is left alone.
			if (this.errorComponent != null && GetComponentProperty("ContainerControl") == null)
			{
				SetComponentProperty("ContainerControl", value);
			}
		}
	}

	private object GetComponentProperty(string name)
	{
		// Goes through TypeDescriptor rather than the reflection used in ValidateComponent, so the
		// property is found by name as the component describes it.
		return System.ComponentModel.TypeDescriptor.GetProperties(this.errorComponent)[name].GetValue(this.errorComponent);
	}

	private void SetComponentProperty(string name, object value)
	{
		System.ComponentModel.TypeDescriptor.GetProperties(this.errorComponent)[name].SetValue(this.errorComponent, value);
	}
}
