/*
 * Exercises the persistence library from one entry point. It gets the shared manager, then writes
 * two application settings and reads them back through the same static properties. Next it stores
 * an internet connectivity result and reads it back. Finally it queues a pending diagnostic and
 * lists the queue for that tool and priority.
 */
using System;
using Torritix.Services.Ph.Ome.Persistence;
using Torritix.Services.Ph.Ome.Persistence.Classes;
using Torritix.Services.PHome.Objects.Persistable;

namespace Torritix.Services.Ph.Ome.Persistence.Example
{
    /// <summary>
    /// Uses the persistence library as the service does.
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Starts the store, writes a setting, a connectivity result and a pending diagnostic, and prints them back.
        /// </summary>
        public static void Main()
        {
            PersistenceManager persistenceManager = PersistenceManager.GetInstance();

            ApplicationSettings.CompanyName = "Example Company";
            // The rate is given as the text "15", not as a number.
            ApplicationSettings.CaseQueryRateMinutes = "15";
            Console.WriteLine("CompanyName: {0}", ApplicationSettings.CompanyName);
            Console.WriteLine("CaseQueryRateMinutes: {0}", ApplicationSettings.CaseQueryRateMinutes);

            // The status is plain text, and the time is taken from the local clock.
            NetworkConnectivityTest.InternetConnectivity = new ConnectivityResult { Status = "Success", TestRunDateTime = DateTime.Now };
            ConnectivityResult internet = NetworkConnectivityTest.InternetConnectivity;
            Console.WriteLine("Internet: {0} at {1}", internet.Status, internet.TestRunDateTime);

            persistenceManager.SavePendingDiagnostic("EXAMPLE1", "TSR", 1);
            // Uses the same tool, "TSR", and priority, 1, as the save above, so the loop lists the
            // entries queued under that pair.
            foreach (PendingDiagnostics pending in persistenceManager.GetPendingDiagnosticQueue("TSR", 1))
            {
                Console.WriteLine("Pending: {0} {1} {2}", pending.ServiceTag, pending.DiagnosticTool, pending.Priority);
            }
        }
    }
}
