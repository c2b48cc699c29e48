/*
 * Ribbon command that types a fixed command string, followed by a space, into the active AutoCAD
 * document; it is always executable and ignores its parameter.
 */
using System;
using System.Windows.Input;

namespace ProdLib_AcadExtension
{
	public class AutoCADCommandHandler : ICommand
	{
		private string _command = "";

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
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute(_command + " ", false, false, false);
		}
	}
}
