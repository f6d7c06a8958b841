/*
 * Sorts arrays and lists in place, using either insertion sort or an iterative quicksort, and
 * either a caller's Comparison or the items' own CompareTo. The List overloads copy the items to
 * an array, sort that array, then clear the list and refill it in the new order. Insertion sort
 * works on a closed index range. Quicksort keeps the ranges still to be sorted on an explicit
 * stack of index pairs instead of recursing.
 */
using System;
using System.Collections.Generic;
namespace C1.Win.DorviRoBase
{
	internal class ArraySorter
	{
		public static void InsertionSort(IComparable[] items)
		{
			InsertionSortRange<IComparable>(items, 0, items.Length - 1, (x, y) => x.CompareTo(y));
		}
		public static void InsertionSort<T>(T[] items) where T : IComparable
		{
			InsertionSortRange<T>(items, 0, items.Length - 1, (x, y) => x.CompareTo(y));
		}
		public static void InsertionSort<T>(List<T> items) where T : IComparable
		{
			T[] array = items.ToArray();
			InsertionSort<T>(array);
			items.Clear();
			items.AddRange(array);
		}
		public static void InsertionSort<T>(List<T> items, Comparison<T> comparison)
		{
			T[] array = items.ToArray();
			InsertionSortRange<T>(array, 0, array.Length - 1, comparison);
			items.Clear();
			items.AddRange(array);
		}
		/// <summary>
		/// Sorts items[low..high] inclusive; for an empty or one-element range the loop does not
		/// run. When an item is smaller than the one before it, larger items shift up one slot at a
		/// time until val's place is found.
		/// </summary>
		private static void InsertionSortRange<T>(T[] items, int low, int high, Comparison<T> comparison)
		{
			for (int i = low + 1; i <= high; i++)
			{
				if (comparison(items[i - 1], items[i]) > 0)
				{
					T val = items[i];
					int index = i - 1;
					items[i] = items[index];
					for (; index > low && comparison(items[index - 1], val) > 0; index--)
					{
						items[index] = items[index - 1];
					}
					items[index] = val;
				}
			}
		}
		/// <summary>
		/// Null or empty arrays are left untouched.
		/// </summary>
		public static void Sort(IComparable[] items)
		{
			if (items != null && items.Length != 0)
			{
				QuickSort<IComparable>(items, 0, items.Length - 1, (x, y) => x.CompareTo(y));
			}
		}
		public static void Sort<T>(T[] items) where T : IComparable
		{
			if (items != null && items.Length != 0)
			{
				QuickSort<T>(items, 0, items.Length - 1, new Comparison<T>((x, y) => x.CompareTo(y)));
			}
		}
		public static void Sort<T>(T[] items, Comparison<T> comparison)
		{
			if (items != null && items.Length != 0)
			{
				QuickSort<T>(items, 0, items.Length - 1, comparison);
			}
		}
		public static void Sort<T>(List<T> items) where T : IComparable
		{
			T[] array = items.ToArray();
			Sort<T>(array);
			items.Clear();
			items.AddRange(array);
		}
		public static void Sort<T>(List<T> items, Comparison<T> comparison)
		{
			T[] array = items.ToArray();
			Sort<T>(array, comparison);
			items.Clear();
			items.AddRange(array);
		}
		/// <summary>
		/// Moves the middle element to low as the pivot, then sweeps inward from both ends,
		/// swapping pairs that sit on the wrong side. It finally puts the pivot at left-1 and
		/// returns that index. Example: [3,1,2] gives pivot 1 and array [1,3,2]; right falls to 0,
		/// so the pivot index is 0.
		/// </summary>
		private static int Partition<T>(T[] items, int low, int high, Comparison<T> comparison)
		{
			int left = low + 1;
			int right = high;
			int middle = (low + high) / 2;
			T pivot = items[middle];
			items[middle] = items[low];
			items[low] = pivot;
			while (left <= right)
			{
				while (right >= left && comparison(items[right], pivot) > 0)
				{
					right--;
				}
				while (left <= right && comparison(items[left], pivot) < 0)
				{
					left++;
				}
				if (left <= right)
				{
					T swap = items[left];
					items[left] = items[right];
					items[right] = swap;
					right--;
					left++;
				}
			}
			int pivotIndex = left - 1;
			items[low] = items[pivotIndex];
			items[pivotIndex] = pivot;
			return pivotIndex;
		}
		private static void QuickSort<T>(T[] items, int low, int high, Comparison<T> comparison)
		{
			int[] stack = new int[100];
			int top = -1;
			if (high - low >= 0)
			{
				stack[++top] = low;
				stack[++top] = high;
			}
			while (top >= 0)
			{
				int last = stack[top--];
				int first = stack[top--];
				int pivotIndex = Partition<T>(items, first, last, comparison);
				int leftCount = pivotIndex - first;
				int rightCount = last - pivotIndex;
				// Both sides are pushed, but the smaller one goes on top, so it is popped and
				// partitioned next. A side with no elements is never pushed.
				if (rightCount < leftCount)
				{
					if (leftCount > 0)
					{
						stack[++top] = first;
						stack[++top] = pivotIndex - 1;
					}
					if (rightCount > 0)
					{
						stack[++top] = pivotIndex + 1;
						stack[++top] = last;
					}
				}
				else
				{
					if (rightCount > 0)
					{
						stack[++top] = pivotIndex + 1;
						stack[++top] = last;
					}
					if (leftCount > 0)
					{
						stack[++top] = first;
						stack[++top] = pivotIndex - 1;
					}
				}
			}
		}
	}
}
