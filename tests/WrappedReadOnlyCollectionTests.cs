/*
 * Checks that a WrappedReadOnlyCollection mirrors its source ObservableCollection through a
 * converter as the source changes. The changes tested are inserts, removes, replacements, single
 * and multi-item moves, and clears. After Dispose the wrapper is empty and ignores later changes.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xunit;

namespace NationalInstruments.VeriStand.CommonUI.Tests
{
    public class WrappedReadOnlyCollectionTests
    {
        [Fact]
        public void FollowsEveryChangeOfTheContainedCollection()
        {
            var source = new ObservableCollection<int> { 1, 2, 3 };
            var wrapped = WrappedReadOnlyCollection<string, int>.CreateInstance(source, n => "#" + n);
            Assert.Equal(new[] { "#1", "#2", "#3" }, wrapped);

            // Traced: inserting gives 1,9,2,3, removing index 0 gives 9,2,3, and replacing index 2
            // gives 9,2,7.
            source.Insert(1, 9);
            source.RemoveAt(0);
            source[2] = 7;
            Assert.Equal(new[] { "#9", "#2", "#7" }, wrapped);

            // Moving index 2 to 0 gives 7,9,2, and the move back restores 9,2,7.
            source.Move(2, 0);
            Assert.Equal(new[] { "#7", "#9", "#2" }, wrapped);
            source.Move(0, 2);
            Assert.Equal(new[] { "#9", "#2", "#7" }, wrapped);

            source.Clear();
            Assert.Empty(wrapped);

            source.Add(4);
            // Dispose empties the wrapper even though the source holds 4. The Add(5) after it is
            // not followed.
            wrapped.Dispose();
            Assert.Empty(wrapped);
            source.Add(5);
            Assert.Empty(wrapped);
        }

        /// <summary>Reports a move of several adjacent items as one change.</summary>
        private class RangeMovingCollection : ObservableCollection<int>
        {
            /// <summary>
            /// Works on Items directly, so no event fires for each step, and then raises a single
            /// Move event. Remove(m) removes by value, so values must be distinct. newIndex counts
            /// positions after the moved items are taken out. Inserting them in reverse at that
            /// index keeps their order.
            /// </summary>
            public void MoveRange(int oldIndex, int count, int newIndex)
            {
                var moved = this.Items.Skip(oldIndex).Take(count).ToList();
                moved.ForEach(m => this.Items.Remove(m));
                moved.Reverse();
                moved.ForEach(m => this.Items.Insert(newIndex, m));
                moved.Reverse();
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, moved, newIndex, oldIndex));
            }
        }

        [Fact]
        public void FollowsAMoveOfSeveralItemsBothWays()
        {
            var source = new RangeMovingCollection { 1, 2, 3, 4, 5, 6 };
            var wrapped = WrappedReadOnlyCollection<string, int>.CreateInstance(source, n => "#" + n);

            // Taking 3 and 4 out leaves 1,2,3,6. Inserting them at 1 gives 1,4,5,2,3,6.
            source.MoveRange(3, 2, 1);
            Assert.Equal(new[] { 1, 4, 5, 2, 3, 6 }, source);
            Assert.Equal(source.Select(n => "#" + n), wrapped);

            // Taking 1 and 4 out leaves 5,2,3,6. Inserting them at 2 gives 5,2,1,4,3,6, a move to
            // a later place.
            source.MoveRange(0, 2, 2);
            Assert.Equal(new[] { 5, 2, 1, 4, 3, 6 }, source);
            Assert.Equal(source.Select(n => "#" + n), wrapped);
        }
    }
}
