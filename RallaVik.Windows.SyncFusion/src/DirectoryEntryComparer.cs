using System;
using System.Collections;
using RallaVik.Data;

namespace RallaVik.Windows.SyncFusion {
    /// <summary>
    /// Orders directory entries for the ServerFileDialog grid: directories before files, then by
    /// the column and direction of the sort order, then by name.
    /// </summary>
    internal class DirectoryEntryComparer : IComparer {
        private readonly GridSortOrder order;

        public DirectoryEntryComparer(GridSortOrder order) {
            this.order = order;
        }

        public int Compare(object x, object y) {
            IDirectoryEntry a = (IDirectoryEntry) x;
            IDirectoryEntry b = (IDirectoryEntry) y;
            // Directories always come before files, whatever the column or direction; the
            // descending flip below never reverses this.
            if (a.Directory != b.Directory) {
                return a.Directory ? -1 : 1;
            }

            // Names that differ only in case compare equal.
            int byName = string.Compare(a.FileName, b.FileName, StringComparison.OrdinalIgnoreCase);
            int result;
            switch (order) {
                case GridSortOrder.FileAscending:
                case GridSortOrder.FileDescending:
                    result = byName;
                    break;
                case GridSortOrder.ReadOnlyAscending:
                case GridSortOrder.ReadOnlyDescending:
                    result = a.ReadOnly.CompareTo(b.ReadOnly);
                    break;
                case GridSortOrder.DateModifiedAscending:
                case GridSortOrder.DateModifiedDescending:
                    result = a.ModificationTime.CompareTo(b.ModificationTime);
                    break;
                case GridSortOrder.SizeAscending:
                case GridSortOrder.SizeDescending:
                    result = a.FileSize.CompareTo(b.FileSize);
                    break;
                // An unlisted order sorts ascending by name and is never reversed.
                default:
                    return byName;
            }

            if (order == GridSortOrder.FileDescending || order == GridSortOrder.ReadOnlyDescending ||
                order == GridSortOrder.DateModifiedDescending || order == GridSortOrder.SizeDescending) {
                result = -result;
            }
            // Ties in the sort column fall back to ascending name, even in descending orders.
            return result != 0 ? result : byName;
        }
    }
}
