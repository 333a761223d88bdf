using System;
using System.Windows.Forms;


namespace DeskController
{
    static class Program
    {
        /// <summary>
        /// Shows the dialog, preset with the folder given as the one argument, and prints the
        /// result and what the caller reads back, one a line.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            InsFolderForm form = new InsFolderForm();
            if (args.Length == 1) {
                form.Folder = args[0];
            }

            Console.WriteLine(form.ShowDialog());
            Console.WriteLine(form.Folder);
            Console.WriteLine(form.InstallDriver);
            Console.WriteLine(form.StartMenu);
            Console.WriteLine(form.Desktop);
            Console.WriteLine(form.StartUp);
        }
    }
}
