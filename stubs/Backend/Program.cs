// Stand-in for the airport's web APIs (the app's https://<name>.example hosts), the identity server
// (login.example) and the payment terminal: a small ASP.NET Core server on this machine. Every route
// is /{host}/{path}, the address BaseRestService sends https://host/path to when BRIVOTIX_API points
// here. State lives in memory, seeded from the files in Data/.
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace Backend
{
    public static class Program
    {
        /// <summary>State of the server started last (tests reach it to set up what they need).</summary>
        public static Store Store { get; private set; }

        /// <summary>Runs alone: dotnet run --project stubs/Backend -- --urls http://127.0.0.1:5123</summary>
        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>Starts the server in this process on a free loopback port; returns its address.</summary>
        public static string Start()
        {
            var app = Build(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default", "None" });
            app.StartAsync().GetAwaiter().GetResult();
            return app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
        }

        private static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ApplicationName = typeof(Program).Assembly.GetName().Name,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var app = builder.Build();
            var store = Store = new Store();

            SignIn.Map(app, store);
            Flights.Map(app, store);
            Airports.Map(app, store);
            Tips.Map(app, store);
            Profile.Map(app, store);
            Payments.Map(app, store);
            Parking.Map(app, store);
            EvCharging.Map(app, store);
            Facilities.Map(app, store);
            TripPlanner.Map(app, store);
            Assistance.Map(app, store);

            return app;
        }
    }
}
