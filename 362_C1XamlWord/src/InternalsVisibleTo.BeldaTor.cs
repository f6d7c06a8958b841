#if !WINDOWS_UWP
// The Windows Forms document library's RTF and DOCX export (443's RtfFilter) sets the shapes' line, wrap, z-order and
// rotation, which the model keeps internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.Win.BeldaTor")]
// The newer report engine (155) builds its RTF export on the model (owners, canvas flow, sections).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("C1.TalleRen.4")]
#endif
