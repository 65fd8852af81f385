using System;

/// <summary>
/// Infinite line through two points. Distances are signed: positive on the side that
/// (Point2 - Point1) turned by +90 degrees points to, e.g. below a left-to-right line in
/// screen coordinates.
/// </summary>
public class EO2DLine
{
    private EOVector2D m_point;
    private EOVector2D m_dir;

    public EO2DLine(EOVector2D pt1, EOVector2D pt2)
    {
        m_point = new EOVector2D(pt1);
        m_dir = (pt2 - pt1).Normalize();
    }

    /// <summary>
    /// Signed perpendicular distance from the line.
    /// </summary>
    public float PointDistance(EOVector2D pt)
    {
        EOVector2D rel = pt - m_point;
        return m_dir.x * rel.y - m_dir.y * rel.x;
    }

    /// <summary>
    /// Mirror image of pt on the other side of the line.
    /// </summary>
    public EOVector2D ReflectPoint(EOVector2D pt)
    {
        float dist = PointDistance(pt);
        EOVector2D normal = new EOVector2D(-m_dir.y, m_dir.x);
        return pt - normal * (2.0f * dist);
    }

    public bool IsPointOnLine(EOVector2D pt)
    {
        return Math.Abs(PointDistance(pt)) < 1e-5f;
    }
}
