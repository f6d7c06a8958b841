/*
 * Finds the running DTE automation object that belongs to the current process and reads the path
 * of its active document. The constructor calls init, which runs GetMSDEVFromGIT to scan the COM
 * running object table. That scan looks for a moniker whose display name starts with the DTE
 * prefix and ends with this process id, and stores the match in _oDTE. init then reads
 * ActiveDocument and its Path by late-bound reflection, so no interop types are needed. Path stays
 * empty when there is no match or no active document.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;

namespace C1.Web.MiviToBase
{
    class DteWrapper
    {
        /// <summary>
        /// The late-bound DTE object. It stays null until a moniker matches.
        /// </summary>
        private object _oDTE;

        [DllImport("ole32.dll")]
        private static extern int GetRunningObjectTable(int reserved, out System.Runtime.InteropServices.ComTypes.IRunningObjectTable prot);
        [DllImport("ole32.dll")]
        private static extern int CreateBindCtx(int reserved, out System.Runtime.InteropServices.ComTypes.IBindCtx ppbc);

        public DteWrapper()
        {
            init();
        }

        ~DteWrapper()
        {
            _oDTE = null;
        }

        /// <summary>
        /// Starts empty and is replaced only when both the DTE object and an active document are
        /// found.
        /// </summary>
        private string _path="";

            /// <summary>
            /// Walks the registered monikers one at a time. The first one whose display name starts
            /// with left and ends with right is resolved through the table and stored in _oDTE. If
            /// none match, _oDTE keeps its value.
            /// </summary>
            private void GetMSDEVFromGIT(string left, string right)
            {
                // Get the interface that points to the table of running objects.
                System.Runtime.InteropServices.ComTypes.IRunningObjectTable prot;
                GetRunningObjectTable(0,out prot);

                // Get an enumerator to list all running objects
                System.Runtime.InteropServices.ComTypes.IEnumMoniker monikerEnumerator;
                prot.EnumRunning(out monikerEnumerator);
                monikerEnumerator.Reset();

                System.Runtime.InteropServices.ComTypes.IBindCtx bindContext;
                string displayName;
                object comObject;

                // A one-element array, because each Next call fetches a single moniker. A zero
                // numFetched pointer means the fetched count is not reported back.
                System.Runtime.InteropServices.ComTypes.IMoniker[] currObject = new System.Runtime.InteropServices.ComTypes.IMoniker[1];
                IntPtr numFetched = IntPtr.Zero;

                // Enumerate all the running objects looking for one with a 
                // '!<ProgID>:<PID>' display name.
                while (monikerEnumerator.Next(1, currObject, numFetched) == 0) // S_OK == 0
                {
                    // Creates a fresh bind context for each moniker's display name lookup.
                    CreateBindCtx(0,out bindContext);
                    currObject[0].GetDisplayName(bindContext, null, out displayName);

                    // If currently enumerated object is a DTE obj and it's the same PID
                    // as current process, return it
                    if (displayName.StartsWith(left) && displayName.EndsWith(right))
                    {
                        prot.GetObject(currObject[0], out comObject);
                        _oDTE = comObject;
                        return;
                    }
                    
                }

                return;
            }

        private void init()
        {
            // The right-hand match is this process id as text, e.g. "4242". A display name must
            // end with exactly those digits to match.
            GetMSDEVFromGIT("!VisualStudio.DTE.", Process.GetCurrentProcess().Id.ToString());

            if (_oDTE != null)
            {
                // Reads the property by name at runtime. The null check below leaves _path empty
                // when no document object comes back.
                object doc = _oDTE.GetType().InvokeMember("ActiveDocument", BindingFlags.GetProperty,
                    null, _oDTE, null);
                if (doc != null)
                {
                    _path = (string)doc.GetType().InvokeMember("Path", BindingFlags.GetProperty, null, doc, null);
                }
            }
        }

        public string Path
        {
            get
            {
                return _path;
            }
        }
    }
}
