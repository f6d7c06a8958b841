using System.ComponentModel;
using System.Windows;

namespace C1.WPF
{

	/// <summary>
	/// Represent an arc in a stacked arcmenu.
	/// </summary>
	public class ArcSegmentDef : INotifyPropertyChanged
	{
		/// <summary>
		/// Plain fields with no coercion; any Size or Point is accepted as is.
		/// </summary>
		Size _size;
		Point _startPoint, _endPoint;

		#region public

		/// <summary>
		/// Size of arcmenu
		/// </summary>
		public Size Size { get { return this._size; } set { this._size = value; OnPropertyChanged("Size"); } }
		/// <summary>
		/// Start point
		/// </summary>
		public Point StartPoint { get { return this._startPoint; } set { this._startPoint = value; OnPropertyChanged("StartPoint"); } }
		/// <summary>
		/// End point
		/// </summary>
		public Point EndPoint { get { return this._endPoint; } set { this._endPoint = value; OnPropertyChanged("EndPoint"); } }

		#endregion
		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Every setter raises this, even when the new value equals the old one, so bound targets
		/// refresh on each assignment.
		/// </summary>
		void OnPropertyChanged(string propName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propName));
			}
		}

		#endregion
	}
}
