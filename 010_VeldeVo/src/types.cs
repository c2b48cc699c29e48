namespace VeldeVo
{
    internal enum Direction
    {
        dRightToLeft,
        dLeftToRight
    };

    internal enum EdgeSide
    {
        esLeft,
        esRight
    };

    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting or reordering one
    /// changes any value stored or cast as an int.
    /// </summary>
    public enum EndType
    {
        etClosedPolygon,
        etClosedLine,
        etOpenButt,
        etOpenSquare,
        etOpenRound
    };

    public enum JoinType
    {
        jtSquare,
        jtRound,
        jtMiter
    };

    /// <summary>
    /// ptSubject is 0, so a default-initialised PolyType reads as subject.
    /// </summary>
    public enum PolyType
    {
        ptSubject,
        ptClip
    };

    //By far the most widely used winding rules for polygon filling are
    //EvenOdd & NonZero (GDI, GDI+, XLib, OpenGL, Cairo, AGG, Quartz, SVG, Gr32)
    //Others rules include Positive, Negative and ABS_GTR_EQ_TWO (only in OpenGL)
    //see http://glprogramming.com/red/chapter11.html
    public enum PolyFillType { pftEvenOdd, pftNonZero, pftPositive, pftNegative };


    // for simple implementation of forms in console application FormHackWrapper class holds some input values, output values
    // and more stuff. Note: This implementation is not even remotely safe for multithreading, but I think I don't need to
    // parallelize this code anyway.
    public interface FormHackWrapperInterface
    {
        /// <summary>
        /// done and total are longs, so counts beyond the int range need no narrowing.
        /// </summary>
        void tick(long done, long total, bool downloading, bool refresh);
        void text(string text, bool refresh);

        // returns true if user clicked cancel button, false otherwise
        bool cancelled { get; set; }
        // when finished closes nicely the form window
        void close();
        // displays form window
        void show();
    }

}
