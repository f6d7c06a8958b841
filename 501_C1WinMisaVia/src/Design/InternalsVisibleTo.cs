// The designers of the scheduler stand in their own assembly, C1.Win.MisaVia.4.Design (the name the storage's
// editor attributes give); they read this assembly's internal strings.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.Win.MisaVia.4.Design")]
