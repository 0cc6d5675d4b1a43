// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: contexts, intents,
// package info and the app's own resources (ids from the app's generated Resource class, values from Resources/values/*.xml).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Contexts share process-wide resources, a package manager and cached system services, with
    /// their folders under the host's data folder. Resource ids are turned into names through the
    /// generated Resource classes, and names into values from the XML files beside the app.
    /// </summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        static readonly Dictionary<string, Java.Lang.Object> _services = new Dictionary<string, Java.Lang.Object>();

        public virtual Resources Resources => Resources.Instance;
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual Resources.Theme Theme => new Resources.Theme();
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual string PackageName => PackageManager.Instance.PackageName;
        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = PackageName };
        public virtual Context ApplicationContext => Application.Context;
        /// <summary>The cache folder in the phone's data folder (the setting MIDENEX_DATA, default ./data).</summary>
        public virtual Java.IO.File CacheDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(StandIns.HostSettings.DataFile("cache")), "cache")).FullName);
        /// <summary>The files folder in the phone's data folder.</summary>
        public virtual Java.IO.File FilesDir => new Java.IO.File(Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(StandIns.HostSettings.DataFile("files")), "files")).FullName);

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            lock (_services)
            {
                if (!_services.TryGetValue(name, out var service))
                {
                    service = name switch
                    {
                        InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                        NotificationService => new NotificationManager(),
                        _ => null
                    };
                    _services[name] = service;
                }
                return service;
            }
        }

        public virtual void StartActivity(Intent intent) => AndroidHost.StartActivity(this, intent);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        // An activity made by the host has the app's context as its base.
        Context _baseContext;
        public Context BaseContext { get => _baseContext ?? Application.Context; protected set => _baseContext = value; }
    }

    public class ContextThemeWrapper : ContextWrapper { }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        readonly Dictionary<string, object> _extras = new Dictionary<string, object>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// The context is not used; Android takes the package for the component from it.
        /// </summary>
        public Intent(Context packageContext, Type type) { ComponentType = type; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; private set; }
        /// <summary>The activity class the intent names (the component); null for an implicit intent.</summary>
        public Type ComponentType { get; set; }
        public IEnumerable<string> ExtraKeys => _extras.Keys;

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { _extras[name] = value; return this; }
        public Intent PutExtra(string name, int value) { _extras[name] = value; return this; }
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => _extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string : null;
        public bool HasExtra(string name) => _extras.ContainsKey(name);

        public override string ToString()
            => $"Intent {{ {(Action == null ? "" : "act=" + Action + " ")}{(Data == null ? "" : "dat=" + Data + " ")}{(ComponentType == null ? "" : "cmp=" + ComponentType.Name + " ")}{(Flags == 0 ? "" : "flg=" + Flags + " ")}{(_extras.Count == 0 ? "" : "extras=" + string.Join(",", _extras.Select(e => e.Key + "=" + e.Value)) + " ")}}}";
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public interface IDialogInterface { void Dismiss(); }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum Permission { Denied = -1, Granted = 0 }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        string _packageName;

        /// <summary>The package from Resources/AndroidManifest.xml beside the app, else the entry assembly's name.</summary>
        internal string PackageName => _packageName ??= ReadPackageName();

        static string ReadPackageName()
        {
            var manifest = Path.Combine(AppContext.BaseDirectory, "Resources", "AndroidManifest.xml");
            var name = File.Exists(manifest) ? (string)XDocument.Load(manifest).Root?.Attribute("package") : null;
            return name ?? Assembly.GetEntryAssembly()?.GetName().Name?.ToLowerInvariant();
        }

        /// <summary>The launch intent names the activity marked MainLauncher.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            // The packageName is ignored. Android returns null for a package with no launcher
            // activity, while here an intent with a null ComponentType comes back.
            var launcher = AndroidHost.FindActivityTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return new Intent(Intent.ActionMain) { ComponentType = launcher };
        }
    }
}

namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
        /// <summary>
        /// Every getter returns its default, unlike Android, which reads the styled attributes.
        /// </summary>
        public float GetDimension(int index, float defValue) => defValue;
        public bool GetBoolean(int index, bool defValue) => defValue;
        public void Recycle() { }
    }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
    }

    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// All arguments are ignored, so no attribute from a layout reaches the TypedArray.
            /// </summary>
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray();
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public string GetString(int id) => ResourceTable.Value("String", "string", id);
    }

    /// <summary>
    /// Maps a resource id to its name through the generated Resource classes of the loaded assemblies, and a name to its
    /// value through Resources/values/*.xml copied beside the app.
    /// </summary>
    public static class ResourceTable
    {
        static readonly object _lock = new object();
        static Dictionary<(string, int), string> _names;
        static int _assemblyCount;
        static Dictionary<(string, string), string> _values;
        static readonly Dictionary<(string, string), string> _framework = new Dictionary<(string, string), string>
        {
            [("color", "Transparent")] = "#00000000", [("color", "White")] = "#FFFFFFFF", [("color", "Black")] = "#FF000000",
        };

        public static string Name(string kind, int id)
        {
            lock (_lock)
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (_names == null || (!_names.ContainsKey((kind, id)) && assemblies.Length != _assemblyCount))
                {
                    _assemblyCount = assemblies.Length;
                    _names = new Dictionary<(string, int), string>();
                    foreach (var type in assemblies.SelectMany(SafeTypes).Where(t => t.Name == "Resource" && !t.IsNested))
                        foreach (var nested in type.GetNestedTypes())
                            foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                                _names[(nested.Name, (int)field.GetValue(null))] = field.Name;
                }
                return _names.TryGetValue((kind, id), out var name) ? name : null;
            }
        }

        /// <summary>The id of a named resource, e.g. Id("Id", "toolbar"); 0 when there is none.</summary>
        public static int Id(string kind, string name)
        {
            Name(kind, 0);
            lock (_lock)
                return _names.FirstOrDefault(n => n.Key.Item1 == kind && n.Value == name).Key.Item2;
        }

        public static string Value(string kind, string element, int id)
        {
            var name = Name(kind, id) ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x}");
            return ValueByName(element, name) ?? throw new Resources.NotFoundException($"{element}/{name} (#0x{id:x}) is not in Resources/values");
        }

        public static string ValueByName(string element, string name)
        {
            lock (_lock)
            {
                if (_values == null)
                {
                    _values = new Dictionary<(string, string), string>(_framework);
                    var folder = Path.Combine(AppContext.BaseDirectory, "Resources", "values");
                    if (Directory.Exists(folder))
                        foreach (var file in Directory.GetFiles(folder, "*.xml"))
                            foreach (var e in XDocument.Load(file).Root.Elements().Where(e => e.Attribute("name") != null))
                                _values[(e.Name.LocalName, (string)e.Attribute("name"))] = Unescape(e.Value);
                }
                if (!_values.TryGetValue((element, name), out var value))
                    return null;
                // A value like "@color/accent" refers to another entry.
                if (value.StartsWith("@") && value.Contains('/'))
                    return ValueByName(value.Substring(1, value.IndexOf('/') - 1), value.Substring(value.IndexOf('/') + 1));
                return value;
            }
        }

        public static int ParseColor(string value)
        {
            var hex = value.TrimStart('#');
            if (hex.Length == 3 || hex.Length == 4)
                hex = string.Concat(hex.Select(c => new string(c, 2)));
            var argb = Convert.ToUInt32(hex, 16);
            return (int)(hex.Length == 6 ? 0xFF000000 | argb : argb);
        }

        static string Unescape(string text)
        {
            text = text.Trim();
            if (text.Length > 1 && text[0] == '"' && text[^1] == '"')
                text = text.Substring(1, text.Length - 2);
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n");
        }

        static IEnumerable<Type> SafeTypes(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }
    }
}
