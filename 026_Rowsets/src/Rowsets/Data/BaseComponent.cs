/*
 * Abstract component base whose overridable ShowAboutBox passes the instance to
 * DPlatformLicenseProvider.ShowAboutBox.
 */
namespace C1.Data
{
	using System.ComponentModel;

	using C1.Util.Licensing;

	[EditorBrowsable(EditorBrowsableState.Never)]
	abstract public class BaseComponent : Component
	{
		#region ShowAboutBox override
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void ShowAboutBox()
		{
			DPlatformLicenseProvider.ShowAboutBox(this);
		}
		#endregion
	}
}
