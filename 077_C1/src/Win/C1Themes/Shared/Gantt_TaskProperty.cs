/*
 * Names a single Gantt task field by int value, None (0) through Notes (14); the members are
 * numbered in sequence, so inserting one would renumber every later member.
 */
namespace C1.Win.C1Themes.Shared
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal enum Gantt_TaskProperty : int
    {
        None = 0,
        Name = 1,
        Mode = 2,
        Calendar = 3,
        Duration = 4,
        DurationUnits = 5,
        Start = 6,
        Finish = 7,
        PercentComplete = 8,
        Deadline = 9,
        ConstraintType = 10,
        ConstraintDate = 11,
        Predecessors = 12,
        ResourceNames = 13,
        Notes = 14
    }
}
