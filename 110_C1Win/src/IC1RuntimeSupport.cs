/*
 * Declares two internal contracts: one returns runtime support text as a string, the other returns
 * a calling assembly.
 */
namespace C1.Win
{
    internal interface IC1RuntimeSupport
    {
        string GetRuntimeSupportInfo();
    }

    internal interface IC1LibrarySupport
    {
        System.Reflection.Assembly GetCallingAssembly();
    }

}
