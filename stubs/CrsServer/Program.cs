// Stand-in for the CRS server (and its Booking.com side): hosts the DBServer and PMS2WEB services
// the program reaches through SdlBase.SdlDB, with WCF BasicHttpBinding, keeping their data in
// the SQL stand-in (tables of CrsSchema.sql). Settings in CrsServer.exe.config: appSetting
// "BaseAddress" (services at <base>DBServer and <base>PMS2WEB),
// appSetting "VenueID" (the venue GetActiveVenue returns) and the connection string "SdlDB".
using System;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using SdlBase.LordaliaWCF;

namespace CrsServer
{
    static class Program
    {
        static void Main()
        {
            string lBaseAddress = ConfigurationManager.AppSettings["BaseAddress"];
            BasicHttpBinding lBinding = new BasicHttpBinding();
            lBinding.MaxReceivedMessageSize = int.MaxValue;
            lBinding.MaxBufferSize = int.MaxValue;
            lBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            lBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            lBinding.ReaderQuotas.MaxBytesPerRead = int.MaxValue;

            // One host per service: Mono's WCF answers only the first endpoint of a host on one port.
            ServiceHost lDBServer = new ServiceHost(typeof(CrsService), new Uri(lBaseAddress + "DBServer"));
            lDBServer.AddServiceEndpoint(typeof(IDBServer), lBinding, "");
            lDBServer.Open();
            ServiceHost lPMS2WEB = new ServiceHost(typeof(CrsService), new Uri(lBaseAddress + "PMS2WEB"));
            lPMS2WEB.AddServiceEndpoint(typeof(IPMS2WEB), lBinding, "");
            lPMS2WEB.Open();
            Console.WriteLine("CRS stand-in listening on " + lBaseAddress + " (DBServer, PMS2WEB)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
