/*
 * Checks start-up of the PersistenceManager singleton. A first start creates and seeds the
 * database file, a second start adds nothing, and Start and Stop open and close the bound session.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using NHibernate;
using Torritix.Services.PHome.Objects.Persistable;
using Xunit;

namespace Torritix.Services.Ph.Ome.Persistence.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Clears the singleton's private static field through reflection, so the next GetInstance
        /// builds a new manager and runs start-up again.
        /// </summary>
        private static void Restart()
        {
            typeof(PersistenceManager).GetField("m_PersistenceManager", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PersistenceManager.GetInstance();
        }

        private static void AssertSeeded()
        {
            PersistenceManager store = PersistenceManager.GetInstance();
            // The stored type is named SWITCH, while the shared DeviceType enum uses
            // NETWORKINGSWITCH.
            Assert.Equal(new[] { "SERVER", "STORAGE", "SWITCH" }, store.Get<DeviceType>().Select(t => t.Name).OrderBy(n => n));
            // The seeded counts are nine device models, each with a schedule whose cron string is
            // set, eleven schedule policies, six connectivity rows still Not Validated, the
            // default group only, and three error codes.
            Assert.Equal(9, store.Count<DeviceModel>());
            Assert.All(store.Get<DeviceModel>(), m => Assert.NotNull(m.SchedulePolicy.CronString));
            Assert.Equal(11, store.Count<SchedulePolicy>());
            Assert.Equal(6, store.Get<ConnectivityResult>().Count(r => r.Status == "Not Validated"));
            Assert.Equal("Ungrouped devices", Assert.Single(store.Get<GroupInformation>()).Name);
            Assert.Equal(new[] { "SA-0001", "SA-0002", "SA-0003" }, store.Get<CollectionToolErrorCode>().Select(c => c.ErrorCode).OrderBy(c => c));
        }

        [Fact]
        public void FirstStartCreatesAndSeedsTheDatabaseAndASecondStartAddsNothing()
        {
            string dbFile = AppContext.BaseDirectory + @"\phome.db";
            // Deleting the file forces the next restart to create and seed the database.
            File.Delete(dbFile);

            Restart();
            Assert.True(File.Exists(dbFile));
            AssertSeeded();

            // After a second restart the same counts must hold, so seeding must not add rows that
            // already exist.
            Restart();
            AssertSeeded();
        }

        [Fact]
        public void StartBindsASessionThatQueriesAndStopClosesIt()
        {
            PersistenceManager store = PersistenceManager.GetInstance();
            store.Start();
            ISession session = store.OpenSession();
            // Id 1 is expected to be the seeded default group.
            Assert.Equal("Ungrouped devices", session.Get<GroupInformation>(1L).Name);
            // While the manager is started, every OpenSession call returns the same bound session.
            Assert.Same(session, store.OpenSession());

            // Stop must close that session, after which OpenSession throws HibernateException.
            store.Stop();
            Assert.False(session.IsOpen);
            Assert.Throws<HibernateException>(() => store.OpenSession());
        }
    }
}
