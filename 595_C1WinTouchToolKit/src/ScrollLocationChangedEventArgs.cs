/*
 * Carries a new location and size. PreviewPanel raises it with its image bounds when they change
 * outside alternative-content mode, and PanWindow reads the values from there. Both values can
 * still be changed after construction.
 */
using System;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
    internal class ScrollLocationChangedEventArgs : EventArgs
    {
        private Point newlocation;
        private Size newsize;

        public ScrollLocationChangedEventArgs(Point p, Size s)
        {
            this.newlocation = p;
            this.newsize = s;
        }


        public Point NewLocation
        {
            get
            {
                return this.newlocation;
            }
            set
            {
                this.newlocation = value;
            }
        }
        public Size NewSize
        {
            get
            {
                return this.newsize;
            }
            set
            {
                this.newsize = value;
            }
        }
    }
}
