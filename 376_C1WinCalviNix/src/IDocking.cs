/*
 * Reports whether docking is active and which dock is the master.
 */
namespace C1.Win.CalviNix
{
    internal interface IDocking
    {
        bool Docking { get; }

        CalviNixDock MasterDock { get; }
    }
}
