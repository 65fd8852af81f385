using System;

/// <summary>
/// Segment from point 1 to point 2, endpoints included.
/// </summary>
public class EO2DLineSegment
{
    private EOVector2D m_p1;
    private EOVector2D m_p2;

    public EO2DLineSegment(EOVector2D p1, EOVector2D p2)
    {
        m_p1 = p1;
        m_p2 = p2;
    }

    public EOVector2D GetPoint1()
    {
        return m_p1;
    }

    public EOVector2D GetPoint2()
    {
        return m_p2;
    }

    public bool IsHorizontal
    {
        get { return m_p1.y == m_p2.y; }
    }

    public bool IsVertical
    {
        get { return m_p1.x == m_p2.x; }
    }

    public float Length()
    {
        return (m_p2 - m_p1).Length();
    }

    /// <summary>
    /// True when the two segments cross or touch; Intersection is set to that point. Parallel
    /// segments never intersect.
    /// </summary>
    public bool Intersects(EO2DLineSegment seg, ref EOVector2D Intersection)
    {
        EOVector2D r = m_p2 - m_p1;
        EOVector2D s = seg.m_p2 - seg.m_p1;
        float denom = r.x * s.y - r.y * s.x;

        if (denom == 0f)
            return false;

        EOVector2D qp = seg.m_p1 - m_p1;
        float t = (qp.x * s.y - qp.y * s.x) / denom;
        float u = (qp.x * r.y - qp.y * r.x) / denom;

        if (t < 0f || t > 1f || u < 0f || u > 1f)
            return false;

        Intersection = m_p1 + r * t;
        return true;
    }

    /// <summary>
    /// Unsigned distance from pt to the nearest point of the segment.
    /// </summary>
    public float DistanceU(EOVector2D pt)
    {
        EOVector2D d = m_p2 - m_p1;
        float lenSq = d.DotProduct(d);
        float t = (lenSq == 0f) ? 0f : (pt - m_p1).DotProduct(d) / lenSq;

        if (t < 0f) t = 0f;
        if (t > 1f) t = 1f;

        return (pt - (m_p1 + d * t)).Length();
    }

    public EO2DLine GetInfiniteLine()
    {
        return new EO2DLine(m_p1, m_p2);
    }
}
