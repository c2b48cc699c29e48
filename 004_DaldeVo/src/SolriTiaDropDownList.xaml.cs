/*
 * Provides a drop-down that shows the text of SelectedItem. Each left mouse-up on the main border
 * builds a new Popup that lists Items as one TextBlock per grid row. Picking a row sets
 * SelectedItem, which raises OnSelectedItemChanged if the item changed, and then closes the popup.
 * The static IsOpenReserved flag, shared by every instance, marks an open popup. A mouse-down
 * while it is set closes the popup and sets preventopenpopup, so the mouse-up that follows does
 * not reopen it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace DaldeVo
{
    /// <summary>
    /// Interaction logic for SolriTiaDropDownList.xaml
    /// </summary>
    public partial class SolriTiaDropDownList : UserControl
    {
        /// <summary>
        /// Static, so one flag serves all instances. It is set when a popup opens and cleared when
        /// a popup closes or is closed by a mouse-down.
        /// </summary>
        public static bool IsOpenReserved = false;
        
        /// <summary>
        /// Read each time the popup opens, so changes to the list appear at the next open. The
        /// constructor starts it as an empty list.
        /// </summary>
        public List<SolriTiaDropDownItem> Items { get; set; }

        Popup popup=null;
        SolriTiaDropDownItem _selectedItem;
        /// <summary>
        /// Get or set a selected item.
        /// </summary>
        public SolriTiaDropDownItem SelectedItem
        {
            get{
                return _selectedItem ;
            }
            set
            {
                var oldvalue = _selectedItem;
                _selectedItem = value;
                // The value must not be null, because its Text is read here to update the
                // displayed text.
                this.TextBlock_Text.Text = value.Text;
                if (_onSelectedItemChanged != null)
                {
                    // Compares by reference, so choosing the already selected item again raises
                    // nothing. Handlers get the new item as sender and null EventArgs.
                    if(oldvalue!=value)
                        _onSelectedItemChanged(value,null);
                }
            }
        }

       /// <summary>
       /// Private backing event that the SelectedItem setter invokes. The public event's accessors
       /// only add and remove handlers here.
       /// </summary>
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



        public SolriTiaDropDownList()
        {
            InitializeComponent();
            
            Items = new List<SolriTiaDropDownItem>();
            // The default size of 14 is what TextHeight returns until it is set, and popup rows
            // copy the current size.
            TextBlock_Text.FontSize = 14d;
        }

        /// <summary>
        /// Get or Set the TextHeight of the displayed Text
        /// </summary>
        public double TextHeight
        {
            get
            {
                return TextBlock_Text.FontSize;
            }
            set 
            {
                TextBlock_Text.FontSize = value;
            }
        }

        /// <summary>
        /// Get or Set the CornerRadius of the Combobox border
        /// </summary>
        public double CornerRadius
        {
            get
            {
                // Only the bottom-left radius is read. The setter gives all four corners the same
                // value, so they agree whenever the radius is set through this property.
                return Border_Main.CornerRadius.BottomLeft;
            }
            set
            {
                Border_Main.CornerRadius = new CornerRadius(value);
            }
        }

        /// <summary>
        /// Get or Set the BorderThickness of the Combobox border
        /// </summary>
        public double BThickness
        {
            get
            {
                // Only the left edge is read. The setter applies one value to all four edges.
                return Border_Main.BorderThickness.Left;
            }
            set
            {
                Border_Main.BorderThickness = new Thickness(value);
            }
        }

        /// <summary>
        /// Set by the mouse-down handler when it closes an open popup. The next mouse-up clears it
        /// and returns, so a click on an open drop-down closes it instead of rebuilding it.
        /// </summary>
        bool preventopenpopup = false;

        private void Border_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (preventopenpopup == true)
            {
                preventopenpopup = false;
                return;
            }

            IsOpenReserved = true;

            // A new popup is built on every open, as wide as the main border is currently drawn.
            popup = new Popup();
            popup.Width = Border_Main.ActualWidth;
            popup.Closed += new EventHandler(popup_Closed);

            var grid = new Grid();
            var border = new Border();
            border.Background = System.Windows.Media.Brushes.White ;
            border.BorderBrush = System.Windows.Media.Brushes.LightGray ;
            border.BorderThickness = new Thickness(2);
            border.Child = grid;

            int index = 0;
            foreach (var item in Items)
            {
                // Each item gets its own row, with index as the row number. Three items fill rows
                // 0, 1 and 2.
                grid.RowDefinitions.Add(new RowDefinition());
                var textblock = new TextBlock();
                textblock.Background = System.Windows.Media.Brushes.White;
                textblock.Text = item.Text ;
                textblock.HorizontalAlignment = HorizontalAlignment.Stretch;
                textblock.MouseLeftButtonUp += new MouseButtonEventHandler(textblock_MouseLeftButtonUp);
                textblock.MouseEnter += new MouseEventHandler(textblock_MouseEnter);
                textblock.MouseLeave += new MouseEventHandler(textblock_MouseLeave);
                // The item is kept in Tag so the click handler can recover it from the clicked
                // TextBlock.
                textblock.Tag = item ;
                textblock.Margin = new Thickness(4, 2, 2, 2);
                textblock.FontSize = this.TextBlock_Text.FontSize ;

                grid.Children.Add(textblock);
                Grid.SetRow(textblock, index);

                index++;
            }

            popup.Child = border;

            popup.PlacementTarget = this.Border_Main;
            popup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            // With StaysOpen false, a click outside closes the popup, and the Closed handler then
            // clears IsOpenReserved.
            popup.StaysOpen = false;
            popup.IsOpen = true;

        }

        void popup_Closed(object sender, EventArgs e)
        {
            IsOpenReserved = false;
        }


        void textblock_MouseLeave(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Background = System.Windows.Media.Brushes.White;
        }

        void textblock_MouseEnter(object sender, MouseEventArgs e)
        {
            ((TextBlock)sender).Background = System.Windows.Media.Brushes.LightGray ;
        }

        void textblock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var item = (SolriTiaDropDownItem)((TextBlock)sender).Tag ;
            SelectedItem = item;
            // Closing raises Closed, which clears IsOpenReserved.
            popup.IsOpen = false;
        }

        private void Border_Main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This mouse-down runs before the mouse-up on the same border. It closes the open
            // popup and arms preventopenpopup for that mouse-up.
            if (IsOpenReserved == true)
            {
                if (popup != null)
                {
                    popup.IsOpen = false;
                    IsOpenReserved = false;
                    this.preventopenpopup = true;
                }
            }
        }
    }
}
