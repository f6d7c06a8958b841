/*
 * Defines three event-argument classes, each holding a C1Zoom and a Form that are passed in
 * through the constructor and exposed through read-only properties. Only the attaching variant
 * adds a writable Cancel flag, which a handler can set.
 */
namespace C1.Win.TouchToolKit
{
    using System;
    using System.Windows.Forms;

    public class C1ZoomAttachingEventArgs : EventArgs
    {
        private C1Zoom _gcZoom;
        private Form _form;
        /// <summary>
        /// Starts false, the bool default, because the constructor never assigns it.
        /// </summary>
        private bool _cancel;

        public C1ZoomAttachingEventArgs(C1Zoom gcZoom, Form form)
        {
            this._gcZoom = gcZoom;
            this._form = form;
        }

        public C1Zoom GcZoom => 
            this._gcZoom;

        public Form Form =>
            this._form;

        public bool Cancel
        {
            get => 
                this._cancel;
            set => 
                this._cancel = value;
        }
    }

    /// <summary>
    /// Carries the same pair as the attaching arguments but has no Cancel flag.
    /// </summary>
    public class C1ZoomAttachedEventArgs : EventArgs
    {
        private C1Zoom _gcZoom;
        private Form _form;

        public C1ZoomAttachedEventArgs(C1Zoom gcZoom, Form form)
        {
            this._gcZoom = gcZoom;
            this._form = form;
        }

        public C1Zoom GcZoom =>
            this._gcZoom;

        public Form Form =>
            this._form;
    }

    /// <summary>
    /// Read-only like the attached arguments, with no flag a handler can set.
    /// </summary>
    public class C1ZoomDetachedEventArgs : EventArgs
    {
        private C1Zoom _gcZoom;
        private Form _form;

        public C1ZoomDetachedEventArgs(C1Zoom gcZoom, Form form)
        {
            this._gcZoom = gcZoom;
            this._form = form;
        }

        public C1Zoom GcZoom =>
            this._gcZoom;

        public Form Form =>
            this._form;
    }
}
