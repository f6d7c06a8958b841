/*
 * Holds an integer X and Y pair that raises PropertyChanged, with the property name, each time a
 * setter actually changes a value.
 */
using System;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    ///<exclude/>

    public class C1Point
    {
        private int _x;
        /// <summary>
        /// Event fires when a property is changed.
        /// </summary>
        public event EventHandler<PropertyChangedEventArgs> PropertyChanged;

        ///<exclude/>

        public int X
        {
            get { return _x; }
            set
            {
                // Assigning the current value does nothing, so listeners see only real changes.
                if (_x == value)
                {
                    return;
                }
                _x = value;
                OnPropertyChanged("X");
            }
        }

        private int _y;
        ///<exclude/>

        public int Y
        {
            get { return _y; }
            set
            {
                if (_y == value)
                {
                    return;
                }
                _y = value;
                OnPropertyChanged("Y");
            }
        }

        private void OnPropertyChanged(string name)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
