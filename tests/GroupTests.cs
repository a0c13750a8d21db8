/*
 * Checks group membership: finding a group from an asset, overview or tag and assets from a group;
 * moving assets between groups; filtered listings that carry group and model; and finding and
 * cascade-deleting a group's contacts and credentials. It also checks that missing input is
 * refused.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torritix.Services.Ph.Ome.SharedLibrary.Enums;
using Torritix.Services.PHome.Objects.Persistable;
using Torritix.Services.PHome.Objects.Serviceable;
using Xunit;
using static Torritix.Services.Ph.Ome.Persistence.Tests.TestData;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class GroupTests
    {
        [Fact]
        public void GroupsAreFoundForTheirAssetsAndAssetsForTheirGroups()
        {
            Asset windows = TestData.NewAsset("WINDOWS");
            Asset linux = TestData.NewAsset("LINUX");
            // The group is built with two members, WINDOWS then LINUX. The order assertions below
            // rely on that order.
            GroupInformation group = TestData.NewGroup(windows, linux);
            string groupId = group.GroupId.ToString();

            // The default group carries the name Ungrouped devices.
            Assert.Equal("Ungrouped devices", Store.GetDefaultGroup().Name);
            Assert.Equal(group.Name, Store.GetGroupInformationByGroupId((int)group.GroupId).Name);
            // The duplicate-name check is passed the name in lower case, so it must ignore case.
            Assert.True(Store.IsDuplicateGroupName(group.Name.ToLower()));
            Assert.False(Store.IsDuplicateGroupName(TestData.Unique("Group")));
            Assert.Equal(group.GroupId, Store.GetGroupForAsset(windows).GroupId);
            Assert.Equal(group.GroupId, Store.GetGroupForAssetOverview(linux.AssetOverview).GroupId);
            Assert.Equal(group.GroupId, Store.GetGroupForServiceTag(windows.AssetOverview.ServiceTag).GroupId);
            // The group mapper is found through the asset id given as a string.
            Assert.Equal(group.GroupId, Store.FindGroupAssetPropertyMapper(linux.AssetID.ToString()).Group.GroupId);
            Assert.Equal(2, Store.GetNumberofDevicesInGroup(group.GroupId));
            Assert.Equal(new[] { windows.AssetID, linux.AssetID }, Store.GetAssetsForGroup(groupId).Select(a => a.AssetID));
            // One device model comes back per member, in member order.
            Assert.Equal(new[] { "WINDOWS", "LINUX" }, Store.GetAllDeviceModelForGroup(groupId).Select(m => m.Name));
            // The model name is given in lower case, and only the LINUX member may match it.
            Assert.Equal(linux.AssetID, Assert.Single(Store.GetAssetsInGroupForDeviceModel(groupId, "linux")).AssetID);
            // This query's order is not asserted, so the names are sorted first.
            Assert.Equal(new[] { "LINUX", "WINDOWS" }, Store.GetDeviceModelForAssetIdList(new[] { windows.AssetID.ToString(), linux.AssetID.ToString() }).Select(m => m.Name).OrderBy(n => n));

            GroupInformation other = TestData.NewGroup();
            // Moving the WINDOWS asset to a new group must change its group and drop the old
            // group's count from 2 to 1.
            Store.UpdateGroupAssetMapper(other.GroupId.ToString(), new[] { windows.AssetID.ToString() });
            Assert.Equal(other.GroupId, Store.GetGroupForAsset(windows).GroupId);
            Assert.Equal(1, Store.GetNumberofDevicesInGroup(group.GroupId));
        }

        [Fact]
        public void FilteredSortedAssetsCarryTheirGroupAndDeviceModel()
        {
            // An aligned IDRAC7 asset is used here because the row below reads IDRAC7 back as
            // CredentialTypeName.
            Asset asset = TestData.NewAlignedAsset("IDRAC7");
            GroupInformation group = TestData.NewGroup(asset);

            // When a group id is passed as the last argument, only that group's single asset may
            // come back.
            MyAssetOverview row = Assert.Single(Store.GetFilteredSortedAssets(0, 10, 1, 10, (int)group.GroupId));
            // The row's AssetId is compared with the overview's Id, not with the asset's AssetID.
            Assert.Equal((asset.AssetOverview.ServiceTag, group.GroupId, group.Name, asset.AssetOverview.Id, "IDRAC7"), (row.ServiceTag, row.GroupId, row.Name, row.AssetId, row.CredentialTypeName));
            // Without a group argument, the listing must still hold the asset with its group id.
            Assert.Contains(Store.GetFilteredSortedAssets(0, 10, 1, 10), r => r.ServiceTag == asset.AssetOverview.ServiceTag && r.GroupId == group.GroupId);
        }

        [Fact]
        public void ContactsAndCredentialsOfAGroupAreFoundAndDeleted()
        {
            GroupInformation group = TestData.NewGroup();
            string groupId = group.GroupId.ToString();
            ContactInformation contact = Store.Update(new ContactInformation());
            ShippingAddressDetails address = Store.Update(new ShippingAddressDetails());
            // The mapper stores the user type as the string Primary, while the lookups below pass
            // UserType.PRIMARY. The two must match.
            Store.Update(new GroupContactMapper { GroupId = group.GroupId, UserType = "Primary", ContactInformation = contact, ShippingAddress = address });
            Credential credential = Store.Update(new Credential());
            Store.Update(new GroupCredentialMapper { GroupId = group.GroupId, Name = "WINDOWS", Credential = credential });

            Assert.Equal(contact.Id, Store.GetDefaultContact(UserType.PRIMARY, group.GroupId).Id);
            // The group has no secondary contact, so the lookup gives null and the presence check
            // gives false.
            Assert.Null(Store.GetDefaultContact(UserType.SECONDARY, group.GroupId));
            Assert.Equal(address.Id, Store.GetDefaultAddress(group.GroupId).Id);
            Assert.True(Store.IsDefaultGroupContactPresent(UserType.PRIMARY, group.GroupId));
            Assert.False(Store.IsDefaultGroupContactPresent(UserType.SECONDARY, group.GroupId));
            Assert.Equal(contact.Id, Assert.Single(Store.FindAllContactsForGroup(groupId)).ContactInformation.Id);
            Assert.Equal(credential.Id, Assert.Single(Store.FindAllCredentialsForGroup(groupId)).Credential.Id);
            Assert.Equal(credential.Id, Store.GetGroupCredentailsByDeviceModel(groupId, "WINDOWS").Credential.Id);

            // The cascade delete must remove every contact and credential mapping of the group.
            Store.DeleteGroupDetailsCascade(groupId);
            Assert.Empty(Store.FindAllContactsForGroup(groupId));
            Assert.Empty(Store.FindAllCredentialsForGroup(groupId));
        }

        [Fact]
        public void MissingAssetsAndTagsAreRefused()
        {
            // A null asset or overview, or an empty tag, must throw a plain Exception. An asset
            // that belongs to no group gives null instead.
            Assert.Throws<Exception>(() => Store.GetGroupForAsset(null));
            Assert.Throws<Exception>(() => Store.GetGroupForAssetOverview(null));
            Assert.Throws<Exception>(() => Store.GetGroupForServiceTag(string.Empty));
            Assert.Null(Store.GetGroupForAsset(TestData.NewAsset("WINDOWS")));
        }
    }
}
