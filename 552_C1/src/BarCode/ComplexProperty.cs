using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace C1.BarCode
{
	/// <devdoc>
	///    <para>Represents one complex class with sub properties.</para>
	/// </devdoc>
	public class ComplexProperty : INotifyPropertyChanged
	{
		/// <devdoc>
		///    <para>event handle for property change.</para>
		/// </devdoc>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The Property Changed Event Handler.
		/// </summary>
		/// <param name="propertyName">The Name of the Property.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// The null check covers the case where nobody has subscribed yet; with no handlers the
			// call is skipped.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Sets the Field to the value and raises the PropertyChanged event if they are not equals.
		/// </summary>
		/// <typeparam name="T">Generic Type.</typeparam>
		/// <param name="field">Variable reference that will equal to the Value.</param>
		/// <param name="value">The Puropery Value to be set.</param>
		/// <param name="propertyName">The Name of the Property.</param>
		protected bool SetField<T>(ref T field, T value, string propertyName)
		{
			// Equal values return false without raising PropertyChanged, so setting a property to
			// its current value never notifies listeners.
			if (EqualityComparer<T>.Default.Equals(field, value))
			{
				return false;
			}
			field = value;
			OnPropertyChanged(propertyName);
			return true;
		}
	}
}
