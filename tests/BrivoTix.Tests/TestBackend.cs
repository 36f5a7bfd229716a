using System;

namespace BrivoTix.Tests
{
    /// <summary>The Backend, started once in this process on loopback; the app's clients are pointed at it.</summary>
    public static class TestBackend
    {
        private static readonly Lazy<string> address = new Lazy<string>(() =>
        {
            var started = Backend.Program.Start();
            Environment.SetEnvironmentVariable(Services.BaseRestService.ApiSetting, started);
            return started;
        });

        public static Backend.Store Store
        {
            get
            {
                _ = address.Value;
                return Backend.Program.Store;
            }
        }

        public static string Address => address.Value;
    }
}
