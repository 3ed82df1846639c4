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
        public void ShiftFrom(int value, int delta)
        {
            lock (syncRoot)
            {
                int index = this.FindInsertionIndex(value);
                if (index != -1)
                {
                    for (int i = index; i < items.Count; i++)
                        items[i] += delta;
                }
            }
        }

        /// <summary>
        /// Removes all values within the given inclusive range.
        /// </summary>
        public void RemoveLineRange(int startLine, int endLine)
        {
            lock (syncRoot)
            {
                if (startLine <= endLine)
                    items.RemoveAll(delegate(int line) { return (line >= startLine && line <= endLine); });
            }
        }
    }
}
