/*
 * Collects the settings a drawing is produced with, annotated with System.ComponentModel
 * attributes so a property editor shows or hides each one under its display name. Construction
 * builds six default layers keyed by name and a length unit named "mm". Clone copies every
 * property into a fresh instance. Properties the constructor does not set start at their type
 * defaults: false, zero, or NotSet for ShowBoltLabels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VeldeVo
{
    public class clsDrawingParameters : ICloneable
    {
        [DisplayName(" Geometry accuracy")]
        [Category("")]
        public Shape2D.DisplayGeometryAccuracys GeometryAccuracy { get; set; }

        [DisplayName("   Show center lines")]
        [Category("")]
        public bool ShowCenterLines { get; set; }

        [DisplayName("    Show hidden lines")]
        [Category("")]
        public bool ShowHiddenLines { get; set; }

        /// <summary>
        /// Starts at 0 unless set; nothing here supplies another default.
        /// </summary>
        [DisplayName("Dimension scale")]
        [Category("")]
        public double DimensionScale { get; set; }

        [Browsable(false)]
        [DisplayName("Show dimensions")]
        [Category("")]
        public bool ShowDimensions { get; set; }

        [Browsable(true)]
        [DisplayName("Drawing Units")]
        [Category("")]
        public clsUnit DrawingUnit { get; set; }

        /// <summary>
        /// Hidden from the property editor. The constructor fills it, and Clone replaces it with a
        /// new dictionary.
        /// </summary>
        [Browsable(false)]
        public Dictionary<string, clsDrawingLayer> Layers { get; set; }

        [Browsable(true)]
        [DisplayName("   Show labels")]
        [Category("")]
        public bool ShowMemberLabels { get; set; }

        [Browsable(false)]
        public bool IncludeChildren { get; set; }

        [Browsable(false)]
        public DrawingObjectVisibilities ShowBoltLabels { get; set; }

        [Browsable(true)]
        [DisplayName("Dimension decimals")]
        [Category("")]
        public int DimensionDecimals { get; set; }

        [Browsable(false)]
        public bool UseGenericMethod { get; set; }


        /// <summary>
        /// CreateDefaultLayers runs while Layers is still null, so it starts a new dictionary.
        /// </summary>
        public clsDrawingParameters()
        {
            CreateDefaultLayers();
            DrawingUnit = new clsUnit("mm", 1, 0, clsUnit.UnitTypes.Length);
        }

        /// <summary>
        /// Layers and DrawingUnit are carried over; the clone gets its own layer dictionary holding
        /// the same layer objects, and shares the drawing unit.
        /// </summary>
        public object Clone()
        {
            // The parameterless constructor still runs and builds default layers and a unit, which
            // the initializer then replaces. A source with null Layers yields a clone with null
            // Layers, not the defaults.
            return new clsDrawingParameters()
            {
                GeometryAccuracy = GeometryAccuracy,
                ShowCenterLines = ShowCenterLines,
                ShowHiddenLines = ShowHiddenLines,
                ShowMemberLabels = ShowMemberLabels,
                DimensionDecimals = DimensionDecimals,
                UseGenericMethod = UseGenericMethod,
                IncludeChildren = IncludeChildren,
                DimensionScale = DimensionScale,
                ShowDimensions = ShowDimensions,
                ShowBoltLabels = ShowBoltLabels,
                DrawingUnit = DrawingUnit,
                Layers = Layers == null ? null : new Dictionary<string, clsDrawingLayer>(Layers)
            };
        }

        /// <summary>
        /// Uses Dictionary.Add, which throws on an existing key, so calling it on an instance that
        /// already holds these layers fails. Every layer is keyed by its Name.
        /// </summary>
        void CreateDefaultLayers()
        {
            if (Layers == null)
                Layers = new Dictionary<string, clsDrawingLayer>();

            // "default"
            clsDrawingLayer Layer0 = new clsDrawingLayer();
            Layer0.Name = "0";
            Layer0.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            Layer0.Color = System.Drawing.Color.Black;
            Layers.Add(Layer0.Name, Layer0);

            // "Solid"
            clsDrawingLayer LayerSolid = new clsDrawingLayer();
            LayerSolid.Name = "Solid";
            LayerSolid.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            LayerSolid.Color = System.Drawing.Color.Black;
            Layers.Add(LayerSolid.Name, LayerSolid);

            // "Center"
            clsDrawingLayer LayerCenter = new clsDrawingLayer();
            LayerCenter.Name = "Center";
            LayerCenter.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Center);
            LayerCenter.Color = System.Drawing.Color.Black;
            Layers.Add(LayerCenter.Name, LayerCenter);

            // "Hidden"
            clsDrawingLayer LayerHidden = new clsDrawingLayer();
            LayerHidden.Name = "Hidden";
            LayerHidden.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Hidden);
            LayerHidden.Color = System.Drawing.Color.Green;
            Layers.Add(LayerHidden.Name, LayerHidden);
            
            // Dimensions are drawn solid and yellow, and Texts below solid and green; like the
            // other layers, each one gets its own line type instance.
            clsDrawingLayer LayerDimensions = new clsDrawingLayer();
            LayerDimensions.Name = "Dimensions";
            LayerDimensions.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            LayerDimensions.Color = System.Drawing.Color.Yellow;
            Layers.Add(LayerDimensions.Name, LayerDimensions);

            clsDrawingLayer LayerTexts = new clsDrawingLayer();
            LayerTexts.Name = "Texts";
            LayerTexts.LineType = new clsDrawingLineType(clsDrawingLineType.LineTypes.Solid);
            LayerTexts.Color = System.Drawing.Color.Green;
            Layers.Add(LayerTexts.Name, LayerTexts);

        }

        /// <summary>
        /// NotSet comes first, so it is the default value of any uninitialised field or property of
        /// this type.
        /// </summary>
        public enum DrawingObjectVisibilities 
        {
            NotSet,
            Visible,
            NotVisible
        }


    }
}
