/*
 * Event arguments that carry one FrameworkElement3D, plus two member-less collection types: an
 * int-keyed dictionary of FrameworkElement3D and a list of AxisCanvas.
 */
using System;
using System.Collections.Generic;

namespace C1.WPF.DorviRo
{
    internal class Object3DEventArgs : EventArgs
    {
        FrameworkElement3D _obj;

        /// <summary>
        /// The argument is stored without a null check and is returned unchanged by Object.
        /// </summary>
        public Object3DEventArgs(FrameworkElement3D obj)
        {
            _obj = obj;
        }

        /// <summary>
        /// Gets the created FrameworkElement3D object.
        /// </summary>
        public FrameworkElement3D Object
        {
            get { return this._obj; }
        }
    }
    internal class SeriesCache : Dictionary<int, FrameworkElement3D> { }

    internal class AxisCanvasCollection : List<AxisCanvas> { }
}
