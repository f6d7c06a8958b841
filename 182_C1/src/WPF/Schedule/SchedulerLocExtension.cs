using System;
using System.Windows;
using System.Windows.Markup;
using C1.WPF.Localization;

namespace C1.WPF.Schedule
{
	/// <summary>
	/// Extension to provide the MisaVia localized strings for WPF applications.
	/// </summary>
	[MarkupExtensionReturnType(typeof(String))]
	[ContentProperty("Key")]
	public class SchedulerLocExtension : C1LocalizeExtension
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SchedulerLocExtension"/> class.
		/// </summary>
		public SchedulerLocExtension()
			: base()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchedulerLocExtension"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		public SchedulerLocExtension(string key, string defaultValue)
			: base(key, defaultValue)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SchedulerLocExtension"/> class.
		/// </summary>
		/// <param name="key">The key.</param>
		public SchedulerLocExtension(string key)
			: base(key)
		{
		}
	}//end of class.
}//end of namespace.
