/*
 * Checks the asset queries of the store: finding assets and their overviews by service tag, device
 * model, diagnostic tool and page; filling in missing device ids from console results; and the
 * answers for missing or unknown input. Each test creates its own rows through Store and the
 * TestData helpers, then reads them back through the query under test. The paging check is the
 * exception: it is computed from the row count of the whole table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Services.PHome.Objects.Persistable;
using Torritix.Services.PHome.Objects.Serviceable;
using Xunit;
using static Torritix.Services.Ph.Ome.Persistence.Tests.TestData;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class AssetTests
    {
        [Fact]
        public void AssetsAndOverviewsAreFoundByTagModelToolAndPage()
        {
            string model = TestData.Unique("Model");
            // This overview is created before the two assets and deleted at the end. The page
            // numbers are then worked out from the count after the delete, which shows that paging
            // counts the remaining rows rather than ids.
            AssetOverview deleted = Store.Update(new AssetOverview { ServiceTag = TestData.Unique("ST") });
            Asset first = TestData.NewAsset("WINDOWS", model);
            Asset second = TestData.NewAsset("WINDOWS", model);
            AssetOverview overview = first.AssetOverview;

            Assert.Equal(overview.Id, Store.GetAssetOverviewForServiceTag(overview.ServiceTag).Id);
            // Order is not part of the query's contract here, so ids are sorted before comparing.
            Assert.Equal(new[] { first.AssetOverview.Id, second.AssetOverview.Id }, Store.GetAssetOverviewForDeviceModel(model).Select(o => o.Id).OrderBy(id => id));
            Assert.Equal(first.AssetID, Store.GetAssetForAssetOverview(overview).AssetID);
            Asset found = Store.GetAssetForServiceTag(overview.ServiceTag);
            // A single tuple compares the asset id, the name of its device model and the tag of
            // its overview in one assertion.
            Assert.Equal((first.AssetID, "WINDOWS", overview.ServiceTag), (found.AssetID, found.DeviceModel.Name, found.AssetOverview.ServiceTag));

            // Both tags go in one comma-joined string. The result is a map keyed by each tag, and
            // assets built by NewAsset are expected to read as Collected.
            Dictionary<string, string> status = Store.GetCollectionStatus(overview.ServiceTag + "," + second.AssetOverview.ServiceTag);
            Assert.Equal(new[] { "Collected", "Collected" }, new[] { status[overview.ServiceTag], status[second.AssetOverview.ServiceTag] });

            Store.Delete(deleted);
            int count = Store.Count<AssetOverview>();
            // With one row per page, page count-1 is expected to hold the last row. So pages are
            // numbered from zero and follow insertion order: for a count of 50, pages 48 and 49
            // give the first and second asset's overviews.
            Assert.Equal(new[] { first.AssetOverview.Id, second.AssetOverview.Id }, new[] { count - 2, count - 1 }.SelectMany(page => Store.GetAssetOverview(1, page)).Select(o => o.Id));
        }

        [Fact]
        public void OverviewsWithoutTypeOrToolAreFoundAndByTool()
        {
            string tool = TestData.Unique("Tool");
            // One row has a tool but no device type description, and the other is the reverse.
            // Each row should show up in only the query for the field it lacks.
            AssetOverview noType = Store.Update(new AssetOverview { ServiceTag = TestData.Unique("ST"), DiagsToolType = tool });
            AssetOverview noTool = Store.Update(new AssetOverview { ServiceTag = TestData.Unique("ST"), DeviceTypeDescription = "Server" });

            Assert.Contains(Store.GetAssetWithEmptyDeviceTypeDescription(), o => o.Id == noType.Id);
            Assert.DoesNotContain(Store.GetAssetWithEmptyDeviceTypeDescription(), o => o.Id == noTool.Id);
            Assert.Contains(Store.GetAssetWithEmptyDiagsToolType(), o => o.Id == noTool.Id);
            // The tool is looked up in lower case and still matches, so matching ignores case.
            // Single requires that no other row carries this tool.
            Assert.Equal(noType.Id, Assert.Single(Store.GetAssetForDiagsTool(tool.ToLower())).Id);
        }

        [Fact]
        public void DevicesWithoutDeviceIdGetTheIdOfTheirTagOrAddress()
        {
            AssetOverview byTag = Store.Update(new AssetOverview { ServiceTag = TestData.Unique("ST") });
            AssetOverview byAddress = Store.Update(new AssetOverview { ServiceTag = TestData.Unique("ST"), IPAddress = TestData.Unique("10.1.") });
            AssetOverview unknown = Store.Update(new AssetOverview { ServiceTag = TestData.Unique("ST"), IPAddress = TestData.Unique("10.2.") });

            // One result carries only a service tag and the other only a Name equal to an address.
            // The third overview appears in neither, so its DeviceId is expected to stay null.
            Store.UpdateDevicesWithNullDeviceId(new List<PhoneHomeAssetsResult>
            {
                new PhoneHomeAssetsResult { ServiceTag = byTag.ServiceTag, DeviceId = "101" },
                new PhoneHomeAssetsResult { Name = byAddress.IPAddress, DeviceId = "102" }
            });

            Assert.Equal("101", Store.GetAssetOverviewForServiceTag(byTag.ServiceTag).DeviceId);
            Assert.Equal("102", Store.GetAssetOverviewForServiceTag(byAddress.ServiceTag).DeviceId);
            Assert.Null(Store.GetAssetOverviewForServiceTag(unknown.ServiceTag).DeviceId);
        }

        [Fact]
        public void MissingTagsAndModelsAreRefusedOrAnsweredNull()
        {
            // Assert.Throws needs the exact type, so a null or empty tag must raise a plain
            // Exception. An unknown tag and a null model instead give null.
            Assert.Throws<Exception>(() => Store.GetAssetOverviewForServiceTag(null));
            Assert.Throws<Exception>(() => Store.GetAssetOverviewForServiceTag(string.Empty));
            Assert.Null(Store.GetAssetOverviewForDeviceModel(null));
            Assert.Null(Store.GetAssetOverviewForServiceTag(TestData.Unique("ST")));
        }
    }
}
