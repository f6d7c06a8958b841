// Stand-in for the LightSwitch client's presentation API (Microsoft.LightSwitch.Presentation): the control factory
// contract through which the client asks an extension for the control that shows a content item, and the
// attribute that names the control; the content item's details, screen, child items and resulting data type (read by
// 508's PresentationUtilities). Written from the callers; the client that finds the exported factories
// (through MEF) and shows their templates is not rebuilt.
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.LightSwitch.Client;
using Microsoft.LightSwitch.Model;

namespace Microsoft.LightSwitch.Presentation
{
    // a node of a screen's content tree at run time (the client's view model of a content item)
    public interface IContentItem
    {
        object Details { get; }
        IScreenObject Screen { get; }
        IEnumerable<IContentItem> ChildItems { get; }
        IDataType ResultingDataType { get; }
    }

    public interface IControlFactory
    {
        DataTemplate DataTemplate { get; }
        DataTemplate GetDisplayModeDataTemplate(IContentItem contentItem);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ControlFactoryAttribute : Attribute
    {
        public ControlFactoryAttribute(string id) { Id = id; }
        public string Id { get; private set; }
    }
}
