/*
 * Gives a bar's design-time code its designer, service provider, selection and behavior services,
 * a UI-enabled flag and a per-glyph hit-test filter.
 */
using System;

using System.ComponentModel.Design;

using System.Windows.Forms.Design.Behavior;

internal interface IBarDesignerHost : IFloatieHost, IServiceProvider, C1.Win.CalviNix.Design.IInheritanceInfo
{
    ComponentDesigner Designer { get; }

    IServiceProvider Provider { get; }

    ISelectionService SelectionService { get; }

    BehaviorService BehaviorService { get; }

    bool EnableUI { get; }

    bool AllowHitTest(GlyphBase glyph);
}
