// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX): the vector and matrix types the game
// uses, computed in plain C# for the System.Drawing renderer in Direct3D.cs.
using System;

namespace Microsoft.DirectX
{
	public struct Vector2
	{
		public float X;
		public float Y;

		public Vector2(float valueX, float valueY)
		{
			X = valueX;
			Y = valueY;
		}

		public static Vector2 operator +(Vector2 left, Vector2 right)
		{
			return new Vector2(left.X + right.X, left.Y + right.Y);
		}
	}

	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float valueX, float valueY, float valueZ)
		{
			X = valueX;
			Y = valueY;
			Z = valueZ;
		}
	}

	/// <summary>
	/// A 4x4 matrix for row vectors (x' = x*M11 + y*M21 + M41); the game uses only its 2-D part.
	/// </summary>
	public struct Matrix
	{
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		internal static Matrix Identity
		{
			get { return Affine(1, 0, 0, 1, 0, 0); }
		}

		/// <summary>
		/// Scales by scaling about scalingCenter along axes turned by scalingRotation, then turns by
		/// rotation about rotationCenter, then moves by translation.
		/// </summary>
		public static Matrix Transformation2D(Vector2 scalingCenter, float scalingRotation, Vector2 scaling,
			Vector2 rotationCenter, float rotation, Vector2 translation)
		{
			Matrix m = Move(-scalingCenter.X, -scalingCenter.Y);
			m = Multiply(m, Turn(-scalingRotation));
			m = Multiply(m, Affine(scaling.X, 0, 0, scaling.Y, 0, 0));
			m = Multiply(m, Turn(scalingRotation));
			m = Multiply(m, Move(scalingCenter.X - rotationCenter.X, scalingCenter.Y - rotationCenter.Y));
			m = Multiply(m, Turn(rotation));
			m = Multiply(m, Move(rotationCenter.X + translation.X, rotationCenter.Y + translation.Y));
			return m;
		}

		private static Matrix Move(float x, float y)
		{
			return Affine(1, 0, 0, 1, x, y);
		}

		private static Matrix Turn(float angle)
		{
			float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
			return Affine(c, s, -s, c, 0, 0);
		}

		private static Matrix Affine(float m11, float m12, float m21, float m22, float m41, float m42)
		{
			Matrix m = new Matrix();
			m.M11 = m11; m.M12 = m12;
			m.M21 = m21; m.M22 = m22;
			m.M41 = m41; m.M42 = m42;
			m.M33 = 1; m.M44 = 1;
			return m;
		}

		// Product of two 2-D affine matrices: first a, then b.
		private static Matrix Multiply(Matrix a, Matrix b)
		{
			return Affine(a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
				a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
				a.M41 * b.M11 + a.M42 * b.M21 + b.M41, a.M41 * b.M12 + a.M42 * b.M22 + b.M42);
		}
	}
}
