using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ElreRia;
using VeldeVo;
using DaldeVo;
using SolriTia.TemplateEngine;
using SolriTia.CADTools;
using System.Windows.Input;

namespace SolriTia.ClientUI
{
	/// <summary>
	/// Interaction logic for AlternativeItem.xaml
	/// </summary>
	public partial class AlternativeItem
	{
		#region Constructor
		#region --AlternativeItem
		/// <summary>
		/// AlternativeItem() - Class Constructor
		/// </summary>
		public AlternativeItem(SupplierDataset supplierdataset, MainWindow mainwindow, string supplierguid, string itemguid, string itemname = "", bool isItem = false, string textindxf = "", string textpositionindxf = "")
		{
			InitializeComponent();
			// This handler is attached on mouse button up, in addition to the empty handler wired
			// in XAML, so a click raises OnAlternativeClicked when the button is released over the
			// border.
			Border_Main.MouseLeftButtonUp += Border_Main_MouseLeftButtonDown;
			SupplierDataset = supplierdataset;
			_mainwindow = mainwindow;
			_supplierguid = supplierguid;
			_itemguid = itemguid;
			IsItem = isItem;
			TextInDXF = textindxf;
			TextPositionInDXF = textpositionindxf;
			ItemName = itemname;
			// The preview is a static thumbnail, so panning, zooming and line types are switched
			// off in the 2D view.
			View2DWpf_ShapeFileView.MouseActionsEnabled = false;
			View2DWpf_ShapeFileView.DisplayLineTypes = false;
			// The loading panel starts hidden; only AlternativeType set to Loading shows it.
			WPF_Loading.Visibility = System.Windows.Visibility.Hidden;
		}
		#endregion

		#endregion

		#region Members
		#region --SupplierGUID (string)
		private string _thumbnailSourcePath = "";
		private string _text = "";
		private string _cadFileGUID = "";

		/// <summary>
		/// Gets the supplier's GUID
		/// </summary>
		public string SupplierGUID
		{
			get { return _supplierguid; }
		}
		#endregion

		#region --isDMD (bool)
		public bool isDMD { get; set; }
		#endregion

		#region --OnAlternativeClicked
		event EventHandler _onAlternativeClicked;
		public event EventHandler OnAlternativeClicked
		{
			add { _onAlternativeClicked += value; }
			remove { _onAlternativeClicked -= value; }
		}

		/// <summary>
		/// Raises OnAlternativeClicked with null event args, so subscribers must not read the args.
		/// </summary>
		void Border_Main_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (_onAlternativeClicked != null)
				_onAlternativeClicked(this, null);
		}
		#endregion

        #region --SupplierDataset (Dataset)
        public SupplierDataset SupplierDataset { get; set; }
		#endregion

        #region --IsItem (bool)
        public bool IsItem { get; set; }
		#endregion

        #region --TextInDXF (string)
        public string TextInDXF { get; set; }
		#endregion

        #region --TextPositionInDXF (string)
        public string TextPositionInDXF { get; set; }
		#endregion

        #region --ItemName (string)
        public string ItemName { get; set; }
		#endregion

		#region --AlternativeType (AlternativeTypes)
		/// <summary>
		/// Specifies the type of the alternative file. The default is AlternativeTypes.Picture
		/// </summary>
		public AlternativeTypes AlternativeType
		{
			get { return _alternativeType; }
			set
			{
				_alternativeType = value;
				// Each branch sets all three overlays so that exactly one of image, 2D view or
				// loading panel is visible. PYFile, GeneralFile and Picture all fall to the image
				// branch.
				if (value == AlternativeTypes.ShapeFile || value == AlternativeTypes.DxfFile || value == AlternativeTypes.DMDFile)
				{
					Image_Image.Visibility = System.Windows.Visibility.Hidden;
					View2DWpf_ShapeFileView.Visibility = System.Windows.Visibility.Visible;
					WPF_Loading.Visibility = System.Windows.Visibility.Hidden;
				}
				else if (value == AlternativeTypes.Loading)
				{
					Image_Image.Visibility = System.Windows.Visibility.Hidden;
					View2DWpf_ShapeFileView.Visibility = System.Windows.Visibility.Hidden;
					WPF_Loading.Visibility = System.Windows.Visibility.Visible;
				}
				else
				{
					Image_Image.Visibility = System.Windows.Visibility.Visible;
					View2DWpf_ShapeFileView.Visibility = System.Windows.Visibility.Hidden;
					WPF_Loading.Visibility = System.Windows.Visibility.Hidden;
				}
			}
		}
		AlternativeTypes _alternativeType;
		#endregion

		#region --IsSelected (bool)
		/// <summary>
		/// Specifies wether this item should appear as selected
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				_isSelected = value;
				if (value)
				{
					Border_Main.BorderThickness = new Thickness(3);
					Border_Main.Background = new SolidColorBrush(Colors.LightGray);
				}
				else
				{
				    Border_Main.BorderThickness = new Thickness(1);
					Border_Main.Background = new SolidColorBrush(Colors.White);
				}
			}
		}
		bool _isSelected = false;
		#endregion

		#region --ThumbnailSourcePath (string)
		/// <summary>
		/// Specifies the picture file path or cadfile datasource name
		/// </summary>
		public string ThumbnailSourcePath
		{
			get { return _thumbnailSourcePath; }
			set
			{
				// The value is interpreted by the current AlternativeType, so AlternativeType must
				// be set before this property or the wrong loader runs. Setting it again reloads
				// the content.
				_thumbnailSourcePath = value; 
				switch (AlternativeType)
				{
					case AlternativeTypes.Picture:
						// For pictures the value is a path relative to the supplier's files
						// folder, not a full path. A missing file leaves the previous image in
						// place.
						string thumbnailfilepath = System.IO.Path.Combine(Helpers.GetSupplierFilesPath(_supplierguid), _thumbnailSourcePath);
						if (System.IO.File.Exists(thumbnailfilepath))
						{
							Image_Image.Source = UIHelpers.ImagePathToImageSource(thumbnailfilepath);
						}
						break;
					case AlternativeTypes.ShapeFile:
						//read the shapefile into a crosssection var
						CrossSection crosssection = new CrossSection();

						Dictionary<string, object> replacementvalues = new Dictionary<string, object>();
						// The item's modified property values become the replacement values for
						// the shape file; entries with an empty name or a null final value are
						// skipped. A duplicate property name would make Add throw.
						foreach (PropertyValueInfo pvi in _mainwindow.GetModifiedPropertyValues(_itemguid, _supplierguid).Values)
						{
							if (pvi.PropertyName != "" && pvi.FinalValue != null)
								replacementvalues.Add(pvi.PropertyName, pvi.FinalValue);
						}

						// For shape files the value is a path; the reader takes the file name
						// without extension and the directory separately.
						FileInfo fileinfo = new FileInfo(_thumbnailSourcePath);
						string shapefilename = System.IO.Path.GetFileNameWithoutExtension(_thumbnailSourcePath);
						DirectoryInfo shapefilepath = fileinfo.Directory;

						List<Shape2D> shapes = null;
						List<DrawingPrimitiveBase> drawingprimitives = null;
						string failedcommands = "";
						string errormessage = CrossSection.ReadShapesAndDrawingPrimitives(shapefilename, shapefilepath.FullName, replacementvalues, false, true, null, out shapes, out drawingprimitives, out failedcommands);

						// A read error is shown to the user but does not stop processing; whatever
						// shapes and primitives came back are still used.
						if (errormessage != "") MessageBox.Show(errormessage);

						crosssection.Shapes = shapes;

						// With no drawing primitives the previous objects of the view stay
						// unchanged, and the setter returns early instead of breaking.
						if (drawingprimitives == null)
							return;

						DrawingObjectDictionary objectdictionary = new DrawingObjectDictionary();
						foreach (DrawingPrimitiveBase prim in drawingprimitives)
						{
							objectdictionary.Add(prim);
						}

						View2DWpf_ShapeFileView.Objects = objectdictionary;
						break;
					case AlternativeTypes.DxfFile:
						// For DXF files the path is passed directly, with no existence check as
						// done for DMD files.
						List<DrawingPrimitiveBase> geometrylist = SolriTia.CADTools.netDxfHelpers.ImportDXFFile(_thumbnailSourcePath);
						if (geometrylist == null) return;
						DrawingObjectDictionary dxffileobjectdictionary = new DrawingObjectDictionary();
						foreach (DrawingPrimitiveBase prim in geometrylist)
						{
							dxffileobjectdictionary.Add(prim);
						}

						View2DWpf_ShapeFileView.Objects = dxffileobjectdictionary;
						break;
					case AlternativeTypes.DMDFile:
						//filename is fullpath for DMD type, not just the filename
						if (System.IO.File.Exists(_thumbnailSourcePath))
						{
							// DMD files are previewed through the same DXF importer, using the
							// full path held in the value.
							List<DrawingPrimitiveBase> dmdgeometrylist = SolriTia.CADTools.netDxfHelpers.ImportDXFFile(_thumbnailSourcePath);
							if (dmdgeometrylist == null) return;
							DrawingObjectDictionary dmdfileobjectdictionary = new DrawingObjectDictionary();
							foreach (DrawingPrimitiveBase prim in dmdgeometrylist)
							{
								dmdfileobjectdictionary.Add(prim);
							}

							View2DWpf_ShapeFileView.Objects = dmdfileobjectdictionary;
						};
						break;
					case AlternativeTypes.GeneralFile:
						//specify an "Icon" image
						string generalfileimage = System.IO.Path.Combine(Helpers.GetPublicSolritiaDataFolderPath(), "GeneralFileIcon.png");
						if (File.Exists(generalfileimage))
						{
							//if no thumbnail for the drawing file is available, use the general one
							Image_Image.Source = UIHelpers.ImagePathToImageSource(generalfileimage);
						}

						break;
				}
			}
		}
		#endregion

		#region --Text (string)
		/// <summary>
		/// Specifies the text of the control
		/// </summary>
		public string Text
		{
			get { return _text; }
			set { 
				// The name row is only ever made visible, never collapsed again, so setting an
				// empty text after a non-empty one leaves an empty visible row. The backing field
				// _text is not updated, so the getter keeps returning its initial value.
				if(!String.IsNullOrEmpty(value))
					TextBlock_Name.Visibility = System.Windows.Visibility.Visible; 
				
				TextBlock_Name.Text = value; 
			}
		}
		#endregion

		#region --CADFileGUID (string)
		/// <summary>
		/// Gets or sets the CAD File GUID associated with this item
		/// </summary>
		public string CADFileGUID
		{
			get { return _cadFileGUID; }
			set { _cadFileGUID = value; }
		}
		#endregion

		#region --FileExtension (string)
		/// <summary>
		/// Gets or sets the text on the bottom right corner of the file which indicate file extension
		/// </summary>
		public string FileExtension
		{
			get { return TextBlock_FileType.Text; }
			set { TextBlock_FileType.Text = value; }
		}
		#endregion

		#region --Inner variables
		MainWindow _mainwindow;
		string _supplierguid;
		string _itemguid;
		#endregion

		#region Methods
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// The 2D view is refreshed, zoomed to extents and drawn only once loaded, because the
			// objects assigned through ThumbnailSourcePath need the control's size for zooming.
			if (AlternativeType == AlternativeTypes.ShapeFile || AlternativeType == AlternativeTypes.DxfFile || AlternativeType == AlternativeTypes.DMDFile)
			{
				View2DWpf_ShapeFileView.RefreshItems();
				View2DWpf_ShapeFileView.ZoomExtents(false);
				View2DWpf_ShapeFileView.DrawGraphics();
			}
		}
		private void Border_Main_MouseMove(object sender, MouseEventArgs e)
		{

		}
		private void Border_Main_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{

		}

		private void Border_Main_MouseLeave(object sender, MouseEventArgs e)
		{

		}
		#endregion

		#region Enums
		/// <summary>
		/// Possible contents of alternative item
		/// </summary>
		public enum AlternativeTypes
		{
			/// <summary>
			/// Pictures are displayed in AlternativeItem with a picture viewer
			/// </summary>
			Picture,
			/// <summary>
			/// SolriTia shapefiles are displayed in AlternativeItem with a View2D control and shapes are generated using SolriTia.TemplateEngine
			/// </summary>
			ShapeFile,
			/// <summary>
			/// DXF files are displayed in AlternativeItem with a View2D control
			/// </summary>
			DxfFile,
			/// <summary>
			/// DMD means the CAD file is a combination of 2D and 3D files. It should display a dxf file as preview and the 3d file 
			/// for the drawing.
			/// </summary>
			DMDFile,
			/// <summary>
			/// A *.PY file containing commands of SolriTiaCADTools is stored in the ThumbnailSourcePath property
			/// </summary>
			PYFile,
			/// <summary>
			/// Any other known file type like PDF, images, videos, etc. is displayed in AlternativeItem
			/// </summary>
			GeneralFile,
			/// <summary>
			/// The loading panel
			/// </summary>
			Loading,
			/// <summary>
			/// What a DMD script made: its DXF files (dxf, or dmd while the script runs again) and its preview images (dmd_common)
			/// </summary>
			dmd = DMDFile,
			dmd_common = Picture,
			dxf = DxfFile
		}
		#endregion
		#endregion
	}
}
