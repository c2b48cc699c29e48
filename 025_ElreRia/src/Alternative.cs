/*
 * Describes one variant of a library item and classifies it for CAD programs. The static lookup
 * maps a file-type GUID to an AlternativeType and a structural type.
 * setAlternativeFileTypeAndCategory then derives Filetype and AlternativeCategory, and
 * setAlternativeFunctionality decides, for a given CAD program and version, whether the variant is
 * inserted, exported or only opened. The static IsAlternativeSupportedBy holds the support table,
 * and the instance overload passes its own type and structural type to it. Filetype should be set
 * before calling setAlternativeFunctionality, because that method checks Filetype for "pdf".
 */
using System;
using System.Linq;
using log4net;
using VeldeVo;

namespace ElreRia
{
    public class Alternative
    {
        /// <summary>
        /// Text and the functionality strings start empty rather than null, and a new alternative
        /// starts active, Concrete, and with no category. Filetype, FilePath and the GUIDs are not
        /// initialized, so they stay null.
        /// </summary>
        public Alternative()
        {
            Text = "";
            FunctionalityText = "";
            FunctionalityImagePath = "";
            StructuralType = ConstsAndEnums.StructuralTypes.Concrete;
			IsActive = true;
            AlternativeCategory = AlternativeCategories.None;

            SoftwareVersion = -1;   // unknown
		}

        /// <summary>
        /// Several members differ only in letter case, such as DWG and Dwg or IFC and Ifc. They are
        /// still distinct values, and only the ones named in the methods below affect
        /// classification.
        /// </summary>
        public enum AlternativeTypes { None, NativeType_, DxfFile, ShapeFile, RevitComponent, RevitProject, DMDFile,
                                            PYFile, RevitItemExtension, RevitSharedParametersTxt, RevitPropertySetTxt,
                                            PdfFile, DwgFile, File3D, SketchupFile, BcadItemExtension,TeklaCustomItem,
                                            TeklaProfile, RevitTxt, ProductCard,
                                            Attachment_CAD, Attachment_PDF, AutoCADDWG, AutoCADDXF, Autocad_Dwg, Autocad_Mvblock, CADData_Attachments, CADData_Buildup, CADData_BuildupAssembly, CADData_CreoParametric,
                                            CADData_attachments, DWG, DWG_PDF, DataCADGeometry, DrawingImage, Dstv, Dxf, DynamoScript, ExportedArchicadListing, File,
                                            File2d, FileBelowAboveM30, FileBelowM30, FilePropertyDrawing, FilePropertyDxf, GenericFile, IDW, IESDMD, IPT, Ifc,
                                            InsertBcadItem, InsertRevitItem, InsertTeklaItem, Model3D, NavisworksTimeliner, ObjectMill, PDF, PDFFile, PDFFileMillDrawing, ProductCatalogCard,
                                            PropertyPdf, RFA_PDF, Revit, RevitChart, RevitFamily, RevitItemDll, RevitPset, RevitSchedule, RevitTXT, Revit_Family,
                                            SKP, Script, SketchUpModel, StorageFile, Svg, TKU_PDF, TXT_PDF, UEL_PDF, UNDEFINED, ZIP_RFA,
                                            ZIP_RVT, ZIP_TFA, ParameterFile, IFC }

		/// <summary>
		/// Uses an exact, case-sensitive match on the GUID string. Any value not listed, including
		/// a differently cased one, keeps the defaults NativeType_ and Concrete. For example,
		/// "Filetype_rfabeam" gives RevitComponent with Steel, while "Filetype_RFA" gives
		/// NativeType_ with Concrete.
		/// </summary>
		public static void getAlternativeTypesWithFileTypeGUID(string fileTypeGUID, out AlternativeTypes altType, out ConstsAndEnums.StructuralTypes structuralType)
        {
        	altType = AlternativeTypes.NativeType_;
        	structuralType = ConstsAndEnums.StructuralTypes.Concrete;
        	switch (fileTypeGUID)
        	{
				case "Filetype_rfa":
					altType = AlternativeTypes.RevitComponent;
					break;
				case "Filetype_rvt":
					altType = AlternativeTypes.RevitProject;
					break;
				case "Filetype_rfabeam":
					altType = AlternativeTypes.RevitComponent;
					structuralType = ConstsAndEnums.StructuralTypes.Steel;
					break;
				case "Filetype_rfacolumn":
					altType = AlternativeTypes.RevitComponent;
					structuralType = ConstsAndEnums.StructuralTypes.Timber;
					break;
				case "Filetype_rfacurtainpanel":
					altType = AlternativeTypes.RevitComponent;
					structuralType = ConstsAndEnums.StructuralTypes.Glass;
					break;
				case "Filetype_rfacurtainmullion":
					altType = AlternativeTypes.RevitComponent;
					structuralType = ConstsAndEnums.StructuralTypes.Mullion;
					break;
				case "Filetype_rfabrace":
					altType = AlternativeTypes.RevitComponent;
					structuralType = ConstsAndEnums.StructuralTypes.Steel;
					break;
				case "Filetype_rvtschedule":
					altType = AlternativeTypes.RevitComponent;
					structuralType = ConstsAndEnums.StructuralTypes.DVW;
					break;
				case "Filetype_dwg":
					altType = AlternativeTypes.DwgFile;
					break;
				case "Filetype_pdf":
					altType = AlternativeTypes.PdfFile;
					break;
				case "Filetype_csharp":
					altType = AlternativeTypes.ShapeFile;
					break;
				case "Filetype_vb":
					altType = AlternativeTypes.ShapeFile;
					break;
				case "Filetype_dxf":
					altType = AlternativeTypes.DxfFile;
					break;
				case "Filetype_revittxt":
					altType = AlternativeTypes.RevitSharedParametersTxt;
					// For the two text-file types, the structural type is set to the enum's zero
					// value instead of keeping the Concrete default.
					structuralType = default(ConstsAndEnums.StructuralTypes);
					break;
				case "Filetype_revitpset":
					altType = AlternativeTypes.RevitPropertySetTxt;
					structuralType = default(ConstsAndEnums.StructuralTypes);
					break;
				case "Filetype_dmd":
					altType = AlternativeTypes.DMDFile;
					break;
				case "Filetype_3D":
					altType = AlternativeTypes.File3D;
					break;
				case "Filetype_skp":
					altType = AlternativeTypes.SketchupFile;
					break;
				case "Filetype_revititemdll":
					altType = AlternativeTypes.RevitItemExtension;
					break;
				case "Filetype_bcaditemdll":
					altType = AlternativeTypes.BcadItemExtension;
					break;
				case "Filetype_teklaitemuel":
					altType = AlternativeTypes.TeklaCustomItem;
					break;
				case "Filetype_teklaprofile":
					altType = AlternativeTypes.TeklaProfile;
					break;
                case "Filetype_productcard":
                    altType = AlternativeTypes.ProductCard;
                    break;
            }
		}

        /// <summary>
        /// The four named types set Filetype and category directly, and the argument is consulted
        /// only for ShapeFile. Revit and BricsCAD extensions also get "Insert" as their Text when
        /// it is null or empty, but an existing text is kept. Every other type derives its file
        /// type from FilePath.
        /// </summary>
        public void setAlternativeFileTypeAndCategory(string attachmentTypeGUID)
        {
			if (AlternativeType == AlternativeTypes.ShapeFile)
			{
				if (attachmentTypeGUID == "atttype_textdocument")
				{
					Filetype = "pdf";
					AlternativeCategory = AlternativeCategories.PDF;
				}
				else
				{
					Filetype = "dxf";
					AlternativeCategory = AlternativeCategories.DwgDxf;
				}
			}
			else if(AlternativeType == AlternativeTypes.RevitItemExtension)
			{
				Filetype = "Revit";
                AlternativeCategory = AlternativeCategories.Revit;

                if (string.IsNullOrEmpty(Text))
				{
					Text = "Insert";
				}
			}
			else if (AlternativeType == AlternativeTypes.BcadItemExtension)
			{
				Filetype = "Bcad";
                AlternativeCategory = AlternativeCategories.BricsCAD;

                if (string.IsNullOrEmpty(Text))
				{
					Text = "Insert";
				}
			}
            else if(AlternativeType == AlternativeTypes.ProductCard)
            {
                Filetype = "pdf";
                AlternativeCategory = AlternativeCategories.PDF;
            }
			else
			{
				// Takes the text after the last dot and lowercases it. For example,
				// "C:\lib\Plan.DWG" gives "dwg" and then the DwgDxf category. A path with no dot
				// yields the whole path lowercased, and FilePath must not be null here.
				Filetype = FilePath.Split('.').Last().ToLower();
                setAlternativeCategory();
            }
		}

        /// <summary>
        /// Checks the lowercase Filetype first and falls back to AlternativeType only for other
        /// extensions. For example, Filetype "rfa" with AlternativeType RevitComponent gives Revit.
        /// The switch is case-sensitive, so "PDF" would not match the pdf case.
        /// </summary>
        public void setAlternativeCategory()
        {
            switch (Filetype)
            {
                case "dxf":
                case "dwg":
                    AlternativeCategory = AlternativeCategories.DwgDxf;
                    break;
                case "pdf":
                    AlternativeCategory = AlternativeCategories.PDF;
                    break;
                // An ifc file always gets None here, whatever its AlternativeType.
                case "ifc":
                    AlternativeCategory = Alternative.AlternativeCategories.None;
                    break;
                default:
                    switch (AlternativeType)
                    {
                        case AlternativeTypes.DwgFile:
                        case AlternativeTypes.DxfFile:
                            AlternativeCategory = AlternativeCategories.DwgDxf;
                            break;
                        case AlternativeTypes.PdfFile:
                            AlternativeCategory = AlternativeCategories.PDF;
                            break;
                        case AlternativeTypes.BcadItemExtension:
                            AlternativeCategory = AlternativeCategories.BricsCAD;
                            break;
                        case AlternativeTypes.RevitComponent:
                        case AlternativeTypes.RevitProject:
                        case AlternativeTypes.RevitItemExtension:
                        case AlternativeTypes.RevitSharedParametersTxt:
                        case AlternativeTypes.RevitPropertySetTxt:
                            AlternativeCategory = AlternativeCategories.Revit;
                            break;
                        case AlternativeTypes.TeklaCustomItem:
                        case AlternativeTypes.TeklaProfile:
                            AlternativeCategory = AlternativeCategories.Tekla;
                            break;
                        // Types not listed leave AlternativeCategory unchanged; it is None if it
                        // was never set.
                        default:
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Supported alternatives become Insert, or Export for a Revit property set. Filetype "pdf"
        /// then forces Open even if the alternative is supported. Any result of Open or Export
        /// makes the alternative active. For example, a supported RevitPropertySetTxt with Filetype
        /// "txt" ends as Export and active. The default version of 0 never meets the BricsCAD
        /// version threshold.
        /// </summary>
        public void setAlternativeFunctionality(ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion = 0)
        {
            bool isRendering = IsAlternativeSupportedBy(cadSoftware, cadSoftwareVersion);
            if (isRendering)
			{
				if (this.AlternativeType == AlternativeTypes.RevitPropertySetTxt)
				{
					this.AlternativeFunctionality = AlternativeFunctionalities.Export;
				}
				else
				{
					this.AlternativeFunctionality = AlternativeFunctionalities.Insert;
				}
            }
            if (Filetype == "pdf")
            {
                AlternativeFunctionality = AlternativeFunctionalities.Open;
            }
            
            if (AlternativeFunctionality == AlternativeFunctionalities.Open || AlternativeFunctionality == AlternativeFunctionalities.Export)
            {
                // you shouldn't be able to switch the functionality for native formats
                IsActive = true;
            }
            
            // This runs after the activity check, so for an unsupported alternative that check saw
            // whatever functionality was already stored before this call, unless the pdf rule had
            // set it to Open.
            if (!isRendering)
            {
                AlternativeFunctionality = AlternativeFunctionalities.Open;
            }
        }

        public bool IsAlternativeSupportedBy(ConstsAndEnums.CADSoftware cadSoftware, decimal cadSoftwareVersion)
        {
            return IsAlternativeSupportedBy(this.AlternativeType, this.StructuralType, cadSoftware, cadSoftwareVersion);
        }

        /// <summary>
        /// Returns true at the first rule that matches and false otherwise. Because
        /// BricsCADStructural appears in both the first and the third block, it supports DXF,
        /// shape, DMD and DWG files as well as its own item extensions.
        /// </summary>
        public static bool IsAlternativeSupportedBy(AlternativeTypes altType, ConstsAndEnums.StructuralTypes strType, ConstsAndEnums.CADSoftware cadSoftware, 
            decimal cadSoftwareVersion)
        {
            if (cadSoftware == ConstsAndEnums.CADSoftware.ArchiCAD || cadSoftware == ConstsAndEnums.CADSoftware.BricsCADStructural)
            {
                switch (altType)
                {
                    case AlternativeTypes.DxfFile:
                    case AlternativeTypes.ShapeFile:
                    case AlternativeTypes.DMDFile:
                    case AlternativeTypes.DwgFile:
                        return true;
                }
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.Revit)
            {
                switch (altType)
                {
                    case AlternativeTypes.RevitComponent:
                    case AlternativeTypes.RevitItemExtension:
                    case AlternativeTypes.RevitSharedParametersTxt:
                    case AlternativeTypes.RevitPropertySetTxt:
                        return true;
                }
            }

            // Revit components are accepted in BricsCADStructural only from version 2018 and only
            // when they are Concrete. For example, version 2019 with a Concrete RevitComponent
            // returns true, while 2017 returns false.
            if (cadSoftware == ConstsAndEnums.CADSoftware.BricsCADStructural)
            {
                if (altType == AlternativeTypes.BcadItemExtension)
                {
                    return true;
                }
                if (cadSoftwareVersion >= 2018)
                {
                    if (altType == AlternativeTypes.RevitComponent && strType == ConstsAndEnums.StructuralTypes.Concrete)
                    {
                        return true;
                    }
                }
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.SketchUp && altType == AlternativeTypes.SketchupFile)
            {
                return true;
            }

            if (cadSoftware == ConstsAndEnums.CADSoftware.Tekla)
            {
                switch (altType)
                {
                    case AlternativeTypes.TeklaCustomItem:
                    case AlternativeTypes.TeklaProfile:
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The values are bit flags, so they can be combined; for example, Open | Export is 5.
        /// Insertion is another name for Insert with the same value 2, so the two compare equal.
        /// </summary>
        [Flags]
        public enum AlternativeFunctionalities { Open = 1, Insert = 2, Export = 4, Insertion = Insert, InsertionAttributes = 8, createWhenClicked = 16, openWhenClicked = 32 }
        /// <summary>
        /// The upper-case names are aliases that share the values of Revit, DwgDxf, Tekla and
        /// BricsCAD, so they compare equal to those members.
        /// </summary>
        public enum AlternativeCategories { None, PDF, DwgDxf, Revit, Tekla, BricsCAD, AttachmentOrRevit, BIM, Brochure, CAD, OTHERS,
                                            REVIT = Revit, DWG = DwgDxf, TEKLA = Tekla, BRICSCAD = BricsCAD, BCad = BricsCAD }

		#region Attributes
		public string Text { get; set; }
        public string ImagePath { get; set; }
        public string Filetype { get; set; }
		public AlternativeTypes AlternativeType { get; set; }
        public ConstsAndEnums.StructuralTypes StructuralType { get; set; }
        public AlternativeFunctionalities AlternativeFunctionality { get; set; }
		public string AttachmentGUID { get; set; }
        public string FilePath { get; set; }
        public string ItemGUID { get; set; }
        public int Index { get; set; }

        // Used for note alternatives
        #region
        public string TextInDXF { get; set; }
        public string TextPositionInDXF { get; set; }
        public string FunctionalityText { get; set; }
        public string FunctionalityImagePath { get; set; }
        public string SupplierGUID { get; set; } 
        #endregion

		public int SoftwareVersion { get; set; }
        public bool IsActive { get; set; }
        public AlternativeCategories AlternativeCategory { get; set; }
		#endregion
	}
}
