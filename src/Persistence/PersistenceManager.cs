/*
 * Stores and queries the service's device inventory, groups, credentials, contacts, diagnostics
 * queue and settings in a local SQLite file, using NHibernate with Fluent mappings. A single
 * PersistenceManager is created lazily by GetInstance. Its constructor builds the session factory,
 * creates or updates the schema and then seeds master data, so m_SessionFactory is ready before
 * any other call. Most public methods open their own short-lived session, run one HQL, SQL or
 * criteria query, and return the loaded entities or commit one transaction. Higher-level
 * operations, such as device removal, credential cleanup and group lookups, are built from the
 * single-row finders, and some of them call back into the singleton while their own session is
 * open. A thread-bound session is also offered through Start, OpenSession and Stop, which are
 * meant to be called in that order on one thread.
 */
using FluentNHibernate.Cfg.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NHibernate;
using NHibernate.Criterion;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Torritix.Services.PHome.Setting;
using System.Resources;
using Torritix.Services.Ph.Ome.Utilities;
using System.Text.RegularExpressions;
using Torritix.Services.PHome.SharedLibrary;
using Torritix.Services.Ph.Ome.SharedLibrary.Enums;
using Torritix.Services.PHome.Log;
using NHibernate.Context;
using NHibernate.Transform;
using Torritix.Services.PHome.Objects.Persistable;
using Torritix.Services.PHome.Objects.Serviceable;
using DeviceType = Torritix.Services.PHome.Objects.Persistable.DeviceType;

namespace Torritix.Services.Ph.Ome.Persistence
{
    /// <summary>
    /// Built only through GetInstance. The private constructor does all the database and file
    /// setup, so the first GetInstance call does that work, and any failure during setup comes out
    /// of that call.
    /// </summary>
    public class PersistenceManager
    {
        private const string POWERCONNECT_ETHERNET_DEVICE_MODEL = "PowerConnect";
        /// <summary>
        /// Substrings that GetDeviceModelForAsset looks for inside AssetOverview.Model after
        /// lower-casing both sides. A model matches when it contains the constant anywhere, not
        /// only when it equals it.
        /// </summary>
        private const string MDSERIES_DEVICE_MODEL = "MD";
        private const string EQUALLOGIC_DEVICE_MODEL = "EQUALLOGIC";
        private const string COMPELLENT_DEVICE_MODEL = "Scv2000";
        private const string CMC_DEVICE_MODEL = "PowerEdge M1000e";
        private const string PLASMA_DEVICE_MODEL = "PowerEdge VRTX";
        private const string FX2_DEVICE_MODEL = "PowerEdge FX2";
        /// <summary>
        /// Set once, when the type is first initialised, from the install directory setting.
        /// CreateSessionFactory opens this file, and BuildSchema checks whether it exists to choose
        /// between creating the schema and updating it.
        /// </summary>
        private static string DbFile = Settings.GetInstance().InstallDir+ @"\phome.db";
        /// <summary>
        /// The single instance, created on the first GetInstance call while that method holds its
        /// lock.
        /// </summary>
        private static PersistenceManager m_PersistenceManager = null;
        /// <summary>
        /// Assigned once in Initialize, before GenerateMasterData runs. Every query, update and
        /// delete in this class opens its sessions from this factory.
        /// </summary>
        private ISessionFactory m_SessionFactory;
        private static Logger ourLogger = Logger.GetInstance();

        // List of IDRAC EVENT's that we support updating the viewpoint
        private string[] IDRAC_EVENT_SOURCE_LIST = 
            {
                ".1.3.6.1.4.1.674.10892.5.3.2.1",
                ".1.3.6.1.4.1.674.10892.5.3.2.2",
                ".1.3.6.1.4.1.674.10892.5.3.2.4",
                ".1.3.6.1.4.1.674.10892.1",
                ".1.3.6.1.4.1.3183.1.1"
            };
        
        /// <summary>
        /// Delete Alert History
        /// </summary>
        /// <param name="alertHistory">alert history type</param>
        public void DeleteAlertHistories(List<AlertHistory> alertHistory)
        {
            // All deletions share one session and one transaction, so they are written together at
            // the commit. An exception before the commit leaves every row in place. An empty list
            // commits nothing, and a null list throws in the foreach before any delete.
            using (ISession session = m_SessionFactory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                foreach (AlertHistory history in alertHistory)
                    session.Delete(history);

                transaction.Commit();
            }           
        }

        /// <summary>
        /// Updates alert history
        /// </summary>
        /// <param name="alertHistory">alert history type</param>
        public void UpdateAlertHistories(List<AlertHistory> alertHistories)
        {
            // SaveOrUpdate inserts items that have no identifier yet and updates the others. Every
            // item in the list is written at the single commit below.
            using (ISession session = m_SessionFactory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                foreach (AlertHistory history in alertHistories)
                    session.SaveOrUpdate(history);

                transaction.Commit();
            }
        }

        /// <summary>
        /// delete all alert histories
        /// </summary>
        public void DeleteAllAlertHistories()
        {
            // Loads every AlertHistory row in one session and deletes the loaded objects in a
            // second session, inside one transaction.
            List<AlertHistory> alertHistories = Get<AlertHistory>();
            DeleteAlertHistories(alertHistories);
        }

        /// <summary>
        /// Get the AssetOverview for the Service Tag
        /// </summary>
        /// <param name="serviceTag">The service tag of the device</param>
        /// <returns>AssetOverview for the Service Tag</returns>
        /// <exception cref="ObjectNotFoundException">when no record exists in the DB</exception>
        public AssetOverview GetAssetOverviewForServiceTag(string serviceTag)
        {
            // A null or empty tag throws a plain Exception, so no query runs for it. The same
            // check and message appear again in GetGroupForServiceTag.
            if (serviceTag == null || string.IsNullOrEmpty(serviceTag))
            {
                throw new Exception(string.Format("GetAssetOverviewForServiceTag is getting serviceTag as null"));
            }
            
            AssetOverview assetOverview;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // UniqueResult returns null when no overview has the tag. It throws if more than
                // one overview has the same service tag.
                IQuery q = session.CreateQuery("from AssetOverview where SERVICETAG = :servicetag");
                q.SetString("servicetag", serviceTag);
                assetOverview = q.UniqueResult<AssetOverview>();
            }

            return assetOverview;
        }

        /// <summary>
        /// Retrieves the collection of asset overview for a device model
        /// </summary>
        /// <param name="deviceModel">Device model</param>
        /// <returns>Collection of asset overview</returns>
        public IList<AssetOverview> GetAssetOverviewForDeviceModel(string deviceModel)
        {
            // A null model gives null rather than an empty list, so callers have to handle both
            // null and an empty result.
            if (deviceModel == null)
            {
                return null;
            }

            IList<AssetOverview> assetOverviews;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Model is compared whole here, unlike the substring test that
                // GetDeviceModelForAsset uses.
                IQuery query = session.CreateQuery("from AssetOverview where Model = :deviceModel");
                query.SetString("deviceModel", deviceModel);
                assetOverviews = query.List<AssetOverview>();
            }

            return assetOverviews;
        }

        /// <summary>
        /// Gets the asset information of the device from the overview
        /// </summary>
        /// <param name="assetOverview">The asset overview to get asset</param>
        /// <returns>The asset for the overview</returns>
        public Asset GetAssetForAssetOverview(AssetOverview assetOverview)
        {
            // Like the service-tag lookup, a null argument is rejected with a plain Exception
            // instead of returning null.
            if (assetOverview == null)
            {
                throw new Exception(string.Format("GetAssetForAssetOverview is getting assetoverview as null"));
            }
            
            Asset asset = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // SetMaxResults(1) stops UniqueResult from throwing when several assets point at
                // the same overview. The first row returned is used, and null comes back when no
                // asset references the overview.
                IQuery q = session.CreateQuery("from Asset as a where a.AssetOverview.Id = :assetOverviewID").SetMaxResults(1);
                q.SetString("assetOverviewID", assetOverview.Id.ToString());
                asset = q.UniqueResult<Asset>();
            }

            return asset;
        }

        /// <summary>
        /// Retreives the asset information for the service tag
        /// </summary>
        /// <param name="serviceTag">The service tag</param>
        /// <returns>The asset</returns>
        public Asset GetAssetForServiceTag(string serviceTag)
        {
            // Trace for an unknown tag: GetAssetOverviewForServiceTag returns null, and
            // GetAssetForAssetOverview then throws on that null. A missing device therefore ends
            // in an exception, not a null asset.
            AssetOverview assetOverview = GetAssetOverviewForServiceTag(serviceTag);
            return GetAssetForAssetOverview(assetOverview);
        }

        /// <summary>
        /// Retrieves the credential failed count for the user name
        /// </summary>
        /// <param name="userName">User name</param>
        /// <returns>The credential failed count</returns>
        public CredentialFailure GetCredentialFailedCount(string userName)
        {
            // Remove entries if they are old enough
            List<CredentialFailure> credFailures = Get<CredentialFailure>();
            // Before the lookup, every stored failure that is at least 24 hours old is removed,
            // each through Delete<T> in its own transaction. Example: a failure stamped 09:00
            // yesterday and checked at 10:00 today is 25 hours old and is deleted. One stamped
            // 11:00 yesterday is 23 hours old and is kept.
            foreach (CredentialFailure credFailure in credFailures)
            {
                TimeSpan daysCheck = new TimeSpan(24, 0, 0);
                TimeSpan timeSince = DateTime.Now - credFailure.FailedTimeStamp;
                if (timeSince >= daysCheck)
                {
                    // Time to delete it
                    Delete<CredentialFailure>(credFailure);
                }
            }

            // The purge above runs even when userName is null, so a null call still clears old
            // entries before it returns null.
            if (userName == null)
            {
                return null;
            }

            CredentialFailure credentailfailure = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Returns the remaining record for exactly this user name, or null if there is
                // none. Two records for one name make UniqueResult throw.
                IQuery q = session.CreateQuery("from CredentialFailure where UserName = :name");
                q.SetString("name", userName);
                credentailfailure = q.UniqueResult<CredentialFailure>();
            }

            return credentailfailure;
        }

        /// <summary>
        /// This function deletes all the  Mapping Table Entry , Asset , AssetOverview and Device details from
        /// Database except the Credential information..( to retain same custom credential for further reviewal)
        /// </summary>
        /// <param name="asset">asset type</param>
        /// <param name="dbAsset">device type</param>
        /// <param name="deviceProperties">device property</param>
        public void RemoveUnwantedDeviceFromDB(Asset asset, AssetOverview dbAsset, DeviceProperties deviceProperties)
        {
            // Every delete below is queued in this one session and applied at the commit at the
            // end, so an exception before that point writes nothing. The helper lookups go through
            // the singleton, each in its own session, and they see only committed data.
            using (ISession session = m_SessionFactory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                PersistenceManager ps = PersistenceManager.GetInstance();

                // Delete DeviceProperties
                if(deviceProperties != null)
                { 
                    // Runs only when deviceProperties is passed in. The asset's property mapper,
                    // found by asset id, is deleted together with that properties row.
                    AssetPropertiesMapper assetPropertyMapper = ps.FindAssetPropertyMapper(asset.AssetID.ToString());
                    session.Delete(assetPropertyMapper);
                    session.Delete(deviceProperties);
                }

                // Delete GroupAssetMapper
                GroupAssetMapper assetGroup = ps.FindGroupAssetPropertyMapper(asset.AssetID.ToString());
             
                string deviceModelName = asset.DeviceModel.Name;
                // The asset's own credential is removed too, whenever it has one.
                if (asset.Credentials != null)
                    session.Delete(asset.Credentials);

                // Group cleanup happens only when the asset has a group mapping. The mapping
                // itself is deleted first, and the group is kept for the credential check below.
                if (assetGroup != null)
                {
                    GroupInformation groupInfo = assetGroup.Group;
                    session.Delete(assetGroup);

                   
                    if(!String.IsNullOrEmpty(deviceModelName))
                    { 
                        // The group's model list is read in another session, which still sees this
                        // asset's mapping because the delete above is not committed yet. So the
                        // current asset is always counted. Example: a group with two WINDOWS
                        // assets gives a count of 2 and keeps its group credential. With only this
                        // asset the count is 1, and the group credential, its device property and
                        // the mapper are removed.
                        DeviceModel assetDeviceModel =  ps.FindDevicModelByName(deviceModelName);

                        //Get all device models for the group

                        List<DeviceModel> deviceModels = ps.GetAllDeviceModelForGroup(groupInfo.GroupId.ToString());

                        //Get only same  device name tha current asset name
                        var finalDeviceModel = deviceModels.FindAll(x => ((x != null) && x.Name == assetDeviceModel.Name));

                        // if its only one or zero
                        if (finalDeviceModel == null || finalDeviceModel.Count <= 1 )
                        {
                            //Get the credentials for group for the device model
                            GroupCredentialMapper groupCredentialmapper = ps.GetGroupCredentailsByDeviceModel(groupInfo.GroupId.ToString(), assetDeviceModel.Name);
                            // A group may hold no credential mapper for this model, and then
                            // nothing more is deleted for the group.
                            if (groupCredentialmapper!=null )
                            { 
                              
                                //Delete par device group
                                if (groupCredentialmapper.Credential != null)
                                    session.Delete(groupCredentialmapper.Credential);

                                if (groupCredentialmapper.DeviceProperty!=null)
                                    session.Delete(groupCredentialmapper.DeviceProperty);

                                session.Delete(groupCredentialmapper);
                            }
                        }
                    }
                }

                // Delete Device
                session.Delete(asset);
                session.Delete(dbAsset);
                // Commits the whole removal at once. If the commit fails, none of the queued
                // deletes take effect.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Gets the Produce collection status.
        /// </summary>
        /// <param name="serviceTags">Service Tag string</param>
        /// <returns>Collection of Service Tag</returns>
        public Dictionary<string, string> GetCollectionStatus(string serviceTags)
        {
            // Maps each service tag that is found to its DiagnosticStatus. Tags with no overview
            // are simply absent from the dictionary.
            Dictionary<string, string> assetOverviewlist = new Dictionary<string,string>();

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The input is split on commas without trimming, so "A, B" queries for "A" and "
                // B". A null input throws here.
                string[] serviceTagList = serviceTags.Split(',');

                //NHibernate Query Language (HQL) is fully object-oriented
                IQuery query = session.CreateQuery(" FROM AssetOverview where servicetag IN (:serviceTags)");
                query.SetParameterList("serviceTags", serviceTagList);
                foreach (var result in query.List())
                {
                    if (result is AssetOverview)
                    {
                        var assetOverview = result as AssetOverview;
                        // Dictionary.Add throws if two returned overviews share the same service
                        // tag.
                        if(assetOverview!=null)
                            assetOverviewlist.Add(assetOverview.ServiceTag, assetOverview.DiagnosticStatus);
                    }
                }
            }

            return assetOverviewlist;
        }

        /// <summary>
        /// Gets all Asset over view.
        /// </summary>
        /// <param name="pageSize">Total devices in page Size</param>
        /// <param name="pageCount">page count</param>
        /// <returns></returns>
        public List<AssetOverview> GetAssetOverview(int pageSize, int pageCount)
        {
            List<AssetOverview> ret = new List<AssetOverview>();

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // pageCount is a zero-based page index. Example: pageSize 20 and pageCount 2 give
                // LIMIT 20 OFFSET 40, which is the 41st to 60th overviews ordered by id. AddEntity
                // maps the raw columns onto AssetOverview.
                ISQLQuery query = session.CreateSQLQuery("select * from AssetOverview ORDER BY id  LIMIT :pageLimit OFFSET :offset").AddEntity(typeof(AssetOverview));
                query.SetString("offset", (pageSize * pageCount).ToString());
                query.SetString("pageLimit", pageSize.ToString());
                ret = query.List<AssetOverview>() as List<AssetOverview>;
            }

            return ret;
        }

        /// <summary>
        /// Gets all Asset over view.
        /// 1. WHERE clause can not be used when no groupId is passed.
        /// </summary>
        /// <param name="skip">Total devices to be skip</param>
        /// <param name="take">Number of devices specified in page size</param>
        /// <param name="page">Page number to retrieve</param>
        /// <param name="pageSize">Total devices in page Size</param>
        /// <param name="groupId">Group Id</param>
        /// <returns>List of assets</returns>
        public List<MyAssetOverview> GetFilteredSortedAssets(int skip, int take, int page, int pageSize, int groupId = 0)
        {
            List<MyAssetOverview> assetOverview = new List<MyAssetOverview>();

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // All joins are inner joins. An overview appears only when it has an Asset, a
                // group mapping, a group row, and a device model whose Name equals the asset's
                // DeviceModel_id. An overview missing any of these is left out.
                string query = @"SELECT ao.*, gi.GroupId, gi.Name, gi.Description, a.AssetOverview_Id as AssetId, dm.Name as CredentialTypeName
                   FROM AssetOverview ao
                   JOIN Asset a 
                   ON ao.Id = a.AssetOverview_Id
                   JOIN GroupAssetMapper gm 
                   ON ao.Id = gm.Asset_id
	               JOIN GroupInformation gi 
                   ON gi.GroupId = gm.group_id 
                   JOIN DeviceModel dm 
                   ON a.DeviceModel_id = dm.Name ";
                
                // The default groupId of 0 adds no WHERE clause, so assets of every group are
                // returned. groupId is an int, so only a number is appended to the query.
                if (groupId != 0)
                {
                    query = query + " WHERE gi.GroupId=" + groupId;
                }

                // AliasToBean sets MyAssetOverview properties by column alias. Every selected
                // column name, including AssetId and CredentialTypeName, needs a matching property
                // on that class.
                IQuery squery = session.CreateSQLQuery(query)
                    .SetResultTransformer(
                    Transformers.AliasToBean<MyAssetOverview>());

                assetOverview = squery.List<MyAssetOverview>().ToList<MyAssetOverview>();            
            }

            return assetOverview;
        }

        public List<AssetOverview> GetAssetWithEmptyDeviceTypeDescription()
        {
            List<AssetOverview> ret = new List<AssetOverview>();

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Only NULL counts as missing here. An overview whose DeviceTypeDescription is an
                // empty string is not returned.
                IQuery query = session.CreateQuery("FROM AssetOverview WHERE DeviceTypeDescription IS NULL");
                ret = query.List<AssetOverview>().ToList();
            }

            return ret;
        }

        public List<AssetOverview> GetAssetWithEmptyDiagsToolType()
        {
            List<AssetOverview> ret = new List<AssetOverview>();

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Same rule as the query above: a NULL DiagsToolType is returned, but an empty
                // string is not.
                IQuery query = session.CreateQuery("FROM AssetOverview WHERE DiagsToolType IS NULL");
                ret = query.List<AssetOverview>().ToList();
            }

            return ret;
        }

        public List<AssetOverview> GetAssetForDiagsTool(string diagsToolType)
        {
            List<AssetOverview> ret = new List<AssetOverview>();

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The match ignores case: the column is upper-cased in HQL and the argument is
                // upper-cased in C#, so "abc" finds a stored "Abc". A null diagsToolType throws at
                // ToUpper before any query runs.
                IQuery query = session.CreateQuery("FROM AssetOverview WHERE UPPER(DiagsToolType) = :toolType");
                query.SetString("toolType", diagsToolType.ToUpper());
                ret = query.List<AssetOverview>().ToList();
            }

            return ret;
        }

        public CollectionToolErrorCode GetCollectionValidationStatus(string errorCode)
        {
            // A null or empty code returns null without a query. Otherwise the result is the
            // single row for the code, or null if there is none, and UniqueResult throws if the
            // code is stored twice.
            if(string.IsNullOrEmpty(errorCode))
            {
                return null;
            }

            CollectionToolErrorCode ret = null;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery query = session.CreateQuery("FROM CollectionToolErrorCode WHERE ErrorCode = :_errorCode");
                query.SetString("_errorCode", errorCode);
                ret = query.UniqueResult<CollectionToolErrorCode>();
            }

            return ret;
        }


        /// <summary>
        /// Updates the Device Id for all devices with NULL value
        /// </summary>
        /// <paramref name="assetResult">Asset Result containing the device Id</paramref>
        public void UpdateDevicesWithNullDeviceId(List<PhoneHomeAssetsResult> assetsResults)
        {
            List<AssetOverview> ret = new List<AssetOverview>();
            PhoneHomeAssetsResult assetResult;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Only overviews whose DeviceId is still NULL are considered, so a DeviceId that
                // is already set is never overwritten.
                IQuery query = session.CreateQuery("FROM AssetOverview WHERE DeviceId IS NULL");
                ret = query.List<AssetOverview>().ToList();

                using (ITransaction transaction = session.BeginTransaction())
                {
                    foreach (var assetOverview in ret)
                    {
                        // Find returns the first result, in list order, that matches on either
                        // field: ServiceTag against the overview's tag, or Name against the
                        // overview's IPAddress.
                        assetResult = assetsResults.Find(test => (test.ServiceTag == assetOverview.ServiceTag || test.Name == assetOverview.IPAddress));

                        // A result without a DeviceId is skipped, which leaves that overview NULL
                        // so a later call can fill it.
                        if(assetResult != null && !string.IsNullOrEmpty(assetResult.DeviceId))
                        {
                            // populate the device id and SAVE it
                            assetOverview.DeviceId = assetResult.DeviceId;
                            session.SaveOrUpdate(assetOverview);
                        }
                    }

                    // All assignments are written together by this single commit.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Finds the app settings by name
        /// </summary>
        /// <param name="name">Key name</param>
        /// <returns>App setting information</returns>
        public AppSettings FindAppSettingsByName(string keyName)
        {
            AppSettings appSettings = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The key must match exactly. An absent key gives null, and a key stored twice
                // makes UniqueResult throw.
                IQuery q = session.CreateQuery("from AppSettings where Key = :keyName");
                q.SetString("keyName", keyName);
                appSettings = q.UniqueResult<AppSettings>();
            }

            return appSettings;
        }

        /// <summary>
        /// Finds the one time connectivity test result of a service instance by name
        /// </summary>
        /// <param name="name">Key name</param>
        /// <returns>Connectivity Result information</returns>
        public ConnectivityResult GetConncetivityResult(string keyName)
        {
            ConnectivityResult ret = null;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The seeded test names, such as Internet or FTP_Server, come from
                // GenerateMasterData. An unknown name gives null.
                IQuery q = session.CreateQuery("from ConnectivityResult where ConnectivityTestName = :keyName");
                q.SetString("keyName", keyName);
                ret = q.UniqueResult<ConnectivityResult>();
            }

            return ret;
        }

        /// <summary>
        /// Finds the device model by name
        /// </summary>
        /// <param name="deviceModelName">Name of the deviceModel</param>
        /// <returns>The device model</returns>
        public DeviceModel FindDevicModelByName(string deviceModelName)
        {
            DeviceModel deviceModel = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery q = session.CreateQuery("from DeviceModel where Name = :deviceModelName");
                // The argument is upper-cased because the seeded model names are upper-case. For
                // example, GetDeviceModelForAsset passes "MDSeries", which becomes "MDSERIES" and
                // matches the row added in GenerateMasterData. A null name throws before the
                // query.
                q.SetString("deviceModelName", deviceModelName.ToUpper());
                deviceModel = q.UniqueResult<DeviceModel>();
            }

            return deviceModel;
        }

        /// <summary>
        /// Finds deivce property mapper
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="propertyID">Property ID</param>
        /// <returns>Device properties</returns>
        public DeviceProperties FindDeviceProperty(string propertyName, string propertyID)
        {
            DeviceProperties deviceProperties = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The row is found by DevicePropertyID. GetDeviceModelProperty and
                // GetAssetProperty both reach it through a mapper's DeviceProperty id.
                IQuery q = session.CreateQuery("from DeviceProperties where DevicePropertyID = :propertyID");
                q.SetString("propertyID", propertyID);
                deviceProperties = q.UniqueResult<DeviceProperties>();
            }

            return deviceProperties;
        }

        /// <summary>
        /// Finds the device property mapper
        /// </summary>
        /// <param name="deviceModelName">Device model name</param>
        /// <returns>Device model properties mapper</returns>
        public DeviceModelPropertiesMapper FindDevicePropertyMapper(string deviceModelName)
        {
            DeviceModelPropertiesMapper deviceModelPropertiesMapper = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // DeviceModel_id holds the model's name, as the join in GetFilteredSortedAssets
                // shows, so the caller passes DeviceModel.Name. Unlike FindDevicModelByName, the
                // value is not upper-cased here.
                IQuery q = session.CreateQuery("from DeviceModelPropertiesMapper where DeviceModel_id = :deviceModelName");
                q.SetString("deviceModelName", deviceModelName);
                deviceModelPropertiesMapper = q.UniqueResult<DeviceModelPropertiesMapper>();
            }

            return deviceModelPropertiesMapper;
        }

        /// <summary>
        /// Gets the Device model property
        /// </summary>
        /// <param name="deviceModel">Device model</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>Device propertie</returns>
        public DeviceProperties GetDeviceModelProperty(DeviceModel deviceModel, string propertyName)
        {
            // Two lookups: the model name leads to its mapper, and the mapper's property id leads
            // to the DeviceProperties row. The result is null when the model has no mapper, and a
            // null deviceModel throws.
            DeviceModelPropertiesMapper deviceModelPropertiesMapper = FindDevicePropertyMapper(deviceModel.Name);
            if (deviceModelPropertiesMapper != null)
            {
                return FindDeviceProperty(propertyName, deviceModelPropertiesMapper.DeviceProperty.DevicePropertyID.ToString());
            }
            return null;
        }

        /// <summary>
        /// Finds the asset property mapper
        /// </summary>
        /// <param name="assetID">Asset ID</param>
        /// <returns>Device model properties mapper</returns>
        public AssetPropertiesMapper FindAssetPropertyMapper(string assetID)
        {
            AssetPropertiesMapper assetPropertiesMapper = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery q = session.CreateQuery("from AssetPropertiesMapper where Asset_id = :assetID");
                q.SetString("assetID", assetID);
                assetPropertiesMapper = q.UniqueResult<AssetPropertiesMapper>();
            }

            return assetPropertiesMapper;
        }

        /// <summary>
        /// Get device property for asset
        /// </summary>
        /// <param name="asset">The asset</param>
        /// <param name="propertyName">Property name</param>
        /// <returns>Device Properties</returns>
        public DeviceProperties GetAssetProperty(Asset asset, string propertyName)
        {
            // Same two-step path as GetDeviceModelProperty, but keyed by the asset's id instead of
            // the model name.
            AssetPropertiesMapper assetPropertiesMapper = FindAssetPropertyMapper(asset.AssetID.ToString());
            if (assetPropertiesMapper != null)
            {
                return FindDeviceProperty(propertyName, assetPropertiesMapper.DeviceProperty.DevicePropertyID.ToString());
            }
            return null;
        }

        /// <summary>
        /// Retrieves the device model based on the payload
        /// </summary>
        /// <param name="assetDeviceType">Device type from iDrac inventory</param>
        /// <param name="assetOverview">Asset overview of the device</param>
        /// <param name="isIDrac">Check for IDRAC</param>
        /// <returns></returns>
        public DeviceModel GetDeviceModelForAsset(string OSName,AssetOverview assetOverview, bool isIDrac, Torritix.Services.PHome.SharedLibrary.DeviceType assetDeviceType)
        {
            string deviceModel = string.Empty;
            Match windowsMatch = null;
            Match eSXIMatch = null;
            Match linuxMatch = null;

            // Special case for Clients with rise windows
            if (!string.IsNullOrEmpty(OSName))
            {
                // The three regexes are built only when an OS name is given. They are
                // case-sensitive and match the word anywhere, so an OS name containing only a
                // lower-case "windows" does not match.
                Regex windowsRegex = new Regex(".*Windows.*");
                windowsMatch = windowsRegex.Match(OSName);
                Regex eSXIRegex = new Regex(".*ESX.*");
                eSXIMatch = eSXIRegex.Match(OSName);
                Regex linuxRegex = new Regex(".*Linux.*");
                linuxMatch = linuxRegex.Match(OSName);
            }

            // The branches are tried in order, and the first hit wins: the switch type, then the
            // model substrings, then the isIDrac flag, then the OS name. Example: an asset with
            // isIDrac true whose Model contains "md" in any case resolves to MDSeries, not IDrac7.
            // Model is lower-cased in each test, so a null Model throws unless the device type is
            // NETWORKINGSWITCH.
            if (assetDeviceType == Torritix.Services.PHome.SharedLibrary.DeviceType.NETWORKINGSWITCH)
            {
                deviceModel = "DellNetworking";
            }
            else if (assetOverview.Model.ToLower().Contains(MDSERIES_DEVICE_MODEL.ToLower()))
            {
                deviceModel = "MDSeries";
            }
            else if (assetOverview.Model.ToLower().Contains(EQUALLOGIC_DEVICE_MODEL.ToLower()))
            {
                deviceModel = EQUALLOGIC_DEVICE_MODEL;
            }
            else if (assetOverview.Model.ToLower().Contains(COMPELLENT_DEVICE_MODEL.ToLower()))
            {
                deviceModel = "Compellent";
            }
            else if (assetOverview.Model.ToLower().Contains(CMC_DEVICE_MODEL.ToLower()) ||
                     assetOverview.Model.ToLower().Contains(PLASMA_DEVICE_MODEL.ToLower()) ||
                     assetOverview.Model.ToLower().Contains(FX2_DEVICE_MODEL.ToLower()))
            {
                // A match on any of the three constants CMC_DEVICE_MODEL, PLASMA_DEVICE_MODEL or
                // FX2_DEVICE_MODEL maps the asset to the same CMC model.
                deviceModel = "CMC";
            }
            else if (isIDrac)
            {
                deviceModel = "IDrac7";
            }
            else if (windowsMatch != null && windowsMatch.Success)
            {
                deviceModel = "Windows";
            }
            else if (eSXIMatch != null && eSXIMatch.Success)
            {
                deviceModel = "VM";
            }
            else if (linuxMatch != null && linuxMatch.Success)
            {
                deviceModel = "Linux";
            }
            // FindDevicModelByName upper-cases the short name chosen above, so each branch's name
            // lines up with a model seeded in GenerateMasterData. For example, "IDrac7" becomes
            // "IDRAC7" and "Linux" becomes "LINUX".
            return FindDevicModelByName(deviceModel);
        }

        /// <summary>
        /// Checks if it is iDRAC specific device
        /// </summary>
        /// <param name="deviceGroups">Collection of device type</param>
        /// <returns>True / False</returns>
        private bool IsIdracDevice(IList<DeviceGroup> deviceGroups)
        {
            // The argument has to be a List<DeviceGroup>. Any other IList makes the cast return
            // null, and Find then throws. Membership in the IDRAC_Group group counts only when the
            // device is not also in Servers, so a device in both groups returns false.
            var deviceGroupList = deviceGroups as List<DeviceGroup>;
            DeviceGroup iDracGroup = deviceGroupList.Find(item => item.Id == (int)DeviceGroupID.IDRAC_Group);
            DeviceGroup serversGroup = deviceGroupList.Find(item => item.Id == (int)DeviceGroupID.Servers);

            // It is an iDRAC instrumented device
            if (iDracGroup != null && serversGroup == null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the Service Tags for the Device model
        /// </summary>
        /// <param name="deviceModelName">Device model name</param>
        /// <returns>Device model</returns>
        public IList<string> GetServiceTagsForDeviceModel(DeviceModel deviceModel)
        {
            IList<string> serviceTagList;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Selects the AssetOverview of each Asset with this model and keeps only the
                // service tags. The name is upper-cased to match the stored model ids. An overview
                // shared by several assets contributes its tag once per asset.
                IQuery q = session.CreateQuery("select AssetOverview from Asset where DeviceModel_id= :deviceModelName");
                q.SetString("deviceModelName", deviceModel.Name.ToUpper());
                serviceTagList = q.List<AssetOverview>().Select(assetOverview => assetOverview.ServiceTag).ToList();
            }
            return serviceTagList;
        }

        /// <summary>
        /// Find Device type by model name
        /// </summary>
        /// <param name="deviceModelName">Device model name </param>
        /// <returns>Device model</returns>
        public DeviceModel GetDeviceModelForModelName(string modelName)
        {
            DeviceModel deviceModel = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Matches the overview's Model while ignoring case. SetMaxResults(1) returns the
                // model of the first matching asset even when several assets share that Model.
                IQuery q = session.CreateQuery("select DeviceModel from Asset as a where UPPER(a.AssetOverview.Model) = :modelName").SetMaxResults(1);
                q.SetString("modelName", modelName.ToUpper());
                deviceModel = q.UniqueResult<DeviceModel>();
            }

            return deviceModel;
        }

        /// <summary>
        /// Gets the device model for the asset overview
        /// </summary>
        /// <param name="assetOverview">Asset Overview</param>
        /// <returns>The device model</returns>
        public DeviceModel GetDeviceModelForAssetOverview(AssetOverview assetOverview)
        {
            DeviceModel deviceModel = null;
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Takes the DeviceModel of the first Asset pointing at this overview, or null when
                // no asset does.
                IQuery q = session.CreateQuery("select DeviceModel from Asset as a where a.AssetOverview.Id = :assetOverviewID").SetMaxResults(1);
                q.SetString("assetOverviewID", assetOverview.Id.ToString());
                deviceModel = q.UniqueResult<DeviceModel>();
            }

            return deviceModel;
        }

        /// <summary>
        /// Delete custom credentials
        /// </summary>
        /// <param name="deviceModel"></param>
        public string DeleteCustomCredentials(DeviceModel deviceModel)
        {
            // Runs the per-asset cleanup for each asset of the model and joins their error
            // messages. An empty result means no asset raised an exception.
            IList<Asset> assets = GetAssetsForDeviceModel(deviceModel.Name);
            StringBuilder result = new StringBuilder(string.Empty);
            foreach (Asset asset in assets)
            {
                result.Append(DeleteCustomCredentials(asset));
            }
            return result.ToString();
        }

        /// <summary>
        /// Delete custom credentials
        /// </summary>
        /// <param name="asset">Device Model</param>
        public string DeleteCustomCredentials(Asset asset)
        {
            try
            {

                 // Delete DeviceProperties
                DeviceProperties deviceProperties = GetAssetProperty(asset, DevicePropertiesID.WSMAN_PORT);
                if (deviceProperties != null)
                {
                    AssetPropertiesMapper assetPropertyMapper = FindAssetPropertyMapper(asset.AssetID.ToString());
                    Delete<AssetPropertiesMapper>(assetPropertyMapper);
                    Delete<DeviceProperties>(deviceProperties);
                }

                if (asset.Credentials != null)
                {
                    using (ISession session = m_SessionFactory.OpenSession())
                    {
                        // Need to be remvoed when the device type is changed.
                        IQuery query = session.CreateQuery("Update Asset set Credentials_id = :Credential_Value Where AssetID= :Asset_ID");
                        query.SetString("Credential_Value", null);
                        query.SetString("Asset_ID", asset.AssetID.ToString());
                        query.ExecuteUpdate();
                    }
                    Delete <Credential>(asset.Credentials);
                    asset.Credentials = null;
                    Update<Asset>(asset);
                }
            }
            catch(Exception e)
            {
                // Any failure is returned as a message with the service tag, the model name and
                // the stack trace instead of being thrown. Steps that finished before the failure
                // stay committed, because each step used its own transaction.
                return string.Format("Error occurred while removing Custom Credentials For DeviceModel. Services tag {0}, Devce Model {1}, error detail : {2}", asset.AssetOverview.ServiceTag, asset.DeviceModel.Name, e.StackTrace); 
            }

            return string.Empty;
        }

        /// <summary>
        /// Get all assets for the device model name
        /// </summary>
        /// <param name="deviceModel">Device model name</param>
        /// <returns>Collection of assets</returns>
        public IList<Asset> GetAssetsForDeviceModel(string deviceModel)
        {
            IList<Asset> assets = null;

            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery q = session.CreateQuery("from Asset where DeviceModel_id= :deviceModelName");
                // Model ids are stored upper-case, so the argument is upper-cased to match. A null
                // name throws.
                q.SetString("deviceModelName", deviceModel.ToUpper());
                assets = q.List<Asset>();
            }

            return assets;
        }

        /// <summary>
        /// Finds the Device type name
        /// </summary>
        /// <param name="deviceTypeName">Device type name</param>
        /// <returns>Device type</returns>
        public DeviceType FindDevicTypeByName(string deviceTypeName)
        {
            DeviceType deviceType = null;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery q = session.CreateQuery("from DeviceType where Name = :deviceTypeName");
                // Uses the same upper-casing as FindDevicModelByName. AddDeviceType uses a null
                // result here to decide whether a type still has to be seeded.
                q.SetString("deviceTypeName", deviceTypeName.ToUpper());
                deviceType = q.UniqueResult<DeviceType>();
            }

            return deviceType;
        }

        /// <summary>
        /// Gets the object of type in the DB
        /// </summary>
        /// <typeparam name="T">The type of object</typeparam>
        /// <returns>List of objects of the given type</returns>
        public List<T> Get<T>() where T : IPhomeEntity
        {
            List<T> list = new List<T>();
            
            using (ISession session = m_SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // Loads every row of T with a criteria query and copies them into a new List.
                    // The transaction exists only around the read and is never committed.
                    IList<T> types = session.CreateCriteria(typeof(T)).List<T>();

                    foreach (T t in types)
                    {
                        list.Add(t);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Adds or updates the object in the DB
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="obj">The object</param>
        /// <returns>The object that was saved</returns>
        public T Update<T>(T obj) where T : IPhomeEntity
        {
            using (ISession session = m_SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // SaveOrUpdate inserts an object without an identifier and updates one that
                    // has one, each call in its own transaction. The same object is returned, so
                    // AddDeviceType can assign the saved policy straight from the return value.
                    session.SaveOrUpdate(obj);
                    transaction.Commit();
                }
            }

            return obj;
        }

        /// <summary>
        /// Deletes an object from the DB
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="obj">The object to be deleted</param>
        /// <returns>The object deleted</returns>
        public T Delete<T>(T obj) where T : IPhomeEntity
        {
            using (ISession session = m_SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // Each call commits on its own, so a loop of Delete calls, as in
                    // GetCredentialFailedCount, is not one unit. Rows removed before an error stay
                    // removed.
                    session.Delete(obj);
                    transaction.Commit();
                }
            }

            return obj;
        }

        public void Truncate(string tableName)
        {
            // The name goes into an HQL bulk delete, so it has to be a mapped entity name rather
            // than a table name. The delete runs without an explicit transaction and does not
            // touch objects already loaded in other sessions.
            string query = string.Format("Delete from {0}", tableName);

            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery q = session.CreateQuery(query);
                q.ExecuteUpdate();
            }
        }

        /// <summary>
        /// Gets the count of objects of the type in the DB
        /// </summary>
        /// <typeparam name="T">The type of object</typeparam>
        /// <returns>The count for objects of given type</returns>
        public int Count<T>() where T : IPhomeEntity
        {
           
            using (ISession session = m_SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // The RowCount projection result is cast to int. The read transaction ends
                    // when the session closes and is not committed.
                    int count = (int)session.CreateCriteria(typeof(T)).SetProjection(Projections.RowCount()).UniqueResult();
                    return count;
                }
            }
        }

        /// <summary>
        /// Gets the default contact for the group
        /// </summary>
        /// <param name="type">UserType</param>
        /// <param name="id">Group ID</param>
        /// <returns>The contact information</returns>
        public ContactInformation GetDefaultContact(UserType type, long id)
        {
            ContactInformation groupContact = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The user type is compared without regard to case on both sides. A group with two
                // mappers for the same user type makes UniqueResult throw. The contact is then
                // reloaded by its id in the same session.
                IQuery query = session.CreateQuery("from GroupContactMapper where GroupId =  : groupId and UPPER(UserType) = UPPER(:userType)");
                query.SetString("groupId", id.ToString());
                query.SetString("userType", type.ToString());
                GroupContactMapper group = query.UniqueResult<GroupContactMapper>();
                if (group != null && group.ContactInformation != null)
                {
                    query = session.CreateQuery("from ContactInformation where Id = :Id");
                    query.SetString("Id", group.ContactInformation.Id.ToString());
                    groupContact = query.UniqueResult<ContactInformation>();
                }
            }
            return groupContact;
        }

        /// <summary>
        /// Gets the default contact for the group
        /// </summary>
        /// <param name="id">Group ID</param>
        /// <returns>The shipping address information</returns>
        public ShippingAddressDetails GetDefaultAddress(long id)
        {
            ShippingAddressDetails addressDetails = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // SetMaxResults(1) takes the first mapper of the group, whatever its user type,
                // and that mapper's shipping address is reloaded by id. The result is null when
                // the group has no mapper or the mapper has no address.
                IQuery query = session.CreateQuery("from GroupContactMapper where GroupId =  : groupId").SetMaxResults(1);
                query.SetString("groupId", id.ToString());
                GroupContactMapper group = query.UniqueResult<GroupContactMapper>();
                if (group != null && group.ShippingAddress != null)
                {
                    query = session.CreateQuery("from ShippingAddressDetails where Id = :Id");
                    query.SetString("Id", group.ShippingAddress.Id.ToString());
                    addressDetails = query.UniqueResult<ShippingAddressDetails>();
                }
            }
            return addressDetails;
        }

        /// <summary>
        /// Gets the default group
        /// </summary>
        /// <returns>The default group</returns>
        public GroupInformation GetDefaultGroup()
        {
            GroupInformation group = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Reads the group with the fixed id 1. GenerateMasterData adds a default group
                // whenever the group table is empty.
                IQuery query = session.CreateQuery("from GroupInformation where GroupId = 1");
                group = query.UniqueResult<GroupInformation>();
            }
            return group;
        }

        /// <summary>
        /// Gets the default contact for the group is present or not 
        /// </summary>
        /// <param name="type">UserType</param>
        /// <param name="id">Group ID</param>
        /// <returns>Default Contact for the group is present or not</returns>
        public bool IsDefaultGroupContactPresent(UserType type, long id)
        {
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Same query as GetDefaultContact, but it only reports whether a mapper exists.
                // The mapper's contact does not need to be set for the answer to be true.
                IQuery query = session.CreateQuery("from GroupContactMapper where GroupId =  : groupId and UPPER(UserType) = UPPER(:userType)");
                query.SetString("groupId", id.ToString());
                query.SetString("userType", type.ToString());
                GroupContactMapper group = query.UniqueResult<GroupContactMapper>();
                if (group == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Gets the group details for the asset
        /// </summary>
        /// <param name="asset">The asset</param>
        /// <returns>The group for the asset</returns>
        public GroupInformation GetGroupForAsset(Asset asset)
        {
            if (asset == null)
            {
                throw new Exception(string.Format("GetGroupForAsset is getting asset as null"));
            }

            GroupInformation groupInformation = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Follows asset id to mapper to group, re-reading the group by its id in the same
                // session. The result is null when the asset has no mapper, and two mappers for
                // one asset make UniqueResult throw.
                IQuery q = session.CreateQuery("from GroupAssetMapper where Asset_id = :AssetID");
                q.SetString("AssetID", asset.AssetID.ToString());
                GroupAssetMapper groupAssetMapper = q.UniqueResult<GroupAssetMapper>();
                if (groupAssetMapper != null)
                {
                    q = session.CreateQuery("from GroupInformation where GroupId = :Id");
                    q.SetString("Id", groupAssetMapper.Group.GroupId.ToString());
                    groupInformation = q.UniqueResult<GroupInformation>();
                }
            }

            return groupInformation;
        }

        /// <summary>
        /// Gets the group for the asset overview
        /// </summary>
        /// <param name="assetOverview">Asset overview</param>
        /// <returns>The group for the asset</returns>
        public GroupInformation GetGroupForAssetOverview(AssetOverview assetOverview)
        {
            if (assetOverview == null)
            {
                throw new Exception(string.Format("GetGroupForAssetOverview is getting assetoverview as null"));
            }
            GroupInformation groupInformation = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Finds the first Asset for the overview and then calls GetGroupForAsset, which
                // opens a second session while this one is still open.
                IQuery q = session.CreateQuery("from Asset as a where a.AssetOverview.Id = :assetOverviewID").SetMaxResults(1);
                q.SetString("assetOverviewID", assetOverview.Id.ToString());
                Asset asset = q.UniqueResult<Asset>();
                if (asset != null)
                {
                    groupInformation = GetGroupForAsset(asset);
                }
            }
            return groupInformation;
        }

        /// <summary>
        /// Retrievs the Group Details for the service tag
        /// </summary>
        /// <param name="serviceTag">Service tag</param>
        /// <returns>The Group</returns>
        public GroupInformation GetGroupForServiceTag(string serviceTag)
        {
            if (serviceTag == null || string.IsNullOrEmpty(serviceTag))
            {
                throw new Exception(string.Format("GetAssetOverviewForServiceTag is getting serviceTag as null"));
            }
            GroupInformation groupInformation = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Goes from overview to asset to mapper to group. A miss at any step returns null
                // instead of throwing; only a null or empty tag throws.
                IQuery q = session.CreateQuery("from AssetOverview where SERVICETAG = :servicetag");
                q.SetString("servicetag", serviceTag);
                AssetOverview assetOverview = q.UniqueResult<AssetOverview>();
                if (assetOverview != null)
                {
                    groupInformation = GetGroupForAssetOverview(assetOverview);
                }
            }
            return groupInformation;
        }

        /// <summary>
        /// Finds the device asset mapper
        /// </summary>
        /// <param name="assetID">Asset ID</param>
        /// <returns>Group Asset Mapper</returns>
        public GroupAssetMapper FindGroupAssetPropertyMapper(string assetID)
        {
            GroupAssetMapper groupAssetMapper = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Returns the asset's single group mapping, or null. RemoveUnwantedDeviceFromDB
                // uses this to find the mapping to delete, and two mappings for one asset make
                // UniqueResult throw.
                IQuery q = session.CreateQuery("from GroupAssetMapper where Asset_id = :assetID");
                q.SetString("assetID", assetID);
                groupAssetMapper = q.UniqueResult<GroupAssetMapper>();
            }
            return groupAssetMapper;
        }

        /// <summary>
        /// Retrieves the group by Group ID
        /// </summary>
        /// <param name="groupId">The group ID</param>
        /// <returns>The group</returns>
        public GroupInformation GetGroupInformationByGroupId(int groupId)
        {
            GroupInformation groupInformation = null;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                IQuery q = session.CreateQuery("from GroupInformation where GroupId = :groupId");
                // The int id is passed as a string parameter. The result is null when no group has
                // that id.
                q.SetString("groupId", Convert.ToString(groupId));
                groupInformation = q.UniqueResult<GroupInformation>();
            }

            return groupInformation;
        }
        /// <summary>
        /// Get number of devices for the group
        /// </summary>
        /// <param name="groupId">The Group ID</param>
        /// <returns>Count of devices in group</returns>
        public int GetNumberofDevicesInGroup(long groupId)
        {
            

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Loads every mapper of the group and counts them in memory, so an empty or
                // unknown group gives 0.
                IQuery q = session.CreateQuery("from GroupAssetMapper where Group_id = :groupID");
                q.SetString("groupID", groupId.ToString());
                return q.List<GroupAssetMapper>().Count;
            }
        }

        /// <summary>
        /// Updates Group Id for the asset
        /// </summary>
        /// <param name="groupId">Group Id</param>
        /// <param name="assetIds">Array of Asset Ids</param>
        public void UpdateGroupAssetMapper(string groupId, string[] assetIds)
        {
            using (ISession session = m_SessionFactory.OpenSession())
            {
                using (ITransaction transaction = session.BeginTransaction())
                {
                    // A bulk HQL update moves all listed assets into the group in one statement.
                    // Mapper objects already loaded in other sessions are not refreshed by it.
                    IQuery query = session.CreateQuery("UPDATE GroupAssetMapper SET Group_id = :groupId where Asset_id IN (:assetIds)");
                    query.SetString("groupId", groupId);
                    query.SetParameterList("assetIds", assetIds);
                    query.ExecuteUpdate();
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Retrieves the asset for the group
        /// </summary>
        /// <param name="groupId">Group ID</param>
        /// <returns>Collection assets</returns>
        public List<Asset> GetAssetsForGroup(string groupId)
        {
            List<Asset> assets = new List<Asset>();
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Collects the Asset of each mapper in the group, in query order. An empty or
                // unknown group gives an empty list.
                IQuery q = session.CreateQuery("from GroupAssetMapper where Group_id = :groupID");
                q.SetString("groupID", groupId);
                List<GroupAssetMapper> groupAssets = q.List<GroupAssetMapper>() as List<GroupAssetMapper>;
                foreach (GroupAssetMapper groupAsset in groupAssets)
                {
                    assets.Add(groupAsset.Asset);
                }
            }
            return assets;
        }

        /// <summary>
        /// Retrieves the collection of GroupContactMapper
        /// </summary>
        /// <param name="groupId"> The Group ID</param>
        /// <returns>Collection of GroupContactMapper</returns>
        public List<GroupContactMapper> FindAllContactsForGroup(string groupId)
        {
            List<GroupContactMapper> groupContacts = new List<GroupContactMapper>();
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Returns every contact mapper for the group, one per stored row.
                // DeleteGroupDetailsCascade deletes these.
                IQuery query = session.CreateQuery("from GroupContactMapper where GroupId =  : groupId");
                query.SetString("groupId", groupId);
                groupContacts = query.List<GroupContactMapper>() as List<GroupContactMapper>;
            }
            return groupContacts;
        }

        /// <summary>
        /// Retrieves the collection of GroupCredentialMapper
        /// </summary>
        /// <param name="groupId"> The Group ID</param>
        /// <returns>Collection of GroupCredentialMapper</returns>
        public List<GroupCredentialMapper> FindAllCredentialsForGroup(string groupId)
        {
            List<GroupCredentialMapper> groupCreds = new List<GroupCredentialMapper>();
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Returns every credential mapper for the group. DeleteGroupDetailsCascade deletes
                // these as well.
                IQuery query = session.CreateQuery("from GroupCredentialMapper where GroupId =  : groupId");
                query.SetString("groupId", groupId);
                groupCreds = query.List<GroupCredentialMapper>() as List<GroupCredentialMapper>;
            }
            return groupCreds;
        }

        /// <summary>
        /// Deletes all the records for the group from the mapping tables
        /// </summary>
        /// <param name="groupId">The group Id</param>
        public void DeleteGroupDetailsCascade(string groupId)
        {
            using (ISession session = m_SessionFactory.OpenSession())
            using (ITransaction transaction = session.BeginTransaction())
            {
                // The two finders load the mappers in their own sessions. They are deleted here
                // and committed together, so contacts and credential mappers are removed in one
                // step. The group row and its asset mappings are left as they are.
                List<GroupContactMapper> mappers = FindAllContactsForGroup(groupId);
                foreach (GroupContactMapper mapper in mappers)
                {
                    session.Delete(mapper);
                }
                List<GroupCredentialMapper> credMappers = FindAllCredentialsForGroup(groupId);
                foreach (GroupCredentialMapper credMapper in credMappers)
                {
                    session.Delete(credMapper);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Checks if the group name already exists in the DB
        /// </summary>
        /// <param name="groupName">The group name</param>
        /// <returns>True or False</returns>
        public bool IsDuplicateGroupName(string groupName)
        {
            GroupInformation groupInformation = null;

            using (ISession session = m_SessionFactory.OpenSession())
            {
                // The comparison ignores case, so "Lab" counts as a duplicate of "LAB". If two
                // stored names already differ only in case, UniqueResult throws instead of
                // returning true.
                IQuery q = session.CreateQuery("from GroupInformation where UPPER(Name) = UPPER(:groupName)");
                q.SetString("groupName", groupName);
                groupInformation = q.UniqueResult<GroupInformation>();
            }

            if (groupInformation == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Retreives the Group Credentails by Device model
        /// </summary>
        /// <param name="groupId">Group ID</param>
        /// <param name="deviceModelName">Device Model</param>
        /// <returns></returns>
        public GroupCredentialMapper GetGroupCredentailsByDeviceModel(string groupId, string deviceModelName)
        {
            GroupCredentialMapper groupCredMapper = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                //Name-Device Model Name, Group Id - Group Id
                IQuery query = session.CreateQuery("from GroupCredentialMapper where GroupId =  : groupId and Name = : deviceModelName");
                query.SetString("groupId", groupId);
                query.SetString("deviceModelName", deviceModelName);
                // Returns null when the group has no credential for the model. Two mappers for the
                // same group and model make UniqueResult throw.
                groupCredMapper = query.UniqueResult<GroupCredentialMapper>();

            }
            return groupCredMapper;
        }

        /// <summary>
        /// Gets teh assets in the group for the device model
        /// </summary>
        /// <param name="groupId">The group ID</param>
        /// <param name="deviceModel">The device model</param>
        /// <returns>List of assets</returns>
        public List<Asset> GetAssetsInGroupForDeviceModel(string groupId, string deviceModelName)
        {
            // Returns null, not an empty list, when the group has no assets. Otherwise the group's
            // asset ids limit a second query to the given model, whose name is upper-cased to
            // match the stored ids.
            List<Asset> assets = null;
            List<Asset> assetsInGroup = GetAssetsForGroup(groupId);
            if (assetsInGroup != null && assetsInGroup.Count > 0)
            {
                List<string> assetsIds = new List<string>(assetsInGroup.Select<Asset, string>(asset => asset.AssetID.ToString()));
                using (ISession session = m_SessionFactory.OpenSession())
                {
                    IQuery q = session.CreateQuery("from Asset where DeviceModel_id= :deviceModelName AND AssetID IN (:assetIds)");
                    q.SetString("deviceModelName", deviceModelName.ToUpper());
                    q.SetParameterList("assetIds", assetsIds.ToArray());
                    assets = q.List<Asset>() as List<Asset>;
                }
            }
            return assets;
        }

        /// <summary>
        /// Gets device model associated with Asset ids
        /// </summary>
        /// <param name="assetIds"></param>
        /// <returns></returns>
        public List<DeviceModel> GetDeviceModelForAssetIdList(string[] assetIds)
        {
            List<DeviceModel> deviceModelList = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // distinct removes repeated models, so three assets of one model give a single
                // entry.
                IQuery q = session.CreateQuery("select distinct DeviceModel from Asset where AssetID IN (:assetIds)");
                q.SetParameterList("assetIds", assetIds);
                deviceModelList = q.List<DeviceModel>() as List<DeviceModel>;
            }
            return deviceModelList;
        }

        /// <summary>
        /// Gets the device model from assets 
        /// </summary>
        /// <param name="groupId">The group Id</param>
        /// <returns></returns>
        public List<DeviceModel> GetAllDeviceModelForGroup(string groupId)
        {
            // Unlike GetDeviceModelForAssetIdList, this keeps one entry per asset, duplicates
            // included. RemoveUnwantedDeviceFromDB counts those duplicates to tell whether other
            // assets of a model remain in the group.
            List<DeviceModel> deviceModelList = new List<DeviceModel>();
            List<Asset> assetList = GetAssetsForGroup(groupId);
            if (assetList != null)
            {
                deviceModelList.AddRange(assetList.Select((asset) => asset.DeviceModel));
            }
            return deviceModelList;
        }


        /// <summary>
        /// Gets the pending diagnostics from DB
        /// </summary>
        /// <param name="diagTool">The diagnostics Tool</param>
        /// <param name="priority">The Priority</param>
        /// <returns></returns>
        public List<PendingDiagnostics> GetPendingDiagnosticQueue(string diagTool, int priority)
        {
            List<PendingDiagnostics> pendingDiags = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Returns every queued entry for one tool at one priority, with no ORDER BY in the
                // query.
                IQuery q = session.CreateQuery("from PendingDiagnostics where DIAGNOSTICTOOL = :diagTool and PRIORITY = :priority");
                q.SetString("diagTool", diagTool);
                q.SetInt32("priority", priority);
                pendingDiags = q.List<PendingDiagnostics>() as List<PendingDiagnostics>;
            }
            return pendingDiags;
        }


        /// <summary>
        /// Saves the Pending Diagnostic in DB
        /// </summary>
        /// <param name="serviceTag">The Service Tag</param>
        /// <param name="diagTool">The Diagnostic Teool</param>
        /// <param name="priority">The Priority</param>
        public void SavePendingDiagnostic(string serviceTag, string diagTool, int priority)
        {
            PendingDiagnostics pendingDiags;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // An entry is added only when no row with the same service tag, tool and priority
                // exists, so repeated requests leave a single queue entry. The check and the
                // insert use separate sessions.
                IQuery q = session.CreateQuery("from PendingDiagnostics where SERVICETAG = :servicetag and DIAGNOSTICTOOL = :diagTool and PRIORITY = :priority");
                q.SetString("servicetag", serviceTag);
                q.SetString("diagTool", diagTool);
                q.SetInt32("priority", priority);
                pendingDiags = q.UniqueResult<PendingDiagnostics>();
            }
            
            if (pendingDiags == null)
            {
                pendingDiags = new PendingDiagnostics()
                {
                    ServiceTag = serviceTag,
                    DiagnosticTool = diagTool,
                    Priority = priority
                };
                // The insert goes through the singleton's Update, which is this same instance once
                // GetInstance has created it.
                PersistenceManager ps = PersistenceManager.GetInstance();
                ps.Update<PendingDiagnostics>(pendingDiags);
            }
        }

        /// <summary>
        /// Deletes the Processed Diagnostics
        /// </summary>
        /// <param name="serviceTag">The Service Tag</param>
        /// <param name="diagTool">The Diagnostic Teool</param>
        /// <param name="priority">The Priority</param>
        public void DeleteProcessedDiagnostic(string serviceTag, string diagTool, int priority)
        {           
            //NHibernate Query Language (HQL) is fully object-oriented
            string query = "Delete from PendingDiagnostics where SERVICETAG = :servicetag and DIAGNOSTICTOOL = :diagTool and PRIORITY = :priority";
           
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // A bulk delete removes every row matching all three values, outside an explicit
                // transaction. It does nothing when no row matches.
                IQuery q = session.CreateQuery(query);
                q.SetString("servicetag", serviceTag);
                q.SetString("diagTool", diagTool);
                q.SetInt32("priority", priority);
                q.ExecuteUpdate();
            }                        
        }

        public SerialNumberServiceTagMapper GetSerialNumberServicetagMapper(string serialNumber)
        {
            SerialNumberServiceTagMapper sn = null;
            using (ISession session = m_SessionFactory.OpenSession())
            {
                // Returns null when no mapper has the serial number. Several mappers with the same
                // serial number make UniqueResult throw.
                IQuery q = session.CreateQuery("from SerialNumberServiceTagMapper where SerialNumber = :serialNumber");
                q.SetString("serialNumber", serialNumber);
                sn = q.UniqueResult<SerialNumberServiceTagMapper>();
            }
            return sn;
        }

        /// <summary>
        /// Get ServiceTag by Device name from SerialNumberServicetagMapper table
        /// </summary>
        /// <param name="deviceName">Device Name</param>
        /// <returns>ServiceTag</returns>
        public string GetServiceTagByDeviceName(string deviceName)
        {
            // Never returns null: an empty name, an unknown name or a mapper with an empty tag all
            // give an empty string.
            if (!string.IsNullOrEmpty(deviceName))
            {
                SerialNumberServiceTagMapper sn = null;
                using (ISession session = m_SessionFactory.OpenSession())
                {
                    IQuery q = session.CreateQuery("from SerialNumberServiceTagMapper where DeviceName = :deviceName");
                    q.SetString("deviceName", deviceName);
                    sn = q.UniqueResult<SerialNumberServiceTagMapper>();
                }
                
                if (sn == null || string.IsNullOrEmpty( sn.ServiceTag))
                return String.Empty;
                return sn.ServiceTag;
            }

            return string.Empty;
        }
        /// <summary>
        /// Private so that only GetInstance creates the instance. Initialize runs between the two
        /// log lines and does all the database setup.
        /// </summary>
        private PersistenceManager()
        {
           
            ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Initializing...");
            Initialize();
            ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Done Initializing...");
           
        }

        public static PersistenceManager GetInstance()
        {
            // The check and the creation both happen under a lock on the type object, so only one
            // instance is built even if several threads make the first call together. Every later
            // call still takes the lock.
            lock (typeof(PersistenceManager))
            {
                if (m_PersistenceManager == null)
                {
                    ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Creating PersistenceManager...");
                    m_PersistenceManager = new PersistenceManager();
                    ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Done Creating PersistenceManager...");
                }
            }
            return m_PersistenceManager;
        }

        private void Initialize()
        {
            // Order matters here: GenerateMasterData queries and saves through m_SessionFactory,
            // so the factory, and the schema it builds, have to exist first.
            m_SessionFactory = CreateSessionFactory();
            GenerateMasterData();
        }

        private void GenerateMasterData()
        {

            // Seeding is repeated on every start. Types and models are added only when no row has
            // their name, connectivity results and the default group only when their tables are
            // empty, and the diagnostic error codes are saved again each time.
            SchedulePolicy midnightFirstMondayOfMonthPolicy = new SchedulePolicy
            {
                // Midnight on the first Monday of every month
                CronString = "0 0 0 ? 1/1 MON#1 *"
            };
            SchedulePolicy midnightMonday = new SchedulePolicy
            {
                // Midnight every Monday
                CronString = "0 0 0 ? * MON *"
            };

            //Add a DeviceType
            DeviceType serverType = new DeviceType { Name = "SERVER", Description = "Server" };
            DeviceType storageType = new DeviceType { Name = "STORAGE", Description = "Storage" };
            DeviceType switchType = new DeviceType { Name = "SWITCH", Description = "Switch" };
            // A new type is saved with the passed policy object itself, so both types that are
            // given the same policy object receive that same object.
            AddDeviceType(serverType,midnightFirstMondayOfMonthPolicy);
            AddDeviceType(storageType,midnightMonday);
            AddDeviceType(switchType,midnightFirstMondayOfMonthPolicy);


            //Device model s
            DeviceModel windowsModel = new DeviceModel { DeviceType = serverType, Name = "WINDOWS" };
            DeviceModel linuxModel = new DeviceModel { DeviceType = serverType, Name = "LINUX" };
            DeviceModel vmModel = new DeviceModel { DeviceType = serverType, Name = "VM" };
            DeviceModel idrac7Model = new DeviceModel { DeviceType = serverType, Name = "IDRAC7" };
            DeviceModel equalLogicModel = new DeviceModel { DeviceType = storageType, Name = "EQUALLOGIC" };
            DeviceModel dellNetworkingModel = new DeviceModel { DeviceType = switchType, Name = "DELLNETWORKING" };
            DeviceModel mdSeriesModel = new DeviceModel { DeviceType = storageType, Name = "MDSERIES" };
            DeviceModel cmcModel = new DeviceModel { DeviceType = serverType, Name = "CMC" };
            DeviceModel compellentModel = new DeviceModel { DeviceType = storageType, Name = "COMPELLENT"};
            // Each new model gets its own new SchedulePolicy row holding a copy of the cron
            // string, separate from the other models' policies.
            AddDeviceModel(windowsModel, midnightFirstMondayOfMonthPolicy);
            AddDeviceModel(linuxModel, midnightFirstMondayOfMonthPolicy);
            AddDeviceModel(vmModel, midnightFirstMondayOfMonthPolicy);
            AddDeviceModel(idrac7Model, midnightFirstMondayOfMonthPolicy);
            AddDeviceModel(equalLogicModel, midnightMonday);
            AddDeviceModel(compellentModel, midnightMonday);
            AddDeviceModel(dellNetworkingModel, midnightFirstMondayOfMonthPolicy);
            AddDeviceModel(mdSeriesModel, midnightMonday);
            AddDeviceModel(cmcModel, midnightFirstMondayOfMonthPolicy);
            // The six connectivity entries are created only when the database has no
            // ConnectivityResult rows. A database holding even one row keeps exactly what it has.
            List<ConnectivityResult> connectivityResult = Get<ConnectivityResult>();
            if (connectivityResult != null && 0 == connectivityResult.Count)
            {
                ConnectivityResult result = new ConnectivityResult { ConnectivityTestName = "Internet", Status = "Not Validated"
                                                                                                  , ErrorCode = null, TestRunDateTime = null };
                Update<ConnectivityResult>(result);

                result = new ConnectivityResult { ConnectivityTestName = "Local_SMTP_Server", Status = "Not Validated", ErrorCode = null, TestRunDateTime = null };
                Update<ConnectivityResult>(result);

                result = new ConnectivityResult { ConnectivityTestName = "FTP_Server", Status = "Not Validated", ErrorCode = null, TestRunDateTime = null };
                Update<ConnectivityResult>(result);

                result = new ConnectivityResult { ConnectivityTestName = "Upload_Server", Status = "Not Validated", ErrorCode = null, TestRunDateTime = null };
                Update<ConnectivityResult>(result);

                result = new ConnectivityResult { ConnectivityTestName = "OpenManage_Essentials_Service", Status = "Not Validated", ErrorCode = null, TestRunDateTime = null };
                Update<ConnectivityResult>(result);

                result = new ConnectivityResult { ConnectivityTestName = "SupportAssist_Server", Status = "Not Validated", ErrorCode = null, TestRunDateTime = null };
                Update<ConnectivityResult>(result);
            }
            List<GroupInformation> groupInformation = Get<GroupInformation>();
            if (groupInformation != null && 0 == groupInformation.Count)
            {
               

                // Created only when no group exists. Its id is assigned when Update saves it.
                GroupInformation group = new GroupInformation { Name = "Ungrouped devices" , Description = "Default group"};
                Update<GroupInformation>(group);
            }

            // Runs last and reads the error code file. If the file is missing or cannot be read,
            // the exception propagates out of the constructor and out of GetInstance.
            LoadDiagnosticErrorCode();
        }


        // USED TO DEBUG THE INVENTORY FOR FEATURING 
        private void Test(List<DeviceModel> deviceModels, string number)
        {
            try
            { 
                // Display device model and device type
            Type[] types = new Type[] { typeof(DeviceModel), typeof(DeviceType), typeof(SchedulePolicy) };
            XmlSerializer serializer = new XmlSerializer(typeof(List<DeviceModel>), types);
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                serializer.Serialize(writer, deviceModels);
                string filename = string.Format(@"C:\file{0}.xml", number);
                using (StreamWriter sw = new StreamWriter(filename))
                {
                    serializer.Serialize(sw, deviceModels);
                }
            }
            serializer = null;
            sb = null;
            settings = null;

            }
            catch (Exception ex)
            { 
            }
        }

        private void AddDeviceType(DeviceType deviceType, SchedulePolicy policy)
        {
            // The name lookup upper-cases its argument, so an existing type whose stored name is
            // the upper-case form of this one is not added again.
            if (FindDevicTypeByName(deviceType.Name) == null)
            {
                // The policy is saved first, and the returned object is assigned, so the type row
                // refers to a stored policy.
                deviceType.SchedulePolicy = Update<SchedulePolicy>(policy);
                Update<DeviceType>(deviceType);
            }
        }

        private void AddDeviceModel(DeviceModel deviceModel, SchedulePolicy policy)
        {
            // A model is added only when FindDevicModelByName finds no row with the upper-cased
            // name, so models that already exist keep their current schedules.
            if (FindDevicModelByName(deviceModel.Name) == null)
            {
                deviceModel.SchedulePolicy = Update<SchedulePolicy>(new SchedulePolicy() { CronString = policy.CronString });
                Update<DeviceModel>(deviceModel);
            }
        }

        public void Start()
        {
            // Binds a new session to the calling thread through the thread-static context set in
            // CreateSessionFactory. OpenSession on that thread then returns this session until
            // Stop is called.
            CurrentSessionContext.Bind(m_SessionFactory.OpenSession());
        }

        public void Stop()
        {
            // Unbinds the calling thread's session and closes it. Without an earlier Start on this
            // thread nothing is bound, so nothing is closed.
            ISession session = CurrentSessionContext.Unbind(m_SessionFactory);
            if (session != null)
                session.Close();
        }

        public ISession OpenSession()
        {
            // Returns the session that Start bound on the calling thread rather than opening a new
            // one, so Start has to run first on the same thread.
            return m_SessionFactory.GetCurrentSession();
        }

        private static ISessionFactory CreateSessionFactory()
        {
            ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Creating SessionFactory...");
            // Configures SQLite on DbFile and loads every Fluent mapping from the assembly that
            // holds IPhomeEntity. It runs BuildSchema against the configuration before the factory
            // is built and sets the thread-static current-session context that Start, Stop and
            // OpenSession use.
            return FluentNHibernate.Cfg.Fluently.Configure()
                         .Database(SQLiteConfiguration.Standard.UsingFile(DbFile))
                         .Mappings(m => m.FluentMappings.AddFromAssemblyOf<IPhomeEntity>())
                         .ExposeConfiguration(BuildSchema)
                         .CurrentSessionContext<ThreadStaticSessionContext>()
                         .BuildSessionFactory();
        }

        private static void BuildSchema(NHibernate.Cfg.Configuration config)
        {
            ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Building Schema...");
            ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Looking for file: " + DbFile);
            // A missing database file gets the full schema created without printing the script. An
            // existing file is brought up to date by SchemaUpdate, which prints its script and
            // applies the changes.
            if (!File.Exists(DbFile))
            {
                ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "File does not exist: " + DbFile);
                new NHibernate.Tool.hbm2ddl.SchemaExport(config).Create(false, true);
            }
            else
            {
                new NHibernate.Tool.hbm2ddl.SchemaUpdate(config).Execute(true, true);
            }
            ourLogger.LogEvent(typeof(PersistenceManager).Name, LogLevel.APPLICATION, "Done Building Schema...");
        }

        private void LoadDiagnosticErrorCode()
        {
            // Builds the path to conf/DiagnosticErrorCode.xml under the install directory with the
            // platform separator. The file holds a serialized List<CollectionToolErrorCode>.
            string errorCodeFilePath = Settings.GetInstance().InstallDir + Path.DirectorySeparatorChar + "conf" + Path.DirectorySeparatorChar + "DiagnosticErrorCode.xml";
            XmlSerializer ser = new XmlSerializer(typeof(List<CollectionToolErrorCode>));
            // FileShare.None opens the file exclusively, so the open fails if another handle
            // already holds the file.
            Stream reader = new FileStream(errorCodeFilePath, FileMode.Open, FileAccess.Read, FileShare.None);
            List<CollectionToolErrorCode> toolErrorCodes = (List<CollectionToolErrorCode>)ser.Deserialize(reader);
            reader.Close();

            foreach (CollectionToolErrorCode toolErrorCode in toolErrorCodes)
            {
                // Each deserialized code is passed to Update, which inserts or updates it
                // depending on its identifier, in a separate transaction per code.
                Update<CollectionToolErrorCode>(toolErrorCode);
            }
        }
    }
}
