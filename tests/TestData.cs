using System;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    /// <summary>
    /// Stores the rows that the tests work on, each under keys of its own.
    /// </summary>
    public static class TestData
    {
        /// <summary>
        /// Gets the store that the program starts.
        /// </summary>
        public static PersistenceManager Store
        {
            // Every test uses this one singleton and its database file, which is why parallel test
            // runs are turned off.
            get { return PersistenceManager.GetInstance(); }
        }

        /// <summary>
        /// Makes a key that no other test or run uses.
        /// </summary>
        public static string Unique(string prefix)
        {
            // This takes ten hex digits of a new GUID in upper case. For example, Unique("ST")
            // gives "ST" followed by ten characters, twelve in all.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
        }

        /// <summary>
        /// Stores a device of the seeded device model with its overview.
        /// </summary>
        public static Asset NewAsset(string deviceModelName, string model = "PowerEdge R740", Credential credentials = null)
        {
            // ServiceTag and IPAddress are unique per call, so repeated devices never share them.
            AssetOverview overview = Store.Update(new AssetOverview { ServiceTag = Unique("ST"), Model = model, DiagnosticStatus = "Collected", DeviceTypeDescription = "Server", DiagsToolType = "TSR", IPAddress = Unique("10.0.") });
            return Store.Update(new Asset { AssetOverview = overview, DeviceModel = Store.FindDevicModelByName(deviceModelName), Credentials = credentials });
        }

        /// <summary>
        /// Stores a device whose asset id is the id of its overview, as the group queries join them.
        /// </summary>
        public static Asset NewAlignedAsset(string deviceModelName)
        {
            Asset asset = NewAsset(deviceModelName);
            // Each pass adds a blank row to whichever table is behind, then stores a new pair. If
            // ids rise by one per insert, asset 5 with overview 7 becomes 7 and 8 after one pass,
            // then 9 and 9.
            while (asset.AssetID != asset.AssetOverview.Id)
            {
                if (asset.AssetID < asset.AssetOverview.Id)
                {
                    Store.Update(new Asset());
                }
                else
                {
                    Store.Update(new AssetOverview());
                }
                asset = NewAsset(deviceModelName);
            }
            return asset;
        }

        /// <summary>
        /// Stores a group holding the devices.
        /// </summary>
        public static GroupInformation NewGroup(params Asset[] assets)
        {
            // The unique name keeps the group apart from "Ungrouped devices" and from groups of
            // other tests.
            GroupInformation group = Store.Update(new GroupInformation { Name = Unique("Group"), Description = "Test group" });
            foreach (Asset asset in assets)
            {
                Store.Update(new GroupAssetMapper { Group = group, Asset = asset });
            }
            return group;
        }
    }
}
