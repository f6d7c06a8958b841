/*
 * Gives floatie glyphs what they need from their designer host: the designer, a service provider,
 * the selection and behavior services, whether UI is enabled, and a per-glyph hit-test filter.
 */
using C1.Util.Design.Floaties;

using System;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.CalviNix.Design
{
    internal interface IFloatieService : IFloatieOwner, IServiceProvider, IInheritanceInfo
    {
        System.ComponentModel.Design.ComponentDesigner Designer { get;  }
        IServiceProvider Provider { get;  }
        System.ComponentModel.Design.ISelectionService SelectionService { get;  }
        BehaviorService BehaviorService { get;  }
        bool EnableUI { get;  }
        bool AllowHitTest(GlyphBase glyph);

    }
}
