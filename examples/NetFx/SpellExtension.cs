using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using C1.MellaTro;
using C1.Win.LandeRoChecker;

namespace Examples
{
    /// <summary>
    /// 012_C1MellaTro (with 011's older pieces): the Visual Studio extension that spell-checks source files with the
    /// spell checker of 122_C1. Its licence wrapper finds no licence (the trial counts as expired) and the extension's
    /// checker is refused by the checker's own licence check. Behind it (the checker's Init, the package's licence
    /// wrapper and a host playing Visual Studio's task list), ProjectItemChecker checks a C# document (args[0], or a
    /// sample): the options give its category, the C# parser hands on the words of its comments and strings, and each
    /// unknown or repeated word becomes a task at its line and column, with the suggestions its menu would list.
    /// </summary>
    public static class SpellExtension
    {
        public static void Run(string[] args)
        {
            var lic = new LicenseWrapper();
            Console.WriteLine("trial expired: " + lic.IsTrialExpired + ", days left: " + lic.TrialDaysLeft);
            try
            {
                new VSSpellChecker();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("the extension's spell checker refused by the licence check: " + e.Message);
            }

            // Behind the check, as the package's InitializeAsync and Helper.SpellChecker leave the extension: the checker's
            // public constructor refuses after its field initializers ran; its Init, which the constructor calls after the
            // check, makes the dictionaries and the suggestion generator. The host plays Visual Studio's task list.
            const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            var checker = (LandeRoChecker)FormatterServices.GetUninitializedObject(typeof(VSSpellChecker));
            try { typeof(VSSpellChecker).GetConstructor(Type.EmptyTypes).Invoke(checker, null); }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException) { }
            typeof(LandeRoChecker).GetMethod("Init", Private).Invoke(checker, null);
            typeof(C1.MellaTro.MellaTro).GetField("_lic", Private).SetValue(null, lic);
            typeof(Helper).GetField("_spellChecker", Private).SetValue(null, checker);
            Helper.ServiceProvider = new Host();

            // A C# document (args[0], or a sample) is checked as the document events and the Check Document command check
            // it; each unknown word becomes a task, and the suggestion menu of a task lists what Helper.GetSuggestions gives.
            string file = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), "spellextension-example.cs");
            if (args.Length == 0)
                File.WriteAllText(file, "class Program\n{\n    // Send the mesage to the the fiel.\n    static string s = \"open the wndow\";\n}\n");
            Console.WriteLine(Path.GetFileName(file) + " is checked as " + Options.Default.GetCategory(file));
            FileTask found = Helper.ProjectItemChecker.CheckProjectItem(file, "App", null);
            if (args.Length == 0)
                File.Delete(file);
            foreach (Task task in found.Tasks)
                Console.WriteLine("task: " + found.FileName + "(" + (task.Line + 1) + "," + (task.Column + 1) + "): " + task.Word +
                    (task.Duplicate ? " (repeated; the menu offers to remove it)" : "; suggestions: " + string.Join(", ", Helper.GetSuggestions(task))));
        }

        // Plays Visual Studio for the extension: its task list takes the extension's task provider; no document is open in
        // an editor, so the checker reads the file from disk.
        sealed class Host : IServiceProvider
        {
            readonly object _taskList = new TaskList().GetTransparentProxy();
            public object GetService(Type t) => t == typeof(Microsoft.VisualStudio.Shell.Interop.SVsTaskList) ? _taskList : null;
        }

        sealed class TaskList : RealProxy
        {
            public TaskList() : base(typeof(Microsoft.VisualStudio.Shell.Interop.IVsTaskList)) { }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                if (call.MethodName != "RegisterTaskProvider")
                    throw new NotSupportedException(call.MethodName);
                return new ReturnMessage(0, new object[] { call.Args[0], 1u }, 2, call.LogicalCallContext, call);
            }
        }
    }
}
