/*
 * Hosts a vertical list of SolriTiaTreeViewItem elements in StackPanel_Items and keeps their
 * layout and selection consistent. When the panel's children change, each top-level item is wired
 * back to this control. A full pass then sets every item's level, cumulative indentation, font
 * weight and expanded state, and clears selection. A click on an item goes through
 * AnyItemWasClickedMethod, which records the selection, deselects every other item at every depth
 * and raises OnTreeViewItemClicked. Per-level indentations, icon lists and brushes are plain
 * settable properties that hold the defaults below.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Interop;
using VeldeVo;
using DaldeVo;

namespace SolriTia.ClientUI
{
    public partial class ProdLibTreeView : UserControl
    {
        /// <summary>
        /// Backing field for SelectedItem; within this class it is assigned only in that setter, so
        /// change notification happens in one place.
        /// </summary>
        private SolriTiaTreeViewItem _selectedItem;

        /// <summary>
        /// Indent added per nesting level, indexed by Level: level 0 gets 13, level 1 adds 13 for a
        /// total of 26, and level 2 adds 10 for 36. Its nine entries cover levels 0 to 8, and
        /// SetItemPropertiesRecursively indexes it without a bounds check, so deeper trees need a
        /// longer list.
        /// </summary>
        private List<double> _indentations = new List<double>()
        {
            13,13,10,10,10,10,10,10,10
        };

        /// <summary>
        /// Default bitmaps handed out through LeftNotExpandedLevelIcons; every entry is the same
        /// arrow resource.
        /// </summary>
        private List<System.Drawing.Bitmap> _leftNotExpandedLevelIcons = new List<System.Drawing.Bitmap>()
        {
            Properties.Resources.red_arrow, Properties.Resources.red_arrow, Properties.Resources.red_arrow, Properties.Resources.red_arrow,
            Properties.Resources.red_arrow, Properties.Resources.red_arrow, Properties.Resources.red_arrow, Properties.Resources.red_arrow,
            Properties.Resources.red_arrow
        };

        private List<System.Drawing.Bitmap> _leftExpandedLevelIcons = new List<System.Drawing.Bitmap>()
        {
            Properties.Resources.red_arrow_expanded, Properties.Resources.red_arrow_expanded, Properties.Resources.red_arrow_expanded, Properties.Resources.red_arrow_expanded,
            Properties.Resources.red_arrow_expanded, Properties.Resources.red_arrow_expanded, Properties.Resources.red_arrow_expanded, Properties.Resources.red_arrow_expanded,
            Properties.Resources.red_arrow_expanded
        };

        /// <summary>
        /// Unlike the other icon lists, this one has ten entries and starts with null, so index 0
        /// carries no bitmap.
        /// </summary>
        private List<System.Drawing.Bitmap> _leftNoSubItemsLevelIcons = new List<System.Drawing.Bitmap>()
        {
            null, Properties.Resources.red_dot, Properties.Resources.red_dot, Properties.Resources.red_dot,
            Properties.Resources.red_dot, Properties.Resources.red_dot, Properties.Resources.red_dot, Properties.Resources.red_dot,
            Properties.Resources.red_dot, Properties.Resources.red_dot
        };

        /// <summary>
        /// The three right-side lists default to all nulls, so no right-hand bitmaps are set unless
        /// a caller replaces the lists.
        /// </summary>
        private List<System.Drawing.Bitmap> _rightNotExpandedLevelIcons = new List<System.Drawing.Bitmap>()
        {
            null, null, null, null,
            null, null, null, null,
            null
        };

        private List<System.Drawing.Bitmap> _rightExpandedLevelIcons = new List<System.Drawing.Bitmap>()
        {
            null, null, null, null,
            null, null, null, null,
            null
        };

        private List<System.Drawing.Bitmap> _rightNoSubItemsLevelIcons = new List<System.Drawing.Bitmap>()
        {
            null, null, null, null,
            null, null, null, null,
            null
        };

        /// <summary>
        /// Default colours for dividers, hover, selection and items, stored here and handed out
        /// through the matching properties.
        /// </summary>
        private Brush _dividerBackgroundBrush = Brushes.LightGray;
        private Brush _dividerTextBrush = Brushes.Black;
        private Brush _mouseOverBackgroundBrush = Brushes.LightGray;
        private Brush _selectedItemBackgroundBrush = Brushes.Gray;
        private Brush _itemBackgroundBrush = Brushes.White;
        private Brush _itemTextBrush = Brushes.Black;

        public ProdLibTreeView()
        {
            InitializeComponent();
        }

        public List<double> Indentations
        {
            get
            {
                return _indentations;
            }
            set
            {
                _indentations = value;
            }
        }

        public List<System.Drawing.Bitmap> LeftNotExpandedLevelIcons
        {
            get
            {
                return _leftNotExpandedLevelIcons;
            }
            set
            {
                _leftNotExpandedLevelIcons = value;
            }
        }

        public List<System.Drawing.Bitmap> LeftExpandedLevelIcons
        {
            get
            {
                return _leftExpandedLevelIcons;
            }
            set
            {
                _leftExpandedLevelIcons = value;
            }
        }

        public List<System.Drawing.Bitmap> LeftNoSubItemsLevelIcons
        {
            get
            {
                return _leftNoSubItemsLevelIcons;
            }
            set
            {
                _leftNoSubItemsLevelIcons = value;
            }
        }

        public List<System.Drawing.Bitmap> RightNotExpandedLevelIcons
        {
            get
            {
                return _rightNotExpandedLevelIcons;
            }
            set
            {
                _rightNotExpandedLevelIcons = value;
            }
        }

        public List<System.Drawing.Bitmap> RightExpandedLevelIcons
        {
            get
            {
                return _rightExpandedLevelIcons;
            }
            set
            {
                _rightExpandedLevelIcons = value;
            }
        }

        public List<System.Drawing.Bitmap> RightNoSubItemsLevelIcons
        {
            get
            {
                return _rightNoSubItemsLevelIcons;
            }
            set
            {
                _rightNoSubItemsLevelIcons = value;
            }
        }

        /// <summary>
        /// Private backing delegates let the public events use explicit add/remove accessors while
        /// this class can still test them for null and invoke them.
        /// </summary>
        private event EventHandler _onTreeViewItemClicked;

        public event EventHandler OnTreeViewItemClicked
        {
            add
            {
                _onTreeViewItemClicked += value;
            }
            remove
            {
                _onTreeViewItemClicked -= value;
            }
        }

        private event EventHandler _onSelectedItemChanged;

        public event EventHandler OnSelectedItemChanged
        {
            add
            {
                _onSelectedItemChanged += value;
            }
            remove
            {
                _onSelectedItemChanged -= value;
            }
        }

        public SolriTiaTreeViewItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // The old value is kept so the change event fires only when the reference actually
                // differs. The new value is stored either way, and nothing is raised when there
                // are no subscribers. Handlers receive the new item as sender and null event args.
                SolriTiaTreeViewItem selectedItem = _selectedItem;
                _selectedItem = value;

                if (_onSelectedItemChanged != null)
                {
                    if (selectedItem != value)
                    {
                        _onSelectedItemChanged(value, null);
                    }
                }
            }

        }

        public Brush DividerBackgroundBrush
        {
            get
            {
                return _dividerBackgroundBrush;
            }
            set
            {
                _dividerBackgroundBrush = value;
            }
        }

        public Brush DividerTextBrush
        {
            get
            {
                return _dividerTextBrush;
            }
            set
            {
                _dividerTextBrush = value;
            }
        }

        public Brush MouseOverBackgroundBrush
        {
            get
            {
                return _mouseOverBackgroundBrush;
            }
            set
            {
                _mouseOverBackgroundBrush = value;
            }
        }
        
        public Brush SelectedItemBackgroundBrush
        {
            get
            {
                return _selectedItemBackgroundBrush;
            }
            set
            {
                _selectedItemBackgroundBrush = value;
            }
        }

        public Brush ItemBackgroundBrush
        {
            get
            {
                return _itemBackgroundBrush;
            }
            set
            {
                _itemBackgroundBrush = value;
            }
        }

        public Brush ItemTextBrush
        {
            get
            {
                return _itemTextBrush;
            }
            set
            {
                _itemTextBrush = value;
            }
        }        

        /// <summary>
        /// Wires only the direct children of StackPanel_Items. The delegates are assigned, not
        /// added, so calling this again replaces them rather than duplicating them.
        /// </summary>
        public void StackPanel_Items_OnChildrenChanged(object sender, EventArgs e)
        {
            foreach (UIElement uiElement in StackPanel_Items.Children)
            {
                SolriTiaTreeViewItem item = uiElement as SolriTiaTreeViewItem;

                if(item != null)
                {
                    item.AnyItemWasClicked = new SolriTiaTreeViewItem.AnyItemWasClickedDelegate(this.AnyItemWasClickedMethod);
                    item.AnyChildWasChanged = new SolriTiaTreeViewItem.AnyChildWasChangedDelegate(this.AnyItemWasChangedMethod);
                }
            }

            // A null sender matches no item, so this pass reapplies layout and leaves every item
            // deselected.
            AnyItemWasChangedMethod(null);
        }

        /// <summary>
        /// Handles the click delegate wired to each item. The clicked item becomes SelectedItem,
        /// which fires OnSelectedItemChanged if it differs. Every other item in the whole tree gets
        /// IsSelected false, and the clicked item's own flag is left untouched.
        /// OnTreeViewItemClicked is raised last, so its handlers already see the updated selection.
        /// </summary>
        public void AnyItemWasClickedMethod(SolriTiaTreeViewItem sender)
        {
            SolriTiaTreeViewItem clickedItem = sender;            
            
            this.SelectedItem = clickedItem;

            // The foreach casts each child to SolriTiaTreeViewItem, so the panel must hold only
            // items.
            foreach (SolriTiaTreeViewItem treeViewItem in Children)
            {
                if (treeViewItem != clickedItem)
                {
                    treeViewItem.IsSelected = false;
                }

                setNotSelectedRecursively(treeViewItem, clickedItem);
            }

            if (_onTreeViewItemClicked != null)
            {
                _onTreeViewItemClicked(clickedItem, null);
            }
        }

        public void AnyItemWasChangedMethod(SolriTiaTreeViewItem sender)
        {
            // Layout is recomputed before selection is cleared, so levels and indentation are
            // current. Unlike a click, this leaves SelectedItem unchanged and raises no events.
            SetItemPropertiesRecursively(this.Children, 0, 0);

            SolriTiaTreeViewItem clickedItem = sender;

            foreach (SolriTiaTreeViewItem treeViewItem in Children)
            {
                if (treeViewItem != clickedItem)
                {
                    treeViewItem.IsSelected = false;
                }

                setNotSelectedRecursively(treeViewItem, clickedItem);
            }
        }

        /// <summary>
        /// Depth-first walk in which each item's Indentation is its parent's Indentation plus
        /// _indentations[level]; with the defaults, a level-2 item gets 13 + 13 + 10 = 36. Level is
        /// set before setExpandedState runs, and children are handled after their parent, so they
        /// receive its final Indentation.
        /// </summary>
        public void SetItemPropertiesRecursively(UIElementCollection elements, int level, double previousindent)
        {
            foreach (FrameworkElement frameworkElement in elements)
            {
                if(frameworkElement != null)
                {
                    // The as-cast yields null for non-item elements, which then throws on the next
                    // line. Every child must be a SolriTiaTreeViewItem whose Tag is an
                    // ItemInformation.
                    SolriTiaTreeViewItem treeViewItem = frameworkElement as SolriTiaTreeViewItem;

                    treeViewItem.Level = level;
                    treeViewItem.Indentation = previousindent + _indentations[level];

                    // Categories are shown bold, and every other item is reset to normal so it
                    // does not keep an earlier weight.
                    if (((ItemInformation)treeViewItem.Tag).IsCategory == true)
                    {
                        treeViewItem.FontWeight = FontWeights.Bold;
                    }
                    else
                    {
                        treeViewItem.FontWeight = FontWeights.Normal;
                    }

                    treeViewItem.setExpandedState();

                    SetItemPropertiesRecursively(treeViewItem.Children, level + 1, treeViewItem.Indentation);
                }
            }
        }

        /// <summary>
        /// Clears IsSelected on every descendant of parentitem except selecteditem; the caller
        /// handles parentitem itself. A null parent simply ends the recursion.
        /// </summary>
        private void setNotSelectedRecursively(SolriTiaTreeViewItem parentitem, SolriTiaTreeViewItem selecteditem)
        {
            if(parentitem == null)
            {
                return;
            }

            foreach (SolriTiaTreeViewItem treeViewItem in parentitem.Children)
            {
                if (treeViewItem != selecteditem)
                {
                    treeViewItem.IsSelected = false;
                }

                setNotSelectedRecursively(treeViewItem, selecteditem);
            }
        }

        /// <summary>
        /// Checks whether prospectiveHandler is already in the invocation list. Delegate equality
        /// compares target and method, so a new delegate wrapping the same method on the same
        /// object counts as registered. A null event yields false.
        /// </summary>
        public bool IsEventHandlerRegistered(EventHandler eventhandler, Delegate prospectiveHandler)
        {
            if (eventhandler != null)
            {
                foreach (Delegate existingHandler in eventhandler.GetInvocationList())
                {
                    if (existingHandler == prospectiveHandler)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the clicked item's Tag text in a message box; sender must be a
        /// SolriTiaTreeViewItem with a non-null Tag.
        /// </summary>
        private void item_OnTreeViewItemClicked(object sender, EventArgs e)
        {
            MessageBox.Show((sender as SolriTiaTreeViewItem).Tag.ToString());
        }

        /// <summary>
        /// Returns the panel's live collection, so adding or removing through it changes the
        /// displayed tree directly.
        /// </summary>
        public UIElementCollection Children
        {
            get
            {
                return this.StackPanel_Items.Children;
            }
        }
    }
}
