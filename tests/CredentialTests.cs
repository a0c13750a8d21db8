/*
 * Checks how credential rows are removed. Failure records more than a day old are dropped, custom
 * credentials are deleted for one asset or for every asset of a device model, and removing a
 * device takes its credentials, property rows, mappings and group credentials while its device
 * model stays.
 */
using System;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;
using static Torritix.Services.Ph.Ome.Persistence.Tests.TestData;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class CredentialTests
    {
        [Fact]
        public void FailuresADayOldAreDroppedAndNewerOnesFound()
        {
            string oldUser = TestData.Unique("old");
            string newUser = TestData.Unique("new");
            // The two timestamps, 25 and 23 hours old, sit on either side of the one-day cutoff.
            Store.Update(new CredentialFailure { UserName = oldUser, FailedTimeStamp = DateTime.Now.AddHours(-25) });
            Store.Update(new CredentialFailure { UserName = newUser, FailedTimeStamp = DateTime.Now.AddHours(-23) });

            Assert.Null(Store.GetCredentialFailedCount(null));
            // By this point the only lookup has been the null one, yet the 25-hour-old row must
            // already be gone from the table.
            Assert.DoesNotContain(Store.Get<CredentialFailure>(), f => f.UserName == oldUser);
            Assert.Null(Store.GetCredentialFailedCount(oldUser));
            Assert.Equal(newUser, Store.GetCredentialFailedCount(newUser).UserName);
        }

        [Fact]
        public void CustomCredentialsAreDeletedForAnAssetAndForADeviceModel()
        {
            Asset asset = TestData.NewAsset("WINDOWS", credentials: Store.Update(new Credential()));
            DeviceProperties property = Store.Update(new DeviceProperties());
            Store.Update(new AssetPropertiesMapper { Asset = asset, DeviceProperty = property });
            // The id is saved before the delete so the checks below do not depend on the asset
            // object after the delete has run.
            long credentialId = asset.Credentials.Id;

            // An empty string is the result expected when the delete succeeds.
            Assert.Equal(string.Empty, Store.DeleteCustomCredentials(asset));
            // The asset is read back from the store by its tag, so this checks the stored
            // reference and not the in-memory object.
            Assert.Null(Store.GetAssetForServiceTag(asset.AssetOverview.ServiceTag).Credentials);
            Assert.DoesNotContain(Store.Get<Credential>(), c => c.Id == credentialId);
            // Besides the credential, the asset's property mapping and the property row it pointed
            // to must also be removed.
            Assert.Null(Store.FindAssetPropertyMapper(asset.AssetID.ToString()));
            Assert.DoesNotContain(Store.Get<DeviceProperties>(), p => p.DevicePropertyID == property.DevicePropertyID);

            // A fresh device model keeps the check limited to the two assets created for it.
            DeviceModel deviceModel = Store.Update(new DeviceModel { Name = TestData.Unique("MODEL"), DeviceType = Store.FindDevicTypeByName("SERVER") });
            Asset first = TestData.NewAsset(deviceModel.Name, credentials: Store.Update(new Credential()));
            Asset second = TestData.NewAsset(deviceModel.Name, credentials: Store.Update(new Credential()));

            Assert.Equal(string.Empty, Store.DeleteCustomCredentials(deviceModel));
            Assert.All(Store.GetAssetsForDeviceModel(deviceModel.Name), a => Assert.Null(a.Credentials));
            // Only the credentials are removed: both assets of the model must still exist.
            Assert.Equal(2, Store.GetAssetsForDeviceModel(deviceModel.Name).Count);
        }

        [Fact]
        public void RemovingADeviceDeletesItsRowsButKeepsItsDeviceModel()
        {
            Asset asset = TestData.NewAsset("VM", credentials: Store.Update(new Credential()));
            DeviceProperties property = Store.Update(new DeviceProperties());
            Store.Update(new AssetPropertiesMapper { Asset = asset, DeviceProperty = property });
            GroupInformation group = TestData.NewGroup(asset);
            Credential groupCredential = Store.Update(new Credential());
            // The group credential is keyed by the group id and the device model name VM, matching
            // the asset's model.
            Store.Update(new GroupCredentialMapper { GroupId = group.GroupId, Name = "VM", Credential = groupCredential });

            // The call takes the asset, its overview and its property row together. The assertions
            // below list everything it must remove.
            Store.RemoveUnwantedDeviceFromDB(asset, asset.AssetOverview, property);

            Assert.Null(Store.GetAssetOverviewForServiceTag(asset.AssetOverview.ServiceTag));
            Assert.DoesNotContain(Store.Get<Asset>(), a => a.AssetID == asset.AssetID);
            Assert.Null(Store.FindGroupAssetPropertyMapper(asset.AssetID.ToString()));
            Assert.Null(Store.FindAssetPropertyMapper(asset.AssetID.ToString()));
            Assert.DoesNotContain(Store.Get<DeviceProperties>(), p => p.DevicePropertyID == property.DevicePropertyID);
            // Both the asset's own credential and the group's credential for its model must be
            // gone.
            Assert.DoesNotContain(Store.Get<Credential>(), c => c.Id == asset.Credentials.Id || c.Id == groupCredential.Id);
            Assert.Null(Store.GetGroupCredentailsByDeviceModel(group.GroupId.ToString(), "VM"));
            // The seeded VM model must survive the removal of an asset that uses it.
            Assert.NotNull(Store.FindDevicModelByName("VM"));
        }
    }
}
