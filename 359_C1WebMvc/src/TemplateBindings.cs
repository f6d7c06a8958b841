/*
 * A string-to-string dictionary bound to one control object. The control is kept for the
 * instance's lifetime and exposed through Control.
 */
using System;
using System.Collections.Generic;

namespace C1.Web.Mvc
{
    internal sealed class TemplateBindings : Dictionary<string, string>
    {
        private readonly object _control;

        #region ** ctor

        public TemplateBindings(object control)
        {
            // Rejecting null here guarantees that Control never returns null.
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            _control = control;
        }

        #endregion ** ctor

        #region ** object model

        internal object Control
        {
            get { return _control; }
        }

        #endregion ** object model
    }
}
