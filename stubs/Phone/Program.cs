// The start of the phone stand-in, doing what the Android head's MainActivity does: the database in
// the app's data folder, the App on it, the app's start. It then runs until stopped (Ctrl+C),
// printing each page shown, alert and toast. VELVOLIO_SERVER names the HR-portal stand-in.
using System;
using System.IO;
using System.Threading;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            var server = new Uri(Environment.GetEnvironmentVariable("VELVOLIO_SERVER") ?? "http://127.0.0.1:5080");
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "VelvoLio");
            Directory.CreateDirectory(folder);

            using var stopped = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.Set(); };
            using var phone = new Phone(server);
            phone.Load(Path.Combine(folder, "VelvoLio.db3"));
            stopped.Wait();
            phone.Sleep();
        }
    }
}
