// Stand-in for the Xam.Plugin.Media package (not served by NuGet here), with only the members that
// the pages call. This device has no camera; picking asks on the console for a file's path.
using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public class StoreCameraMediaOptions
    {
        public string Name { get; set; }

        public string Directory { get; set; }
    }

    public class StoreVideoOptions : StoreCameraMediaOptions
    {
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public void Dispose()
        {
        }
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static ConsoleMedia Current { get; } = new ConsoleMedia();
    }

    public sealed class ConsoleMedia
    {
        public bool IsCameraAvailable => false;

        public bool IsTakePhotoSupported => false;

        public bool IsTakeVideoSupported => false;

        public bool IsPickPhotoSupported => true;

        public bool IsPickVideoSupported => true;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => throw new NotSupportedException("No camera on this device.");

        public Task<MediaFile> TakeVideoAsync(StoreVideoOptions options) => throw new NotSupportedException("No camera on this device.");

        public Task<MediaFile> PickPhotoAsync() => Pick("photo");

        public Task<MediaFile> PickVideoAsync() => Pick("video");

        // An empty answer cancels the pick, as closing the picker does.
        static Task<MediaFile> Pick(string kind)
        {
            Console.Write("Path of the " + kind + " to pick (empty to cancel): ");
            var path = Console.ReadLine()?.Trim();
            return Task.FromResult(string.IsNullOrEmpty(path) ? null : new MediaFile(path));
        }
    }
}
