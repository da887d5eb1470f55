// Stand-in for Xamarin.Essentials, whose served package has no platform part for this machine and
// only throws: the device APIs the app calls. The device (stubs/Phone) sets the network state and
// the display, and hears what was launched and each vibration.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Unknown;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        // Called by the device when its network comes or goes.
        public static void SetNetworkAccess(NetworkAccess access)
        {
            if (access == NetworkAccess)
                return;
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public static class Vibration
    {
        public static event Action Vibrated;

        public static void Vibrate()
        {
            Vibrated?.Invoke();
        }
    }

    public static class Launcher
    {
        public static event Action<Uri> Opened;

        public static Task OpenAsync(Uri uri)
        {
            Opened?.Invoke(uri);
            return Task.CompletedTask;
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; }
        public double Height { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; set; }
    }
}
