/*
 * A WPF Button subclass with only an empty parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace SolriTia.ClientUI
{
    public class testi: Button
    {
        public testi()
        {
        }
    }
}
