/*
 * A WPF search panel that both shows and edits the shared Generator.CurrentSearch state. At
 * construction it tags four fixed supplier pills and builds one image pill per top-level
 * classification. It then subscribes to CurrentSearch.PropertyChanged so that RefreshUI redraws
 * the text box, clear button, expander and pill highlights from that state. User actions flow the
 * other way: typing, pill clicks and expander toggles write into CurrentSearch, while Return, the
 * search button and reset raise SearchCommandCalled or ClearSearchCommandCalled for a subscriber
 * to act on. Every pill's Tag must hold a ClassificationProperties, because the handlers and
 * TogglePill cast it.
 */
using VeldeVo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace MelsaZa
{
    /// <summary>
    /// Interaction logic for CustomSearch.xaml
    /// </summary>
    public partial class CustomSearch : UserControl
    {
        /// <summary>
        /// Placeholder shown in the empty, unfocused box. GotFocus and KeyDown compare the box text
        /// against it to know when to blank it.
        /// </summary>
        public string SearchTextNull = "Quick Search...";
        /// <summary>
        /// Kept because TogglePill picks the selected-pill background from it.
        /// </summary>
        private PanelSettings.ThemeColors ThemeColor;

        public event EventHandler<ClearSearchCommandCalledEventArgs> ClearSearchCommandCalled;
        public event EventHandler<SearchCommandCalledEventArgs> SearchCommandCalled;

        public CustomSearch(PanelSettings.ThemeColors themeColor)
        {
            ThemeColor = themeColor;
            InitializeComponent();

            // Must run before SetThemeColors and RefreshUI. Both cast each pill's Tag, and an
            // untagged pill would cast to null and throw on .Selected.
            GenerateClasifications();

            SetThemeColors(themeColor);
            RefreshUI();

            Generator.CurrentSearch.PropertyChanged += CurrentSearch_PropertyChanged;
        }

        private void CurrentSearch_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RefreshUI();
        }

        /// <summary>
        /// Rebuilds every visible control from CurrentSearch, so any state change redraws the whole
        /// panel rather than patching single controls.
        /// </summary>
        private void RefreshUI()
        {
            if (Generator.CurrentSearch == null)
                return;

            _tbSearchButton.Visibility = System.Windows.Visibility.Visible;
            if (Generator.CurrentSearch.SearchText == "")
            {
                // Shows the placeholder only when the user is not typing. A focused empty box
                // stays blank and black.
                if (_tbSearch.IsKeyboardFocused == false)
                {
                    _tbSearch.Text = SearchTextNull;
                    _tbSearch.Foreground = System.Windows.Media.Brushes.Gray;
                }
                else
                {
                    _tbSearch.Text = "";
                    _tbSearch.Foreground = System.Windows.Media.Brushes.Black;
                }

                // With no text, the clear button appears only while results are shown, since its
                // only remaining job is to clear them.
                _tbClearButton.Visibility = Generator.SearchResultsVisible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
            else
            {
                _tbSearch.Text = Generator.CurrentSearch.SearchText;
                _tbSearch.Foreground = System.Windows.Media.Brushes.Black;
                _tbClearButton.Visibility = System.Windows.Visibility.Visible;
            }

            _expander.IsExpanded = Generator.CurrentSearch.Expanded;

            TogglePill(_struct, Generator.CurrentSearch.SupplierTags.Contains(ConstsAndEnums.SupplierTags.Structural));
            TogglePill(_archi, Generator.CurrentSearch.SupplierTags.Contains(ConstsAndEnums.SupplierTags.Architectural));
            TogglePill(_mep, Generator.CurrentSearch.SupplierTags.Contains(ConstsAndEnums.SupplierTags.MEP));
            TogglePill(_buildup, Generator.CurrentSearch.SupplierTags.Contains(ConstsAndEnums.SupplierTags.BuildUp));

            // Offline, the classification images are hidden and their pills are left untouched.
            if (Generator.PanelIsOffline)
            {
                _wpClassification.Visibility = Visibility.Hidden;
                return;
            }

            foreach (var c in _wpClassification.Children)
            {
                var sp = c as Border;
                if (sp != null)
                {
                    // Matched by GUID rather than by reference, so a classification list holding
                    // other instances with the same GUID still highlights these pills.
                    var guid = ((ClassificationProperties)sp.Tag).GUID;
                    var exists = Generator.CurrentSearch.Classifications.Find(i => i.GUID == guid);
                    TogglePill(sp, exists != null);
                }
            }
        }

        private void GenerateClasifications()
        {
            // Supplier pills get an empty GUID. OnSelectPill relies on that to tell them apart
            // from classification pills.
            _buildup.Tag = new ClassificationProperties(false) { SupplierTag = ConstsAndEnums.SupplierTags.BuildUp };
            _mep.Tag = new ClassificationProperties(false) { SupplierTag = ConstsAndEnums.SupplierTags.MEP };
            _archi.Tag = new ClassificationProperties(false) { SupplierTag = ConstsAndEnums.SupplierTags.Architectural };
            _struct.Tag = new ClassificationProperties(false) { SupplierTag = ConstsAndEnums.SupplierTags.Structural };

            if (Generator.PanelIsOffline)
            {
                _wpClassification.Visibility = Visibility.Hidden;                
                return;
            }

            foreach (var c in Generator.TopLevelClassifications)
            {
                var border = new Border();
                border.Style = (Style)FindResource("ImgBorderStyle2");
                border.Tag = c;
                var image = new Image();
                // Reading ImageBitmap starts the lazy bitmap creation. The DownloadFailed
                // subscription lets a failed fetch switch the panel to offline.
                image.Source = c.ImageBitmap;
                c.ImageBitmap.DownloadFailed += _picture_DownloadFailed;
                image.ToolTip = c.Name;

                border.Child = image;
                _wpClassification.Children.Add(border);
            }
        }

        /// <summary>
        /// One failed image download marks the whole panel offline and hides all classification
        /// pills. Later ImageBitmap reads then create no new bitmaps.
        /// </summary>
        private void _picture_DownloadFailed(object sender, ExceptionEventArgs e)
        {
            Generator.PanelIsOffline = true;
            _wpClassification.Visibility = Visibility.Hidden;
        }

        public void SetThemeColors(PanelSettings.ThemeColors newColor)
        {
            // Stored first because the TogglePill calls below read it to choose the selected
            // colour.
            ThemeColor = newColor;

            switch (newColor)
            {
                case PanelSettings.ThemeColors.kAcadDARK:
                    _labelType.Foreground = Brushes.White;
                    _labelClasification.Foreground = Brushes.White;
                    break;
                case PanelSettings.ThemeColors.kAcadLIGHT:
                    _labelType.Foreground = Brushes.Black;
                    _labelClasification.Foreground = Brushes.Black;
                    break;
                case PanelSettings.ThemeColors.kRevit:
                    _labelType.Foreground = Brushes.Black;
                    _labelClasification.Foreground = Brushes.Black;
                    break;
            }

            // Re-applies each pill's current selection so that already-selected pills take the new
            // theme's background.
            TogglePill(_struct, ((ClassificationProperties)_struct.Tag).Selected);
            TogglePill(_archi, ((ClassificationProperties)_archi.Tag).Selected);
            TogglePill(_mep, ((ClassificationProperties)_mep.Tag).Selected);
            TogglePill(_buildup, ((ClassificationProperties)_buildup.Tag).Selected);

            foreach (var c in _wpClassification.Children)
            {
                var image = c as Border;
                if (image != null)
                {
                    TogglePill(image, ((ClassificationProperties)image.Tag).Selected);
                }
            }
        }

        /// <summary>
        /// Restores the placeholder on leaving an empty box. The stored SearchText decides this,
        /// not the text shown.
        /// </summary>
        private void _tbSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            if (Generator.CurrentSearch.SearchText == "")
            {
                _tbSearch.Text = SearchTextNull;
                _tbSearch.Foreground = System.Windows.Media.Brushes.Gray;
            }
            else
                _tbSearch.Foreground = System.Windows.Media.Brushes.Black;
        }

        private void _tbSearch_KeyUp(object sender, KeyEventArgs e)
        {

            // Return only raises the search event and does not copy the text. The text is already
            // stored by earlier keystrokes: after typing "beam", the KeyUp of "m" set SearchText
            // to "beam".
            if (e.Key == System.Windows.Input.Key.Return)
            {
                DoSearch();
            }
            else
            {
                Generator.CurrentSearch.SearchText = _tbSearch.Text;
            }
        }

        private void _tbSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_tbSearch.Text == SearchTextNull)
            {
                _tbSearch.Text = "";
                _tbSearch.Foreground = System.Windows.Media.Brushes.Black;
            }
        }

        /// <summary>
        /// Blanks the placeholder before the key is applied, so the first typed character does not
        /// get appended to "Quick Search...".
        /// </summary>
        private void _tbSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (_tbSearch.Text == SearchTextNull)
            {
                _tbSearch.Text = "";
                _tbSearch.Foreground = System.Windows.Media.Brushes.Black;
            }
        }

        private void OnSelectPill(object sender, MouseButtonEventArgs e)
        {
            var border = sender as Border;
            var properties = ((ClassificationProperties)border.Tag);
            // Flips the clicked pill first so that the rebuild below sees its new state.
            TogglePill(border, properties.Selected == false);

            if (properties.GUID == "")
            {
                // Rebuilds the whole tag list from all four pills and assigns a new list, rather
                // than adding or removing one entry.
                List<ConstsAndEnums.SupplierTags> newTags = new List<ConstsAndEnums.SupplierTags>();
                if (((ClassificationProperties)_struct.Tag).Selected == true)
                    newTags.Add(ConstsAndEnums.SupplierTags.Structural);
                if (((ClassificationProperties)_archi.Tag).Selected == true)
                    newTags.Add(ConstsAndEnums.SupplierTags.Architectural);
                if (((ClassificationProperties)_mep.Tag).Selected == true)
                    newTags.Add(ConstsAndEnums.SupplierTags.MEP);
                if (((ClassificationProperties)_buildup.Tag).Selected == true)
                    newTags.Add(ConstsAndEnums.SupplierTags.BuildUp);
                Generator.CurrentSearch.SupplierTags = newTags;
            }
            else
            {
                // Classification pills are handled the same way: every selected one is collected
                // in panel order into a fresh list.
                List<ClassificationProperties> newClassifications = new List<ClassificationProperties>();
                foreach (var c in _wpClassification.Children)
                {
                    var border2 = c as Border;
                    if (border2 != null) 
                    {                   
                        if (((ClassificationProperties)border2.Tag).Selected == true)
                        {
                            newClassifications.Add(((ClassificationProperties)border2.Tag));
                        }                 
                    }
                }
                Generator.CurrentSearch.Classifications = newClassifications;
            }
        }
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            ClearSearch();
        }

        private void _tbClearButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // When results are showing, clearing resets everything and notifies subscribers.
            // Otherwise only the typed text is dropped.
            if (Generator.SearchResultsVisible == true)
                ClearSearch();
            else
                Generator.CurrentSearch.SearchText = "";
            // Marks the preview event handled, so the routed mouse event stops and no later
            // handler sees the click.
            e.Handled = true;
        }

        private void ClearSearch()
        {
            // Deselecting through TogglePill resets both each Tag's Selected flag and the pill's
            // background.
            TogglePill(_struct, false);
            TogglePill(_archi, false);
            TogglePill(_mep, false);
            TogglePill(_buildup, false);

            foreach (var c in _wpClassification.Children)
            {
                var border = c as Border;
                if (border != null)
                {
                    TogglePill(border, false);
                }
            }
            // Fresh empty lists replace the old ones rather than clearing them in place.
            Generator.CurrentSearch.SearchText = "";
            Generator.CurrentSearch.SupplierTags = new List<ConstsAndEnums.SupplierTags>();
            Generator.CurrentSearch.Classifications = new List<ClassificationProperties>();

            ClearSearchCommandCalledEventArgs eventArgs = new ClearSearchCommandCalledEventArgs();
            // The args only carry a fixed label; the actual clearing of results is left to
            // subscribers.
            eventArgs.CommandArgs = "clear search";
            OnClearSearchCommandCalled(eventArgs);
        }

        protected virtual void OnClearSearchCommandCalled(ClearSearchCommandCalledEventArgs e)
        {
            // Raised only when a handler is attached; with none, the call does nothing.
            if (ClearSearchCommandCalled != null)
                ClearSearchCommandCalled(this, e);
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            DoSearch();
        }

        private void _tbSearchButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DoSearch();
            e.Handled = true;
        }

        /// <summary>
        /// Performs no query itself. It only signals subscribers, who read the current text, tags
        /// and classifications from Generator.CurrentSearch.
        /// </summary>
        private void DoSearch()
        {
            SearchCommandCalledEventArgs eventArgs = new SearchCommandCalledEventArgs();
            eventArgs.CommandArgs = "search";
            OnSearchCommandCalled(eventArgs);
        }

        protected virtual void OnSearchCommandCalled(SearchCommandCalledEventArgs e)
        {
            if (SearchCommandCalled != null)
                SearchCommandCalled(this, e);
        }

        /// <summary>
        /// Writes the selection into the pill's Tag, which makes the Tag the record of selection
        /// that SetThemeColors and OnSelectPill read back. A null pill is ignored.
        /// </summary>
        private void TogglePill(Border pill, bool selected = false)
        {
            if (pill != null)
            {
                ((ClassificationProperties)pill.Tag).Selected = selected;

                if (((ClassificationProperties)pill.Tag).Selected == true)
                {
                    // A selected pill gets light grey (245,245,245) on the dark theme and dark
                    // slate (59,68,83) on the others. Unselected pills are transparent.
                    if (ThemeColor == PanelSettings.ThemeColors.kAcadDARK)
                        pill.Background = new SolidColorBrush(Color.FromArgb(255, 245, 245, 245));
                    else
                        pill.Background = new SolidColorBrush(Color.FromArgb(255, 59, 68, 83));
                }
                else
                {
                    pill.Background = Brushes.Transparent;
                }
            }
        }

        private void _expander_Collapsed(object sender, RoutedEventArgs e)
        {
            // Both expander handlers copy IsExpanded back into CurrentSearch, so RefreshUI
            // restores the same expanded state on its next run.
            Generator.CurrentSearch.Expanded = _expander.IsExpanded;
        }

        private void _expander_Expanded(object sender, RoutedEventArgs args)
        {
            Generator.CurrentSearch.Expanded = _expander.IsExpanded;
        }
    }
}
