/*
 * Checks how device models are chosen and found. An asset's model is picked from its OS name,
 * model text, iDRAC flag and device type; models and types are found by name; and device
 * properties are reached through model and asset mappings.
 */
using System.Linq;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;
using static Torritix.Services.Ph.Ome.Persistence.Tests.TestData;
using SharedDeviceType = Torritix.Services.PHome.SharedLibrary.DeviceType;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class DeviceModelTests
    {
        /// <summary>
        /// Wraps GetDeviceModelForAsset with an overview that carries only the model text, and
        /// turns the result into its name, or null when no model matches.
        /// </summary>
        private static string ModelFor(string osName, string model, bool isIDrac = false, SharedDeviceType deviceType = SharedDeviceType.SERVER)
        {
            DeviceModel deviceModel = Store.GetDeviceModelForAsset(osName, new AssetOverview { Model = model }, isIDrac, deviceType);
            return deviceModel == null ? null : deviceModel.Name;
        }

        [Fact]
        public void EachKindOfDeviceGetsItsSeededModel()
        {
            // Switches and storage are chosen from the device type and model text alone, without
            // an OS name. PowerEdge chassis models map to CMC.
            Assert.Equal("DELLNETWORKING", ModelFor(null, "N3048", false, SharedDeviceType.NETWORKINGSWITCH));
            Assert.Equal("MDSERIES", ModelFor(null, "MD3820i", false, SharedDeviceType.STORAGE));
            Assert.Equal("EQUALLOGIC", ModelFor(null, "EqualLogic PS6210", false, SharedDeviceType.STORAGE));
            Assert.Equal("COMPELLENT", ModelFor(null, "SCV2000", false, SharedDeviceType.STORAGE));
            Assert.Equal("CMC", ModelFor(null, "PowerEdge M1000e"));
            Assert.Equal("CMC", ModelFor(null, "PowerEdge VRTX"));
            Assert.Equal("CMC", ModelFor(null, "PowerEdge FX2s"));
            Assert.Equal("IDRAC7", ModelFor("Microsoft Windows Server 2019", "PowerEdge R740", true));
            Assert.Equal("WINDOWS", ModelFor("Microsoft Windows Server 2019", "PowerEdge R740"));
            Assert.Equal("VM", ModelFor("VMware ESXi 7.0", "PowerEdge R740"));
            Assert.Equal("LINUX", ModelFor("Red Hat Enterprise Linux 8", "PowerEdge R740"));
            Assert.Null(ModelFor(null, "PowerEdge R740"));
        }

        [Fact]
        public void ModelsAndTypesAreFoundByNameAndByTheirAssets()
        {
            // Both lookups match names regardless of case. The SERVER check reads the type's Name,
            // while the storage check reads its Description, Storage.
            Assert.Equal("SERVER", Store.FindDevicModelByName("linux").DeviceType.Name);
            Assert.Equal("Storage", Store.FindDevicTypeByName("storage").Description);

            string model = TestData.Unique("Model");
            Asset asset = TestData.NewAsset("LINUX", model);
            DeviceModel linux = Store.FindDevicModelByName("LINUX");
            Assert.Contains(asset.AssetOverview.ServiceTag, Store.GetServiceTagsForDeviceModel(linux));
            // The asset's model text, given in lower case, still leads to the LINUX device model.
            Assert.Equal("LINUX", Store.GetDeviceModelForModelName(model.ToLower()).Name);
            Assert.Equal("LINUX", Store.GetDeviceModelForAssetOverview(asset.AssetOverview).Name);
            Assert.Contains(Store.GetAssetsForDeviceModel("linux"), a => a.AssetID == asset.AssetID);
        }

        [Fact]
        public void PropertiesAreFoundForDeviceModelsAndAssets()
        {
            // A fresh device model with its own property mapping, and an asset with a separate
            // one, let each lookup be checked against a known property id.
            DeviceModel deviceModel = Store.Update(new DeviceModel { Name = TestData.Unique("MODEL"), DeviceType = Store.FindDevicTypeByName("SERVER") });
            DeviceProperties modelProperty = Store.Update(new DeviceProperties());
            Store.Update(new DeviceModelPropertiesMapper { DeviceModel = deviceModel, DeviceProperty = modelProperty });
            Asset asset = TestData.NewAsset("WINDOWS");
            DeviceProperties assetProperty = Store.Update(new DeviceProperties());
            Store.Update(new AssetPropertiesMapper { Asset = asset, DeviceProperty = assetProperty });

            // A DeviceProperties created with no values set is expected to be found under the
            // WSMAN_PORT name together with its id.
            Assert.Equal(modelProperty.DevicePropertyID, Store.FindDeviceProperty("WSMAN_PORT", modelProperty.DevicePropertyID.ToString()).DevicePropertyID);
            Assert.Equal(modelProperty.DevicePropertyID, Store.FindDevicePropertyMapper(deviceModel.Name).DeviceProperty.DevicePropertyID);
            Assert.Equal(modelProperty.DevicePropertyID, Store.GetDeviceModelProperty(deviceModel, "WSMAN_PORT").DevicePropertyID);
            Assert.Equal(asset.AssetID, Store.FindAssetPropertyMapper(asset.AssetID.ToString()).Asset.AssetID);
            Assert.Equal(assetProperty.DevicePropertyID, Store.GetAssetProperty(asset, "WSMAN_PORT").DevicePropertyID);
            // A new asset with no property mapping gives null, not an exception.
            Assert.Null(Store.GetAssetProperty(TestData.NewAsset("WINDOWS"), "WSMAN_PORT"));
        }
    }
}
