/*
 * Holds the display settings of a drawing layer: name, color, visibility, line width and line
 * type. A new layer starts with an empty name, black, visible and width 1, while LineType stays
 * null until a caller assigns one; setters store values with no checks.
 */
using System;
using System.Drawing;

namespace VeldeVo
{
    public class clsDrawingLayer
    {
        private String _szName = "";
        private Color _oColor = Color.Black;
        private Boolean _bVisible = true;
        private Double _nLineWidth = 1;
        public clsDrawingLineType LineType { get; set; }
        public String Name
        {
            get
            {
                return _szName;
            }
            set
            {
                _szName = value;
            }
        }

        public Color Color
        {
            get
            {
                return _oColor;
            }
            set
            {
                _oColor = value;
            }
        }
        public Boolean Visible
        {
            get
            {
                return _bVisible;
            }
            set
            {
                _bVisible = value;
            }
        }

        public Double LineWidth
        {
            get
            {
                return _nLineWidth;
            }
            set
            {
                _nLineWidth = value;
            }
        }
    }
}
