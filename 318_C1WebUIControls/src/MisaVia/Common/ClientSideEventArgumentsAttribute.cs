/*
 * Attribute holding one read-only arguments string, allowed once on any kind of target; it
 * performs no logic of its own.
 */
using System;

namespace C1.Web.UI.Controls.MisaVia.Common
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public class ClientSideEventArgumentsAttribute : Attribute
    {
        private string arguments;

        public ClientSideEventArgumentsAttribute(string args)
        {
            arguments = args;
        }

        public string Arguments
        {
            get { return arguments; }
        }
    }
}
