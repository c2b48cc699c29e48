/*
 * Runs a ribbon control's command text: given a RibbonButton or RibbonMenuItem, it sends that
 * control's CommandParameter string to the active drawing's command line. Any other parameter is
 * ignored.
 */
using System;
using System.Windows.Input;
using ZwSoft.ZwCAD.ApplicationServices;
using ZwSoft.ZwCAD.EditorInput;
using ZwSoft.Windows;

namespace ObteNor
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
                var item = parameter as RibbonButton;
                var doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                // The arguments activate the drawing before the text is sent and echo the command
                // on the command line.
                doc.SendStringToExecute(item.CommandParameter as string, true, false, true);
            }
            else if (parameter is RibbonMenuItem)
            {
                var item = parameter as RibbonMenuItem;
                var doc = ZwSoft.ZwCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument;
                doc.SendStringToExecute(item.CommandParameter as string, true, false, true);
            }
        }
    }
}
