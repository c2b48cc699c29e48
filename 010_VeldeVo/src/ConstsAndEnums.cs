using System;
using System.Collections.Generic;


namespace VeldeVo
{
    public static class ConstsAndEnums
    {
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
            All = 0x7FFFFFFF
        }


        [FlagsAttribute]
        public enum CADSoftware
        {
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
            Autocad = AutoCAD,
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
            SingleComponent = Component
        }

        public enum MaterialCrossSectionTypes
        {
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
            Gravel

        }
        public enum HorizontalAlignment
        {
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
