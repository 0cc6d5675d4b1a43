// Stand-in for Mono.Android's Android.Runtime, Android.OS, Android.Util, Android.Net and the framework Android.Resource ids.
using System;
using System.Collections.Generic;

namespace Android
{
    public partial class Resource
    {
        public partial class Animation { public const int FadeIn = 17432576; public const int FadeOut = 17432577; public const int SlideOutRight = 17432579; }
        public partial class Color { public const int Transparent = 17170445; public const int White = 17170443; public const int Black = 17170444; }
        public partial class Id { public const int Home = 16908332; public const int Content = 16908290; }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }
}

namespace Android.OS
{
    public interface IParcelable { }
    public interface IBinder { }

    internal class Binder : Java.Lang.Object, IBinder { }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public Bundle() { }
        public void PutString(string key, string value) => _values[key] = value;
        public void PutDouble(string key, double value) => _values[key] = value;
        public void PutLong(string key, long value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public void PutParcelableArray(string key, IParcelable[] value) => _values[key] = value;
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public ICollection<string> KeySet() => _values.Keys;
        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
        public override string ToString() => "Bundle[" + string.Join(", ", FormatValues()) + "]";
        IEnumerable<string> FormatValues()
        {
            foreach (var kv in _values)
                yield return kv.Key + "=" + (kv.Value is IParcelable[] a ? "[" + string.Join(", ", (object[])a) + "]" : kv.Value);
        }
    }

    public enum BuildVersionCodes { Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The stand-in plays a recent Android (API 30).</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string _text;
        Uri(string text) { _text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromParts(string scheme, string ssp, string fragment)
            => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));
        public string Scheme => _text.Contains(':') ? _text.Substring(0, _text.IndexOf(':')) : null;
        public override string ToString() => _text;
    }
}
