/*
 * Holds an arc segment's size, start point and end point. Each setter raises PropertyChanged with
 * that property's name on every assignment, even when the new value equals the old one.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using System.ComponentModel;

namespace C1.Xaml
{
    public class ArcSegmentDef : INotifyPropertyChanged
    {
        private Size _size;
        private Point _startPoint;
        private Point _endPoint;


        public Size Size { get { return _size; } set { _size = value; OnPropertyChanged("Size"); } }
        public Point StartPoint { get { return _startPoint; } set { _startPoint = value; OnPropertyChanged("StartPoint"); } }
        public Point EndPoint { get { return _endPoint; } set { _endPoint = value; OnPropertyChanged("EndPoint"); } }
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propName)
        {
            // Nothing is raised while no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
