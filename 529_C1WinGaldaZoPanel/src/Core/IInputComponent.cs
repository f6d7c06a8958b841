using System.ComponentModel;
using C1.Framework;

namespace C1.Win.GaldaZoPanel
{
    /// <summary>
    /// What the panel and its components share as owners of items: the panel (GaldaZoPanel) and every
    /// InputComponent implement it, so an item's owner, the collection editor and the designers treat both alike.
    /// Written from its implementers and callers.
    /// </summary>
    internal interface IInputComponent
    {
        /// <summary>True while the owner is being initialized (between BeginInit and EndInit, or while loading).</summary>
        bool Initializing { get; }

        /// <summary>The container the owner is sited in, if any.</summary>
        IContainer Container { get; }

        /// <summary>The owner's child items, or null when it holds none.</summary>
        InputComponentCollection GetComponents();

        /// <summary>The element list the child items' elements go into, or null.</summary>
        ElementList GetElements();

        /// <summary>The item types the collection editor offers to add.</summary>
        NewItemType[] GetEditorNewItemTypes();

        /// <summary>The index, in GetEditorNewItemTypes, of the type the editor adds by default.</summary>
        int GetDefaultNewTypeIndex();

        /// <summary>The collection editor's caption.</summary>
        string GetEditorCaption();
    }

    /// <summary>Marks the items that take an accelerator (mnemonic) key; the designer's accelerator form lists them.</summary>
    internal interface ISupportAccelerator
    {
    }

    /// <summary>The button-like items' mark under its older name (buttons and check boxes); they take accelerators.</summary>
    internal interface IButtonBehavior : ISupportAccelerator
    {
    }
}
