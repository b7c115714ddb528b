/*
 * Integer grid coordinate with Euclidean distance and equality tests; AStarRoute uses it for node
 * positions, costs and the end check.
 */
using System;

namespace AStarAlgorism
{
	public class Vector2D
	{
		public Vector2D()
		{
			X = 0;
			Y = 0;
		}

        public Vector2D(Vector2D vec)
        {
            X = vec.X;
            Y = vec.Y;
        }

        public Vector2D(int x, int y)
		{
			X = x;
			Y = y;
		}

		public int X { get; set; }
		public int Y { get; set; }

        public float Distance(Vector2D vec)
        {
            return Vector2D.Distance(this, vec);
        }

        public bool IsEqual(int x, int y)
		{
			return X == x && Y == y;
		}

		public bool IsEqual(Vector2D vec)
		{
			return vec.X == X && vec.Y == Y;
		}

		public override string ToString()
		{
			return string.Format("({0},{1})", X, Y);
		}

        public static float Distance(Vector2D a, Vector2D b)
        {
            // Differences are taken in double before squaring; (0,0) to (3,4) gives 5.
            double x = b.X - a.X;
            double y = b.Y - a.Y;
            return (float)Math.Sqrt(x * x + y * y);
        }
    }
}
