using System.Collections.ObjectModel;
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

            source.Insert(1, 9);
            source.RemoveAt(0);
            source[2] = 7;
            Assert.Equal(new[] { "#9", "#2", "#7" }, wrapped);

            source.Move(2, 0);
            Assert.Equal(new[] { "#7", "#9", "#2" }, wrapped);
            source.Move(0, 2);
            Assert.Equal(new[] { "#9", "#2", "#7" }, wrapped);

            source.Clear();
            Assert.Empty(wrapped);

            source.Add(4);
            wrapped.Dispose();
            Assert.Empty(wrapped);
            source.Add(5);
            Assert.Empty(wrapped);
        }
    }
}
