// Stands in for Xamarin.Essentials' DeviceInfo, DeviceDisplay and AppInfo: the phone is an Android
// phone with a 1080 x 2160 pixel screen at density 2.7 (400 x 800 device-independent units), running
// version 1.0 of the app.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;
    }

    public sealed class DevicePlatform
    {
        public static readonly DevicePlatform Android = new DevicePlatform("Android");

        readonly string name;

        DevicePlatform(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density)
        {
            Width = width;
            Height = height;
            Density = density;
        }

        /// <summary>
        /// In pixels.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// In pixels.
        /// </summary>
        public double Height { get; }

        /// <summary>
        /// Pixels per device-independent unit.
        /// </summary>
        public double Density { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo => new DisplayInfo(1080, 2160, 2.7);
    }

    public static class AppInfo
    {
        public static string VersionString => "1.0";
    }
}
