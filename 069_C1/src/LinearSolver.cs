/*
 * Works on an augmented matrix in place. Forward elimination reduces it to upper-triangular form
 * row by row, then back substitution fills the solution array from the last row up.
 */
using System;

/// <summary>
/// Solves a linear equation system by Gaussian elimination with partial pivoting.
/// </summary>
internal class LinearSolver
{
    /// <summary>
    /// The matrix needs at least n+1 columns for n rows, with column n holding the right-hand side;
    /// it is overwritten, and columns past n are ignored. For rows [2,1,5] and [4,3,11], the pivot
    /// 4 is swapped to the top and the second row becomes [0,-0.5,-0.5]. Back substitution then
    /// gives x1 = 1 and x0 = (11 - 3) / 4 = 2.
    /// </summary>
    internal static bool Solve( double[,] matrix, double[] solution, double epsilon)
    {
        int rowCount = matrix.GetLength(0);
        if (solution.Length < rowCount || matrix.GetLength(1) < rowCount + 1)
        {
            throw new ArgumentException();
        }
        int row;
        int col;
        int pivotRow;
        double pivotValue;
        double temp;
        bool success = true;
        row = 0;
        while (row < rowCount)
        {
            pivotRow = row;
            pivotValue = Math.Abs(matrix[row, row]);
            col = row + 1;
            while (col < rowCount)
            {
                if (pivotValue < Math.Abs(matrix[col, row]))
                {
                    pivotValue = Math.Abs(matrix[col, row]);
                    pivotRow = col;
                }
                col += 1;
            }
            // A pivot no larger than epsilon stops elimination and returns false; back
            // substitution is then skipped, so solution is never written.
            if (Math.Abs(pivotValue) > epsilon)
            {
                col = row;
                // Columns left of row are already zero in both rows, so the swap starts at column
                // row and includes the right-hand-side column.
                while (col <= rowCount)
                {
                    temp = matrix[row, col];
                    matrix[row, col] = matrix[pivotRow, col];
                    matrix[pivotRow, col] = temp;
                    col += 1;
                }
                pivotRow = row + 1;
                while (pivotRow < rowCount)
                {
                    temp = matrix[pivotRow, row] / matrix[row, row];
                    // The entry below the pivot is set to zero directly instead of being computed,
                    // which keeps rounding residue out of the triangle.
                    matrix[pivotRow, row] = 0;
                    col = row + 1;
                    while (col <= rowCount)
                    {
                        matrix[pivotRow, col] -= temp * matrix[row, col];
                        col += 1;
                    }
                    pivotRow += 1;
                }
            }
            else
            {
                success = false;
                break;
            }
            row += 1;
        }
        if (success)
        {
            row = rowCount - 1;
            while (row >= 0)
            {
                solution[row] = matrix[row, rowCount];
                col = row + 1;
                while (col < rowCount)
                {
                    solution[row] -= matrix[row, col] * solution[col];
                    col += 1;
                }
                solution[row] = solution[row] / matrix[row, row];
                row -= 1;
            }
        }
        return success;
    }
}
