// The Web APIs built over this assembly use its licensing and obfuscator markers (internal), as their files call them.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("C1.AspNetCore.Api.DataEngine")]
