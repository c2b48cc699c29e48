/*
 * Holds the display data for one list entry: a title, command id, GUID, image and supplier tags.
 */
using static VeldeVo.ConstsAndEnums;
using System.Windows.Media;

namespace MelsaZa
{
    public class ManagerPanel_ListItem
    {
        public string Title { get; set; }

        public string CommandId { get; set; }

        public string GUID { get; set; }

        public ImageSource ImageData { get; set; }

        public SupplierTags Tags { get; set; }
    }
}
