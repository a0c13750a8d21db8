/*
 * Checks the shared store end to end: two updates under one fresh key must leave a single row with
 * the later value, deleting it must restore the count, and truncating the mapper table must empty
 * it.
 */
using System.Linq;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class StoreTests
    {
        [Fact]
        public void ObjectsAreAddedReplacedCountedDeletedAndTruncated()
        {
            PersistenceManager store = TestData.Store;
            string key = TestData.Unique("Key");
            // Counts are checked against this baseline because the shared store may already hold
            // rows.
            int count = store.Count<AppSettings>();

            store.Update(new AppSettings { Key = key, Value = "first" });
            store.Update(new AppSettings { Key = key, Value = "second" });
            Assert.Equal(count + 1, store.Count<AppSettings>());
            AppSettings setting = Assert.Single(store.Get<AppSettings>(), s => s.Key == key);
            Assert.Equal("second", setting.Value);

            store.Delete(setting);
            Assert.Equal(count, store.Count<AppSettings>());
            Assert.DoesNotContain(store.Get<AppSettings>(), s => s.Key == key);

            store.Update(new SerialNumberServiceTagMapper { SerialNumber = TestData.Unique("SN") });
            // The table is named here by a string, not by the row type.
            store.Truncate("SerialNumberServiceTagMapper");
            Assert.Equal(0, store.Count<SerialNumberServiceTagMapper>());
        }
    }
}
