using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using VeldeVo;
using DaldeVo;
namespace SolriTia.ClientUI
{
    /// <summary>
    /// Interaction logic for SolriTiaTreeViewItem.xaml
    ///
    /// This TreeViewItem serves multiple functions that deal with presenting it. It should have the following functionalities
    /// - When pressed then event must automatically reroute to the parent, so we can have a selected Item.
    /// - When something is pressed, then it should automatically decide if it has expander visible or not
    /// - Mouseover should change the color somewhat
    /// 
    /// Internally we should be able to add other stuff that this one contains. So we should have an empty children object
    /// Other than that we should just be ordinary
    /// </summary>
    public partial class SolriTiaTreeViewItem : UserControl
    {
        public delegate void AnyItemWasClickedDelegate(SolriTiaTreeViewItem sender);
        /// <summary>
        /// These are plain delegate fields, not events. Assigning one replaces any earlier handler,
        /// and a parent overwrites its children's handlers whenever its sub-items change.
        /// </summary>
        public AnyItemWasClickedDelegate AnyItemWasClicked;

        public delegate void AnyChildWasChangedDelegate(SolriTiaTreeViewItem sender);
        public AnyChildWasChangedDelegate AnyChildWasChanged;

        public bool IsDivider = false;
        
        private ProdLibTreeView _solritiaTreeView;

        private bool _isExpanded = false;
        private double _indentation = 0;
        private bool _isSelected = false;
        private UIElement _header = new Grid();

        /// <summary>
        /// The tree view supplies the brushes, the icon lists and the scroll viewer that this item
        /// uses throughout.
        /// </summary>
        public SolriTiaTreeViewItem(ProdLibTreeView solritiaTreeView)
        {
            InitializeComponent();
            _solritiaTreeView = solritiaTreeView;
        }

        public void InitializeEvents()
        {
            StackPanel_SubItems.OnChildrenChanged += StackPanel_SubItems_OnChildrenChanged;
            // Just call it once so that we ensure everything is correctly initialized
            StackPanel_SubItems_OnChildrenChanged(null, null);
        }

        public void UnInitializeEvents()
        {
            StackPanel_SubItems.OnChildrenChanged -= StackPanel_SubItems_OnChildrenChanged;
            // Just call it once so that we ensure everything is correctly initialized
            StackPanel_SubItems_OnChildrenChanged(null, null);

        }

        private void StackPanel_SubItems_OnChildrenChanged(object sender, EventArgs e)
        {
            setExpandedState();

            // Every element in Children is cast to SolriTiaTreeViewItem here, so adding any other
            // element type throws InvalidCastException on the next change.
            foreach (SolriTiaTreeViewItem child in StackPanel_SubItems.Children)
            {
                // We set the callbacks automatically to forward information directly up. Essentially letting the children report to their parents
                // We set them automatically to avoid situations where children incorrectly forget to do it
                child.AnyItemWasClicked = AnyItemWasClickedMethod;
                child.AnyChildWasChanged = AnyChildWasChangedMethod;
            }

            // This is raised after the children are rewired, so a change at any depth is reported
            // up through every ancestor.
            if (AnyChildWasChanged != null)
                AnyChildWasChanged(this);
        }


        /// <summary>
        /// A divider swallows clicks reported by its children, so items nested under a divider
        /// never reach the items above it.
        /// </summary>
        public void AnyItemWasClickedMethod(SolriTiaTreeViewItem sender)
        {
            // We cannot select dividers, that will only complicate things
            if (!IsDivider)
                AnyItemWasClicked(sender);
        }
        
        /// <summary>
        /// As with clicks, changes below a divider stop here and are not passed further up.
        /// </summary>
        public void AnyChildWasChangedMethod(SolriTiaTreeViewItem sender)
        {
            // We cannot select dividers, that will only complicate things
            if (!IsDivider)
                AnyChildWasChanged(sender);
        }

        public UIElement Header
        {
            get
            {
                return this._header;
            }
            set
            {
                _header = value;
                Grid_Content.Children.Add(value);
            }
        }
        public string NativeHeaderText { get; set; }
        public string ExcludeFromLanguages { get; set; }

        public UIElementCollection Children
        {
            get { return StackPanel_SubItems.Children; }
        }
        
        public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                setExpandedState();

                if (_isExpanded)
                {
                    _solritiaTreeView.myScrollViewer.Refresh();
                    var scrollViewer = _solritiaTreeView.myScrollViewer;
                    // TranslatePoint gives the position relative to the visible viewport. Adding
                    // VerticalOffset converts it to content coordinates.
                    var pos = TranslatePoint(new System.Windows.Point(0,0), scrollViewer);
                    pos.Y += scrollViewer.VerticalOffset;
                    var itemHeight = ActualHeight;

                    // If we are showing units that are larger than the actual viewable region, we just display the top item, as all of them cannot be displayed
                    if (pos.Y+itemHeight > _solritiaTreeView.myScrollViewer.VerticalOffset+_solritiaTreeView.myScrollViewer.ActualHeight)
                    {
                        if (itemHeight > _solritiaTreeView.myScrollViewer.ActualHeight)
                            _solritiaTreeView.myScrollViewer.ScrollToVerticalOffset(pos.Y);
                        else
                            _solritiaTreeView.myScrollViewer.ScrollToVerticalOffset(pos.Y + itemHeight - _solritiaTreeView.myScrollViewer.ActualHeight);

                    }
                }
                    
            }
        }
                
        public int Level { get; set; }

        public double Indentation
        {
            get { return _indentation; }
            set
            {
                // The margin is only rebuilt when the value actually changes.
                if (value != _indentation)
                {
                    _indentation = value;
                    Grid_AllContent.Margin = new Thickness(value, 0, 0, 0);
                }
            }
        }
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                if (value)
                    Grid_MainItem.Background = _solritiaTreeView.SelectedItemBackgroundBrush;
                else
                {
                    if (IsDivider)
                    {
                        Grid_MainItem.Background = _solritiaTreeView.DividerBackgroundBrush;
                        // A divider must already have a header before it is deselected. Otherwise
                        // index 0 throws. Only the first element added to Grid_Content gets the
                        // divider text brush.
                        var gridContent = Grid_Content.Children[0];
                        if (gridContent is System.Windows.Controls.TextBlock)
                            ((System.Windows.Controls.TextBlock)gridContent).Foreground = _solritiaTreeView.DividerTextBrush;
                    }
                    else
                        Grid_MainItem.Background = _solritiaTreeView.ItemBackgroundBrush;
                }
            }
        }

        public bool HasChildren
        {
            get
            {
                if (StackPanel_SubItems.Children.Count > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// This picks one of three states: no sub-items, expanded, or collapsed. Level indexes the
        /// tree view's icon lists and must not be negative. If a list has no entry for this Level,
        /// the current icon is left unchanged.
        /// </summary>
        public void setExpandedState()
        {
            if ((StackPanel_SubItems.Children.Count == 0))
            {
                StackPanel_SubItems.Visibility = Visibility.Collapsed;
                if (_solritiaTreeView.LeftNoSubItemsLevelIcons.Count > Level)
                {
                    var iconPath = _solritiaTreeView.LeftNoSubItemsLevelIcons[Level];
                    Image_Icon.Source = UIHelpers.ImageToImageSource(iconPath);
                }
                if (_solritiaTreeView.RightNoSubItemsLevelIcons.Count > Level)
                {
                    var expanderPath = _solritiaTreeView.RightNoSubItemsLevelIcons[Level];
                    Image_RightExpander.Source = UIHelpers.ImageToImageSource(expanderPath);
                }

            }
            else if ((_isExpanded) && (StackPanel_SubItems.Children.Count > 0))
            {
                StackPanel_SubItems.Visibility = Visibility.Visible;
                if (_solritiaTreeView.LeftExpandedLevelIcons.Count > Level)
                {
                    var iconPath = _solritiaTreeView.LeftExpandedLevelIcons[Level];
                    Image_Icon.Source = UIHelpers.ImageToImageSource(iconPath);
                }
                if (_solritiaTreeView.RightExpandedLevelIcons.Count > Level)
                {
                    var expanderPath = _solritiaTreeView.RightExpandedLevelIcons[Level];
                    Image_RightExpander.Source = UIHelpers.ImageToImageSource(expanderPath);
                }
            }
            else
            {
                StackPanel_SubItems.Visibility = Visibility.Collapsed;
                if (_solritiaTreeView.LeftNotExpandedLevelIcons.Count > Level)
                {
                    var iconPath = _solritiaTreeView.LeftNotExpandedLevelIcons[Level];
                    Image_Icon.Source = UIHelpers.ImageToImageSource(iconPath);

                }
                if (_solritiaTreeView.RightNotExpandedLevelIcons.Count > Level)
                {
                    var expanderPath = _solritiaTreeView.RightNotExpandedLevelIcons[Level];
                    Image_RightExpander.Source = UIHelpers.ImageToImageSource(expanderPath);
                }
            }
        }

        private void Grid_MainItem_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!IsDivider)
                Grid_MainItem.Background = _solritiaTreeView.MouseOverBackgroundBrush;
            e.Handled = true;
        }

        /// <summary>
        /// Dividers keep their background here because MouseEnter never changed it.
        /// </summary>
        private void Grid_MainItem_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!IsDivider)
            {
                if (_isSelected)
                    Grid_MainItem.Background = _solritiaTreeView.SelectedItemBackgroundBrush;
                else
                    Grid_MainItem.Background = _solritiaTreeView.ItemBackgroundBrush;
            }
            e.Handled = true;
        }

        private void Grid_MainItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If we are a divider then we won't respond to these events
            if (!IsDivider)
            {
                // Every click toggles expansion, including on leaves. A leaf still shows its
                // no-sub-items icons because that branch ignores _isExpanded.
                IsExpanded = !IsExpanded;
                // Only this item is marked selected here. This handler does not clear the
                // selection on other items.
                IsSelected = true;
                if (AnyItemWasClicked != null)
                    AnyItemWasClicked(this);
            }
        }
    }

}
