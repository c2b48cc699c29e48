/*
 * Wraps a fixed command string as a WPF ICommand: executing it sends that string to the active
 * drawing's command line, and CanExecute always returns true.
 */
using System;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.DatabaseServices;
using ZwSoft.ZwCAD.EditorInput;
using System.Windows.Input;

namespace ObteNor
{
    public class AutoCADCommandHandler : ICommand
    {
        string _command = "";

        public AutoCADCommandHandler(string cmd)
        {
            _command = cmd;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            if (!string.IsNullOrEmpty(_command))
            {
                var doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                // The appended space acts as Enter, so the command is submitted instead of being
                // left typed on the command line.
                doc.SendStringToExecute(_command + " ", false, false, false);
            }
        }
    }
}
