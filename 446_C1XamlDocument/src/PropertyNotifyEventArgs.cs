namespace C1.Xaml.Document
{
	/// <summary>
	/// Accepts property name to send within PropertyChanged event.
	/// </summary>
	public class PropertyNotifyEventArgs : System.EventArgs
	{
		private string _propertyName;

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyNotifyEventArgs"/> class.
		/// </summary>
		/// <param name="propertyName">Name of property to notify.</param>
		public PropertyNotifyEventArgs(string propertyName)
		{
			// The name is stored as given, including null; PropertyName can also be changed after
			// construction.
			_propertyName = propertyName;
		}

		/// <summary>
		/// Gets or sets a property name to notify.
		/// </summary>
		public string PropertyName
		{
			get { return _propertyName; }
			set { _propertyName = value; }
		}
	}
}
