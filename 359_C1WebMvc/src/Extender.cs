using System;
using System.ComponentModel;
using System.IO;
using System.Text.Encodings.Web;
using C1.Web.Mvc.WebResources;
using C1.JsonNet;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Enhance existing component.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Extender : Component, IExtender
    {
        /// <summary>
        /// The extended component, never null; the constructor throws ArgumentNullException
        /// otherwise.
        /// </summary>
        private readonly Component _target;

        /// <summary>
        /// Extenders never emit eval info of their own.
        /// </summary>
        internal override bool NeedRenderEvalInfo => false;

        /// <summary>
        /// Gets a server-generated ID that uniquely identifies a control.
        /// </summary>
        [Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string UniqueId => base.UniqueId;

        /// <summary>
        /// Provides server-side rendering of the control.
        /// </summary>
        /// <param name="writer">TextWriter that receives the rendered output.</param>
        /// <param name="encoder"></param>
        public override void Render(TextWriter writer, HtmlEncoder encoder)
        {
            base.Render(writer, encoder);
        }

        /// <summary>
        /// Returns the startup script for the control.
        /// </summary>
        protected override void RegisterStartupScript(TextWriter writer)
        {
            // The extender is built with the target's client instance by default, then registered
            // on that target under its own id through c1._addExtender.
            writer.Write(@"var {0} = new {1}({2});", Id, ClientComponent, ClientConstructorArgs);
            // Subclasses that pass their options through the constructor turn this off, so options
            // are not applied twice.
            if (UseClientInitialize)
                writer.Write(@"{0}.initialize({1});", Id, SerializeOptions());
            writer.Write(@"c1._addExtender({0}, '{1}', {1});", GetTargetInstance(), Id);
        }

        internal virtual string ClientConstructorArgs
        {
            get { return GetTargetInstance(); }
        }

        internal virtual bool UseClientInitialize
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the client code (JavaScript) that references client object.
        /// </summary>
        protected virtual string GetTargetInstance()
        {
            return ClientModules.GetWrapperControl(_target.Id);
        }

        /// <summary>
        /// Creates a new instance of Extender.
        /// </summary>
        /// <param name="target">The component to be extended.</param>
        protected Extender(Component target)
            : base(target != null ? target.Helper : null)
        {
            if (target == null)
            {
              throw new ArgumentNullException("target");
            }
            _target = target;
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
