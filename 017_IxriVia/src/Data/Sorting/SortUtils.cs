/*
 * Finds the wanted-th largest value (1-based) among list[0..max], with max as the last index, by
 * repeatedly partitioning the range in place so values at least the pivot move left and narrowing
 * to the side that holds the rank; the buffer is left reordered.
 */
namespace IxriVia.Data.Sorting
{
    public static class SortUtils
    {
        public unsafe static float QuickSelect(float* list, int max, int wanted)
        {
            int left = 0;

            while (left < max)
            {
                float pivot_val = list[left];
                int pivot_pos = left;
                int right = max;

                while (true)
                {
                    while (list[pivot_pos] > pivot_val)
                        pivot_pos++;

                    while (list[right] < pivot_val)
                        right--;

                    if (pivot_pos >= right)
                        break;

                    float tmp = list[pivot_pos];
                    list[pivot_pos] = list[right];
                    list[right] = tmp;

                    pivot_pos++;
                    right--;
                }

                int pivnew = right;
                int count = pivnew - left + 1;

                // count is the size of the left part; for {3,1,2}, max 2, wanted 1, pivot 3 stops
                // right at 0, count is 1, max becomes 0 and list[0] = 3 is returned.
                if (wanted <= count)
                    max = pivnew;
                else
                {
                    left = pivnew + 1;
                    wanted -= count;
                }
            }

            return list[left];

        }
    }
}
