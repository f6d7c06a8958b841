/*
 * Pairs one docking object with its XML element; only this assembly sets these.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Linq;

namespace C1.WPF.Docking
{
    public struct DockSettingsItem
    {
        public Object Object { get; internal set; }
        public XElement Element { get; internal set; }
    }
}
