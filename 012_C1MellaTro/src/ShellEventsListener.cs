/*
 * Waits for the shell's Zombie property to turn false, then fetches DTE, raises DTEAvailable with
 * it and unsubscribes itself, so handlers must be attached before that change arrives.
 */
using System;
using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;

namespace C1.MellaTro
{
    internal class ShellEventsListener : IVsShellPropertyEvents
    {
        public event DTEEventHandler DTEAvailable
        {
            add { _dteAvailable += value; }
            remove { _dteAvailable -= value; }
        }

        private IServiceProvider _provider;
        private uint _cookie;
        private DTEEventHandler _dteAvailable;

        public ShellEventsListener(IServiceProvider provider)
        {
            _provider = provider;
            IVsShell shell = _provider.GetService(typeof(SVsShell)) as IVsShell;
            // Without the shell service nothing is subscribed and the cookie stays 0, so Unadvise
            // does nothing.
            if (shell != null)
                shell.AdviseShellPropertyChanges(this, out _cookie);
        }

        public void Unadvise()
        {
            try
            {
                if (_cookie != 0)
                {
                    IVsShell shell = _provider.GetService(typeof(SVsShell)) as IVsShell;
                    if (shell != null)
                        shell.UnadviseShellPropertyChanges(_cookie);
                }
            }
            finally
            {
                _cookie = 0;
                _provider = null;
            }
        }

        int IVsShellPropertyEvents.OnShellPropertyChange(int propid, object var)
        {
            if ((int)__VSSPROPID.VSSPROPID_Zombie == propid && !(bool)var)
            {
                DTE dte = _provider.GetService(typeof(DTE)) as DTE;
                if (dte != null && _dteAvailable != null)
                    _dteAvailable(dte);
                
                // Unsubscribes after the first non-zombie notification even when no DTE was found
                // or no handler was attached.
                Unadvise();
            }
            return VSConstants.S_OK;
        }
    }
}
