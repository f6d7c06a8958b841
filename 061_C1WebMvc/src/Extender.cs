using System;
using System.Web;
using System.Web.UI;
using System.Web.Mvc;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="Lib.Extender{T}" /> and derivatives.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class Extender : Component, IExtender
    {
        private readonly Component _target;

        /// <summary>
        /// Initializes a new instance of the <see cref="Extender" /> class.
        /// </summary>
        /// <param name="target">A <see cref="Control"/> object whose controlled by this <see cref="Extender"/>.</param>
        protected Extender(Component target):base(target != null ? target.Helper : null)
        {
            // The null check runs after the base constructor, which has already received a null
            // helper in that case. The exception is what reaches the caller.
            if (target == null) throw new ArgumentNullException("target");

            this._target = target;
            this.Initialize();
        }

        private void Initialize()
        {

        }

        internal override bool NeedRenderEvalInfo
        {
            get
            {
                return false;
            }
        }

        [C1.JsonNet.Ignore]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string UniqueId
        {
            get
            {
                return base.UniqueId;
            }
        }

        /// <inheritdoc />
        public override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
        }

        /// <inheritdoc />
        protected override void RegisterStartupScript(HtmlTextWriter writer)
        {
            // Builds the client instance, initializes it with the serialized options, and then
            // registers it on the target under its Id. The variable must be declared before the
            // later two statements use it.
            writer.Write("var {0} = new {1}({2});", Id, ClientComponent, ClientConstructorArgs);

            if (UseClientInitialize)
            {
                writer.Write("{0}.initialize({1});", Id, SerializeOptions());
            }

            // Id appears twice: once quoted, as the registration key, and once bare, as the
            // variable holding the instance.
            writer.Write("c1._addExtender({0}, '{1}', {1});", GetTargetInstance(), Id);
        }

        internal virtual string ClientConstructorArgs
        {
            get
            {
                return this.GetTargetInstance();
            }
        }

        internal virtual bool UseClientInitialize
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns a string used to get the instance of controlling control.
        /// </summary>
        /// <returns>A string used to get the instance of controlling control.</returns>
        protected virtual string GetTargetInstance()
        {
            // By default the extender finds its target by the target's Id through the client
            // wrapper lookup.
            return ClientModules.GetWrapperControl(this._target.Id);
        }
    }
}
