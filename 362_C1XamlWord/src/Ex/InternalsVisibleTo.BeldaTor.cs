#if !WINDOWS_UWP
// The Windows Forms document library's RTF and DOCX export (443's RtfFilter) sets the shapes' line, wrap, z-order and
// rotation, which the model keeps internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.BeldaTor")]
#endif
