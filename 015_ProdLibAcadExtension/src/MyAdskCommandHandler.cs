/*
 * Command handler for ribbon buttons and menu items: it sends the clicked element's
 * CommandParameter string to the active document, with the command echoed to the command line. Any
 * other parameter type is ignored.
 */
using System;
using System.Windows.Input;

using Autodesk.Windows;

namespace ProdLib_AcadExtension
{
	public class MyAdskCommandHandler : ICommand
	{
		public bool CanExecute(object parameter)
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;
		public void Execute(object parameter)
		{
			if (parameter is RibbonButton)
			{
				var cmd = parameter as RibbonButton;
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute((cmd.CommandParameter as string), true, false, true);
				return;
			}

			if (parameter is RibbonMenuItem)
			{
				var cmd = parameter as RibbonMenuItem;
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.SendStringToExecute((cmd.CommandParameter as string), true, false, true);
				return;
			}
		}
	}
}
