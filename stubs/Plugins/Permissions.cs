// Stand-in for the Plugin.Permissions package (not served by NuGet here), with only the members that
// the app calls. Nothing asks for a permission on this device, so no request is ever pending.
namespace Plugin.Permissions
{
    public sealed class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

// Imported by the admin pages, nothing called from it.
namespace Plugin.Permissions.Abstractions { internal static class Placeholder { } }
