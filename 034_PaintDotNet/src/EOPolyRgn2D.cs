/*
 * Stores a closed polygon as an ordered list of vertices, each with a position and a texture
 * coordinate, and answers scan-line, point-in and overlap queries on it. Points come in through
 * AddVertex, which drops repeats and merges collinear runs while widening the bounding box; any
 * change clears Prepared and the cached scan row. PrepareRegion then builds one edge per vertex,
 * including the closing edge. The scan routine finds where a horizontal line at a given y crosses
 * those edges and interpolates texture coordinates there. IsPointIn applies the even-odd rule to
 * those sorted crossings and caches them per y, so repeated tests on one row reuse a single scan.
 */
using System;
using System.Collections.Generic ;
using System.Drawing ;

public class EOPolyRgn2D
{
    /// <summary>
    /// Pairs a polygon position with the texture coordinate that scan crossings interpolate
    /// between; each constructor gives the vertex new EOVector2D objects built from its arguments.
    /// </summary>
    public class Vertex
    {
        public EOVector2D pos;
        public EOVector2D texc;

        public Vertex()
        {
            pos  = new EOVector2D();
            texc = new EOVector2D();
        }

        public Vertex(Vertex CopyMe)
        {
            pos  = new EOVector2D(CopyMe.pos);
            texc = new EOVector2D(CopyMe.texc);
        }

        public Vertex(EOVector2D Position)
        {
            pos  = new EOVector2D(Position);
            texc = new EOVector2D();
        }

        public Vertex(EOVector2D Position, EOVector2D TextureCoordinate)
        {
            pos  = new EOVector2D(Position);
            texc = new EOVector2D(TextureCoordinate);
        }
    }

    // vertices
    private EOWrapAroundList<Vertex> m_points;

    /// <summary>
    /// Edge i runs from point i to point i+1, and the last edge closes back to point 0; only
    /// PrepareRegion rebuilds it, so it can lag behind m_points while Prepared is false.
    /// </summary>
    private EOWrapAroundList<EO2DLineSegment> Segments;

    /// <summary>
    /// Bounding box of every point passed to AddVertex since the last Clear; starting max at
    /// MinValue and min at MaxValue lets the first point set all four.
    /// </summary>
    private float MaxX;
    private float MaxY;
    private float MinX;
    private float MinY;

    /// <summary>
    /// False after any change to the points; the queries that need Segments check it and call
    /// PrepareRegion first.
    /// </summary>
    private bool Prepared;

    // the next 2 are for the point-in polygon test
    private List<Vertex> LastIntersections;
    /// <summary>
    /// Y of the row held in LastIntersections; negative infinity means no row is cached, so the
    /// next IsPointIn rescans.
    /// </summary>
    private float LastYScan;

    public EOPolyRgn2D()
    {
        m_points = new EOWrapAroundList<Vertex>();
        MaxX = MaxY = float.MinValue;
        MinX = MinY = float.MaxValue;
        Prepared = false;
        LastYScan = float.NegativeInfinity;
    }

    /// <summary>
    /// Shares copyMe's Vertex objects rather than cloning them, so changing a vertex's position
    /// through one region also changes it in the other. The closing scan of LastYScan rebuilds the
    /// cached row and prepares the region if it is not prepared yet.
    /// </summary>
    public EOPolyRgn2D(EOPolyRgn2D copyMe)
    {
        m_points = new EOWrapAroundList<Vertex>();
        MaxX = copyMe.MaxX;
        MaxY = copyMe.MaxY;
        MinX = copyMe.MinX;
        MinY = copyMe.MinY;
        LastYScan = copyMe.LastYScan;

        for (int i = 0; i < copyMe.m_points.Count; i++)
            m_points.Add(copyMe.m_points[i]);

        if (copyMe.Prepared == true)
            PrepareRegion();

        LastIntersections = GetIntersectionsSorted(LastYScan);
    }

    /// <summary>
    /// Scales positions, bounds and the cached scan row while keeping texture coordinates: XScale 2
    /// and YScale 0.5 turn (3, 4) into (6, 2). Vertices are cloned here, so the source region is
    /// left untouched.
    /// </summary>
    public EOPolyRgn2D(EOPolyRgn2D copyMe, float XScale, float YScale)
    {
        m_points = new EOWrapAroundList<Vertex>();

        MaxX = copyMe.MaxX * XScale;
        MaxY = copyMe.MaxY * YScale;
        MinX = copyMe.MinX * XScale;
        MinY = copyMe.MinY * YScale;

        LastYScan = copyMe.LastYScan * YScale;

        for (int i = 0; i < copyMe.m_points.Count; i++)
        {
            Vertex newPt = new Vertex(copyMe.m_points[i]);
            newPt.pos.x *= XScale;
            newPt.pos.y *= YScale;

            m_points.Add(newPt);
        }

        if (copyMe.Prepared == true)
            PrepareRegion();

        LastIntersections = GetIntersectionsSorted(LastYScan);
    }

    public void AddPoint(EOVector2D pt)
    {
        AddVertex(pt, new EOVector2D(0, 0));
    }

    public void AddVertex(EOVector2D pt, EOVector2D TexCoord)
    {
        // The bounds grow before the duplicate and collinear checks, so a point that is then
        // dropped or later replaced still widens them.
        if (pt.x > MaxX)
            MaxX = pt.x;

        if (pt.y > MaxY)
            MaxY = pt.y;

        if (pt.x < MinX)
            MinX = pt.x;

        if (pt.y < MinY)
            MinY = pt.y;

        // Any edit invalidates the edges and the cached scan row.
        Prepared = false;
        LastYScan = float.NegativeInfinity;

        int size = m_points.Count;

        // The first point and a second distinct point are always stored; a point equal to the last
        // stored one is ignored.
        if (size == 0)
        {
            m_points.Add(new Vertex(pt, TexCoord));
            return;
        }
        else if (m_points[size - 1].pos == pt)
            return;
        else if (size < 2)
        {
            m_points.Add(new Vertex(pt, TexCoord));
            return;
        }

        // With two or more points, a new point on the line through the last two replaces the last
        // point: after (0,0) and (1,0), adding (2,0) leaves (0,0) and (2,0).
        EO2DLine tempLine = new EO2DLine(m_points[size - 1].pos, m_points[size - 2].pos);

        // if the line is pointing in the same direction, just change the last point, 
        // since we don't need the middle point now
        if (tempLine.IsPointOnLine(pt))
            m_points[size - 1] = new Vertex(pt, TexCoord);
        else
            m_points.Add(new Vertex(pt, TexCoord));
    }

    /// <summary>
    /// Returns the region to the state of a new one; with Prepared false, the emptied Segments list
    /// is rebuilt by the next query that prepares.
    /// </summary>
    public void Clear()
    {

        m_points.Clear();
        if (Segments != null) Segments.Clear();
        if (LastIntersections != null) LastIntersections.Clear();
        Prepared = false;
        LastYScan = float.NegativeInfinity;
        MaxX = MaxY = float.MinValue;
        MinX = MinY = float.MaxValue;
    }

    /// <summary>
    /// Orders by x only, so two crossings at the same x compare equal whatever their y or texture
    /// coordinate.
    /// </summary>
    private static int CompareVertices(Vertex a, Vertex b)
    {
        if (a.pos.x == b.pos.x)
            return 0;
        else if (a.pos.x > b.pos.x)
            return 1;
        else
            return -1;
    }

    /// <summary>
    /// Adds the corners top-left, top-right, bottom-right, bottom-left; Right and Bottom are
    /// X+Width and Y+Height.
    /// </summary>
    public static EOPolyRgn2D FromRectangle(Rectangle rect)
    {
        EOPolyRgn2D newrgn = new EOPolyRgn2D();
        newrgn.AddPoint(new EOVector2D(rect.Left, rect.Top));
        newrgn.AddPoint(new EOVector2D(rect.Right, rect.Top));
        newrgn.AddPoint(new EOVector2D(rect.Right, rect.Bottom));
        newrgn.AddPoint(new EOVector2D(rect.Left, rect.Bottom));

        return newrgn;
    }

    /// <summary>
    /// Returns the min corner then the max corner; for an empty region these are (MaxValue,
    /// MaxValue) and (MinValue, MinValue).
    /// </summary>
    public EOVector2D[] GetBoundingRectangle()
    {
        EOVector2D[] ret = new EOVector2D[2];

        ret[0] = new EOVector2D(MinX, MinY);
        ret[1] = new EOVector2D(MaxX, MaxY);

        return ret;
    }
    /// <summary>
    /// Returns a sorted list of the intersections with the given Y scan line
    /// </summary>
    /// <param name="yScanLine"></param>
    /// <returns></returns>
    public List<Vertex> GetIntersectionsSorted(float yScanLine)
    {
        // Crossings come out in edge order; sorting by x puts them left to right for the even-odd
        // test.
        List<Vertex> theResults = GetScanIntersections(yScanLine);
        theResults.Sort(CompareVertices);
        return theResults;
    }

    /// <summary>
    /// Starts at 1 and multiplies in dist / Radius for each edge nearer than Radius, so a point at
    /// least Radius from every edge keeps 1 and one on an edge gets 0; with Radius 10 and edges at
    /// 5 and 2 the weight is 0.5 × 0.2 = 0.1. It reads Segments as last built and does not prepare
    /// the region itself.
    /// </summary>
    public float GetPointFeatherWeight(EOVector2D pt, float Radius)
    {
        float weight = 1.0f;
        int ct = Segments.Count;
        float dist;
        for (int i = 0; i < ct; i++)
        {
            dist = Segments[i].DistanceU(pt);
            if (dist < Radius)
            {
                weight *= dist / Radius;
            }
        }
        return weight;
    }

    /// <summary>
    /// New list, but it holds the region's own Vertex objects.
    /// </summary>
    public List<Vertex> GetPointsCopy()
    {
        return new List<Vertex>(m_points);
    }

    /// <summary>
    /// Measures to the infinite line of each edge rather than to the segment itself; returns
    /// float.MaxValue when there are no edges and, like the feather weight, reads Segments as last
    /// built.
    /// </summary>
    public float GetPointSmallestEdgeDistance(EOVector2D pt)
    {
        int segCt = Segments.Count;
        float SmallestDist = float.MaxValue;
        float thisdist;

        for (int i = 0; i < segCt; i++)
        {
            thisdist = Math.Abs(Segments[i].GetInfiniteLine().PointDistance(pt));

            if (thisdist < SmallestDist)
                SmallestDist = thisdist;
        }

        return SmallestDist;
    }

    /// <summary>
    /// Prepares first, so it reflects points added since the last build.
    /// </summary>
    public List<EO2DLineSegment> GetSegmentsCopy()
    {
        if (Prepared == false)
            PrepareRegion();

        return new List<EO2DLineSegment>(Segments);
    }

    /// <summary>
    /// Collects one vertex per place where the horizontal line at yscan crosses the outline. When
    /// yscan hits a vertex exactly, the vertex counts once if the outline passes through the line
    /// there and not at all if it only touches and turns back, which keeps the even-odd parity.
    /// SegmentDone marks the neighbouring edge so a shared vertex is not counted again from its
    /// other side.
    /// </summary>
    private List<Vertex> GetScanIntersections(float yscan)
    {
        if (Prepared == false)
            PrepareRegion();

        int i;
        int segsize = Segments.Count;
        // The scan segment spans the bounding box width, which covers every edge.
        EO2DLineSegment ScanLine = new EO2DLineSegment(new EOVector2D(MinX, yscan), new EOVector2D(MaxX, yscan));
        List<Vertex> retVector = new List<Vertex>();
        EOVector2D Intersection = new EOVector2D();
        EOVector2D p1, p2;
        EOVector2D t1, t2;
        EOWrapAroundList<bool> SegmentDone = new EOWrapAroundList<bool>(segsize);
        for (i = 0; i < segsize; i++)
            SegmentDone.Add(false);

        for (i = 0; i < segsize; i++)
        {
            p1 = Segments[i].GetPoint1();
            p2 = Segments[i].GetPoint2();
            // Edge i joins point i and point i+1, so these are its endpoint texture coordinates;
            // i+1 on the last edge and i-1 on the first reach across the ends of the wrap-around
            // list.
            t1 = m_points[i].texc;
            t2 = m_points[i + 1].texc;

            if (SegmentDone[i] == false)
            {
                if (p1.y == yscan)
                {
                    //intersection is on the first line's enpoint

                    if (Segments[i].IsHorizontal)
                    {
                        // A horizontal edge on the line: if the edges before and after it leave on
                        // opposite sides, the outline crosses once and only the left end is kept;
                        // otherwise both ends are added, keeping the count even. Both neighbours
                        // are then marked done.
                        if ((Segments[i - 1].GetPoint1().y < yscan && Segments[i + 1].GetPoint2().y > yscan) ||
                            (Segments[i - 1].GetPoint1().y > yscan && Segments[i + 1].GetPoint2().y < yscan))
                        {
                            if (p1.x < p2.x)
                                retVector.Add(new Vertex(p1, t1));
                            else
                                retVector.Add(new Vertex(p2, t2));
                        }
                        else
                        {
                            retVector.Add(new Vertex(p1, t1));
                            retVector.Add(new Vertex(p2, t2));

                        }
                        SegmentDone[i - 1] = true;
                        SegmentDone[i + 1] = true;
                    }
                    else
                    {
                        // The vertex counts once only when the previous edge's start and this
                        // edge's end lie on opposite sides; edge i-1 is then marked so it does not
                        // add the same vertex. If both lie on one side, nothing is added.
                        if ((Segments[i - 1].GetPoint1().y < yscan && p2.y > yscan) ||
                            (Segments[i - 1].GetPoint1().y > yscan && p2.y < yscan))
                        {
                            retVector.Add(new Vertex(p1, t1));

                            SegmentDone[i - 1] = true;
                        }
                    }
                }
                else if (p2.y == yscan)
                {
                    // intersection is on the second line's endpoint
                    if (Segments[i].IsHorizontal)
                    {
                        if ((Segments[i - 1].GetPoint1().y < yscan && Segments[i + 1].GetPoint2().y > yscan) ||
                            (Segments[i - 1].GetPoint1().y > yscan && Segments[i + 1].GetPoint2().y < yscan))
                        {
                            if (p1.x < p2.x)
                                retVector.Add(new Vertex(p1, t1));
                            else
                                retVector.Add(new Vertex(p2, t2));
                        }
                        else
                        {
                            retVector.Add(new Vertex(p1, t1));
                            retVector.Add(new Vertex(p2, t2));
                        }
                        SegmentDone[i + 1] = true;
                        SegmentDone[i - 1] = true;
                    }
                    else
                    {
                        // Mirror of the start-point case: the next edge's end and this edge's
                        // start must lie on opposite sides, and edge i+1 is marked so its start
                        // point is not added again.
                        if ((Segments[i + 1].GetPoint2().y < yscan && p1.y > yscan) ||
                            (Segments[i + 1].GetPoint2().y > yscan && p1.y < yscan))
                        {
                            retVector.Add(new Vertex(p2, t2));

                            SegmentDone[i + 1] = true;
                        }
                    }

                }
                else if (ScanLine.Intersects(Segments[i], ref Intersection))
                {
                    // normal case, 
                    // now add the intersection with this geometry

                    //get relative distance of the intersection along the line
                    float SegLength = Segments[i].Length();
                    // t is the fraction of the edge from p1 to the crossing: on an edge from (0,0)
                    // to (0,10) scanned at y 4, t is 0.4 and the texture coordinate is 0.6 × t1 +
                    // 0.4 × t2.
                    float tout = ((p1 - Intersection).Length()) / SegLength;

                    // interpolate between the texture coordidnates based on
                    // t
                    float omt = 1.0f - tout;
                    EOVector2D TexOut = (t1 * omt) + (t2 * tout);

                    // adjust
                    retVector.Add(new Vertex(Intersection, TexOut));
                }

                // Every visited edge is marked, whether or not it produced a crossing.
                SegmentDone[i] = true;
            }
        }
        return retVector;
    }

    /// <summary>
    /// Uses only the y of the scan segment's first point and scans the full region width; returns
    /// just the x values, sorted.
    /// </summary>
    public List<float> GetXIntersectionsSorted(EO2DLineSegment scan)
    {
        List<Vertex> temparr = GetScanIntersections(scan.GetPoint1().y);
        List<float> retarr = new List<float>();

        for (int i = 0; i < temparr.Count; i++)
            retarr.Add(temparr[i].pos.x);

        retarr.Sort();

        return retarr;
    }


    /*
     * This function returns true if this 2D region intersects rng
     * in any way or the opposite is true
     */
    public bool Intersects(EOPolyRgn2D rgn)
    {
        // First checks whether any vertex of either region lies inside the other; if none does,
        // counts crossings between every pair of edges and reports overlap at two or more. The
        // IsPointIn calls replace the cached scan rows of both regions.
        int i;
        for (i = 0; i < m_points.Count; i++)
        {
            Vertex dummy = new Vertex();

            if (rgn.IsPointIn(m_points[i].pos, ref dummy))
                return true;
        }
        for (i = 0; i < rgn.m_points.Count; i++)
        {
            Vertex dummy = new Vertex();

            if (IsPointIn(rgn.m_points[i].pos, ref dummy))
                return true;
        }

        // Both regions need their edges because Segments is read directly below.
        if (!Prepared)
            PrepareRegion();
        if (!rgn.Prepared)
            rgn.PrepareRegion();

        int intersections = 0;

        for (i = 0; i < Segments.Count; i++)
            for (int j = 0; j < rgn.Segments.Count; j++)
            {
                EOVector2D intxn = new EOVector2D();

                if (Segments[i].Intersects(rgn.Segments[j], ref intxn)) // intersects between the lines, exclusive
                    intersections++;
            }

        return intersections >= 2;
    }

    /// <summary>
    /// Even-odd test on the sorted crossings of the row through pt, reusing the cached row when
    /// pt.y repeats. With crossings at x 2 and 8, x 5 stops the search at index 1, which is odd, so
    /// the point is inside and out_Vert gets the interpolated texture coordinate; x 1 and x 9 are
    /// outside. out_Vert is written only on that last path.
    /// </summary>
    public bool IsPointIn(EOVector2D pt, ref Vertex out_Vert)
    {
        if (pt.y != LastYScan)
        {
            LastIntersections = GetIntersectionsSorted(pt.y);
            LastYScan = pt.y;
        }

        int listsize = LastIntersections.Count;

        if (listsize == 0)
            return false;

        if (pt.x < LastIntersections[0].pos.x)
            return false;

        // Past the last crossing, the point is inside only when the crossing count is odd.
        if (pt.x > LastIntersections[listsize - 1].pos.x)
        {
            if (listsize % 2 == 0)
                return false;
            else
                return true;
        }

        int i;
        // i ends at the first crossing strictly right of pt, so a point exactly on a crossing
        // counts with the span that starts there.
        for (i = 0; i < listsize; i++)
            if (pt.x < LastIntersections[i].pos.x)
                break;

        if (i % 2 == 0)
            return false;

        //now find the relative distance function between these two points
        out_Vert = Lerp(pt, LastIntersections[i - 1], LastIntersections[i]);

        return true;
    }

    /// <summary>
    /// True only for four points whose edges are all horizontal or vertical, as IsHorizontal and
    /// IsVertical report.
    /// </summary>
    public bool IsRectangular
    {
        get
        {
            if (m_points.Count != 4)
                return false;

            if (!Prepared)
                PrepareRegion();

            for (int i = 0; i < Segments.Count; i++)
                if (!Segments[i].IsHorizontal && !Segments[i].IsVertical)
                    return false;

            return true;
        }
    }

    /// <summary>
    /// t is the distance from v1 to point over the distance from v1 to v2; with v1 at x 2, v2 at x
    /// 8 on the same row and point at x 5, t is 0.5.
    /// </summary>
    private Vertex Lerp(EOVector2D point, Vertex v1, Vertex v2)
    {
        float tsz = (v1.pos - v2.pos).Length();
        float tout = (v1.pos - point).Length() / tsz;
        float oneMinusT = 1.0f - tout;

        return new Vertex(point, v1.texc * oneMinusT + v2.texc * tout);
    }

    public int PointCount
    {
        get
        {
            return m_points.Count;
        }
    }

    /// <summary>
    /// Drops a closing point that repeats the first, then builds one edge per consecutive pair plus
    /// the closing edge, so n points give n edges; a single point gives one zero-length edge from
    /// itself to itself.
    /// </summary>
    private void PrepareRegion()
    {
        // first check for a duplicate point at the end, and erase it.
        if (m_points.Count > 1)
            if (m_points[0] == m_points[-1])
                m_points.RemoveAt(-1);

        // make the segments.
        Segments = new EOWrapAroundList<EO2DLineSegment>(m_points.Count);

        int count;
        for (count = 1; count < m_points.Count; count++)
            Segments.Add(new EO2DLineSegment(new EOVector2D(m_points[count - 1].pos), new EOVector2D(m_points[count].pos)));

        // count now equals the point count; step back to the last index for the closing edge from
        // last to first. A region with no points has no edges.
        count--;
        if (m_points.Count > 0)
            Segments.Add(new EO2DLineSegment(new EOVector2D(m_points[count].pos), new EOVector2D(m_points[0].pos)));

        Prepared = true;
    }
}
