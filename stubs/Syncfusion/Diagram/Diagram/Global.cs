// Stand-in for Syncfusion Essential Diagram: Global (the view matrix and the matrix stack drawing uses)
// and MatrixStack.
using System;
using System.Collections;
using System.Drawing.Drawing2D;

namespace Syncfusion.Windows.Forms.Diagram
{
	/// <summary>
	/// Drawing state shared while a view draws its model: ViewMatrix maps world to device
	/// coordinates, MatrixStack holds the transforms of the groups being drawn.
	/// </summary>
	public static class Global
	{
		private static Matrix viewMatrix = new Matrix();
		private static readonly MatrixStack matrixStack = new MatrixStack();

		public static Matrix ViewMatrix
		{
			get { return viewMatrix; }
			set { viewMatrix = value ?? new Matrix(); }
		}

		public static MatrixStack MatrixStack
		{
			get { return matrixStack; }
		}
	}

	/// <summary>A stack of transforms; each Push combines the given matrix with the current top.</summary>
	public class MatrixStack
	{
		private readonly Stack stack = new Stack();

		public MatrixStack()
		{
			stack.Push(new Matrix());
		}

		/// <summary>The current combined transform.</summary>
		public Matrix Peek()
		{
			return (Matrix)stack.Peek();
		}

		/// <summary>Pushes the top combined with <paramref name="matrix"/> and returns the new top.</summary>
		public Matrix Push(Matrix matrix, MatrixOrder order)
		{
			Matrix top = ((Matrix)stack.Peek()).Clone();
			if (matrix != null)
			{
				top.Multiply(matrix, order);
			}
			stack.Push(top);
			return top;
		}

		public Matrix Push(Matrix matrix)
		{
			return Push(matrix, MatrixOrder.Prepend);
		}

		public Matrix Pop()
		{
			if (stack.Count > 1)
			{
				return (Matrix)stack.Pop();
			}
			return (Matrix)stack.Peek();
		}

		/// <summary>Back to the identity alone.</summary>
		public void Clear()
		{
			stack.Clear();
			stack.Push(new Matrix());
		}
	}
}
