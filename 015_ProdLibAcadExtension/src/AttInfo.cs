/*
 * Holds two 3D points and a boolean flag as plain mutable values; the constructor fills all three
 * and each property reads or replaces one field directly.
 */
using Autodesk.AutoCAD.Geometry;

namespace ProdLib_AcadExtension
{
	public class AttInfo
	{
		private Point3d _pos;

		private Point3d _aln;

		private bool _aligned;

		public Point3d Position
		{
			get
			{
				return _pos;
			}
			set
			{
				_pos = value;
			}
		}

		public Point3d Alignment
		{
			get
			{
				return _aln;
			}
			set
			{
				_aln = value;
			}
		}

		public bool IsAligned
		{
			get
			{
				return _aligned;
			}
			set
			{
				_aligned = value;
			}
		}

		public AttInfo(Point3d pos, Point3d aln, bool aligned)
		{
			_pos = pos;
			_aln = aln;
			_aligned = aligned;
		}
	}
}
