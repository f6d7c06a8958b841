/*
 * Solves an n × n system given as an augmented n × (n + 1) matrix, using Gaussian elimination with
 * partial pivoting and then back substitution. The matrix is overwritten during the solve.
 */
using System;
namespace C1.Win.DorviRo
{
	internal class LinearSystemSolver
	{
		public static bool SolveGaussian(double[,] matrix, double[] solution, double tolerance)
		{
			int size = matrix.GetLength(0);
			if (solution.Length < size || matrix.GetLength(1) < size + 1)
			{
				throw new ArgumentException();
			}
			bool result = true;
			for (int i = 0; i < size; i++)
			{
				int pivotRow = i;
				double pivot = Math.Abs(matrix[i, i]);
				for (int j = i + 1; j < size; j++)
				{
					if (pivot < Math.Abs(matrix[j, i]))
					{
						pivot = Math.Abs(matrix[j, i]);
						pivotRow = j;
					}
				}
				// Fails when the largest remaining entry in the column is at most tolerance, and
				// solution is then left unwritten.
				if (Math.Abs(pivot) <= tolerance)
				{
					result = false;
					break;
				}
				// Starting at column i is enough, because earlier columns of both rows are already
				// zero.
				for (int j = i; j <= size; j++)
				{
					double temp = matrix[i, j];
					matrix[i, j] = matrix[pivotRow, j];
					matrix[pivotRow, j] = temp;
				}
				for (int row = i + 1; row < size; row++)
				{
					double factor = matrix[row, i] / matrix[i, i];
					matrix[row, i] = 0.0;
					for (int j = i + 1; j <= size; j++)
					{
						matrix[row, j] -= factor * matrix[i, j];
					}
				}
			}
			if (result)
			{
				for (int i = size - 1; i >= 0; i--)
				{
					solution[i] = matrix[i, size];
					for (int j = i + 1; j < size; j++)
					{
						solution[i] -= matrix[i, j] * solution[j];
					}
					solution[i] /= matrix[i, i];
				}
			}
			return result;
		}
	}
}
