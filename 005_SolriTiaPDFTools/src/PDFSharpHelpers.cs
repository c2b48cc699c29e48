/*
 * Renders a list of vector drawing primitives into a PDF, either as a new document or on top of
 * the pages of a template PDF. ExportPDFFile builds a PDFGenerator and calls DrawPrimitives and
 * then Save. The constructor measures the content's extents, picks the scale, the sheet size and
 * the margins, and opens one clipped graphics context per output page. DrawPrimitives then sends
 * each primitive to every page its vertical extent touches, mapping coordinates through
 * SourceToCanvas. The constructor sets the content box, the page box and the internal scale, and
 * every drawing method reads them, so the generator must be constructed before anything is drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VeldeVo;
using System.Windows.Media;
using System.Windows;
using PdfSharp.Drawing;
using VeldeVo.Drawing;

namespace SolriTia.PDFTools
{
    public class PDFSharpHelpers
    {
        /// <summary>
        /// Renders onto a new document and writes it to filepath. When the primitives have no
        /// extents, or zero width, nothing is written.
        /// </summary>
        public static void ExportPDFFile(string filepath, IList<DrawingPrimitiveBase> drawingobjects)
        {
            PDFGenerator pdfGen = new PDFGenerator(drawingobjects, null);
            pdfGen.DrawPrimitives();
            pdfGen.Save(filepath);
        }

        /// <summary>
        /// Works like the overload above, but the first pages come from the template at
        /// templateFilePath. A null or empty path, or a template without pages, falls back to a new
        /// document.
        /// </summary>
        public static void ExportPDFFile(string filepath, string templateFilePath, IList<DrawingPrimitiveBase> drawingobjects)
        {
            PDFGenerator pdfGen = new PDFGenerator(drawingobjects, templateFilePath);
            pdfGen.DrawPrimitives();
            pdfGen.Save(filepath);
        }
    }

    public class PDFGenerator: IDisposable
    {
        /// <summary>
        /// Margins in millimetres. The constructor overwrites all four from the chosen sheet before
        /// the page layout reads them, so only those computed values take effect.
        /// </summary>
        public double MarginLeft = 0;
        public double MarginTop = 0;
        public double MarginRight = 0;
        public double MarginBottom = 0;
        /// <summary>
        /// Millimetres per source unit. The constructor may multiply it by ten and then fixes the
        /// layout with it, so a later change does not move pages that are already set up.
        /// </summary>
        public double Scale = 0.1;
        /// <summary>
        /// This flag and DrawColors are read at draw time, so they can be changed between
        /// construction and DrawPrimitives.
        /// </summary>
        public bool SkipFormatBorderLines = true;

        public bool DrawColors = false;

        PdfSharp.Pdf.PdfDocument _doc;
        /// <summary>
        /// Holds one graphics context per output page, indexed by page number. Each is clipped to
        /// the content area, and Dispose releases them.
        /// </summary>
        List<XGraphics> _pages = new List<XGraphics>();

        /// <summary>
        /// With Scale 1, one source unit becomes about 2.835 points, which is one millimetre.
        /// </summary>
        double _internalScale = 1.0; //mm * _internalScale = Xunit for draw

        //дополнительное смещение на начало координат страницы для формата А4
        XPoint _pageOrigin;
        /// <summary>
        /// Content area of one page, in points, after the margins. Its Height is also the vertical
        /// step from one page of the content to the next.
        /// </summary>
        XSize _pageSize;
        /// <summary>
        /// Bounding box of all primitives in source units. The origin is the corner at minimum X
        /// and minimum Y.
        /// </summary>
        XPoint _contentOrigin;
        XSize _contentSize;

        IList<DrawingPrimitiveBase> _drawingPrimitives;

        // PDFsharp 6 finds no fonts by itself: it takes the Windows fonts under Windows, and its
        // own Segoe WP fonts stand in for a font it cannot find (and for all fonts under Mono).
        static PDFGenerator()
        {
            PdfSharp.Fonts.GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            PdfSharp.Fonts.GlobalFontSettings.FallbackFontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        public PDFGenerator(IList<DrawingPrimitiveBase> drawingPrimitives, string templatePath)
        {
            _drawingPrimitives = drawingPrimitives;
            // With no extents, or zero width, the constructor returns before any document is
            // created: _doc stays null, and Save then writes no file.
            if (!CalcContentSize(drawingPrimitives, out _contentOrigin, out _contentSize))
                return;

            if (_contentSize.Width < 1e-5 )
                return;

            // Small content is enlarged tenfold. For example, 100 by 150 units gives 100 and 150,
            // both under the limits, so Scale becomes 1.0; content 1000 units wide gives 1000 and
            // stays at 0.1. This must run before NormalizePageSize, which picks the sheet from
            // Scale.
            if (_contentSize.Width * Scale * 10.0 < 170 && _contentSize.Height * Scale * 10.0 < 257)
                Scale *= 10;

            PdfSharp.Pdf.PdfPage firstPage = null;

            if (!string.IsNullOrEmpty(templatePath))
            {
                // The template's first page receives the drawing after it is resized below.
                _doc = PdfSharp.Pdf.IO.PdfReader.Open(templatePath);
                if (_doc.PageCount > 0)
                    firstPage = _doc.Pages[0];
            }
           
            if (firstPage == null)
            {
                _doc = new PdfSharp.Pdf.PdfDocument();
                firstPage = _doc.AddPage();
            }

            // Resizes the first page and sets the margins. It must run before _pageOrigin and
            // _pageSize are computed, because both are built from those margins.
            NormalizePageSize(firstPage, true);

            _internalScale = XUnit.FromMillimeter(1) * Scale;
            XGraphics gfx = XGraphics.FromPdfPage(firstPage);

            // Moves the origin and shrinks the size by the margins, converted from millimetres to
            // points.
            _pageOrigin = new XPoint(gfx.PageOrigin.X + XUnit.FromMillimeter(MarginLeft), gfx.PageOrigin.Y + XUnit.FromMillimeter(MarginTop));
            _pageSize = new XSize(gfx.PageSize.Width - XUnit.FromMillimeter(MarginLeft + MarginRight), gfx.PageSize.Height - XUnit.FromMillimeter(MarginTop + MarginBottom));

            //for calc page count
            int pageCount = (int)Math.Ceiling((_contentSize.Height * _internalScale - 0.01 * _pageSize.Height) / _pageSize.Height);
            // Subtracting one hundredth of a page avoids a nearly empty extra page. Content 1.005
            // pages high gives the ceiling of 0.995, which is 1, while 2.5 pages gives 3. Content
            // under one hundredth of a page high gives zero pages, so _pages stays empty and
            // nothing is drawn.
            for(int i = 0; i < pageCount; i++)
            {
                if (i == 0)
                {
                    // Page 0 reuses the context already opened. The clip keeps strokes of
                    // primitives that cross a page break inside this page's content area.
                    gfx.IntersectClip(new XRect(_pageOrigin.X, _pageOrigin.Y, _pageSize.Width, _pageSize.Height));
                    _pages.Add(gfx);
                    continue;
                }

                //новая страница
                PdfSharp.Pdf.PdfPage page = null;

                // Template pages are reused while the template has them; every page beyond that is
                // appended.
                if (i < _doc.PageCount)
                    page = _doc.Pages[i];
                else
                    page = _doc.AddPage();
                
                // Later pages get the same sheet size but keep the margins computed for the first
                // page.
                NormalizePageSize(page, false);

                XGraphics gfx2 = XGraphics.FromPdfPage(page);
                gfx2.IntersectClip(new XRect(_pageOrigin.X, _pageOrigin.Y, _pageSize.Width, _pageSize.Height));

                _pages.Add(gfx2);
            }
        }
        

        /// <summary>
        /// Picks the smallest sheet in the table that holds the content at the current Scale. For
        /// the first page it also centres the content horizontally and places it vertically.
        /// </summary>
        void NormalizePageSize(PdfSharp.Pdf.PdfPage page, bool calcMargins)
        {
            //форматы А
            int[,] As = new int[,] { { 841, 1189 }, { 594, 841 }, { 420, 594 }, { 297, 420 }, { 210, 297 } };

            // Millimetres at the final Scale, used to pick the sheet and to centre on it.
            double w = _contentSize.Width * Scale;
            double h = _contentSize.Height * Scale;

            int selWidth = 0;
            int selHeight = 0;

            // Walks from the smallest sheet in the table (index 4) up to the largest and stops at
            // the first one that fits both sides. If none fits, the loop ends on index 0 and that
            // largest sheet is used anyway: taller content runs over several of its pages, wider
            // content overflows it.
            for (int i = 4; i >= 0; i--)
            {
                selWidth = As[i, 0];
                selHeight = As[i, 1];
                if (w <= selWidth && h <= selHeight)
                    break;
            }

            page.Width = XUnit.FromMillimeter(selWidth);
            page.Height = XUnit.FromMillimeter(selHeight);

            if (calcMargins)
            {
                // Example: content 150 by 200 mm on a 210 by 297 sheet gives left and right
                // margins of 30 and a marginTB of 48.5. Since that exceeds both 10 and 30, the top
                // becomes 30 and the bottom 67, so the content sits above centre. The side margins
                // become negative when the content is wider than the largest sheet.
                MarginLeft = MarginRight = (selWidth - w) / 2.0;

                // Clamped at zero, because content taller than the sheet continues on further
                // pages rather than being centred.
                double marginTB = Math.Max(0.0, (selHeight - h) / 2.0);

                if (marginTB > 10.0 && marginTB > MarginLeft)
                {
                    //поля зашкаливают
                    MarginTop = Math.Max(10.0, MarginLeft);
                    MarginBottom = marginTB * 2.0 - MarginTop;
                }
                else
                    MarginTop = MarginBottom = marginTB;
            }

        }

        /// <summary>
        /// Returns false, with an empty origin and size, when DrawingTools.GetExtents finds no
        /// extents; the constructor then stops without creating a document.
        /// </summary>
        bool CalcContentSize(IList<DrawingPrimitiveBase> content, out XPoint origin, out XSize size)
        {
            double xmin, ymin, xmax, ymax;
            if (!DrawingTools.GetExtents(content, out xmin, out ymin, out xmax, out ymax))
            {
                origin = new XPoint();
                size = new XSize();
                return false;
            }

            origin = new XPoint(xmin, ymin);
            size = new XSize(xmax - xmin, ymax - ymin);

            return true;
        }

        /// <summary>
        /// Does nothing when no document was created. Call it before Save so that the values are
        /// written to the file.
        /// </summary>
        public void SetDocumentInfo(string title, string author, string subject, string keywords)
        {
            if (_doc == null)
                return;
            _doc.Info.Title = title;
            _doc.Info.Author = author;
            _doc.Info.Subject = subject;
            _doc.Info.Keywords = keywords;
        }

        public void DrawPrimitives()
        {
            DrawPrimitives(_drawingPrimitives);
        }

        /// <summary>
        /// With no document, nothing is written and no error is raised.
        /// </summary>
        public void Save(string filePath)
        {
            _doc?.Save(filePath);
        }

        public void Dispose()
        {
            foreach (XGraphics g in _pages)
                g.Dispose();
            _doc?.Dispose();
        }

        /// <summary>
        /// Maps a source point to page pageNo. X is shifted by the content's left edge and scaled.
        /// Y is flipped so the content's top lands at the page origin, then moved up one page
        /// height for each earlier page. Example: with scale 1, content height 500 and page height
        /// 400, a point on the content's bottom edge lands at 500 on page 0, outside the clip, and
        /// at 100 on page 1.
        /// </summary>
        XPoint SourceToCanvas(Point2D p, int pageNo)
        {
            double yStep = pageNo * _pageSize.Height;

            double x = _pageOrigin.X + (p.x - _contentOrigin.X) * _internalScale;
            double y = _pageOrigin.Y + (_contentSize.Height - (p.y - _contentOrigin.Y)) * _internalScale - yStep;

            return new XPoint(x,y);
        }

        /// <summary>
        /// Scales lengths such as radii and widths, with no offset and no flip.
        /// </summary>
        double SourceToCanvas(double length)
        {
            return _internalScale * length;
        }


        /// <summary>
        /// Works through the list recursively. Blocks and polylines are expanded into their parts,
        /// and each other primitive is drawn on every page its vertical extent touches. Primitives
        /// without extents, and types not listed below, are passed over.
        /// </summary>
        void DrawPrimitives(IList<DrawingPrimitiveBase> drawingPrimitives)
        {
            double xmin, ymin, xmax, ymax;

            double yt, yb;
            int pageNoT, pageNoB;
            foreach (DrawingPrimitiveBase drawingPrimitive in drawingPrimitives)
            {
                if (drawingPrimitive is DrawingBlocksCollection)
                {
                    DrawingBlocksCollection blocks = drawingPrimitive as DrawingBlocksCollection;
                    foreach (var block in blocks.Blocks)
                    {
                        DrawPrimitives(block.Entities);
                    }
                    continue;
                }
                else if (drawingPrimitive is DrawingPolyline)
                {
                    // The segments go back through this method, so each segment gets its own page
                    // assignment.
                    DrawPolyline((DrawingPolyline)drawingPrimitive, null, 0.0);
                                        
                    continue;
                }

                //принадлежность примитива тому или иному листу
                //с учетом оггибающего бокса примитива
                if (drawingPrimitive.GetExtents(out xmin, out ymin, out xmax, out ymax))
                {
                    // yt and yb are the distances, in points, from the content's top down to the
                    // primitive's top and bottom edges.
                    yt = (_contentSize.Height - (ymax - _contentOrigin.Y)) * _internalScale;
                    yb = (_contentSize.Height - (ymin - _contentOrigin.Y)) * _internalScale;

                    // Example: with page height 700, yt 650 and yb 750 give pages 0 and 1. The
                    // primitive is drawn on both, and each page's clip cuts its copy.
                    pageNoT = (int)Math.Floor((yt - 0) / _pageSize.Height);
                    pageNoB = (int)Math.Floor((yb + 0) / _pageSize.Height);

                    // A top edge lying exactly on the last page's lower boundary would index past
                    // the last page, so it is pulled back one page.
                    if (pageNoT >= _pages.Count) pageNoT--;

                    if (pageNoT < 0 || pageNoB < 0) continue;

                    for (int pageNo = pageNoT; pageNo <= pageNoB; pageNo++)
                    {
                        // Pages past the end are skipped, so a primitive whose bottom lies below
                        // the last page is still drawn on the pages that exist.
                        if (pageNo < 0 || pageNo >= _pages.Count)
                            continue;

                        if (drawingPrimitive is DrawingLine)
                            DrawLine((DrawingLine)drawingPrimitive, pageNo);
                        else if (drawingPrimitive is DrawingArc)
                            DrawArc((DrawingArc)drawingPrimitive, pageNo);
                        else if (drawingPrimitive is DrawingCircle)
                            DrawCircle((DrawingCircle)drawingPrimitive, pageNo);
                        else if (drawingPrimitive is DrawingText)
                            DrawText((DrawingText)drawingPrimitive, pageNo);
                        else if (drawingPrimitive is DrawingHatch)
                            DrawHatch((DrawingHatch)drawingPrimitive, pageNo);
                    }
                }
            }
        }
        


        /// <summary>
        /// The line type falls back from the primitive to its layer and then to solid. A width that
        /// is not positive falls back to the layer's width, and ScaleWidth converts the width from
        /// source units to points. Only Center and Hidden get dash patterns; every other type is
        /// drawn solid.
        /// </summary>
        XPen GetProperPen(DrawingPrimitiveBase primitive)
        {
            clsDrawingLineType lineType = null;

            if (primitive.LineType == null)
            {
                if (primitive.Layer == null || primitive.Layer.LineType == null)
                    lineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
                else
                    lineType = primitive.Layer.LineType;
            }
            else
                lineType = primitive.LineType;

            double w = 0;
            if (primitive.LineWidth <= 0)
                w = primitive.Layer.LineWidth;
            else
                w = primitive.LineWidth;
            if (primitive.ScaleWidth)
                w = SourceToCanvas(w);

            XPen pen = new XPen(GetColor(primitive), w);

            switch (lineType.LineType)
            {
                case clsDrawingLineType.LineTypes.Center:
                    pen.DashPattern = new double[] { 12, 4, 1, 4 };
                    pen.DashStyle = XDashStyle.Custom;
                    break;
                case clsDrawingLineType.LineTypes.Hidden:
                    pen.DashPattern = new double[] { 10, 4};
                    pen.DashStyle = XDashStyle.Custom;
                    break;
                default:
                    break;
            }

            return pen;
        }

        XBrush GetProperBrush(DrawingPrimitiveBase primitive)
        {
            // With colours off, text is filled black whatever the primitive's colour.
            if (!DrawColors)
                return XBrushes.Black;

            return new XSolidBrush(GetColor(primitive));
        }

        /// <summary>
        /// Copies the primitive's colour channel by channel, alpha included.
        /// </summary>
        XColor GetColor(DrawingPrimitiveBase primitive)
        {
            if(!DrawColors)
                return XColors.Black;

            var cols = primitive.Color;
            return XColor.FromArgb(cols.A, cols.R, cols.G, cols.B);
        }

        /// <summary>
        /// Draws one line on one page. Lines lying on the edges of the content area are dropped,
        /// and very short lines are drawn as a dot.
        /// </summary>
        void DrawLine(DrawingLine drawingLine, int pageNo)
        {
            XPen pen = GetProperPen(drawingLine);
            XPoint p1 = SourceToCanvas(drawingLine.StartPoint, pageNo);
            XPoint p2 = SourceToCanvas(drawingLine.EndPoint, pageNo);

            double epsilon = XUnit.FromMillimeter(0.1);

            //skip format border lines
            if (SkipFormatBorderLines)
            {
                double borderEpsilon = XUnit.FromMillimeter(2);                
                
                // A vertical line, whose ends are within 0.1 mm of each other in X, is treated as
                // a sheet border and not drawn when it lies within 2 mm of the left or right
                // content edge. The next check does the same for horizontal lines at the top or
                // bottom edge. Y is computed per page, so lines at a page break count as well.
                if (Math.Abs(p1.X - p2.X) < epsilon)
                {
                    if (Math.Abs(p1.X - _pageOrigin.X) < borderEpsilon || Math.Abs(p1.X - (_pageOrigin.X + _pageSize.Width)) < borderEpsilon)
                        return;
                }

                if (Math.Abs(p1.Y - p2.Y) < epsilon)
                {
                    if (Math.Abs(p1.Y - _pageOrigin.Y) < borderEpsilon || Math.Abs(p1.Y - (_pageOrigin.Y + _pageSize.Height)) < borderEpsilon)
                        return;
                }
            }


            // A line shorter than 0.1 mm is replaced by a small ellipse 0.1 mm across, whose box
            // starts at the line's midpoint.
            if (Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y)) > epsilon)
                _pages[pageNo].DrawLine(pen, p1, p2);
            else
            {
                double r = epsilon;
                _pages[pageNo].DrawEllipse(pen, (p1.X + p2.X) / 2.0, (p1.Y + p2.Y) / 2.0, r, r);
            }
             
        }

        /// <summary>
        /// Converts the arc's angles from radians to degrees and negates them, because the canvas Y
        /// axis points down. Example: start 0 and end π/2 become start 0 and sweep -90, which
        /// curves upward on the page just as in the source.
        /// </summary>
        void DrawArc(DrawingArc drawingArc, int pageNo)
        {
            XPen pen = GetProperPen(drawingArc);
            XPoint origin = SourceToCanvas(drawingArc.CenterPoint, pageNo);
            double r = SourceToCanvas(drawingArc.Radius);
            XRect rect = new XRect(origin - new XVector(r, r), origin + new XVector(r, r));

            double start = drawingArc.StartAngle * 180.0 / Math.PI;
            double sweep = (drawingArc.EndAngle - drawingArc.StartAngle) * 180.0 / Math.PI;
            // An end angle below the start crosses zero degrees: a full turn keeps the sweep
            // counter-clockwise.
            if (sweep < 0)
                sweep += 360;

            // Example: 350 to 10 degrees gives a sweep of -340, which is raised to 20; both values
            // are then negated to -350 and -20.
            start *= -1.0;
            sweep *= -1.0;

            _pages[pageNo].DrawArc(pen, rect, start, sweep);
        }
        /// <summary>
        /// Draws the circle inside its bounding square, with the radius scaled to points.
        /// </summary>
        void DrawCircle(DrawingCircle drawingCircle, int pageNo)
        {
            XPen pen = GetProperPen(drawingCircle);
            XPoint origin = SourceToCanvas(drawingCircle.CenterPoint, pageNo);

            double r = SourceToCanvas(drawingCircle.Radius);
            XRect rect = new XRect(origin - new XVector(r, r), origin + new XVector(r, r));
            _pages[pageNo].DrawEllipse(pen, rect);
        }
        void DrawText(DrawingText drawingText, int pageNo)
        {
            // The text object is changed in place: this flag is set before its extents are read
            // below, and its Text is rewritten.
            drawingText.YAxisUp = true;

            XFontStyleEx fstyle = XFontStyleEx.Regular;

            // Any style other than these three stays Regular.
            switch (drawingText.FontStyle)
            {
                case DrawingText.FontStyles.Normal:
                    fstyle = XFontStyleEx.Regular;
                    break;
                case DrawingText.FontStyles.Bold:
                    fstyle = XFontStyleEx.Bold;
                    break;
                case DrawingText.FontStyles.Italic:
                    fstyle = XFontStyleEx.Italic;
                    break;
            }

            //логическое удаление из строки "inverted triangle" символа U+2207
            drawingText.Text = drawingText.Text.Replace($"{Char.ConvertFromUtf32(0x2207)}", "");

            double xmin, ymin, xmax, ymax;

            if (!drawingText.GetExtents(out xmin, out ymin, out xmax, out ymax))
                return;

        string fname = drawingText.FontFamily;
            double fsize = drawingText.FontSize;
            // Heights in model units are scaled to points, multiplied by 1.5 and capped at 200.
            // For example, FontSize 2.5 at Scale 1 gives about 2.5 × 2.835 × 1.5 ≈ 10.6. Otherwise
            // FontSize is used unchanged as the point size.
            if (drawingText.IsHeightInModelUnits)
            {
                fsize = Math.Min(200.0, SourceToCanvas(drawingText.FontSize) * 1.5);
            }
            XFont font = new XFont(fname, fsize, fstyle, XPdfFontOptions.UnicodeDefault);

            XPoint p;
            // Rotated text is anchored at the top-left corner of its extents and turned around
            // that point. Save and Restore bracket the rotation so it does not carry over to later
            // primitives drawn on the same page context.
            if (drawingText.RotationAngle != 0.0)
            {
                p = SourceToCanvas(new Point2D(xmin - 0.0 * fsize, ymax + 0.0 * fsize), pageNo);
                _pages[pageNo].Save();
                _pages[pageNo].RotateAtTransform(-drawingText.RotationAngle, p);
            }
            else
            {
                // Unrotated text is moved left and up by amounts that grow with the square root of
                // FontSize in source units. FontSize 6 gives k1 = 6 and k2 = √24 × 0.65 ≈ 3.18.
                double k1 = Math.Sqrt(drawingText.FontSize * 6.0);
                double k2 = Math.Sqrt(drawingText.FontSize * 4.0) * 0.65;
                p = SourceToCanvas(new Point2D(xmin - k1, ymax + k2), pageNo);
            }

            _pages[pageNo].DrawString(drawingText.Text, font, GetProperBrush(drawingText), p);

            if (drawingText.RotationAngle != 0.0)
            {
                _pages[pageNo].Restore();
            }
        }

        /// <summary>
        /// Draws every segment. For a closed polyline it adds a line from the first segment's start
        /// to the last segment's end, but only when both of those segments are lines.
        /// </summary>
        void DrawPolyline(DrawingPolyline drawingPolyline, Point2D offset = null, double rotation = 0.0)
        {
            DrawPrimitives(drawingPolyline.Segments);

            //для замкнутой линии вычисляем замыкающий сегмент
            if (drawingPolyline.IsClosed && drawingPolyline.Segments.Count >= 2)
            {
                DrawingLine l1 = drawingPolyline.Segments.First() as DrawingLine;
                DrawingLine l2 = drawingPolyline.Segments.Last() as DrawingLine;

                if (l1 != null && l2 != null)
                {
                    // The closing line also goes through DrawPrimitives, so it gets its own page
                    // assignment.
                    var segments = new List<DrawingPrimitiveBase>() {
                    new DrawingLine(l1.StartPoint, l2.EndPoint)
                };

                    DrawPrimitives(segments);
                }
            }
        }

        /// <summary>
        /// Draws an optional background fill first and then the hatch pattern on top of it as
        /// ordinary primitives. A hatch that is not valid draws nothing.
        /// </summary>
        void DrawHatch(DrawingHatch drawingHatch, int pageNo)
        {
            if (!drawingHatch.IsValid())
                return;

            //половая закраска замкнутого контура при bgColor != null (под линиями штриховки)
            if (drawingHatch.BgColor != null)
            {
                // The fill uses the hatch's own background colour even when DrawColors is off.
                Color col = (Color)drawingHatch.BgColor;
                XBrush brush = new XSolidBrush(XColor.FromArgb(col.A, col.R, col.G, col.B));

                XGraphicsPath path = new XGraphicsPath();
                // Each boundary path becomes one closed figure in a single shared path, built from
                // its line and arc edges in order; other edge kinds are left out. Arc angles are
                // converted as in DrawArc.
                foreach (var boundaryPath in drawingHatch.Paths)
                {
                    foreach (var edge in boundaryPath.Edges)
                    {
                        if (edge is DrawingLine)
                        {
                            DrawingLine l = (DrawingLine)edge;
                            XPoint p1 = SourceToCanvas(l.StartPoint, pageNo);
                            XPoint p2 = SourceToCanvas(l.EndPoint, pageNo);
                            path.AddLine(p1, p2);
                        }
                        else if (edge is DrawingArc)
                        {
                            DrawingArc arc = (DrawingArc)edge;
                            XPoint origin = SourceToCanvas(arc.CenterPoint, pageNo);
                            double r = SourceToCanvas(arc.Radius);
                            XRect rect = new XRect(origin - new XVector(r, r), origin + new XVector(r, r));

                            double start = arc.StartAngle * 180.0 / Math.PI;
                            double sweep = (arc.EndAngle - arc.StartAngle) * 180.0 / Math.PI;

                            start *= -1.0;
                            sweep *= -1.0;
                            path.AddArc(rect, start, sweep);
                        }
                    }

                    path.CloseFigure();
                }

                // Fills only this page, within its clip.
                _pages[pageNo].DrawPath(brush, path);
            }

            //сама штриховка в виде графических примитивов
            var primitives = drawingHatch.ConvertToCurves();
            if (primitives != null)
                DrawPrimitives(primitives);
        }

    }
}
