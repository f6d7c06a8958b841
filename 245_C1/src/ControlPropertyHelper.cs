/*
 * Sets properties on any object by name through TypeDescriptor rather than through its
 * compile-time type. It handles either the single VisualStyle property or a batch of dot-separated
 * property paths, each paired with a value in a PropertyAssignment.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

using C1.Win.GaldaZo;

static class ControlPropertyHelper
{
    public static void SetVisualStyle(object ctrl, VisualStyle visualStyle)
    {
        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(ctrl);
        PropertyDescriptor property = properties["VisualStyle"];
        property.SetValue(ctrl, visualStyle);
    }

    /// <summary>
    /// Each path is resolved again from the original object, so one assignment never affects where
    /// the next path starts. A path with any unknown segment is skipped silently. Layout is
    /// suspended around the batch only when the target is a Control.
    /// </summary>
    public static void ApplyProperties(object ctrl, params PropertyAssignment[] props)
    {
        Control c = ctrl as Control;
        object o = ctrl;

        if (c != null) c.SuspendLayout();
        foreach (PropertyAssignment i in props)
        {
            ctrl = o;
            PropertyDescriptorCollection proper = TypeDescriptor.GetProperties(ctrl);
            string[] sProp = i.Path.Split(new char[] { '.' });
            int j = 0;
            for (; j < sProp.Length; j++)
            {
                if (proper[sProp[j]] == null) break;
                if (j < sProp.Length - 1)
                {
                    ctrl = proper[sProp[j]].GetValue(ctrl);
                    proper = TypeDescriptor.GetProperties(ctrl);
                }
            }
            // Example: "Font.Size" walks into the Font value, then sets Size only if object.Equals
            // finds it different.
            if (j == sProp.Length && !object.Equals(proper[sProp[j - 1]].GetValue(ctrl), i.Value))
            {
                proper[sProp[j - 1]].SetValue(ctrl, i.Value);
            }
        }
        if (c != null) c.ResumeLayout();
    }

    public struct PropertyAssignment
    {
        public string Path;   // Dot-delimited property path. 
        public object Value;    // Value to assign to the property.

        public PropertyAssignment(string p, object v)
        {
            Path = p;
            Value = v;
        }
    }
}
