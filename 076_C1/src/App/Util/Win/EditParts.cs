/*
 * Edit control parts numbered from one, EditText at 1 and Caret at 2.
 */
namespace App.Util.Win
{
    internal enum EditParts
    {
        EditText = 1,
        Caret
    }
}
