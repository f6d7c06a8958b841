#pragma warning disable 1591

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    partial class FieldBase
    {
        /// <summary>
        /// The generic parameter lets derived property tables inherit these registrations and add
        /// their own.
        /// </summary>
        private static readonly PropsTable<FieldBase> s_PropsTable = new PropsTable<FieldBase>();
        internal class PropsTable<T> : VisualReportObject.PropsTable<T> where T : FieldBase
        {
            private const string c_Section = "Section";
            private const string c_SubSectionIndex = "SubSectionIndex";
            private const string c_Visible = "Visible";
            private const string c_SplitVertBehavior = "SplitVertBehavior";
            private const string c_SplitHorzBehavior = "SplitHorzBehavior";
            private const string c_Left = "Left";
            private const string c_Top = "Top";
            private const string c_Width = "Width";
            private const string c_Height = "Height";
            private const string c_ZOrder = "ZOrder";
            private const string c_MarginLeft = "MarginLeft";
            private const string c_MarginTop = "MarginTop";
            private const string c_MarginRight = "MarginRight";
            private const string c_MarginBottom = "MarginBottom";
            private const string c_ForcePageBreak = "ForcePageBreak";
            private const string c_AutoHeight = "AutoHeight";
            private const string c_AutoWidth = "AutoWidth";
            private const string c_Anchor = "Anchor";
            private const string c_Hyperlink = "Hyperlink";
            private const string c_RightToLeft = "RightToLeft";

            /// <summary>
            /// Each RegisterProp pairs a writer and a reader under one name. Readers assign backing
            /// fields directly, so setter checks such as negative margins and clamping, ResetStyle
            /// and notifications do not run while loading.
            /// </summary>
            public PropsTable()
            {
                // Section
#if WINFORMS
                RegisterProp(c_Section, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Section, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // Written with no default value, so it is always present in the output.
                       w.WriteEnum(c_Section, o._section);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._section = r.ReadEnum<SectionTypeEnum>();
                   });
                // SubSectionIndex
#if WINFORMS
                RegisterProp(c_SubSectionIndex, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_SubSectionIndex, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // The third argument is the default value of 0.
                       w.WriteInt(c_SubSectionIndex, o._subSectionIndex, FieldBase.c_DefSubSectionIndex);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._subSectionIndex = r.ReadInt();
                   });
                // Visible
#if WINFORMS
                RegisterProp(c_Visible, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Visible, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // Written through the Visible getter. Read back into the Visible bit only,
                       // leaving the other flags as they are.
                       w.WriteBool(c_Visible, o.Visible, FieldBase.c_DefVisible);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       r.ReadFlag(ref o._flags, FieldBase.c_flgVisible);
                   });
                // SplitVertBehavior
#if WINFORMS
                RegisterProp(c_SplitVertBehavior, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_SplitVertBehavior, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // The default comes from the virtual getter, so a derived type is compared
                       // against its own default. This matches ShouldSerializeSplitVertBehavior.
                       w.WriteEnum(c_SplitVertBehavior, o._splitVertBehavior, o.GetDefSplitVertBehavior());
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._splitVertBehavior = r.ReadEnum<SplitBehavior>();
                   });
                // SplitHorzBehavior
#if WINFORMS
                RegisterProp(c_SplitHorzBehavior, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_SplitHorzBehavior, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteEnum(c_SplitHorzBehavior, o._splitHorzBehavior, o.GetDefSplitHorzBehavior());
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._splitHorzBehavior = r.ReadEnum<SplitBehavior>();
                   });
                // Left
#if WINFORMS
                RegisterProp(c_Left, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Left, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // Position and size are written with no default value, so they always
                       // appear.
                       w.WriteDouble(c_Left, o._left);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._left = r.ReadDouble();
                   });
                // Top
#if WINFORMS
                RegisterProp(c_Top, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Top, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_Top, o._top);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._top = r.ReadDouble();
                   });
                // Width
#if WINFORMS
                RegisterProp(c_Width, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Width, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_Width, o._width);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._width = r.ReadDouble();
                   });
                // Height
#if WINFORMS
                RegisterProp(c_Height, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Height, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_Height, o._height);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._height = r.ReadDouble();
                   });
                // ZOrder
#if WINFORMS
                RegisterProp(c_ZOrder, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_ZOrder, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // The default here matches the field initializer, so a new field's ZOrder
                       // is treated as the default.
                       w.WriteInt(c_ZOrder, o._zOrder, FieldBase.c_DefZOrder);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._zOrder = r.ReadInt();
                   });
                // MarginLeft
#if WINFORMS
                RegisterProp(c_MarginLeft, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_MarginLeft, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_MarginLeft, o._marginLeft, FieldBase.c_DefMargin);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._marginLeft = r.ReadDouble();
                   });
                // MarginTop
#if WINFORMS
                RegisterProp(c_MarginTop, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_MarginTop, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_MarginTop, o._marginTop, FieldBase.c_DefMargin);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._marginTop = r.ReadDouble();
                   });
                // MarginRight
#if WINFORMS
                RegisterProp(c_MarginRight, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_MarginRight, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_MarginRight, o._marginRight, FieldBase.c_DefMargin);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._marginRight = r.ReadDouble();
                   });
                // MarginBottom
#if WINFORMS
                RegisterProp(c_MarginBottom, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_MarginBottom, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteDouble(c_MarginBottom, o._marginBottom, FieldBase.c_DefMargin);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._marginBottom = r.ReadDouble();
                   });
                // ForcePageBreak
#if WINFORMS
                RegisterProp(c_ForcePageBreak, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_ForcePageBreak, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteEnum(c_ForcePageBreak, o._forcePageBreak, FieldBase.c_DefForcePageBreak);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._forcePageBreak = r.ReadEnum<ForcePageBreakEnum>();
                   });
                // AutoHeight
#if WINFORMS
                RegisterProp(c_AutoHeight, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_AutoHeight, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // The default comes from the virtual getter, matching
                       // ShouldSerializeAutoHeight.
                       w.WriteEnum(c_AutoHeight, o._autoHeight, o.GetDefAutoHeight());
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._autoHeight = r.ReadEnum<AutoSizeBehavior>();
                   });
                // AutoWidth
#if WINFORMS
                RegisterProp(c_AutoWidth, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_AutoWidth, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteEnum(c_AutoWidth, o._autoWidth, o.GetDefAutoWidth());
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._autoWidth = r.ReadEnum<AutoSizeBehavior>();
                   });
                // Anchor
#if WINFORMS
                RegisterProp(c_Anchor, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Anchor, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       w.WriteEnum(c_Anchor, o._anchor, FieldBase.c_DefAnchor);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._anchor = r.ReadEnum<AnchorEnum>();
                   });
                // Hyperlink
#if WINFORMS
                RegisterProp(c_Hyperlink, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_Hyperlink, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // Written only when the hyperlink has something to save.
                       if (o.ShouldSerializeHyperlink())
                           w.WriteObject(c_Hyperlink, o._hyperlink, false, false);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       // Read into the existing instance, so its Owner stays this field.
                       r.ReadObject(o._hyperlink, null);
                   });
                // RightToLeft
#if WINFORMS
                RegisterProp(c_RightToLeft, delegate(C1.Win.BeldaTor.Serialization.C1WriterBase w, T o)
#else
                RegisterProp(c_RightToLeft, delegate(C1.Xaml.Document.Serialization.C1WriterBase w, T o)
#endif
                   {
                       // Written only when set explicitly. When absent, the value stays null and
                       // is inherited from the report.
                       if (o.ShouldSerializeRightToLeft())
                           w.WriteNullableBool(c_RightToLeft, o._rightToLeft);
#if WINFORMS
                   }, delegate(C1.Win.BeldaTor.Serialization.C1ReaderBase r, T o)
#else
                   }, delegate(C1.Xaml.Document.Serialization.C1ReaderBase r, T o)
#endif
                   {
                       o._rightToLeft = r.ReadNullableBool();
                   });
            }
        }

    } // class FieldBase
} // namespace C1.Xaml.FlexReport

#pragma warning restore 1591
