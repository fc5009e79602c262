using System;
using System.Net;
using DailySentence.Stubs;
using Xunit;

namespace DailySentence.Tests
{
    /// <summary>
    /// Starts the stand-in once for all tests and sends every WebRequest to it. The tests share
    /// this one collection, so they run one after another.
    /// </summary>
    public class StandInFixture : IDisposable
    {
        private readonly StandInServer server = new StandInServer();

        public StandInFixture()
        {
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + server.Port);
        }

        public void Dispose()
        {
            server.Dispose();
        }
    }

    [CollectionDefinition("StandIn")]
    public class StandInCollection : ICollectionFixture<StandInFixture>
    {
    }
}
