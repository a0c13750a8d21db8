/*
 * Checks the stored queues and lookup tables: alert histories saved and deleted one at a time or
 * all at once, pending diagnostics that are queued once per tag, tool and priority, the seeded
 * error codes, and the mapping from serial numbers and device names to service tags.
 */
using System.Collections.Generic;
using System.Linq;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;
using static Torritix.Services.Ph.Ome.Persistence.Tests.TestData;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class QueueTests
    {
        [Fact]
        public void AlertHistoriesAreSavedAndDeleted()
        {
            List<AlertHistory> histories = new List<AlertHistory> { new AlertHistory(), new AlertHistory(), new AlertHistory() };
            // The histories are saved in one call. Their ids, read after the save, are what the
            // store is then searched for.
            Store.UpdateAlertHistories(histories);
            Assert.All(histories, h => Assert.Contains(Store.Get<AlertHistory>(), s => s.Id == h.Id));

            // Only the first history is deleted, and the second must remain.
            Store.DeleteAlertHistories(histories.Take(1).ToList());
            Assert.DoesNotContain(Store.Get<AlertHistory>(), s => s.Id == histories[0].Id);
            Assert.Contains(Store.Get<AlertHistory>(), s => s.Id == histories[1].Id);

            Store.DeleteAllAlertHistories();
            // Deleting all alert histories must leave the table empty, not only the rows made
            // here.
            Assert.Equal(0, Store.Count<AlertHistory>());
        }

        [Fact]
        public void PendingDiagnosticsAreQueuedOnceListedAndDeleted()
        {
            string tool = TestData.Unique("Tool");
            string tag = TestData.Unique("ST");
            Store.SavePendingDiagnostic(tag, tool, 1);
            // Saving the same tag, tool and priority a second time must not add a second entry.
            // The same pair with priority 2 is a separate entry.
            Store.SavePendingDiagnostic(tag, tool, 1);
            Store.SavePendingDiagnostic(tag, tool, 2);

            PendingDiagnostics pending = Assert.Single(Store.GetPendingDiagnosticQueue(tool, 1));
            Assert.Equal((tag, tool, 1), (pending.ServiceTag, pending.DiagnosticTool, pending.Priority));

            // Deleting the priority 1 entry must leave the priority 2 entry in place.
            Store.DeleteProcessedDiagnostic(tag, tool, 1);
            Assert.Empty(Store.GetPendingDiagnosticQueue(tool, 1));
            Assert.Single(Store.GetPendingDiagnosticQueue(tool, 2));
        }

        [Fact]
        public void ErrorCodesOfTheDataFileAreFound()
        {
            // SA-0002 is one of the seeded error codes. An unknown or empty code gives null.
            Assert.Equal("SA-0002", Store.GetCollectionValidationStatus("SA-0002").ErrorCode);
            Assert.Null(Store.GetCollectionValidationStatus("SA-9999"));
            Assert.Null(Store.GetCollectionValidationStatus(string.Empty));
        }

        [Fact]
        public void SerialNumbersAndDeviceNamesGiveTheirServiceTag()
        {
            SerialNumberServiceTagMapper mapper = Store.Update(new SerialNumberServiceTagMapper { SerialNumber = TestData.Unique("SN"), ServiceTag = TestData.Unique("ST"), DeviceName = TestData.Unique("host") });

            Assert.Equal(mapper.ServiceTag, Store.GetSerialNumberServicetagMapper(mapper.SerialNumber).ServiceTag);
            Assert.Equal(mapper.ServiceTag, Store.GetServiceTagByDeviceName(mapper.DeviceName));
            // An unknown device name or a null name gives an empty string rather than null.
            Assert.Equal(string.Empty, Store.GetServiceTagByDeviceName(TestData.Unique("host")));
            Assert.Equal(string.Empty, Store.GetServiceTagByDeviceName(null));
        }
    }
}
