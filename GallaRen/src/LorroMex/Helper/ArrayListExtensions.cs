/*
 * Extension helpers for ArrayList: a two-way merge of lists already sorted by a caller-supplied
 * comparison, plus small utilities for bulk adding and joining items into text. The merge walks
 * both lists with enumerators, and a null from GetNextItem or GetNextValidItem marks that side as
 * used up. Entries of the second list can be filtered out and equal pairs resolved by a selector.
 * The merged result is written back into the receiving list, which is both changed and returned.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LorroMex.Helper
{
    public static class ArrayListExtensions
    {
        /// <summary>
        /// Merges the sorted lists by comparison, without filtering the entries to merge.
        /// </summary>
        /// <param name="receivingList"></param>
        /// <param name="listToMerge"></param>
        /// <param name="compare"></param>
        /// <returns>The merged list</returns>
        public static ArrayList MergeSortedLists(this ArrayList receivingList, ArrayList listToMerge, CompareDelegate compare)
        {
            // Passes no filter and no selector, so every entry of listToMerge is considered and on
            // a tie the receiving list's item is kept.
            return MergeSortedLists(receivingList, listToMerge, null, compare, null);
        }

        /// <summary>
        /// Both lists must be sorted ascending by compare, where a negative result puts the first
        /// argument first; the filter applies only to listToMerge, never to receivingList.
        /// </summary>
        public static ArrayList MergeSortedLists(this ArrayList receivingList, ArrayList listToMerge, FilterDelegate shouldEntryBeUsed, CompareDelegate compare, SelectEqualItemDelegate selectEqualItem)
        {

            // Nix zu tun?
            if (listToMerge == null || listToMerge.Count == 0) return receivingList;

            // Results go into a separate list because receivingList is still being enumerated; it
            // is cleared and refilled only after the loop.
            ArrayList mergedList = new ArrayList();
            IEnumerator entryEnum = receivingList.GetEnumerator();
            IEnumerator ilistEnum = listToMerge.GetEnumerator();

            object item1 = GetNextItem(entryEnum);
            object item2 = GetNextValidItem(ilistEnum, shouldEntryBeUsed);
            object insertItem = null;
            while (item1 != null || item2 != null)
            {
                if (item1 == null)
                {
                    insertItem = item2;
                    item2 = GetNextValidItem(ilistEnum, shouldEntryBeUsed);
                }
                else if (item2 == null)
                {
                    insertItem = item1;
                    item1 = GetNextItem(entryEnum);
                }
                else
                {
                    int result = compare.Invoke(item1, item2);
                    // On a tie both sides advance, so only one of the pair is emitted; if the
                    // selector returns null, nothing is added this round.
                    if (result == 0)
                    {
                        if (selectEqualItem != null)
                            insertItem = selectEqualItem.Invoke(item1, item2);
                        else
                            insertItem = item1;

                        item1 = GetNextItem(entryEnum);
                        item2 = GetNextValidItem(ilistEnum, shouldEntryBeUsed);
                    }
                    else if (result < 0)
                    {
                        insertItem = item1;
                        item1 = GetNextItem(entryEnum);
                    }
                    else
                    {
                        insertItem = item2;
                        item2 = GetNextValidItem(ilistEnum, shouldEntryBeUsed);
                    }
                }

                // An item equal to the last one added is skipped, which also collapses duplicates
                // inside either list. Example: receiving [1, 3, 3] merged with [2, 3] gives [1, 2,
                // 3].
                if (insertItem != null && (mergedList.Count == 0 || compare.Invoke(mergedList[mergedList.Count - 1], insertItem) != 0))
                {
                    mergedList.Add(insertItem);
                }
            }

            receivingList.Clear();
            receivingList.AddRange(mergedList);

            return receivingList;
        }

        /// <summary>
        /// MergeSortedLists helper. Gets the next item from the enumeration, checks if it should be used
        /// </summary>
        /// <param name="listEnum"></param>
        /// <param name="shouldEntryBeUsed"></param>
        /// <returns></returns>
        static object GetNextValidItem(IEnumerator listEnum, FilterDelegate shouldEntryBeUsed)
        {
            // Gespeicherten holen
            object item = GetNextItem(listEnum);
            // Keeps reading until the filter accepts an item or the enumerator runs out; with no
            // filter the very next item is returned.
            while (item != null && shouldEntryBeUsed != null && !shouldEntryBeUsed(item))
            {
                item = GetNextItem(listEnum);
            }

            return item;
        }


        /// <summary>
        /// MergeSortedLists helper. Wraps the .MoveNext and .Current logic
        /// </summary>
        /// <param name="enumerator"></param>
        /// <returns></returns>
        static object GetNextItem(IEnumerator enumerator)
        {
            if (enumerator.MoveNext())
            {
                return enumerator.Current;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Adds all inputted objects
        /// </summary>
        /// <param name="list"></param>
        /// <param name="items"></param>
        public static void AddMany(this ArrayList list, params object[] items)
        {
            foreach (var item in items)
                list.Add(item);
        }

        /// <summary>
        /// DEBUG: Converts a list of elements to their string representation
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string ConvertToString(this ArrayList list)
        {
            // Items are joined with ", " and an empty list yields an empty string.
            string listStr = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                    listStr += ", ";
                listStr += list[i].ToString();
            }

            return listStr;
        }
    }
}
