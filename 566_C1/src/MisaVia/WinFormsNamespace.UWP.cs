// 115_C1's CancelAppointmentEventArgs.cs, shared with the Windows Forms scheduler, opens with a using of
// System.Windows.Forms that it never reads; UWP has no such namespace. This empty declaration lets that using
// resolve, so the shared file compiles unchanged. It declares no type.
namespace System.Windows.Forms
{
}
