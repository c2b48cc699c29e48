/*
 * Collects a ribbon button's name, texts, images, help and command class names and turns them into
 * Revit PushButtonData. The bitmaps are converted through UIHelpers.ImageToImageSource only when
 * the data is built.
 */
using System.Drawing;
using System.Reflection;
using Autodesk.Revit.UI;
using DaldeVo;

namespace BriteRia
{
    public class PushButtonCreator
    {
        /// <summary>
        /// The name also serves as the long description until LongDescription is set.
        /// </summary>
        public PushButtonCreator(string name, string commandClassFullName)
        {
            Name = LongDescription = name;
            CommandClassFullName = commandClassFullName;
        }

        public string Name { get; set; }
        public string LongDescription { get; set; }
        public string ToolTipDescription { get; set; }
        public Bitmap ImageRes { get; set; }
        public Bitmap LargeImageRes { get; set; }
        public Bitmap ToolTipImageRes { get; set; }
        public string CommandClassFullName { get; set; }
        public string CommandAvailabilityClassFullName { get; set; }
        public ContextualHelp ContextualHelp { get; set; }

        public PushButtonData CreateButtonData()
        {
            // The button always points at the assembly running this code, so the command class
            // must live in that same assembly; Name is used for both the internal name and the
            // visible text.
            string assemblyPath = Assembly.GetExecutingAssembly().Location;
            PushButtonData data = new PushButtonData(Name, Name, assemblyPath, CommandClassFullName);
            if (ContextualHelp != null) data.SetContextualHelp(ContextualHelp);
            data.ToolTip = ToolTipDescription;
            data.LongDescription = LongDescription;
            data.LargeImage = UIHelpers.ImageToImageSource(LargeImageRes);
            data.Image = UIHelpers.ImageToImageSource(ImageRes);
            data.ToolTipImage = UIHelpers.ImageToImageSource(ToolTipImageRes);
            data.AvailabilityClassName = CommandAvailabilityClassFullName;
            return data;
        }
    }
}
