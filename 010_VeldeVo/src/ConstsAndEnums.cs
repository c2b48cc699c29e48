/*
 * Shared enumerations for target platforms, host applications, supplier tags, item kinds, property
 * visibility, material section kinds and text alignment, plus a parser that turns a
 * comma-separated list into item kinds. The three flag enums reserve 0x7FFFFFFF as a mask with
 * every non-sign bit set.
 */
using System;
using System.Collections.Generic;


namespace VeldeVo
{
    public static class ConstsAndEnums
    {
        /// <summary>
        /// Splits on commas, trims each part and keeps, in input order, the parts Enum.TryParse
        /// accepts; duplicates are kept. The match is case-sensitive and also takes numeric text,
        /// so "Beam, column, 3" gives Beam and Column, and a number outside the defined values is
        /// kept as that raw value. Alias names such as "Schedule" parse to the shared value. Null
        /// or empty input gives an empty list, never null.
        /// </summary>
        public static List<StructuralTypes> StructuralTypesFromString( String s )
        {
            List<StructuralTypes> lstStructuralTypes = new List<StructuralTypes>();
            if ( String.IsNullOrEmpty(s) )
            {
                return lstStructuralTypes;
            }
            foreach ( String sStr in s.Split( new Char[] { ',' } ) )
            {
                StructuralTypes nStructuralType;
                if ( Enum.TryParse( sStr.Trim(), out nStructuralType ) )
                {
                    lstStructuralTypes.Add( nStructuralType );
                }
            }
            return lstStructuralTypes;
        }


        [FlagsAttribute]
        public enum SolriTiaPlatforms
        {
            Desktop = 1,
            WebLib = 2,
            /// <summary>
            /// All sets every bit below the sign bit, so it covers every flag up to bit 30.
            /// </summary>
            All = 0x7FFFFFFF
        }


        [FlagsAttribute]
        public enum CADSoftware
        {
            /// <summary>
            /// Each member has its own bit so a set of them fits in one int; the highest member is
            /// bit 30, the last one All can still cover.
            /// </summary>
            AutoCAD = 1,
            AutoCADDDEPlatform = 2,
            Revit = 4,
            Standalone = 8,
            ArchiCAD = 16,
            CADS = 32,
            SketchUp = 64,
            BricsCAD = 128,
            Tekla = 256,
            BricsCADStructural = 512,
            Unreal = 1024,
            /// <summary>
            /// Undefined is 0, the value of a field that was never set.
            /// </summary>
            Undefined = 0,
            NotValid = 2048,
            AutodeskInventor = 4096,
            /// <summary>
            /// Names given an existing value are aliases: they share that bit, and ToString on such
            /// a value may print either name.
            /// </summary>
            INVENTOR = AutodeskInventor,
            Inventor_x64 = 8192,
            Inventor_x32 = 16384,
            PTCCreo = 32768,
            CreoParamics = PTCCreo,
            CreoPTC = PTCCreo,
            NanoCAD = 65536,
            FreeCAD = 131072,
            Blender = 262144,
            LayoutBuilder = 524288,
            SolidEdge = 1048576,
            Service_Samsung = 2097152,
            OKC_Android = 4194304,
            Open_SketchUp = 8388608,
            SceneComposer = 16777216,
            bCAD = 33554432,
            AutocadLT = 67108864,
            Browser = 134217728,
            Other = 268435456,
            OUTSIDE = 536870912,
            ZWCAD = 1073741824,
            AUTOCAD = AutoCAD,
            REVIT = Revit,
            Bricscad = BricsCAD,
            TeklaStructures = Tekla,
            Autocad = AutoCAD,
            /// <summary>
            /// Everything can refer to All declared below it, since enum members may reference
            /// later ones.
            /// </summary>
            Everything = All,
            All = 0x7FFFFFFF
        }

        [FlagsAttribute]
        public enum SupplierTags
        {
            None = 0,
            Structural = 1,
            Architectural = 2,
            MEP = 4,
            BuildUp = 8,
            All = 0x7FFFFFFF
        }

        /// <summary>
        /// Not flags: values are plain numbers, aliases such as Single and SingleComponent share
        /// Component's 1, and numbering resumes at 36 after the aliases. An unset field reads as
        /// NonStructural.
        /// </summary>
        public enum StructuralTypes
        {
            NonStructural = 0,
            Component = 1,
            Beam = 2,
            Column = 3,
            Wall = 4,
            Floor = 5,
            Roof = 6,
            Curtainwall = 7,
            CurtainWallPanel = 8,
            CurtainWallMullion = 9,
            Shedule = 10,
            Concrete = 11,
            Steel = 12,
            Timber = 13,
            Glass = 14,
            Mullion = 15,
            DVW = 16,
            Unclassified = 17,
            General = 18,
            Symbol = 19,
            None = 20,
            Common = 21,
            Attachment = 22,
            Build_up = 23,
            DS_Component = 24,
            DS_Beam = 25,
            DS_Column = 26,
            DS_Wall = 27,
            DS_Floor = 28,
            DS_Roof = 29,
            SteelHoleFunctions = 30,
            SteelClipFunctions = 31,
            SteelMacroFunctions = 32,
            StructuralParts = 33,
            UNDEFINED = 34,
            Pile = 35,
            CurtainPanel = CurtainWallPanel,
            CurtainMullion = CurtainWallMullion,
            Single = Component,
            COLUMN = Column,
            SingleComponent = Component,
            // Revit item kinds (002): a family instance is a component; a schedule is the Shedule value.
            FamilyInstance = Component,
            Schedule = Shedule,
            Furniture = 36,
            UserInterface = 37,
            AnnotationSymbol = 38,
            Specialty = 39,
            Unspecified = 40
        }

        // How a property value is shown on an item page (PropertyValues.UIEditingMode); 2 is a
        // value that is only calculated, which the page hides.
        public enum VisualiseProperty
        {
            Hidden = 0,
            ReadOnly = 1,
            EditEnabled = 3
        }

        public enum MaterialCrossSectionTypes
        {
            /// <summary>
            /// Values are implicit from 0, so an unset field reads as Generic, not None, and
            /// inserting a member shifts every later number.
            /// </summary>
            Generic,
            None,
            Concrete,
            LightConcrete,
            LightGravel,
            LightGravelBlock,
            Brick,
            FireResistantBrick,
            NaturalRock,
            Wood,
            GenericInsulation,
            SoftInsulation,
            WaterInsulation,
            SoilFill,
            Gravel,
            Hollow,
            EPS,
            MineralWool

        }
        public enum HorizontalAlignment
        {
            /// <summary>
            /// Left, Center and Right take 0, 1 and 2 in the same order as Top, Center and Bottom
            /// below.
            /// </summary>
            Left = 0,
            Center = 1,
            Right = 2
        }
        public enum VerticalAlignment
        {
            Top = 0,
            Center = 1,
            Bottom = 2
        }

    }
}
