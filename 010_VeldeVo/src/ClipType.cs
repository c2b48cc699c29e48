/*
 * Lists the four Boolean polygon clipping operations, numbered from zero.
 */
namespace VeldeVo {
    public enum ClipType {	ctIntersection = 0,	ctUnion = 1, ctDifference = 2, ctXor = 3 };//ClipperLib.ClipType
}
