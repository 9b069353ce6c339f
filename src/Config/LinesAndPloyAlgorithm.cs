/*
 * Provides plane-geometry helpers on PointF. Both methods do their math in floating point and
 * return new points, leaving their inputs unchanged.
 */
namespace Config
{
    using System;
    using System.Drawing;

    ///<summary>线与多边形的计算</summary>
    public static class LinesAndPloyAlgorithm
    {
        ///<summary>求平行四边形的第四个顶点</summary>
        ///<param name="a">两条边相交的顶点</param>
        ///<param name="b">一条边的另一端</param>
        ///<param name="c">另一条边的另一端</param>
        ///<returns>与a相对的顶点，即 b + c - a</returns>
        public static PointF ParallelogramFourthPoint(PointF a, PointF b, PointF c)
        {
            // For example, a=(0,0), b=(2,0) and c=(0,3) give (2,3).
            return new PointF(b.X + c.X - a.X, b.Y + c.Y - a.Y);
        }

        ///<summary>求直线上距起点一定距离的点</summary>
        ///<param name="from">起点</param>
        ///<param name="toward">方向点</param>
        ///<param name="distance">距离（米），为负则朝反方向越过起点</param>
        public static PointF LineTranslation(PointF from, PointF toward, double distance)
        {
            double dx = toward.X - from.X, dy = toward.Y - from.Y;
            // Turns the distance into a multiple of the from→toward vector. For example, from
            // (0,0) toward (3,4) with distance 10 gives k=2 and the point (6,8). If the two points
            // are equal, the length is 0 and the coordinates become NaN or infinite.
            double k = distance / Math.Sqrt(dx * dx + dy * dy);
            return new PointF((float)(from.X + k * dx), (float)(from.Y + k * dy));
        }
    }
}
