using System;
using System.Globalization;

namespace C1.BarCode
{
    public class QuietZone
    {
        private double _left;
        public double Left
        {
            get
            {
                return _left;
            }
            set
            {
                // The value is stored without any range check, so negative margins are accepted,
                // and the notification fires on every assignment, even when the value is
                // unchanged.
                _left = value;
                NotifyChangeValue();
            }
        }
        private double _right;
        public double Right
        {
            get
            {
                return _right;
            }
            set
            {
                _right = value;
                NotifyChangeValue();
            }
        }

        private double _top;
        public double Top
        {
            get
            {
                return _top;
            }
            set
            {
                _top = value;
                NotifyChangeValue();
            }
        }
        private double _bottom;
        public double Bottom
        {
            get
            {
                return _bottom;
            }
            set
            {
                _bottom = value;
                NotifyChangeValue();
            }
        }
        /// <summary>
        /// Stays null until SetNotify attaches a listener, so the constructors' assignments notify
        /// no one.
        /// </summary>
        private INotify m_Notify=null;
        internal void SetNotify(INotify notify)
        {
            m_Notify = notify;
        }
        protected void NotifyChangeValue()
        {
            // Without a listener, changes are only stored and nothing is reported.
            if (m_Notify != null)
                m_Notify.ChangeValue(this);
        }
        public override string ToString()
        {
            // Values come out in the order Bottom;Left;Right;Top, unlike the constructor's order,
            // and use the current culture's number format, so 1.5 in a culture with a decimal
            // comma becomes "1,5".
            return String.Format(CultureInfo.CurrentCulture, "{0};{1};{2};{3}", Bottom, Left, Right, Top);
        }
        /// <summary>
        /// Arguments go left, top, right, bottom.
        /// </summary>
        public QuietZone(double left, double top, double right, double bottom)
        {
            this.Left = left;
            this.Top = top;
            this.Right = right;
            this.Bottom = bottom;
        }
        public QuietZone()
        {
            this.Left = 0;
            this.Right = 0;
            this.Top = 0;
            this.Bottom = 0;
        }
    }
}
