/*
 * A design-time property value editor whose inline editor is the "EmptyEditorTemplate" data
 * template, looked up in the shared design resource dictionary when the editor is constructed.
 */
#pragma warning disable CS0067
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;
using C1.Design;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing;
using Microsoft.VisualStudio.DesignTools.Extensibility.PropertyEditing.Tools;

namespace C1.Design
{
    public class EmptyEditor : PropertyValueEditor
    {
        public EmptyEditor()
        {
            // The `as` cast leaves InlineEditorTemplate null when the resource entry is not a
            // DataTemplate, instead of throwing.
            base.InlineEditorTemplate = (DesignResources.GetResources()["EmptyEditorTemplate"] as DataTemplate);
        }
    }
}
