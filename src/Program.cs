using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using NoMansSaveEditor.Forms;

namespace NoMansSaveEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Registered before the fallback below, so an exact full-name match from the embedded
            // set is tried before the name-only one.
            EmbeddedAssembly.AutoLoad();
            // Alone, the exe has no .config with the build's binding redirects: a request for
            // another version of an embedded assembly gets the embedded one, as they would.
            AppDomain.CurrentDomain.AssemblyResolve += (s, e) =>
                AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == new AssemblyName(e.Name).Name);

            Run();
        }

        /// <summary>
        /// Apart from Main because Mono loads the assemblies a method uses when it compiles the
        /// method: those of the code below are asked for only once AutoLoad can serve them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void Run()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Reads settings and may prompt for the game path, all before the message loop starts.
            Global.Load(new FormMain());

            Application.Run(Global.MainForm);
        }
    }
}
