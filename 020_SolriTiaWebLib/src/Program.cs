/*
 * Starts the library window as a standalone application. It exits at once if sign-in was
 * cancelled, and it takes the CAD software from an optional integer first argument.
 */
using VeldeVo;
using System;
using System.Windows.Forms;

namespace SolriTia.WebLib
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            WebLibForm form = new WebLibForm(true);
            if (form.Cancelled)
                return;

            int cadParam = -1;
            // Any integer is cast to the enum as is. A missing or non-numeric argument keeps the
            // form's default of Everything.
            if (args.Length > 0 && int.TryParse(args[0], out cadParam))
                form.CadSoftware = (ConstsAndEnums.CADSoftware)cadParam;

            Application.Run(form);
        }
    }
}
