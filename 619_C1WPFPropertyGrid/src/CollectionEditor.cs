/*
 * Lets the property grid edit collection-valued properties by hosting a CollectionEditorControl as
 * the dialog content of an AdvancedEditor; Create builds the pair from the grid's settings and
 * Attach points it at one property's collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using C1.WPF.DataCollection;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Core;
using System.ComponentModel;
using C1.WPF.PropertyGrid.Resources;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Represents an editor for collection values in the property grid.
    /// </summary>
    public class CollectionEditor : BaseEditor<IEnumerable, AdvancedEditor>
    {
        public override AdvancedEditor Create(C1PropertyGrid parent)
        {
            // The inner editor receives the grid's available editors and property attributes,
            // added at creation, so later changes to the grid's lists are not seen here.
            var editor = new CollectionEditorControl();
            editor.AvailableEditors.AddRange(parent.AvailableEditors);
            editor.PropertyAttributes.AddRange(parent.PropertyAttributes);
            var advancedEditor = new AdvancedEditor();
            ApplyEditorStyleProperties(parent, advancedEditor);
            advancedEditor.Placeholder = Resources.Resources.AdvancedEditor_Collection;
            advancedEditor.Editor = editor;
            return advancedEditor;
        }

        public override void Attach(AdvancedEditor advancedEditor, PropertyGroup group, Action<AdvancedEditor, object> valueChanged)
        {
            var editor = advancedEditor.Editor as CollectionEditorControl;
            advancedEditor.Label = group.DisplayName;
            advancedEditor.Editor = editor;
            // Label becomes the dialog title when the window is built; the collection is read from
            // the group as IEnumerable and shown as the items source.
            editor.ItemsSource = group.GetValue<IEnumerable>();
        }

        public override void Detach(AdvancedEditor editor)
        {
        }
    }

    /// <summary>
    /// Carries the list before and after an edit, plus a Cancel flag for handlers.
    /// </summary>
    public class CommitChangesEventsArgs : EventArgs
    {
        /// <summary>
        /// SnapShot of the Collection before Binding
        /// </summary>
        public IList OldList { get; set; }

        /// <summary>
        /// Resultant Collection
        /// </summary>
        public IList NewList { get; set; }

        /// <summary>
        /// Cancel the upcoming binding operation
        /// </summary>
        public bool Cancel { get; set; }
    }
}
