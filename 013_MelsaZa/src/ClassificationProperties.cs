/*
 * Holds one selectable search filter, either a classification or a supplier tag, with its
 * selection flag. The text fields start as "" and the tag as None rather than null. Code that
 * reads it can therefore compare against "" directly.
 */
using VeldeVo;
using System;
using System.Windows.Media.Imaging;

namespace MelsaZa
{
    public class ClassificationProperties
    {
        public ClassificationProperties(bool selected = false)
        {
            Selected = selected;
            Name = "";
            GUID = "";
            ImageName = "";
            SupplierTag = ConstsAndEnums.SupplierTags.None;
        }

        public bool Selected { get; set; }

        public string Name { get; set; }
        public string GUID { get; set; }
        public string ImageName { get; set; }
        public ConstsAndEnums.SupplierTags SupplierTag { get; set; }
        private BitmapImage _picture;
        public BitmapImage ImageBitmap
        {
            get
            {               
                // The bitmap is created on first read and cached in _picture. Nothing is created
                // while Generator.PanelIsOffline is true or ImageName is empty, so the getter can
                // return null until a later read succeeds.
                if (Generator.PanelIsOffline == false)
                {
                    if (_picture == null)
                    {
                        if (ImageName != "")                        
                            _picture = new BitmapImage(new Uri("https://www.catalog-images.example/classificationimages_alias/" + ImageName));                       
                    }
                }
                return _picture;
            }
        }
    }
}
