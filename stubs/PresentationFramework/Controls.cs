// Plain stand-in for the WPF types that the CAD plug-ins' ribbon code touches (018), so that it runs
// under Mono, which has no WPF.
namespace System.Windows.Controls
{
    public enum Orientation { Horizontal, Vertical }

    // Empty, so that a class holding a page or a tab control in a field loads (002's ApplicationClass and
    // its panel page); no page is shown.
    public class Page : FrameworkElement { }

    public class TabControl : FrameworkElement { }
}

namespace System.Windows
{
    public enum MessageBoxButton { OK = 0, OKCancel = 1, YesNoCancel = 3, YesNo = 4 }

    public enum MessageBoxImage { None = 0, Hand = 16, Error = 16, Question = 32, Warning = 48, Information = 64 }
}
