namespace C1.Data.Designer.Design
{
    /// <summary>
    /// Form2 takes 0 implicitly and Control is 1.
    /// </summary>
    enum EntityItemSpecialValues
    {
        Form2,
        Control = 1,
        // The entries of the entity item editor that open the connect dialog.
        EditTable = Form2,
        EditField = Control,
    }
}

namespace C1.Data.Designer.Gui
{
    /// <summary>
    /// Default2 takes 0 implicitly and Both is 1.
    /// </summary>
    enum EditorModeKind
    {
        Default2,
        Both = 1,
    }
}
