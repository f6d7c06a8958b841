/*
 * Zoom policy for Control that overrides nothing else, so every step uses the ZoomPolicy base
 * behavior.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
    internal class DefaultZoomPolicy : ZoomPolicy
    {
        public override System.Type TargetType
        {
            get 
            {
                return typeof(Control); 
            }
        }
    }
}
