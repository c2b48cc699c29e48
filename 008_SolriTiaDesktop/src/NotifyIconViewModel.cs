/*
 * Supplies tray icon commands as DelegateCommand objects whose enabled state depends on whether
 * the application has a main window. DelegateCommand wraps an action and an optional predicate,
 * and lets WPF re-query availability through CommandManager.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace SolriTia.Desktop
{

    public class NotifyIconViewModel
    {

        public ICommand ShowWindowCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CanExecuteFunc = () => Application.Current.MainWindow == null,
                    CommandAction = () => { HackClass.LaunchSolriTia(); },
                };
            }
        }

        /// <summary>
        /// Closes the main window and is disabled when there is none.
        /// </summary>
        public ICommand HideWindowCommand
        {
            get
            {
                return new DelegateCommand
                {
                    CommandAction = () => Application.Current.MainWindow.Close(),
                    CanExecuteFunc = () => Application.Current.MainWindow != null,
                };
            }
        }


        public ICommand ExitApplicationCommand
        {
            get
            {
                return new DelegateCommand { CommandAction = () => Application.Current.Shutdown() };
            }
        }
    }

    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }
        public Func<bool> CanExecuteFunc { get; set; }

        public void Execute(object parameter)
        {
            CommandAction();
        }

        public bool CanExecute(object parameter)
        {
            // A command without CanExecuteFunc is always enabled.
            return CanExecuteFunc == null || CanExecuteFunc();
        }

        /// <summary>
        /// Forwards subscriptions to CommandManager.RequerySuggested, so WPF re-evaluates
        /// CanExecute on its own triggers, such as input and focus changes, without the command
        /// raising anything itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
