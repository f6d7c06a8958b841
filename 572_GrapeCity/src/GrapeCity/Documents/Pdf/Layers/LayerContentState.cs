namespace GrapeCity.Documents.Pdf.Layers
{
    /// <summary>
    /// Specifies the layer content state.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Optional Content chapter in the PDF Reference.</para>
    /// </remarks>
    internal enum LayerContentState
    {
        /// <summary>
        /// Specifies that content should be displayed/processed.
        /// </summary>
        ON,

        /// <summary>
        /// Specifies that content should not be displayed/processed.
        /// </summary>
        OFF
    }

    /// <summary>
    /// Specifies how this <see cref="Layer"/> behaves when saving a PDF document.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Optional Content chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="LayerInitialViewState"/>
    /// <seealso cref="LayerExportState"/>
    /// <seealso cref="LayerPrintState"/>
    internal enum LayerInitialViewState
    {
        /// <summary>
        /// Always saves the layer state so that when the PDF document is viewed, the layer is visible only when turned on.
        /// </summary>
        VisibleWhenOn,

        /// <summary>
        /// Never saves the layer state and displays it in the Viewer application.
        /// </summary>
        Never,

        /// <summary>
        /// Always saves the layer state so that when the PDF document is viewed, the layer is visible.
        /// </summary>
        Always,

        /// <summary>
        /// No usage entry: the layer keeps the viewer's default.
        /// </summary>
        Default
    }

    /// <summary>
    /// Specifies how this <see cref="Layer"/> behaves when saving a PDF document.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Optional Content chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="LayerInitialViewState"/>
    /// <seealso cref="LayerExportState"/>
    /// <seealso cref="LayerPrintState"/>
    internal enum LayerExportState
    {
        /// <summary>
        /// Saves the layer state so that when the PDF document is viewed, the layer is always visible.
        /// </summary>
        ExportIfVisible,

        /// <summary>
        /// Always saves the layer state so that when the PDF document is viewed, the layer is not displayed.
        /// In this case, the layer is written in the PDF document as an OFF layer and is not displayed in the Viewer application.
        /// </summary>
        Never,

        /// <summary>
        /// Always saves the layer state so that when the PDF document is viewed, the layer is always displayed.
        /// In this case, the layer is written in the PDF document as an ON layer and is displayed in the Viewer application.
        /// </summary>
        Always,

        /// <summary>
        /// No usage entry: the layer keeps the viewer's default.
        /// </summary>
        Default
    }

    /// <summary>
    /// Specifies how this <see cref="Layer"/> behaves when saving a PDF document.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Optional Content chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="LayerInitialViewState"/>
    /// <seealso cref="LayerExportState"/>
    /// <seealso cref="LayerPrintState"/>
    internal enum LayerPrintState
    {
        /// <summary>
        /// Saves the layer state so that when the PDF document is viewed, the layer is visible only when turned on.
        /// </summary>
        PrintIfVisible,

        /// <summary>
        /// Always saves the layer state so that when the PDF document is viewed, the layer is never visible.
        /// In this case, the layer is written in the PDF document as an OFF layer and is not displayed in the Viewer application.
        /// </summary>
        Never,

        /// <summary>
        /// Always saves the layer state so that when the PDF document is viewed, the layer is always visible.
        /// In this case, the layer is written in the PDF document as an ON layer and is displayed in the Viewer application.
        /// </summary>
        Always,

        /// <summary>
        /// No usage entry: the layer keeps the viewer's default.
        /// </summary>
        Default
    }

    /// <summary>
    /// Specifies how layers will appear on the "Layers" tab of the Viewer application.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Optional Content chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="OptionalContentConfiguration.LayerListMode"/>
    internal enum LayersListMode
    {
        /// <summary>
        /// Layers will appear on every page in the Viewer application.
        /// </summary>
        AllPages,

        /// <summary>
        /// Layers will appear only on a page that the document layers belong to.
        /// </summary>
        VisiblePages
    }

    /// <summary>
    /// Determines the visibility of content belonging to an optional content group list.
    /// </summary>
    /// <remarks>
    /// <para class="subHeading"><b>Additional information</b></para>
    /// <para>For more details, see Optional Content chapter in the PDF Reference.</para>
    /// </remarks>
    /// <seealso cref="OptionalContentMembership"/>
    internal enum OptionalContentMembershipVisibilityPolicy
    {
        /// <summary>
        /// Visible only if all of the groups are ON.
        /// </summary>
        AllOn,

        /// <summary>
        /// Visible if any of the groups are ON.
        /// </summary>
        AnyOn,

        /// <summary>
        /// Visible if any of the groups are OFF.
        /// </summary>
        AnyOff,

        /// <summary>
        /// Visible only if all of the groups are OFF.
        /// </summary>
        AllOff
    }
}
