// Stands in for Plugin.Media (Xam.Plugin.Media): CrossMedia.Current; the camera and the gallery both hand back the image file the setting MIDENEX_PHOTO names, or nothing (cancelled) when it is unset.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using StandIns;

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new MediaImplementation();
    }

    public class MediaImplementation : IMedia
    {
        public bool IsCameraAvailable => true;
        public bool IsTakePhotoSupported => true;
        public bool IsPickPhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default)
        {
            return Task.FromResult(Photo($"[Camera] foto maken ({options.DefaultCamera}, {options.Name})"));
        }

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default)
        {
            return Task.FromResult(Photo("[Galerij] foto kiezen"));
        }

        private static MediaFile Photo(string action)
        {
            var path = HostSettings.Get(HostSettings.Photo);
            Console.WriteLine($"{action}: {path ?? "geannuleerd"}");
            return path == null ? null : new MediaFile(path);
        }
    }
}
