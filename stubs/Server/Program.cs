// Starts the HR-portal stand-in on 127.0.0.1. Settings: --urls (default http://127.0.0.1:5080) and
// --DataFile (default seed.json beside the program).
using Server;

var config = new ConfigurationBuilder().AddCommandLine(args).AddEnvironmentVariables().Build();
var dataFile = config["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
await using var portal = await Portal.StartAsync(dataFile, config["urls"] ?? "http://127.0.0.1:5080", args);
Console.WriteLine($"HR portal stand-in on {portal.Address}, data from {dataFile}");
await portal.Web.WaitForShutdownAsync();
