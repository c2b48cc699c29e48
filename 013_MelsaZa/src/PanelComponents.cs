/*
 * Settings objects used by the panel code. PanelSettings carries a panel's display name, CAD
 * platform and theme. SearchSettings holds the search text, selected classifications, selected
 * tags and expanded state that GenerateSearchResults reads, and raises PropertyChanged whenever
 * one of them is set to a different value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using VeldeVo;
using DaldeVo;
using Image = System.Windows.Controls.Image;

namespace MelsaZa
{
    public class PanelSettings
    {
        public enum ThemeColors
        {
            kAcadLIGHT = 0,
            kAcadDARK,
            kRevit
        }

        public ThemeColors ThemeColor { get; set; }
        //info
        public ConstsAndEnums.CADSoftware Platform { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Generator embeds Name in Revit command strings when it builds items, so a panel's name
        /// shapes its items' commands.
        /// </summary>
        public PanelSettings(string name, ConstsAndEnums.CADSoftware platform, ThemeColors themeColor)
        {
            Name = name;
            Platform = platform;
            ThemeColor = themeColor;
        }
    }

    public class SearchSettings : INotifyPropertyChanged
    {
        private bool expanded = false;
        private string searchText = "";
        private List<ClassificationProperties> classifications = new List<ClassificationProperties>();
        private List<ConstsAndEnums.SupplierTags> supplierTags = new List<ConstsAndEnums.SupplierTags>();

        /// <summary>
        /// Repeats the field initializers, so every new instance starts with empty text, empty
        /// lists and collapsed state.
        /// </summary>
        public SearchSettings()
        {
            searchText = "";
            expanded = false;
            classifications = new List<ClassificationProperties>();
            supplierTags = new List<ConstsAndEnums.SupplierTags>();

        }

        public String SearchText
        {
            get { return searchText; }
            set
            {
                if (value != searchText)
                {
                    searchText = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<ClassificationProperties> Classifications
        {
            get { return classifications; }
            set
            {
                // The list setters compare references. Adding to the current list raises no
                // notification; only assigning a different list does.
                if (value != classifications)
                {
                    classifications = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public List<ConstsAndEnums.SupplierTags> SupplierTags
        {
            get { return supplierTags; }
            set
            {
                if (value != supplierTags)
                {
                    supplierTags = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (value != expanded)
                {
                    expanded = value;
                    NotifyPropertyChanged();
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "This is ok.")]
        private void NotifyPropertyChanged(string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
