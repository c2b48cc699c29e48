// Plain stand-in for the Revit API's ribbon, written from the calls of this project's Revit plug-in
// (002): panels keep the buttons added to them, buttons keep their images, tooltips and help. As in Revit,
// the add-in's panels and buttons are items of the AdWindows ribbon too (UI/AdWindows.cs).
using System.Collections.Generic;
using System.Windows.Media;

namespace Autodesk.Revit.UI
{
    public enum ContextualHelpType { Url }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }

    public class PushButtonData
    {
        private ContextualHelp _help;

        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            Name = name;
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Name { get; }
        public string Text { get; }
        public string AssemblyName { get; }
        public string ClassName { get; }

        // Images are held as objects, so that the class loads where WPF is absent (Mono).
        private object _largeImage, _image, _toolTipImage;
        public ImageSource LargeImage { get { return (ImageSource)_largeImage; } set { _largeImage = value; } }
        public ImageSource Image { get { return (ImageSource)_image; } set { _image = value; } }
        public ImageSource ToolTipImage { get { return (ImageSource)_toolTipImage; } set { _toolTipImage = value; } }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public string AvailabilityClassName { get; set; }

        public void SetContextualHelp(ContextualHelp help) { _help = help; }
        public ContextualHelp GetContextualHelp() { return _help; }

        internal object LargeImageObject { get { return _largeImage; } }
    }

    public class RibbonItem
    {
        internal RibbonItem(string name, string itemText)
        {
            Name = name;
            ItemText = itemText;
        }

        public string Name { get; }
        public string ItemText { get; }
        public bool Visible { get; set; } = true;
    }

    // Named by the plug-in in an alias only.
    public class TextBox : RibbonItem
    {
        internal TextBox(string name) : base(name, name) { }
    }

    public class PushButton : RibbonItem
    {
        private ContextualHelp _help;
        private object _largeImage;

        internal PushButton(PushButtonData data) : base(data.Name, data.Text)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
            _largeImage = data.LargeImageObject;
            ToolTip = data.ToolTip;
            _help = data.GetContextualHelp();
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; }
        public ImageSource LargeImage { get { return (ImageSource)_largeImage; } set { _largeImage = value; } }
        public string ToolTip { get; set; }

        public void SetContextualHelp(ContextualHelp help) { _help = help; }
        public ContextualHelp GetContextualHelp() { return _help; }
    }

    /// <summary>
    /// Keeps its buttons in order; a slide-out marks where the items hidden under the panel's title start.
    /// Each button's command can be looked up by its id.
    /// </summary>
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();
        private readonly Autodesk.Windows.RibbonPanelSource _source;

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
            _source = new Autodesk.Windows.RibbonPanelSource { Id = "CustomCtrl_%" + tabName + "%" + name, Title = name };
            Autodesk.Windows.ComponentManager.Ribbon.AddInTab(tabName).Panels.Add(new Autodesk.Windows.RibbonPanel { Source = _source });
        }

        public string TabName { get; }
        public string Name { get; }
        public bool Visible { get; set; } = true;

        // Host side: the index of the first item in the slide-out, or -1.
        public int SlideOutIndex { get; private set; } = -1;

        public RibbonItem AddItem(PushButtonData itemData)
        {
            var button = new PushButton(itemData);
            _items.Add(button);
            _source.Items.Add(new Autodesk.Windows.RibbonItem { Id = RevitCommandId.AddButtonCommand(TabName, Name, itemData.Name), Text = itemData.Text });
            return button;
        }

        public IList<RibbonItem> GetItems() { return new List<RibbonItem>(_items); }

        public void AddSlideOut() { if (SlideOutIndex < 0) SlideOutIndex = _items.Count; }
    }
}
