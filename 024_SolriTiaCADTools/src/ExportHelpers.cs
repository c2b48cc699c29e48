/*
 * Turns a parameterised shape script into drawing primitives and passes them to the SVG, DXF or
 * PNG writers. Each public method first calls _CreateShapeFromScript and then hands the primitive
 * list to SVGHelpers, netDxfHelpers or GDIHelpers. The SVG and PNG paths request preview
 * primitives, while the DXF paths keep the default of false. The SVG paths also centre the output
 * on IGraphicsHelpers.GetShapeCenterPoints, truncated to whole units. The class keeps no state, so
 * its methods can be called in any order.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VeldeVo;

namespace SolriTia.CADTools
{
    public class ExportHelpers
    {
        public ExportHelpers()
        {
        }

        /// <summary>
        /// Splits the script path into a base name and a directory, because that is how
        /// CrossSection.ReadShapesAndDrawingPrimitives locates the script; the file extension is
        /// dropped.
        /// </summary>
        public static List<DrawingPrimitiveBase> _CreateShapeFromScript(string  shapeScriptfilepath, Dictionary<string, string> shapeParameters, out string itemname, bool isPreview = false)
        {
            // Copies the string parameters into a new object-valued dictionary with the same keys;
            // the source is a dictionary, so Add never meets a duplicate key.
            Dictionary<string, object> shapeParamDictionary = shapeParameters.Aggregate(new Dictionary<string, object>(), (acc, cur) =>
            {
                acc.Add(cur.Key, cur.Value);
                return acc;
            });
            string shapeFilename = Path.GetFileNameWithoutExtension(shapeScriptfilepath);
            string shapeMainDirectory = Path.GetDirectoryName(shapeScriptfilepath);

            List<Shape2D> shapes = new List<Shape2D>();
            List<DrawingPrimitiveBase> shapePrimitives = new List<DrawingPrimitiveBase>();


            // The Shape2D list is discarded; only the primitives are returned, and itemname comes
            // straight from the reader.
            CrossSection.ReadShapesAndDrawingPrimitives(shapeFilename, shapeMainDirectory, shapeParamDictionary, false, isPreview, null, out shapes, out shapePrimitives, out itemname);
            return shapePrimitives;
        }

        public static void ExportSVGFile(string shapeScriptfilepath, Dictionary<string, string> shapeParameters, string destDirPath)
        {
            string tmpitemname = "";
            List<DrawingPrimitiveBase> shapePrimitives =  _CreateShapeFromScript(shapeScriptfilepath, shapeParameters, out tmpitemname,  true);
            // The centre is a float point; it is cast to int below, so (6.7, 4.2) becomes (6, 4).
            System.Drawing.PointF cpoints = IGraphicsHelpers.GetShapeCenterPoints(shapePrimitives);

            string svgStr = SVGHelpers.GetShapeSVGContent(shapePrimitives, (int)cpoints.X, (int)cpoints.Y);

            string shapeFilename = Path.GetFileNameWithoutExtension(shapeScriptfilepath);
            // The file is named after the script's base name in destDirPath, so a script
            // "beam.txt" gives "beam.svg"; append false overwrites any existing file.
            StreamWriter svgstreamwriter = new StreamWriter(Path.Combine(destDirPath, shapeFilename + ".svg"),  false);
            svgstreamwriter.Write(svgStr);
            svgstreamwriter.Close();
        }

        public static string ExportSVGContents(string shapeScriptfilepath, Dictionary<string, string> shapeParameters)
        {
            string tmpitemname = "";
            List<DrawingPrimitiveBase> shapePrimitives = _CreateShapeFromScript(shapeScriptfilepath, shapeParameters, out tmpitemname, true);
            System.Drawing.PointF cpoints = IGraphicsHelpers.GetShapeCenterPoints(shapePrimitives);
            return SVGHelpers.GetShapeSVGContent(shapePrimitives, (int)cpoints.X, (int)cpoints.Y);
        }

        public static Stream ExportDXFContents(string shapeScriptfilepath, Dictionary<string, string> shapeParameters)
        {
            string tmpitemname = "";
            // isPreview is left at its default of false, unlike the SVG and PNG paths.
            List<DrawingPrimitiveBase> shapePrimitives = _CreateShapeFromScript(shapeScriptfilepath, shapeParameters, out tmpitemname );

            return netDxfHelpers.ExportDXFContents(shapePrimitives);
        }

        public static void ExportDXFFile(string shapeScriptfilepath, Dictionary<string, string> shapeParameters, string destDirPath)
        {

            string shapeFilename = Path.GetFileNameWithoutExtension(shapeScriptfilepath);
            // The output is named after the script's base name, for example "beam.txt" gives
            // "beam.dxf" in destDirPath; it is made absolute before writing.
            string outputdxfpath = Path.Combine(destDirPath, shapeFilename + ".dxf");
            string tmpitemname = "";
            List<DrawingPrimitiveBase> shapePrimitives = _CreateShapeFromScript(shapeScriptfilepath, shapeParameters, out tmpitemname);

            netDxfHelpers.ExportDXFFile(Path.GetFullPath(outputdxfpath), shapePrimitives);
        }

        public static Stream ExportDXFStream(string shapeScriptfilepath, Dictionary<string, string> shapeParameters, out string itemname)
        {
            // The item name reported by the script reader goes back to the caller.
            List<DrawingPrimitiveBase> shapePrimitives = _CreateShapeFromScript(shapeScriptfilepath, shapeParameters, out itemname);
            return netDxfHelpers.ExportDXFStream(shapePrimitives);
        }


        public static Stream ExportPNGContents(string shapeScriptfilepath, Dictionary<string, string> shapeParameters, int imagewidth, int imageheight)
        {
            string tmpitemname = "";
            List<DrawingPrimitiveBase> shapePrimitives = _CreateShapeFromScript(shapeScriptfilepath, shapeParameters, out tmpitemname, true);
            // The primitives are fitted into an image of imagewidth by imageheight pixels.
            return GDIHelpers.GetShapePNGContents(shapePrimitives, imagewidth, imageheight);
        }


    }
}
