/*
 * Keeps a two-way record between docks and the floating forms registered to them, so callers can
 * find the controls hosted in floating forms either by dock or by master form. _cmdDockToFormsHT
 * maps each dock to a C1Stack of its forms, and _formToCmdDockHT maps each form back to its dock.
 * Register, Unregister and UnregisterDock update both maps, so a form belongs to at most one dock.
 */
using System.Collections;
using System.Windows.Forms;
using C1.Win.CalviNix.Docking;
using C1.Win.CalviNix.Docking.Drawing;

namespace C1.Win.CalviNix
{
    internal class FloatingFormTracker
    {
        private Hashtable _cmdDockToFormsHT = new Hashtable();
        private Hashtable _formToCmdDockHT = new Hashtable();

        public void Register(CalviNixDock cmdDock, FloatingForm floatingForm)
        {
            // Removing any earlier registration first lets a form move between docks; without it,
            // Hashtable.Add below would throw on the duplicate form key.
            Unregister(floatingForm);

            C1Stack floatingForms = _cmdDockToFormsHT[cmdDock] as C1Stack;
            if (null == floatingForms)
            {
                floatingForms = new C1Stack();
                _cmdDockToFormsHT.Add(cmdDock, floatingForms);
            }
            floatingForms.Push(floatingForm);

            _formToCmdDockHT.Add(floatingForm, cmdDock);
        }

        public void Unregister(FloatingForm floatingForm)
        {
            CalviNixDock cmdDock = _formToCmdDockHT[floatingForm] as CalviNixDock;

            // A form that was never registered is ignored. The dock's stack stays in the map even
            // when it becomes empty.
            if (null != cmdDock)
            {
                C1Stack floatingForms = _cmdDockToFormsHT[cmdDock] as C1Stack;
                floatingForms.Remove(floatingForm);
                _formToCmdDockHT.Remove(floatingForm);
            }
        }

        public void UnregisterDock(CalviNixDock cmdDock)
        {
            C1Stack floatingForms = _cmdDockToFormsHT[cmdDock] as C1Stack;

            if (null != floatingForms)
            {
                for (int i = floatingForms.Count - 1; i >= 0; i--)
                {
                    FloatingForm floatingForm = (FloatingForm)floatingForms[i];

                    _formToCmdDockHT.Remove(floatingForm);
                }
                floatingForms.Clear();

                _cmdDockToFormsHT.Remove(cmdDock);
            }
        }
        public C1Stack GetFormControls(CalviNixDock cmdDock)
        {
            C1Stack containedControlStack = new C1Stack();

            C1Stack floatingForms = _cmdDockToFormsHT[cmdDock] as C1Stack;
            if (null == floatingForms)
            {
                return containedControlStack;
            }

            foreach (FloatingForm floatingForm in floatingForms)
            {
                // Only the first child control of each form is collected. Forms with no controls
                // are skipped, and an unknown dock gives an empty stack.
                if (floatingForm.Controls.Count > 0)
                {
                    containedControlStack.Push(floatingForm.Controls[0]);
                }
            }
            return containedControlStack;
        }

        public C1Stack GetControlsForMaster(Form masterForm)
        {
            C1Stack containedControlStack = new C1Stack();

            // Scans every registered form regardless of dock, matching on MasterForm.
            foreach (FloatingForm floatingForm in _formToCmdDockHT.Keys)
            {
                if (floatingForm.MasterForm == masterForm && floatingForm.Controls.Count > 0)
                {
                    containedControlStack.Push(floatingForm.Controls[0]);
                }
            }
            return containedControlStack;
        }
    }
}
