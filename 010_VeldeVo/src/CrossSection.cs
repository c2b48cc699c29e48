/*
 * Describes a section built from 2D shapes, computes its area, centre of gravity and derived
 * stiffness values from those shapes, and loads shape definitions from per-shape plugin
 * assemblies. SolveAreaProperties discretizes every shape and sums signed areas and moments. It
 * can then move the section so its centre of gravity sits at the origin, and derives principal
 * values, the angle Theta and extreme edge distances that feed Wy and Wz.
 * ReadShapesAndDrawingPrimitives compiles or reuses a shape DLL, stores it in
 * Shape2D.ShapeAssembliesCache and calls optional methods on its ShapeFile type;
 * GetItFromShapeAssembly later looks the assembly up in that same cache. Library lookups read the
 * static CrossSectionsCache, which InitializeSectionsCache must create first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace VeldeVo
{
	public class CrossSection : BaseObject
	{
		/// <summary>
		/// Result bag filled by ReadShapesAndDrawingPrimitives. A field is set only when the
		/// matching plugin method exists and returns without throwing.
		/// </summary>
		public class Output
		{
			public List<Shape2D> _shapes;

			public List<DrawingPrimitiveBase> _drawingprimitives;

			public string _templatePath;

			/// <summary>
			/// Starts as an empty string, so callers get "" rather than null when the plugin has no
			/// GetItemName method.
			/// </summary>
			public string _crosssectioname = "";
		}

		public string CatalogName
		{
			get;
			set;
		}

		public string GroupName
		{
			get;
			set;
		}

		public string ShapeName
		{
			get;
			set;
		}

		public List<Shape2D> Shapes
		{
			get;
			set;
		}

		public Dictionary<string, double> Parameters
		{
			get;
			set;
		}

		/// <summary>
		/// Joins catalog, group and the inherited Name with backslashes, e.g. "A\B\C". This is the
		/// same shape of key that the three-argument ReadSectionFromLibrary builds.
		/// </summary>
		public string Key
		{
			get
			{
				return this.CatalogName + "\\" + this.GroupName + "\\" + this.Name;
			}
		}

		public double Thickness
		{
			get;
			set;
		}

		public double Area
		{
			get;
			set;
		}

		public double Iz
		{
			get;
			set;
		}

		public double Iy
		{
			get;
			set;
		}

		public double Iyz
		{
			get;
			set;
		}

		public double It
		{
			get;
			set;
		}

		public double I1
		{
			get;
			set;
		}

		public double I2
		{
			get;
			set;
		}

		/// <summary>
		/// Angle in radians set by SolveAreaProperties from Iy, Iz and Iyz; it is 0 whenever Iyz is
		/// exactly 0.
		/// </summary>
		public double Theta
		{
			get;
			set;
		}

		public double Ip
		{
			get;
			set;
		}

		/// <summary>
		/// The four Maximum...Distance values and MaximumEdgedistance are largest absolute point
		/// offsets found by SolveAreaProperties, measured from the coordinate origin at the time of
		/// the call.
		/// </summary>
		public double MaximumMajorAxisdistance
		{
			get;
			set;
		}

		public double MaximumMinorAxisDistance
		{
			get;
			set;
		}

		public double MaximumYAxisdistance
		{
			get;
			set;
		}

		public double MaximumZAxisDistance
		{
			get;
			set;
		}

		public double MaximumEdgedistance
		{
			get;
			set;
		}

		public Point2D CenterOfGravity
		{
			get;
			set;
		}

		public bool IsLoadedFromLibrary
		{
			get;
			set;
		}

		public bool IsCustomLibrarySection
		{
			get;
			set;
		}

		public bool AreaPropertiesAreSet
		{
			get;
			set;
		}

		public clsBoundingBox2D BoundingBox
		{
			get;
			set;
		}

		public double RadY
		{
			get;
			set;
		}

		public double RadZ
		{
			get;
			set;
		}

		public double Rad1
		{
			get;
			set;
		}

		public double Rad2
		{
			get;
			set;
		}

		public double Wy
		{
			get;
			set;
		}

		public double Wz
		{
			get;
			set;
		}

		[System.ComponentModel.Browsable(false)]
		public clsLibraryFile LibraryFile
		{
			get;
			set;
		}

		[System.ComponentModel.Browsable(false)]
		public static clsCrossSectionDictionary CrossSectionsCache
		{
			get;
			set;
		}

		public static void InitializeSectionsCache(bool bIncludeVSections, bool bIncludeRoundSections)
		{
			// Replaces any existing cache with an empty one, so sections cached earlier are
			// dropped.
			CrossSection.CrossSectionsCache = new clsCrossSectionDictionary();
		}

		/// <summary>
		/// Needs at least one shape when Thickness is above 0, and the result depends on which
		/// flags are set. Shapes and their discretized copies are paired by list position. If
		/// bTranslateSectionByCenterOfGravity is set, the stored Shapes are moved in place, which
		/// changes later calls and GetBoundingBox. A total Area of 0 gives NaN or infinite results
		/// through plain double division.
		/// </summary>
		public void SolveAreaProperties(bool bSolveStiffnessProperties, bool bStiffnessPropertiesByCenterOfGravity, bool bTranslateSectionByCenterOfGravity)
		{
			// A positive thickness appends an offset copy of the first shape for the rest of this
			// method; it is removed again near the end.
			if (this.Thickness > 0.0)
			{
				this.Shapes.Add(this.Shapes[0].GetOffsettedShape(this.Thickness));
			}
			List<Shape2D> discretizedShapes = new List<Shape2D>();
			foreach (Shape2D shape in this.Shapes)
			{
				discretizedShapes.Add(shape.GetDiscretizedShape(0.017453292519943295));
			}
			// Each shape adds or subtracts its area by face direction. Example: outer area 100 and
			// a non-outside hole of 20 give Area 80.
			this.Area = 0.0;
			for (int i = 0; i <= discretizedShapes.Count - 1; i++)
			{
				// Each original shape takes its Area and centre of gravity from its discretized
				// copy, so these stored values are those of the approximation.
				Shape2D shape = this.Shapes[i];
				Shape2D discretized = discretizedShapes[i];
				shape.Area = discretized.Area;
				if (shape.FaceNormalDirection == Shape2D.FaceNormalDirections.Outside)
				{
					this.Area += discretized.Area;
				}
				else
				{
					this.Area -= discretized.Area;
				}
				shape.CenterOfGravity = discretized.CenterOfGravity.Clone();
			}
			// Signed first moments. Example: outer 100 at (0,0) and hole 20 at (2,0) give momentX
			// 0 - 40 = -40, so the centre of gravity x is -40/80 = -0.5.
			double momentX = 0.0;
			double momentY = 0.0;
			foreach (Shape2D shape in this.Shapes)
			{
				if (shape.FaceNormalDirection == Shape2D.FaceNormalDirections.Outside)
				{
					momentX += shape.Area * shape.CenterOfGravity.x;
					momentY += shape.Area * shape.CenterOfGravity.y;
				}
				else
				{
					momentX -= shape.Area * shape.CenterOfGravity.x;
					momentY -= shape.Area * shape.CenterOfGravity.y;
				}
			}
			this.CenterOfGravity = new Point2D(momentX / this.Area, momentY / this.Area);
			// Both lists are translated so that the edge distances and, in the default path, the
			// stiffness values below are measured about the centre of gravity.
			if (bTranslateSectionByCenterOfGravity)
			{
				for (int j = 0; j <= discretizedShapes.Count - 1; j++)
				{
					Shape2D shape = this.Shapes[j];
					Shape2D discretized = discretizedShapes[j];
					shape.Translate(-this.CenterOfGravity.x, -this.CenterOfGravity.y);
					discretized.Translate(-this.CenterOfGravity.x, -this.CenterOfGravity.y);
				}
			}
			this.Iy = 0.0;
			this.Iz = 0.0;
			this.Iyz = 0.0;
			this.It = 0.0;
			foreach (Shape2D discretized in discretizedShapes)
			{
				// An untranslated section can still be solved about the centre of gravity by
				// passing it in; otherwise each shape is solved about the current origin.
				if (bStiffnessPropertiesByCenterOfGravity && !bTranslateSectionByCenterOfGravity)
				{
					discretized.SolveStiffnessProperties(this.CenterOfGravity);
				}
				else
				{
					discretized.SolveStiffnessProperties();
				}
				if (discretized.FaceNormalDirection == Shape2D.FaceNormalDirections.Outside)
				{
					this.Iy += discretized.Ix;
					this.Iz += discretized.Iy;
					this.Iyz += discretized.Ixy;
				}
				else
				{
					this.Iy -= discretized.Ix;
					this.Iz -= discretized.Iy;
					this.Iyz -= discretized.Ixy;
				}
			}
			this.Ip = this.Iy + this.Iz;
			// I1 and I2 are the eigenvalues of the symmetric matrix [[Iy, Iyz], [Iyz, Iz]].
			// Example: Iy 4, Iz 2, Iyz 0 give mean 3 and radius sqrt(0.25*4) = 1, so I1 = 4 and I2
			// = 2.
			double mean = (this.Iy + this.Iz) / 2.0;
			double radius = Math.Sqrt(0.25 * Math.Pow(this.Iz - this.Iy, 2.0) + Math.Pow(this.Iyz, 2.0));
			this.I1 = mean + radius;
			this.I2 = mean - radius;
			if (this.Iyz == 0.0)
			{
				this.Theta = 0.0;
			}
			else
			{
				// When Iz equals Iy the double division gives an infinite value and Atan returns
				// pi/2. Example: Iy = Iz = 3 and Iyz = 1 give Theta = pi/4.
				this.Theta = 0.5 * Math.Atan(2.0 * this.Iyz / (this.Iz - this.Iy));
			}
			// Library sections ask the compiled shape assembly for It; other sections with a
			// thickness use the shell formula on the first two shapes. Otherwise It stays at the 0
			// set above.
			if (this.IsLoadedFromLibrary)
			{
				this.It = this.GetItFromShapeAssembly();
			}
			else if (this.Thickness > 0.0)
			{
				this.It = CrossSection.GetItFromShell(this.Shapes[0], this.Shapes[1], this.Thickness);
			}
			// The maximums are reset here and then only raised, so values from an earlier call do
			// not count.
			this.MaximumMajorAxisdistance = 0.0;
			this.MaximumMinorAxisDistance = 0.0;
			this.MaximumZAxisDistance = 0.0;
			this.MaximumYAxisdistance = 0.0;
			this.MaximumEdgedistance = 0.0;
			foreach (Shape2D discretized in discretizedShapes)
			{
				double majorDist = 0.0;
				double minorDist = 0.0;
				// The first call measures in axes turned by Theta and the second in unturned axes.
				// Both pass fresh zero starting values, because the helper only raises what it is
				// given.
				this.SolveRotatedMaxEdgeDistances(discretized, this.Theta, ref majorDist, ref minorDist);
				if (majorDist > this.MaximumMajorAxisdistance)
				{
					this.MaximumMajorAxisdistance = majorDist;
				}
				if (minorDist > this.MaximumMinorAxisDistance)
				{
					this.MaximumMinorAxisDistance = minorDist;
				}
				double zDist = 0.0;
				double yDist = 0.0;
				this.SolveRotatedMaxEdgeDistances(discretized, 0.0, ref zDist, ref yDist);
				if (zDist > this.MaximumZAxisDistance)
				{
					this.MaximumZAxisDistance = zDist;
				}
				if (yDist > this.MaximumYAxisdistance)
				{
					this.MaximumYAxisdistance = yDist;
				}
				double edgeDist = this.SolveMaxEdgeDistance(discretized);
				if (edgeDist > this.MaximumEdgedistance)
				{
					this.MaximumEdgedistance = edgeDist;
				}
			}
			if (this.Thickness > 0.0)
			{
				// Removes the offset shape added at the start, so Shapes ends with the same count
				// it came in with.
				this.Shapes.RemoveAt(this.Shapes.Count - 1);
			}
			this.RadY = Math.Sqrt(this.Iy / this.Area);
			this.RadZ = Math.Sqrt(this.Iz / this.Area);
			this.Rad1 = Math.Sqrt(this.I1 / this.Area);
			this.Rad2 = Math.Sqrt(this.I2 / this.Area);
			// Wy pairs Iy with the largest |y| found at angle 0 (stored as MaximumZAxisDistance).
			// Example: Iy 80 with a distance of 4 gives Wy 20. A distance of 0 yields an infinite
			// or NaN value.
			this.Wy = this.Iy / this.MaximumZAxisDistance;
			this.Wz = this.Iz / this.MaximumYAxisdistance;
		}

		/// <summary>
		/// Turns each point by -angle (x' = cos*x + sin*y, y' = -sin*x + cos*y) and raises
		/// dMinorDist with |x'| and dMajorDist with |y'|. Line segments contribute only their start
		/// points, and circles add their radius to the centre's offsets. Example at angle 0: start
		/// point (3, -5) gives minor 3 and major 5.
		/// </summary>
		private void SolveRotatedMaxEdgeDistances(Shape2D oShape, double dRorationAngle, ref double dMajorDist, ref double dMinorDist)
		{
			double sin = Math.Sin(dRorationAngle);
			double cos = Math.Cos(dRorationAngle);
			foreach (clsShapeSegment segment in oShape.Segments)
			{
				if (segment is clsShapeSegmentCircle)
				{
					clsShapeSegmentCircle circle = (clsShapeSegmentCircle)segment;
					Point2D centerPoint = circle.CenterPoint;
					Point2D rotatedCenter = new Point2D(cos * centerPoint.x + sin * centerPoint.y, -sin * centerPoint.x + cos * centerPoint.y);
					if (Math.Abs(rotatedCenter.x) + circle.Radius > dMinorDist)
					{
						dMinorDist = Math.Abs(rotatedCenter.x) + circle.Radius;
					}
					if (Math.Abs(rotatedCenter.y) + circle.Radius > dMajorDist)
					{
						dMajorDist = Math.Abs(rotatedCenter.y) + circle.Radius;
					}
				}
				else if (segment is clsShapeSegmentLine)
				{
					Point2D startPoint = ((clsShapeSegmentLine)segment).StartPoint;
					Point2D rotatedStart = new Point2D(cos * startPoint.x + sin * startPoint.y, -sin * startPoint.x + cos * startPoint.y);
					if (Math.Abs(rotatedStart.x) > dMinorDist)
					{
						dMinorDist = Math.Abs(rotatedStart.x);
					}
					if (Math.Abs(rotatedStart.y) > dMajorDist)
					{
						dMajorDist = Math.Abs(rotatedStart.y);
					}
				}
			}
		}

		/// <summary>
		/// Largest straight-line distance from the origin to any line start point, or to the far
		/// side of a circle. Example: point (3, 4) gives 5, and a circle centred there with radius
		/// 1 gives 6. Other segment types add nothing, and an empty shape returns 0.
		/// </summary>
		private double SolveMaxEdgeDistance(Shape2D oShape)
		{
			double maxDist = 0.0;
			foreach (clsShapeSegment segment in oShape.Segments)
			{
				if (segment is clsShapeSegmentCircle)
				{
					clsShapeSegmentCircle circle = (clsShapeSegmentCircle)segment;
					Point2D centerPoint = circle.CenterPoint;
					double circleDist = Math.Sqrt(Math.Pow(centerPoint.x, 2.0) + Math.Pow(centerPoint.y, 2.0)) + circle.Radius;
					if (circleDist > maxDist)
					{
						maxDist = circleDist;
					}
				}
				else if (segment is clsShapeSegmentLine)
				{
					Point2D startPoint = ((clsShapeSegmentLine)segment).StartPoint;
					double pointDist = Math.Sqrt(Math.Pow(startPoint.x, 2.0) + Math.Pow(startPoint.y, 2.0));
					if (pointDist > maxDist)
					{
						maxDist = pointDist;
					}
				}
			}
			return maxDist;
		}

		/// <summary>
		/// Returns 0 when no assembly is cached under ShapeName, and NaN when the assembly lacks a
		/// ShapeFile type or a public GetIt method. Otherwise it invokes GetIt statically (null
		/// target) with the Parameters dictionary. It expects Shape2D.ShapeAssembliesCache to
		/// exist, which ReadShapesAndDrawingPrimitives ensures.
		/// </summary>
		private double GetItFromShapeAssembly()
		{
			Assembly assembly = null;
			if (!Shape2D.ShapeAssembliesCache.ContainsKey(this.ShapeName))
			{
				return 0.0;
			}
			assembly = Shape2D.ShapeAssembliesCache[this.ShapeName];
			Type shapeType = assembly.GetType("ShapeFile");
			MethodInfo method = shapeType != null ? shapeType.GetMethod("GetIt") : null;
			if (method == null)
			{
				return double.NaN;
			}
			assembly = null;
			object[] parameters = new object[]
			{
				this.Parameters
			};
			return (double)method.Invoke(null, parameters);
		}

		/// <summary>
		/// Computes 4*d^2*t/L, where d is the mean of the two areas and L is the boundary length of
		/// the outer shape offset by half the thickness. Example: areas 100 and 64, thickness 2 and
		/// L 36 give 4*82^2*2/36 ≈ 1494.2.
		/// </summary>
		public static double GetItFromShell(Shape2D oShellOuterShape, Shape2D oShellInnerShape, double dThickness)
		{
			double d = (oShellOuterShape.Area + oShellInnerShape.Area) / 2.0;
			double boundaryLength = oShellOuterShape.GetOffsettedShape(dThickness / 2.0).GetBoundaryLength();
			return 4.0 * Math.Pow(d, 2.0) * dThickness / boundaryLength;
		}

		/// <summary>
		/// Returns null when the key is absent; the cache itself must already be initialized.
		/// </summary>
		public static CrossSection ReadSectionFromLibrary(string sKey)
		{
			if (CrossSection.CrossSectionsCache.ContainsKey(sKey))
			{
				return CrossSection.CrossSectionsCache.ItemByKey(sKey);
			}
			return null;
		}

		public static CrossSection ReadSectionFromLibrary(string sCatalogName, string sGroupName, string sSectionName)
		{
			CrossSection result = null;
			string key = sCatalogName + "\\" + sGroupName + "\\" + sSectionName;
			if (CrossSection.CrossSectionsCache.ContainsKey(key))
			{
				result = CrossSection.CrossSectionsCache.Item(sCatalogName, sGroupName, sSectionName);
			}
			return result;
		}

		/// <summary>
		/// Returns "" on success, or a message describing the first failure. The assembly is reused
		/// from the cache unless alwayscompile is set; otherwise the DLL is compiled when missing
		/// or forced, then loaded and stored, replacing any earlier entry. Each of the four plugin
		/// methods is optional and is looked up on a type named ShapeFile. Each one runs on its own
		/// new instance, and a throwing method stops processing right away.
		/// </summary>
		public static string ReadShapesAndDrawingPrimitives(string sShapeName, string shapeFolder, Dictionary<string, object> dictParameters, bool alwayscompile, bool createpreview, string fileType, Dictionary<string, string> translations, out CrossSection.Output output)
		{
			output = new CrossSection.Output();
			Assembly assembly = null;
			if (Shape2D.ShapeAssembliesCache == null)
			{
				Shape2D.ShapeAssembliesCache = new Dictionary<string, Assembly>();
			}
			if (!alwayscompile && Shape2D.ShapeAssembliesCache.ContainsKey(sShapeName))
			{
				assembly = Shape2D.ShapeAssembliesCache[sShapeName];
			}
			else
			{
				DirectoryInfo folderInfo = new DirectoryInfo(shapeFolder);
				string folder = folderInfo.FullName;
				if (!folder.EndsWith("\\"))
				{
					folder += "\\";
				}
				string dllPath = folder + sShapeName + ".dll";
				if (!File.Exists(dllPath) || alwayscompile)
				{
					string sourcePath = string.Empty;
					if (File.Exists(folder + sShapeName + ".vb"))
					{
						sourcePath = folder + sShapeName + ".vb";
					}
					// Checked after the .vb file, so a .cs source wins when both exist.
					if (File.Exists(folder + sShapeName + ".cs"))
					{
						sourcePath = folder + sShapeName + ".cs";
					}
					if (string.IsNullOrEmpty(sourcePath))
					{
						return "Shape " + sShapeName + " source code file not found";
					}
					List<string> references = new List<string>();
					references.Add("ProdLib.CADTools.dll");
					string compileError = clsCodedomCompiler.CompileSourceToDll(sourcePath, references);
					if (compileError != "")
					{
						return "File: " + sourcePath + "\nCompiler error: " + compileError;
					}
				}
				assembly = Assembly.UnsafeLoadFrom(dllPath);
				if (Shape2D.ShapeAssembliesCache.ContainsKey(sShapeName))
				{
					Shape2D.ShapeAssembliesCache[sShapeName] = assembly;
				}
				else
				{
					Shape2D.ShapeAssembliesCache.Add(sShapeName, assembly);
				}
			}
			AppDomain currentDomain = AppDomain.CurrentDomain;
			// While the plugin methods run, dependencies the runtime cannot find are looked up
			// next to the executing assembly; the handler is detached again before the successful
			// return.
			currentDomain.AssemblyResolve += new ResolveEventHandler(VeldeVo.CrossSection.LoadFromSameFolder);
			Type shapesType = assembly.GetType("ShapeFile");
			Type drawingType = assembly.GetType("ShapeFile");
			Type itemType = assembly.GetType("ShapeFile");
			object[] parameters = new object[]
			{
				dictParameters
			};
			MethodInfo shapesMethod = null;
			if (shapesType != null)
			{
				shapesMethod = shapesType.GetMethod("GetCrossSectionShapes");
			}
			if (shapesMethod != null)
			{
				List<Shape2D> shapes = null;
				try
				{
					object oShape = Activator.CreateInstance(shapesType);
					shapes = (List<Shape2D>)shapesMethod.Invoke(oShape, parameters);
				}
				catch (Exception ex)
				{
					string message = "";
					Exception inner = ex;
					// Joins the message of the exception and every inner exception, one per line,
					// so the plugin's own error is included beside the reflection wrapper's
					// message.
					do
					{
						message = message + inner.Message + "\n";
						inner = inner.InnerException;
					}
					while (inner != null);
					return "Error in GetCrossSectionShapes()-method. Shape name " + sShapeName + ":\n" + message;
				}
				output._shapes = shapes;
			}
			MethodInfo drawingMethod = null;
			if (drawingType != null)
			{
				drawingMethod = drawingType.GetMethod("GetDrawingItems");
			}
			if (drawingMethod != null)
			{
				// Plugins may declare GetDrawingItems with two or three parameters; the third
				// receives the translations, with null replaced by an empty dictionary.
				bool withTranslations = drawingMethod.GetParameters().Length == 3;
				object[] drawingParameters = new object[withTranslations ? 3 : 2];
				drawingParameters[0] = dictParameters;
				drawingParameters[1] = createpreview;
				if (withTranslations)
				{
					drawingParameters[2] = translations != null ? translations : new Dictionary<string, string>();
				}
				List<DrawingPrimitiveBase> drawingprimitives = null;
				try
				{
					object oDrawingPrimitives = Activator.CreateInstance(drawingType);
					drawingprimitives = (List<DrawingPrimitiveBase>)drawingMethod.Invoke(oDrawingPrimitives, drawingParameters);
				}
				catch (Exception ex2)
				{
					string message = "";
					Exception inner = ex2;
					do
					{
						message = message + inner.Message + "\n";
						inner = inner.InnerException;
					}
					while (inner != null);
					return "Error in GetDrawingItems()-method. Shape name " + sShapeName + ":\n" + message;
				}
				output._drawingprimitives = drawingprimitives;
			}
			MethodInfo nameMethod = null;
			if (itemType != null)
			{
				nameMethod = itemType.GetMethod("GetItemName");
			}
			if (nameMethod != null)
			{
				string crosssectioname = "";
				try
				{
					object oName = Activator.CreateInstance(itemType);
					crosssectioname = (string)nameMethod.Invoke(oName, parameters);
				}
				catch (Exception ex3)
				{
					string message = "";
					Exception inner = ex3;
					do
					{
						message = message + inner.Message + "\n";
						inner = inner.InnerException;
					}
					while (inner != null);
					return "Error in GetItemName()-method. Shape name " + sShapeName + "':\n" + message;
				}
				output._crosssectioname = crosssectioname;
			}
			MethodInfo templateMethod = null;
			if (itemType != null)
			{
				templateMethod = itemType.GetMethod("GetTemplatePath");
			}
			if (templateMethod != null)
			{
				// GetTemplatePath receives only the file type, unlike the other methods, which
				// receive the parameter dictionary.
				object[] templateParameters = new object[]
				{
					fileType
				};
				string templatePath = "";
				try
				{
					object oTemplatePath = Activator.CreateInstance(itemType);
					templatePath = (string)templateMethod.Invoke(oTemplatePath, templateParameters);
				}
				catch (Exception ex4)
				{
					string message = "";
					Exception inner = ex4;
					do
					{
						message = message + inner.Message + "\n";
						inner = inner.InnerException;
					}
					while (inner != null);
					return "Error in GetTemplatePath()-method. Shape name " + sShapeName + "':\n" + message;
				}
				output._templatePath = templatePath;
			}
			currentDomain.AssemblyResolve -= new ResolveEventHandler(VeldeVo.CrossSection.LoadFromSameFolder);
			return "";
		}

		/// <summary>
		/// Convenience overload that passes null as the file type and returns the three main
		/// outputs. Any template path produced is not returned.
		/// </summary>
		public static string ReadShapesAndDrawingPrimitives(string sShapeName, string shapeFolder, Dictionary<string, object> dictParameters, bool alwayscompile, bool createpreview, Dictionary<string, string> translations, out List<Shape2D> shapes, out List<DrawingPrimitiveBase> drawingprimitives, out string crosssectioname)
		{
			CrossSection.Output output;
			string result = CrossSection.ReadShapesAndDrawingPrimitives(sShapeName, shapeFolder, dictParameters, alwayscompile, createpreview, null, translations, out output);
			shapes = output._shapes;
			drawingprimitives = output._drawingprimitives;
			crosssectioname = output._crosssectioname;
			return result;
		}

		/// <summary>
		/// Resolves a missing assembly by its simple name plus ".dll" in the executing assembly's
		/// folder. It returns null when no such file exists, so resolution fails as usual.
		/// </summary>
		private static Assembly LoadFromSameFolder(object sender, ResolveEventArgs args)
		{
			string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), new AssemblyName(args.Name).Name + ".dll");
			if (!File.Exists(path))
			{
				return null;
			}
			return Assembly.LoadFrom(path);
		}

		/// <summary>
		/// Expands the box with both ends of every line. For an arc it uses the centre and the four
		/// axis-aligned points of its full circle, whatever the arc's sweep, so the box can be
		/// larger than the arc itself. Segments that are neither lines nor arcs add nothing.
		/// </summary>
		public clsBoundingBox2D GetBoundingBox()
		{
			clsBoundingBox2D result = new clsBoundingBox2D();
			foreach (Shape2D shape in this.Shapes)
			{
				foreach (clsShapeSegment segment in shape.Segments)
				{
					if (segment is clsShapeSegmentLine)
					{
						clsShapeSegmentLine line = (clsShapeSegmentLine)segment;
						result.Evaluate(line.StartPoint);
						result.Evaluate(line.EndPoint);
					}
					else if (segment is clsShapeSegmentArc)
					{
						clsShapeSegmentArc arc = (clsShapeSegmentArc)segment;
						result.Evaluate(arc.CenterPoint);
						result.Evaluate(arc.CenterPoint + new Point2D(arc.Radius, 0.0));
						result.Evaluate(arc.CenterPoint + new Point2D(-arc.Radius, 0.0));
						result.Evaluate(arc.CenterPoint + new Point2D(0.0, arc.Radius));
						result.Evaluate(arc.CenterPoint + new Point2D(0.0, -arc.Radius));
					}
				}
			}
			return result;
		}
	}
}
