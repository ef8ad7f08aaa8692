/*
 * Models a 3D point whose coordinates may each be missing, with distance checks, value equality,
 * rounding and arithmetic operators. CheckDistance and the operators first test that points are
 * complete, and return a code or null instead of computing with missing coordinates. Coordinates
 * are set only through the constructor, so a point never changes after creation.
 */
using System;

namespace ElvoTor.CommonTools
{
    public class OnePoint : IEquatable<OnePoint>
    {
        public double? X { get; private set; }
        public double? Y { get; private set; }
        public double? Z { get; private set; }

        public OnePoint()
        {

        }
        public OnePoint(double? x, double? y, double? z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        //	Three dimensional distance between this point and another one
        public double CalculateDistance3D(OnePoint point)
        {
            double d;
            // Casting a null coordinate or null point throws; the catch logs it and yields 0, so 0
            // does not by itself mean the points coincide. Example: (0,0,0) to (3,4,0) gives
            // sqrt(9+16+0) = 5.
            try
            {
                double xS = (double)X;
                double yS = (double)Y;
                double zS = (double)Z;

                double xP = (double)point.X;
                double yP = (double)point.Y;
                double zP = (double)point.Z;

                d = Math.Sqrt((xP - xS) * (xP - xS) + (yP - yS) * (yP - yS) + (zP - zS) * (zP - zS));
            }
            catch (Exception ex)
            {
                Console.WriteLine("Exception detected in OnePoint.CalculateDistance3D: " + ex.Message);
                d = 0;
            }

            return d;
        }

        /// <summary>
        /// Returns -1 if closer than epsilon, 1 if farther, 0 only on exact equality, and 2 when
        /// either point is null or incomplete.
        /// </summary>
        public int CheckDistance(OnePoint point, double epsilon)
        {
            if (point == null || !point.HasValues() || !HasValues()) 
                return 2; // Non valid return value

            int res = 0;
            double d = CalculateDistance3D(point);
            if (d < epsilon) { res = -1; }       // Inferior
            if (d > epsilon) { res = 1; }        // Superior
            return res;                         // Equal: 0 
        }

        public bool HasValues()
        {
            return (X != null && Y != null && Z != null);
        }

        public bool Equals(OnePoint other)
        {
            if (other == null)
                return false;

            // Nullable Equals counts two missing coordinates as equal, so two default-constructed
            // points are equal.
            return (X.Equals(other.X) && Y.Equals(other.Y) && Z.Equals(other.Z));
        }

        // If Equals() returns true for a pair of objects 
        // then GetHashCode() must return the same value for these objects.
        public override bool Equals(object obj)
        {
            return Equals(obj as OnePoint);
        }

        public override int GetHashCode()
        {
            // A missing coordinate hashes to 0; the multipliers make the hash depend on which axis
            // holds each value.
            return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 31);
        }


        /// <summary>
        /// Expects all three coordinates set; Math.Round's default rounds midpoints to even, so 2.5
        /// at precision 0 gives 2.
        /// </summary>
        public OnePoint RoundPoint(int precision)
        {
            double x = Math.Round((double)X, precision);
            double y = Math.Round((double)Y, precision);
            double z = Math.Round((double)Z, precision);

            return new OnePoint(x, y, z);
        }

        #region Operators overloading
        private static bool IsPointDefined(OnePoint p)
        {
            return (p != null && p.HasValues());
        }

        public static OnePoint operator +(OnePoint p1, OnePoint p2)
        {
            if (IsPointDefined(p1) && IsPointDefined(p2))
            {
                return new OnePoint(p1.X + p2.X, p1.Y + p2.Y, p1.Z + p2.Z);
            }
            else return null;
        }

        public static OnePoint operator -(OnePoint p1, OnePoint p2)
        {
            if (IsPointDefined(p1) && IsPointDefined(p2))
            {
                return new OnePoint(p1.X - p2.X, p1.Y - p2.Y, p1.Z - p2.Z);
            }
            else return null;
        }


        public static OnePoint operator *(OnePoint p, double k)
        {
            if (IsPointDefined(p))
            {
                return new OnePoint(p.X * k, p.Y * k, p.Z * k);
            }
            else return null;
        }

        /// <summary>
        /// With k equal to 0, double division yields infinities or NaN instead of throwing.
        /// </summary>
        public static OnePoint operator /(OnePoint p, double k)
        {
            if (IsPointDefined(p))
            {
                return new OnePoint(p.X / k, p.Y / k, p.Z / k);
            }
            else return null;
        }

      #endregion

    }
}
