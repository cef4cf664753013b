using System;
using System.Windows.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// <see cref="System.ComponentModel.ICollectionView"/> wrapper class to enable ascending and descending sorting
    /// with multiple <see cref="System.ComponentModel.SortDescription"/>'s and grouping via
    /// multiple <see cref="System.Windows.Data.PropertyGroupDescription"/>'s
    /// </summary>
    public class SortingGrouping
    {
        /// <summary>
        /// Each list mirrors the view's collection of the same kind entry for entry, so position i
        /// here is position i there. The remove methods rely on this to delete from the view by
        /// index, so the view's descriptions must only be changed through this class.
        /// </summary>
        private List<SortGroupDescriptionData> sortDescriptions = new List<SortGroupDescriptionData>();
        private List<SortGroupDescriptionData> groupDescriptions = new List<SortGroupDescriptionData>();

        /// <summary>
        /// The sort direction to use when creating the next sort description
        /// </summary>
        public ListSortDirection SortAscDesc { get; set; }

        private ICollectionView view;

        /// <summary>
        /// The view of the column that should be sorted
        /// </summary>
        public ICollectionView View
        {
            get { return view; }
            set
            {
                // Assigning the same view again neither clears nor reapplies anything.
                if (view != value)
                {
                    view = value;
                    if (view != null)
                    {
                        if (view.GroupDescriptions != null)
                        {
                            // Clearing first keeps the reapplied entries from doubling up with
                            // ones the view already had. Descriptions set on the view by other
                            // code are discarded.
                            view.GroupDescriptions.Clear();
                        }

                        if (view.SortDescriptions != null)
                        {
                            view.SortDescriptions.Clear();
                        }
                    }

                    ApplyCurrentFilters();
                }
            }
        }

        public SortingGrouping()
        {
        }

        /// <summary>
        /// Removes the sort description with the specified type 
        /// </summary>
        /// <param name="type">
        /// The type of the <see cref="#SortGroupDescriptionData#Name"/> to remove
        /// </param>
        public void RemoveSortDescription(string type)
        {
            int index = -1;
            int current = 0;
            // Only the first entry whose name matches is removed. The == comparison is
            // case-sensitive. If no name matches, nothing changes.
            foreach (SortGroupDescriptionData d in sortDescriptions)
            {
                if (d.Name == type)
                {
                    index = current;
                    break;
                }

                current++;
            }

            if (index >= 0)
            {
                sortDescriptions.RemoveAt(index);

                if (view != null && view.SortDescriptions != null)
                {
                    // The same index is valid here only because both collections are kept in the
                    // same order.
                    view.SortDescriptions.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Removes the group description with the specified type 
        /// </summary>
        /// <param name="type">
        /// The type of the <see cref="#SortGroupDescriptionData#Name"/> to remove
        /// </param>
        public void RemoveGroupDescription(string type)
        {
            int index = -1;
            int current = 0;
            foreach (SortGroupDescriptionData d in groupDescriptions)
            {
                if (d.Name == type)
                {
                    index = current;
                    break;
                }

                current++;
            }

            if (index >= 0)
            {
                groupDescriptions.RemoveAt(index);

                if (view != null && view.GroupDescriptions != null)
                {
                    view.GroupDescriptions.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Creates a new <see cref="System.Windows.Data.PropertyGroupDescription"/> and inserts it at the 
        /// collections' end or after the specified index.
        /// </summary>
        /// <param name="type">The title of the type the group is based on</param>
        /// <param name="index">If index is &lt; 0 the group description is added, otherwise it is insterted at the specified index</param>
        public void CreateGroupDescription(string type, int index)
        {
            // Removing by name first means each property appears at most once. The index then
            // counts positions after that removal.
            RemoveGroupDescription(type);

            PropertyGroupDescription group = new PropertyGroupDescription(type);
            // The direction stored for a group is never read back when groups are reapplied.
            SortGroupDescriptionData sortGroupDescriptiondata = new SortGroupDescriptionData(type, SortAscDesc);
            // An index past the end appends. With 3 entries, an index of 5 appends, and an index
            // of 3 inserts at the end, which has the same result.
            if (index < 0 || groupDescriptions.Count < index)
            {
                groupDescriptions.Add(sortGroupDescriptiondata);
                if (view != null && view.GroupDescriptions != null)
                {
                    view.GroupDescriptions.Add(group);
                }
            }
            else
            {
                groupDescriptions.Insert(index, sortGroupDescriptiondata);
                if (view != null && view.GroupDescriptions != null)
                {
                    view.GroupDescriptions.Insert(index, group);
                }
            }
        }

        /// <summary>
        /// Creates a new <see cref="System.ComponentModel.SortDescription"/> and inserts it at the 
        /// collections' end or after the specified index.
        /// </summary>
        /// <param name="type">The title of the type the sort is based on</param>
        /// <param name="index">If index is &lt; 0 the sort description is added, otherwise it is insterted at the specified index</param>
        public void CreateSortDescription(string type, int index)
        {
            RemoveSortDescription(type);

            SortDescription sortDesc = new SortDescription(type, SortAscDesc);
            // The direction is fixed when the entry is created, so later changes to SortAscDesc
            // leave existing entries as they are.
            SortGroupDescriptionData sortGroupDescriptiondata = new SortGroupDescriptionData(type, SortAscDesc);
            if (index < 0 || sortDescriptions.Count < index)
            {
                sortDescriptions.Add(sortGroupDescriptiondata);
                if (view != null && view.SortDescriptions != null)
                {
                    view.SortDescriptions.Add(sortDesc);
                }
            }
            else
            {
                sortDescriptions.Insert(index, sortGroupDescriptiondata);
                if (view != null && view.SortDescriptions != null)
                {
                    view.SortDescriptions.Insert(index, sortDesc);
                }
            }
        }

        /// <summary>
        /// Toggles the value of the sorting direction <see cref="#SortAscDesc"/>.
        /// </summary>
        public void ChangeSortingDirection()
        {
            // Only descriptions created after this call use the new direction.
            if (SortAscDesc == ListSortDirection.Ascending)
            {
                SortAscDesc = ListSortDirection.Descending;
            }
            else
            {
                SortAscDesc = ListSortDirection.Ascending;
            }
        }

        private void ApplyCurrentFilters()
        {
            if (view != null)
            {
                // Groups go in before sorts, and each keeps its stored order, which restores the
                // index correspondence with the lists.
                foreach (SortGroupDescriptionData d in groupDescriptions)
                {
                    view.GroupDescriptions.Add(new PropertyGroupDescription(d.Name));
                }

                foreach (SortGroupDescriptionData d in sortDescriptions)
                {
                    view.SortDescriptions.Add(new SortDescription(d.Name, d.Direction));
                }
            }
        }
    }

    /// <summary>
    /// Holds the name and direction of a property
    /// </summary>
    public class SortGroupDescriptionData
    {
        /// <summary>
        /// direction
        /// </summary>
        public ListSortDirection Direction { get; private set; }

        /// <summary>
        /// name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Initializes the <see cref="#Direction"/> and <see cref="#Name"/>
        /// </summary>
        public SortGroupDescriptionData(string name, ListSortDirection direction)
        {
            Direction = direction;
            Name = name;
        }
    }
}
