namespace App.Editor
{
    /// <summary>
    /// Represents a sorted, mutable collection of line numbers.
    /// </summary>
    class LineOffsetList : SortedCollection<int>
    {
        /// <summary>
        /// Shifts every value from the position of the given value onward by the given delta.
        /// </summary>
        public void ShiftFrom(int value0, int delta0)
        {
            lock (syncRoot)
            {
                int index = this.FindInsertionIndex(value0);
                if (index != -1)
                {
                    for (int i = index; i < items.Count; i++)
                        items[i] += delta0;
                }
            }
        }

        /// <summary>
        /// Removes all values within the given inclusive range.
        /// </summary>
        public void RemoveLineRange(int value0, int value1)
        {
            lock (syncRoot)
            {
                if (value0 <= value1)
                    items.RemoveAll(delegate(int i) { return (i >= value0 && i <= value1); });
            }
        }
    }
}
