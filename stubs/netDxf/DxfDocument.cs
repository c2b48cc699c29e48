// Small working replacement for the netDxf library, written from its callers in this project
// (024 SolriTia.CADTools, 021 Tekla extension): a DXF drawing that is loaded from and saved to
// DXF text.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using netDxf.Collections;
using netDxf.Entities;
using netDxf.Header;
using netDxf.Tables;

namespace netDxf
{
    public class DxfDocument
    {
        internal List<EntityObject> Entities { get; } = new List<EntityObject>();

        public HeaderVariables DrawingVariables { get; } = new HeaderVariables();
        public VPort Viewport { get; } = new VPort();
        public List<LineType> LineTypes { get; } = new List<LineType>();
        public List<Layer> Layers { get; } = new List<Layer>();
        public BlockRecords Blocks { get; } = new BlockRecords();

        public ReadOnlyCollection<Line> Lines { get { return Of<Line>(); } }
        public ReadOnlyCollection<Arc> Arcs { get { return Of<Arc>(); } }
        public ReadOnlyCollection<Circle> Circles { get { return Of<Circle>(); } }
        public ReadOnlyCollection<Ellipse> Ellipses { get { return Of<Ellipse>(); } }
        public ReadOnlyCollection<Insert> Inserts { get { return Of<Insert>(); } }
        public ReadOnlyCollection<Text> Texts { get { return Of<Text>(); } }
        public ReadOnlyCollection<Polyline> Polylines { get { return Of<Polyline>(); } }
        public ReadOnlyCollection<LwPolyline> LwPolylines { get { return Of<LwPolyline>(); } }
        public ReadOnlyCollection<Hatch> Hatches { get { return Of<Hatch>(); } }

        private ReadOnlyCollection<T> Of<T>() where T : EntityObject
        {
            return Entities.OfType<T>().ToList().AsReadOnly();
        }

        public void AddEntity(EntityObject entity)
        {
            Entities.Add(entity);
        }

        /// <summary>
        /// Reads a text DXF file. Returns null for a drawing older than AutoCAD 2000 (or one
        /// without $ACADVER); throws when the file is not DXF text.
        /// </summary>
        public static DxfDocument Load(string file)
        {
            using (StreamReader reader = new StreamReader(file))
            {
                return new DxfReader(reader).Read();
            }
        }

        public void Save(string file, bool isBinary)
        {
            using (FileStream stream = File.Create(file))
            {
                Save(stream, isBinary);
            }
        }

        /// <summary>
        /// Writes DXF text to the stream and leaves the stream open at its end.
        /// </summary>
        public void Save(Stream stream, bool isBinary)
        {
            if (isBinary)
                throw new NotSupportedException("Only text DXF is written.");
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 4096, true))
            {
                writer.NewLine = "\r\n";
                new DxfWriter(this, writer).Write();
            }
        }
    }
}
