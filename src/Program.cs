using System;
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
            EmbeddedAssembly.AutoLoad();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Global.Load(new FormMain());

            Application.Run(Global.MainForm);
        }
    }
}
