// Stands in for Plugin.Media.Abstractions (Xam.Plugin.Media): IMedia, the options, MediaFile and MediaPermissionException as the app uses them.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Plugin.Media.Abstractions
{
    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<bool> Initialize();
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
    }

    public enum CameraDevice
    {
        Front
    }

    public class StoreMediaOptions
    {
        public string Name { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }
        public bool SaveToAlbum { get; set; }
    }

    public class PickMediaOptions
    {
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// Opens the file at Path; Plugin.Media's MediaFile instead returns the stream from a
        /// getter given to its constructor.
        /// </summary>
        public Stream GetStream() => File.OpenRead(Path);
    }

    public class MediaPermissionException : Exception
    {
    }
}
