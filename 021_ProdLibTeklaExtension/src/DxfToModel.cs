/*
 * Turns DXF entities into Tekla control lines placed relative to a fixed origin. Lines go straight
 * to AddLine, which shifts both endpoints by the origin and inserts one control line. Text is
 * rendered to WPF glyph outlines, flattened to polylines, moved by its alignment and drawn edge by
 * edge through AddLine. Hatches are rebuilt as a drawing hatch whose pattern is expanded into line
 * segments, which also go through AddLine. CommitChanges is a separate call on the shared model
 * for the whole batch of inserts.
 */
using netDxf.Entities;
using netDxf.Header;
using VeldeVo;
using VeldeVo.Drawing;
using Tekla.Structures.Geometry3d;
using ProdLib_TeklaExtension;
using Tekla.Structures.Model.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Model;
using netDxf.Entities;
using netDxf;
using System.Windows;
using System.Windows.Media;
using System.Globalization;
using Point = System.Windows.Point;
using LineSegment = System.Windows.Media.LineSegment;
using TextAlignment = netDxf.Entities.TextAlignment;

namespace ProdLib_TeklaExtension
{
	class DxfToModel
	{
		/// <summary>
		/// Used only by CommitChanges; each insert goes through ControlLine.Insert rather than
		/// through this object.
		/// </summary>
		private Model _model;

		/// <summary>
		/// Added to every coordinate passed to AddLine, and in AddHatch also to the pattern origin.
		/// </summary>
		private Tekla.Structures.Geometry3d.Point _origin;


		public DxfToModel(Tekla.Structures.Geometry3d.Point origin)
		{
			_model = new Model();
			_origin = origin;
		}

		/// <summary>
		/// Each DXF point is shifted component-wise, e.g. (10,0,0) with origin (100,200,0) becomes
		/// (110,200,0). The result is that of Insert.
		/// </summary>
		public bool AddLine(Vector3 dxfP0, Vector3 dxfP1)
		{
			var startPoint = new Tekla.Structures.Geometry3d.Point(dxfP0.X + _origin.X, dxfP0.Y + _origin.Y, dxfP0.Z + _origin.Z);
			var endPoint   = new Tekla.Structures.Geometry3d.Point(dxfP1.X + _origin.X, dxfP1.Y + _origin.Y, dxfP1.Z + _origin.Z);

			ControlLine controlLine1 = new ControlLine(new Tekla.Structures.Geometry3d.LineSegment(startPoint, endPoint), false);
			// Uses the enum's default value as the line colour.
			controlLine1.Color = default(ControlLine.ControlLineColorEnum);
			return controlLine1.Insert();
		}

		/// <summary>
		/// The font is always Arial whatever the DXF style says, and the DXF text height is passed
		/// as the WPF font size.
		/// </summary>
		public bool AddText(Text text)
		{
			var style = text.Style;
			var fontSize = text.Height;
			var fontName = "Arial";

			double width, height;
			// width and height are the largest X and Y of any outline point, measured from the WPF
			// drawing origin.
			var outlines = GetTextOutlines(text.Value, fontName, fontSize, out width, out height);

			// align text accordingly to 'Alignment'
			netDxf.Vector3 position = text.Position;
			// Unshifted, the text's lowest point sits at the anchor Y and its left edge at the
			// anchor X. Top cases move it down by the full height, e.g. height 5 and anchor Y 100
			// gives text spanning 95 to 100. Alignments without a case, such as BottomLeft, keep
			// the anchor as is.
			switch (text.Alignment)
			{
				case TextAlignment.TopLeft:
				case TextAlignment.Aligned:
					position.Y -= height;
					break;
				case TextAlignment.TopCenter:
				case TextAlignment.Fit:
					position.Y -= height;
					position.X -= width / 2.0;
					break;
				case TextAlignment.TopRight:
					position.Y -= height;
					position.X -= width;
					break;
				case TextAlignment.MiddleLeft:
					position.Y -= height / 2.0;
					break;
				case TextAlignment.Middle:
				case TextAlignment.MiddleCenter:
					position.Y -= height / 2.0;
					position.X -= width / 2.0;
					break;
				case TextAlignment.MiddleRight:
					position.Y -= height / 2.0;
					position.X -= width;
					break;
				case TextAlignment.BottomCenter:
				case TextAlignment.BaselineCenter:
					position.X -= width / 2.0;
					break;
				case TextAlignment.BottomRight:
				case TextAlignment.BaselineRight:
					position.X -= width;
					break;
			}

			// draw all outlines as lines
			foreach (var outlines1 in outlines)
			{
				foreach (var pt in outlines1)
				{
					var nPts = pt.Count();
					// The modulo wraps the last point back to the first, so the closing edge of
					// each contour is drawn as well.
					for (int i = 0; i < nPts; i++)
					{
						var startPoint1 = pt[i];
						var endPoint1    = pt[(i+1) % nPts];
						// WPF Y grows downward, so Y is flipped: a glyph point at Y 0 lands at
						// position.Y + height and one at Y = height lands at position.Y.
						var dxfP0 = new netDxf.Vector3(startPoint1.X + position.X, position.Y + height - startPoint1.Y, position.Z);
						var dxfP1 = new netDxf.Vector3(endPoint1.X + position.X, position.Y + height - endPoint1.Y, position.Z);
						AddLine(dxfP0, dxfP1);
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Converts the netDxf boundary edges and pattern into a DrawingHatch, lets it produce its
		/// fill curves, and inserts only the straight ones as control lines.
		/// </summary>
		public bool AddHatch(Hatch hatch)
		{
			// first convert netdxf to DrawHatch
			var dhatch = new DrawingHatch();
			foreach (var path1 in hatch.BoundaryPaths)
			{
				var path2 = new DrawingHatchBoundaryPath();

				foreach (var edge1 in path1.Edges)
				{
					switch (edge1.Type)
					{
						case HatchBoundaryPath.EdgeType.Line:
							{
								var line1 = (HatchBoundaryPath.Line)edge1;
								var line2 = new DrawingLine(new Point2D(line1.Start.X, line1.Start.Y), new Point2D(line1.End.X, line1.End.Y));
								path2.Edges.Add(line2);
							}
							break;
						case HatchBoundaryPath.EdgeType.Polyline:
							{
								var polyline1 = (HatchBoundaryPath.Polyline)edge1;
								var n = polyline1.Vertexes.Count();
								var closed = polyline1.IsClosed;
								// An open polyline with n vertices gives n - 1 edges; a closed one
								// adds the wrap-around edge back to vertex 0.
								int imax = closed ? n : (n - 1); 
								for (int i = 0; i < imax; i++)
								{
									var v1 = polyline1.Vertexes[i];
									var v2 = polyline1.Vertexes[(i + 1) % n];
									var line1 = new DrawingLine(new Point2D(v1.X, v1.Y), new Point2D(v2.X, v2.Y));
									path2.Edges.Add(line1);
								}
							}
							break;
						case HatchBoundaryPath.EdgeType.Arc:
							{
								var arc1   = (HatchBoundaryPath.Arc)edge1;
								var arc2 = new DrawingArc();
								arc2.CenterPoint = new Point2D(arc1.Center.X, arc1.Center.Y);
								arc2.Radius = arc1.Radius;
								// Counterclockwise in netDxf maps to a left turn.
								arc2.IsLeftTurn = arc1.IsCounterclockwise;
								// netDxf gives degrees, DrawingArc takes radians.
								arc2.StartAngle = arc1.StartAngle / 180 * Math.PI;
								arc2.EndAngle = arc1.EndAngle / 180 * Math.PI;
								path2.Edges.Add(arc2);
							}
							break;
					}
				}
				dhatch.Paths.Add(path2);
			}

			// second convert the netDxf hatch pattern to DrawingHatchPattern
			// first find x and y of origin of hatch
			double x = 0.0;
			double y = 0.0;
			// Only a single boundary with exactly four edges moves the pattern origin to that
			// boundary's minimum corner plus the origin; any other shape keeps x and y at 0.
			if (dhatch.Paths.Count == 1 && dhatch.Paths.First().Edges.Count == 4)
			{
				x = dhatch.GetMinX(1) + _origin.X;
				y = dhatch.GetMinY(1) + _origin.Y; 
			}
			var pattern = new DrawingHatchPattern(hatch.Pattern.Name, hatch.Pattern.Description);
			foreach (var linedef in hatch.Pattern.LineDefinitions)
			{
				var linedef1 = new DrawingHatchPatternLineDefinition();
				linedef1.Angle = linedef.Angle;
				linedef1.Origin = new Vector2D(linedef.Origin.X + x, linedef.Origin.Y + y);
				linedef1.Delta = new Vector2D(linedef.Delta.X, linedef.Delta.Y);
				// An empty or null dash list leaves the definition's own default dash pattern.
				if (linedef.DashPattern != null && linedef.DashPattern.Count > 0)
				{
					linedef1.DashPattern = new List<double>(linedef.DashPattern);
				}
				pattern.LineDefinitions.Add(linedef1);
			}
			dhatch.Pattern = pattern;

			// hatgh outlines and include it in model
			var outlines = dhatch.ConvertToCurves();
			if (outlines != null && outlines.Count > 0)
			{
				foreach (var outline1 in outlines)
				{
					var line1 = outline1 as DrawingLine;
					if (line1 != null)
					{
						netDxf.Vector3 startPoint = new netDxf.Vector3(line1.StartPoint.x, line1.StartPoint.y, 0.0);
						netDxf.Vector3 endPoint = new netDxf.Vector3(line1.EndPoint.x, line1.EndPoint.y, 0.0);
						AddLine(startPoint, endPoint);
					}
				}
				// True whenever any curves came back, even if none of them was a line.
				return true;
			}
			return false;
                
		}

		public bool CommitChanges()
		{
			return _model.CommitChanges();
		}


		/// <summary>
		/// Returns the outline of a text in the polyline format used by netDxf
		/// </summary>
		public static IEnumerable<IList<Point[]>> GetTextOutlines(string text, string fontName, double fontSize,
				out double width, out double height)
		{
			// Geometry is built with its top-left corner at (0,0). Because width and height start
			// at 0 below, negative coordinates never widen them.
			var typeface = new Typeface(fontName);
			var formattedText = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
				typeface, fontSize, Brushes.Black);
			var origin = new Point(0, 0);

			var geometry = formattedText.BuildGeometry(origin);
			var outlines = new List<List<Point[]>>();
			AppendOutlines(geometry, outlines);

			width = height = 0.0;
			foreach (var outlines1 in outlines)
			{
				foreach (var pt in outlines1)
				{
					foreach (var pt1 in pt)
					{
						if (pt1.X > width)
						{
							width = pt1.X;
						}
						if (pt1.Y > height)
						{
							height = pt1.Y;
						}
					}
				}
			}

			return outlines;
		}


		/// <summary>
		/// Groups are walked recursively. Each PathGeometry becomes one list holding one polyline
		/// per figure; other geometry kinds add nothing.
		/// </summary>
		private static void AppendOutlines(Geometry geometry, List<List<Point[]>> outlines)
		{
			GeometryGroup geometryGroup = geometry as GeometryGroup;
			if (geometryGroup != null)
			{
				foreach (var geometry1 in geometryGroup.Children)
				{
					AppendOutlines(geometry1, outlines);
				}
				return;
			}

			var pathGeometry1 = geometry as PathGeometry;
			if (pathGeometry1 != null)
			{
				var polyline = pathGeometry1.Figures
				.Select(figure => ToPolyLine(figure)).ToList();
				outlines.Add(polyline);
				return; 
			}
		}

		/// <summary>
		/// pt0 tracks the current end point so the next Bezier starts from it. Arc and quadratic
		/// segments reach the throw below.
		/// </summary>
		public static Point[] ToPolyLine(PathFigure figure)
		{
			var pts = new List<Point>() { figure.StartPoint };
			var pt0 = figure.StartPoint;
			foreach (var segment in figure.Segments)
			{
				var polySegment = segment as PolyLineSegment;
				if (polySegment != null)
				{
					pts.AddRange(polySegment.Points);
					pt0 = polySegment.Points.Last();
					continue;
				}

				var polyBezier = segment as PolyBezierSegment;
				if (polyBezier != null)
				{
					// Using overlapping segments:
					for (int i = -1; (i + 3) < polyBezier.Points.Count; i += 3)
					{
							// Points come in triples of control, control and end. For six points,
							// i = -1 uses pt0, P0, P1, P2 and i = 2 uses P2, P3, P4, P5; the loop
							// then stops because 8 is not below 6.
							var p0 = (i == -1) ? pt0 : polyBezier.Points[i];
							pts.AddRange(FlattenBezier(p0, polyBezier.Points[i + 1], polyBezier.Points[i + 2], polyBezier.Points[i + 3], 3));
					}

					pt0 = polyBezier.Points.Last();
					continue;
				}

				var line = segment as LineSegment;
				if (line != null)
				{
					pts.Add(line.Point);
					pt0 = line.Point;
					continue;	
				}

				var bezier = segment as BezierSegment;
				if (bezier != null)
				{
					pts.AddRange(FlattenBezier(pt0, bezier.Point1, bezier.Point2, bezier.Point3, 3));
					pt0 = bezier.Point3;
					continue;
				}

				throw new NotSupportedException();
			}
			return pts.ToArray();
		}

		// Draw cubi bezier curve as n breaclLines
		private static IEnumerable<Point> FlattenBezier(Point p1, Point p2, Point p3, Point p4, int n = 3)
		{
			// Discrete solution:
			// x = 1 / n * i
			// y = 1 / n * (n - i)
			// FlatP[i] = (y^3)P0 + 3x(y^2)P1 + 3(x^2)yP2 + (x^3)P3
			for (int i = 1; i <= n; i++)
			{
				// Evaluates the cubic at t = 1/n up to 1, skipping t = 0 because the start point
				// is already in the list; with n = 3 the last point equals p4.
				var x = i / (double)n;
				var y = 1.0 - (x);
				var pt1 = new Point(
					y * y * y * p1.X + 3 * x * y * y * p2.X + 3 * x * x * y * p3.X + x * x * x * p4.X,
					y * y * y * p1.Y + 3 * x * y * y * p2.Y + 3 * x * x * y * p3.Y + x * x * x * p4.Y
				);
				yield return pt1;
			}
		}
	}
}
