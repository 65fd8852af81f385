using System;

public class EOVector2D
{
    /// <summary>
    /// 2D quadrant identifier
    /// </summary>
    public enum Quadrant { Quad1 = 1, Quad2 = 2, Quad3 = 3, Quad4 = 4 };

    /// <summary>
    /// x and y values of vector
    /// </summary>
    public float x, y;

    /// <summary>
    /// Constructor, default sets x and y to zero
    /// </summary>
    public EOVector2D()
    {
        x = y = 0.0f;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public EOVector2D(EOVector2D copyMe)
    {
        x = copyMe.x;
        y = copyMe.y;
    }
    public float AngleBetween(EOVector2D vec)
    {
        float DotUp = DotProduct(vec);
        // Result is in radians, 0 to π. A zero-length vector on either side divides by zero and
        // gives NaN.
        return (float)System.Math.Acos(DotUp / (Length() * vec.Length()));
    }
    /// <summary>
    /// Constructor from x and y values
    /// </summary>
    public EOVector2D(float xval, float yval)
    {
        x = xval;
        y = yval;
    }
    /// <summary>
    /// Each axis is tested on its own against an inclusive tolerance, so this is a square test, not
    /// a distance test: (0,0) and (1,1) match at tolerance 1.
    /// </summary>
    public bool CompareTo(EOVector2D v, float tolerance)
    {
        if (System.Math.Abs(v.x - x) <= tolerance &&
            System.Math.Abs(v.y - y) <= tolerance)
            return true;
        return false;
    }

    public float DotProduct(EOVector2D vec)
    {
       return vec.x * x + vec.y * y;
    }

    public override bool Equals(object obj)
    {
        if (!(obj is EOVector2D))
            return false;

        EOVector2D vecObj = (EOVector2D)obj;

        return this.x == vecObj.x && this.y == vecObj.y; 
    }

    /// <summary>
    /// Returns radians counterclockwise from +x, in [0, 2π). The zero vector gives 0. Example:
    /// (-1,-1) is Quad3, so π + π/4 = 5π/4.
    /// </summary>
    public float GetCCWAngle()
    {
        if( 0.0f == x && 0.0f == y)
            return 0.0f;
        // Points on the y axis map straight to π/2 or 3π/2.
        if( 0.0f == x)
        {
            if( y >= 0.0f)
                return (float)System.Math.PI / 2.0f;
            else
                return (float)System.Math.PI * 3.0f / 2.0f;
        }
        switch (GetQuadrant())
        {
            case EOVector2D.Quadrant.Quad1:
                return this.AngleBetween(new EOVector2D(1, 0));
            case EOVector2D.Quadrant.Quad2:
                return ((float)System.Math.PI / 2.0f) + this.AngleBetween(new EOVector2D(0, 1));
            case EOVector2D.Quadrant.Quad3:
                return ((float)System.Math.PI) + this.AngleBetween(new EOVector2D(-1, 0));
            case EOVector2D.Quadrant.Quad4:
                return ((float)System.Math.PI * 2.0f) - this.AngleBetween(new EOVector2D(1, 0));
        }
        return 0;
    }

    /// <summary>
    /// Components are truncated before xor, so vectors equal under Equals share a hash. Example:
    /// (2.7, 3.1) gives 2 ^ 3 = 1.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)x ^ (int)y;
    }

    /// <summary>
    /// Zero counts as non-negative, so points on an axis fall into Quad1, Quad2 or Quad4, never
    /// Quad3.
    /// </summary>
    private EOVector2D.Quadrant GetQuadrant()
    {
        if (x >= 0)
        {
            if (y >= 0)
            {
                return EOVector2D.Quadrant.Quad1;
            }
            else
            {
                return EOVector2D.Quadrant.Quad4;
            }
        }
        else
        {
            if (y >= 0)
            {
                return EOVector2D.Quadrant.Quad2;
            }
            else
            {
                return EOVector2D.Quadrant.Quad3;
            }
        }
    }

    /// <summary>
    /// Add two vectors and return resulting vector
    /// </summary>
    public static EOVector2D operator +(EOVector2D lhs, EOVector2D rhs)
    {
        return new EOVector2D(lhs.x + rhs.x, lhs.y + rhs.y);
    }

    /// <summary>
    /// Subtract Vector from another, return result
    /// </summary>
    public static EOVector2D operator -(EOVector2D v1, EOVector2D v2)
    {
        EOVector2D v3 = new EOVector2D();
        v3.x = v1.x - v2.x;
        v3.y = v1.y - v2.y;
        return v3;
    }

    /// <summary>
    /// Scalar multiply of vector and return resulting vector
    /// </summary>
    public static EOVector2D operator *(EOVector2D lhs, float f)
    {
       return new EOVector2D(lhs.x * f, lhs.y * f);
    }

    /// <summary>
    /// Both operands are dereferenced, so neither may be null.
    /// </summary>
    public static bool operator ==(EOVector2D lhs, EOVector2D rhs)
    {

        return (lhs.x == rhs.x && lhs.y == rhs.y);
    }

    public static bool operator !=(EOVector2D lhs, EOVector2D rhs)
    {
        if (lhs.x != rhs.x || lhs.y != rhs.y)
            return true;

        return false;
    }

    /// <summary>
    /// Calculate length of the vector
    /// </summary>
    public float Length()
    {
        return (float)System.Math.Sqrt(x * x + y * y);
    }


    /// <summary>
    /// Normalize vector to unit length
    /// </summary>
    public EOVector2D Normalize()
    {
        // Changes this instance in place and returns it. The zero vector is left as is.
        if (x == 0f && y == 0f)
            return this;

        float m = (float)Math.Sqrt(x * x + y * y);
        x /= m;
        y /= m;

        return this;
    }

    /// <summary>
    /// Scalar project vector onto another vector and return resulting value
    /// </summary>
    public float ScalarProjectOnto(EOVector2D ontome)
    {
        // A zero-length ontome divides by zero.
        return (x * ontome.x + y * ontome.y) / ontome.Length();
    }

    /// <summary>
    /// Set new x and y value for Vector
    /// </summary>
    public void Set(float newx, float newy)
    {
        x = newx;
        y = newy;
    }

    public override string ToString()
    {
        return string.Format("{0}, {1}", x, y);
    }
}
