// Stand-in for Mono.Android's Java.Lang, Java.IO and Javax.Net.Ssl bindings: plain .NET objects, no JVM.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        /// <summary>
        /// Always IntPtr.Zero here; the binding gives the object's JNI reference.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e?.Message, e);
    }

    public interface ICharSequence { }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
        public override string ToString() => AbsolutePath;
    }
}

namespace Javax.Net.Ssl
{
    internal class Anchor { }
}
