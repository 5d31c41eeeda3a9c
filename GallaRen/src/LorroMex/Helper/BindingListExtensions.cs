using System;
using System.ComponentModel;

namespace LorroMex.Helper
{
    public static class BindingListExtensions
    {
        public static void MoveItemTowardsBeginning<T>(this BindingList<T> list, T item)
        {
            if (item == null) return;

            // Hole aktuelle Index des Items
            int i = list.IndexOf(item);

            // Wenn es schon am Anfang ist, tue nichts
            if (i <= 0) return;

            // Item entfernen und einen Index früher einfügen
            list.RemoveAt(i);
            // An index of -1 (item not in the list) is also caught by the i <= 0 check above.
            // RemoveAt followed by Insert raises two ListChanged events: a removal, then an
            // addition.
            list.Insert(i - 1, item);
        }

        public static void MoveItemTowardsEnd<T>(this BindingList<T> list, T item)
        {
            if (item == null) return;

            // Hole aktuelle Index des Items
            int i = list.IndexOf(item);

            // Wenn es nicht enthalten oder schon am Ende ist, tue nichts
            if (i < 0 || i >= (list.Count - 1)) return;

            // Item entfernen und einen Index höher einfügen
            list.RemoveAt(i);
            // Like the move towards the beginning, this shows up as a removal and an insertion in
            // bound views.
            list.Insert(i + 1, item);
        }
    }
}
