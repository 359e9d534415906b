// Stand-in for the parts of Mono.Android that the app's Android head uses. Android can't run on
// this machine: these types only let MainActivity compile and be started by the launcher here.

namespace Android.App
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class ActivityAttribute : System.Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Android.Content
{
    public class Context
    {
    }
}

namespace Android.Content.PM
{
    [System.Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}

namespace Android.OS
{
    public sealed class Bundle
    {
    }
}

// Imported by the Android files, nothing called from them.
namespace Android.Runtime { internal static class Placeholder { } }
namespace Android.Views { internal static class Placeholder { } }
namespace Android.Widget { internal static class Placeholder { } }
namespace Java.IO { internal static class Placeholder { } }
