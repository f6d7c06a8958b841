// The namespace that the grid's row/column view and selection layer import (C1.WPF.Utilities); no part declares a
// type in it, and these files call none: it stands here so that their usings resolve.
namespace C1.WPF.Utilities
{
}
