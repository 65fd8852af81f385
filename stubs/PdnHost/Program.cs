// Stand-in for the host program's part (see README): it loads the plug-ins from its Effects folder and lists,
// runs, saves and loads them, as Paint.NET itself would call them. Bad input prints one line and exits 1.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;

namespace PdnHost
{
    public static class Program
    {
        /// <summary>Raised when a dialog opened by --dialog is shown (tests set its controls and press OK here).</summary>
        public static event Action<Form> DialogShown;

        private static List<Type> pluginTypes;
        private static string startDirectory;

        /// <summary>A file named on the command line, relative to where the host was started.</summary>
        private static string UserPath(string path) => Path.Combine(startDirectory, path);

        private class HostException : Exception
        {
            public HostException(string message) : base(message) { }
        }

        private static string Root => Path.GetDirectoryName(typeof(Program).Assembly.Location);

        [STAThread]
        public static int Main(string[] args)
        {
            startDirectory = Environment.CurrentDirectory;
            Directory.SetCurrentDirectory(Root);
            try
            {
                switch (args.FirstOrDefault())
                {
                    case "list": List(); return 0;
                    case "run": Run(args.Skip(1).ToArray()); return 0;
                    case "save": SaveAs(args.Skip(1).ToArray()); return 0;
                    case "load": LoadFrom(args.Skip(1).ToArray()); return 0;
                    default:
                        throw new HostException("usage: PdnHost list | run \"<effect>\" in.png out.png [Name=Value ...] [--dialog] [--selection x,y,w,h] [--primary #AARRGGBB] [--secondary #AARRGGBB] [--brush N] | save \"<file type>\" in.png out.ext [Name=Value ...] | load \"<file type>\" in.ext out.png");
                }
            }
            catch (HostException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>Every class of the plug-in DLLs in the Effects folder, public or not.</summary>
        private static List<Type> PluginTypes
        {
            get
            {
                if (pluginTypes != null)
                    return pluginTypes;
                pluginTypes = new List<Type>();
                // Plug-ins' own dependencies load from Effects/ whatever version their resources name.
                AppDomain.CurrentDomain.AssemblyResolve += (s, e) => AppDomain.CurrentDomain.GetAssemblies()
                    .FirstOrDefault(a => a.GetName().Name == new AssemblyName(e.Name).Name);
                string dir = Path.Combine(Root, "Effects");
                foreach (string file in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.dll").OrderBy(f => f).ToArray() : new string[0])
                {
                    try
                    {
                        Assembly assembly = Assembly.LoadFrom(file);
                        try { pluginTypes.AddRange(assembly.GetTypes()); }
                        catch (ReflectionTypeLoadException e) { pluginTypes.AddRange(e.Types.Where(t => t != null)); }
                    }
                    catch (BadImageFormatException) { }
                    catch (FileLoadException) { }
                }
                // a class built on a framework this machine lacks (021's WPF dialog) can't be loaded: skip it
                pluginTypes.RemoveAll(t => { try { return !typeof(object).IsAssignableFrom(t); } catch (TypeLoadException) { return true; } });
                return pluginTypes;
            }
        }

        private static bool Is(Type type, Type hostType) => !type.IsAbstract && hostType.IsAssignableFrom(type);

        private static IEnumerable<Type> EffectTypes =>
            PluginTypes.Where(t => Is(t, typeof(Effect))
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null);

        private static Effect Create(Type type) => (Effect)Activator.CreateInstance(type, true);

        private static Effect FindEffect(string nameOrClass)
        {
            // a class that several plug-ins declare (PaintDotNet.Effects.UserScript) is told apart as "Class, Assembly"
            Type[] types = EffectTypes.Where(t => t.FullName + ", " + t.Assembly.GetName().Name == nameOrClass).ToArray();
            if (types.Length == 0)
                types = EffectTypes.Where(t => t.FullName == nameOrClass).ToArray();
            if (types.Length == 0)
                types = EffectTypes.Where(t => t.Name == nameOrClass).ToArray();
            List<Effect> named = types.Select(Create).ToList();
            if (types.Length == 0)
                foreach (Type t in EffectTypes)
                {
                    try
                    {
                        Effect e = Create(t);
                        if (e.Name == nameOrClass)
                            named.Add(e);
                    }
                    catch (TargetInvocationException) { } // an effect that can't be created is not the one asked for
                }
            if (named.Count > 1)
                throw new HostException($"More than one effect is named '{nameOrClass}': give its class ({string.Join(", ", named.Select(e => e.GetType().FullName + ", " + e.GetType().Assembly.GetName().Name))})");
            if (named.Count == 0)
                throw new HostException($"Unknown effect: {nameOrClass}");
            return named[0];
        }

        private static string Menu(Effect effect)
        {
            var category = effect.GetType().GetCustomAttribute<EffectCategoryAttribute>();
            string menu = category != null && category.Category == EffectCategory.Adjustment ? "Adjustments" : "Effects";
            return effect.SubMenuName == null ? menu : menu + " > " + effect.SubMenuName;
        }

        private static void List()
        {
            foreach (Type type in EffectTypes.OrderBy(t => t.FullName))
            {
                Effect effect;
                try { effect = Create(type); }
                catch (Exception e)
                {
                    Console.WriteLine($"{type.FullName}: cannot be created ({e.GetBaseException().Message})");
                    continue;
                }
                Console.WriteLine($"{effect.Name} [{Menu(effect)}] {type.FullName}");
                var support = type.GetCustomAttribute<PluginSupportInfoAttribute>() ?? type.Assembly.GetCustomAttribute<PluginSupportInfoAttribute>();
                if (support != null)
                {
                    try
                    {
                        var info = (IPluginSupportInfo)Activator.CreateInstance(support.PluginSupportInfoProvider, true);
                        Console.WriteLine($"  support: {support.DisplayName ?? info.DisplayName}; {info.Author}; {info.Copyright}; {info.Version}; {info.WebsiteUri}");
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine($"  support: cannot be read ({e.GetBaseException().Message})");
                    }
                }
                if (effect is PropertyBasedEffect pbe)
                {
                    using (Surface blank = new Surface(64, 64))
                    {
                        pbe.EnvironmentParameters = new EffectEnvironmentParameters(ColorBgra.FromBgr(0, 0, 0), ColorBgra.FromBgr(255, 255, 255), 2, null, blank);
                        PropertyCollection props = pbe.CreatePropertyCollection();
                        ControlInfo ui = pbe.CreateConfigUI(props);
                        Console.WriteLine($"  window: {pbe.CreateWindowProperties()[ControlInfoPropertyNames.WindowTitle].Value}");
                        foreach (Property p in props)
                            Console.WriteLine($"  {p.Name} \"{ui.GetCaption(p.Name)}\" default={p.DefaultValue} {p.RangeText}".TrimEnd());
                    }
                }
            }
            foreach (FileType fileType in FileTypes)
            {
                Console.WriteLine($"{fileType.Name} ({string.Join(", ", fileType.Extensions)}) [File type: {fileType.Flags}] {fileType.GetType().FullName}");
                if (fileType is PropertyBasedFileType saver)
                {
                    PropertyCollection props = saver.OnCreateSavePropertyCollection();
                    saver.OnCreateSaveConfigUI(props);
                    foreach (Property p in props)
                        Console.WriteLine($"  {p.Name} default={p.DefaultValue} {p.RangeText}".TrimEnd());
                }
            }
        }

        /// <summary>The file types the plug-ins' factories offer, as the host registers them.</summary>
        private static IEnumerable<FileType> FileTypes =>
            PluginTypes.Where(t => Is(t, typeof(IFileTypeFactory)))
                .SelectMany(t => ((IFileTypeFactory)Activator.CreateInstance(t, true)).GetFileTypeInstances());

        private static FileType FindFileType(string name) =>
            FileTypes.FirstOrDefault(f => f.Name == name || f.GetType().FullName == name)
            ?? throw new HostException($"Unknown file type: {name}");

        private static void SaveAs(string[] args)
        {
            if (args.Length < 3)
                throw new HostException("usage: PdnHost save \"<file type>\" in.png out.ext [Name=Value ...]");
            if (!(FindFileType(args[0]) is PropertyBasedFileType fileType) || (fileType.Flags & FileTypeFlags.SupportsSaving) == 0)
                throw new HostException($"{args[0]} can't save");
            Document document = new Document(LoadSurface(UserPath(args[1])));
            PropertyCollection props = fileType.OnCreateSavePropertyCollection();
            SetProperties(props, Settings(args.Skip(3)));
            try
            {
                using (FileStream output = File.Create(UserPath(args[2])))
                    fileType.Save(document, output, new PropertyBasedSaveConfigToken(props), (s, e) => { }); // the host always follows the progress
            }
            catch (IOException)
            {
                throw new HostException($"Cannot write file: {args[2]}");
            }
            Console.WriteLine($"Saved {args[2]} as {fileType.Name}");
        }

        private static void LoadFrom(string[] args)
        {
            if (args.Length < 3)
                throw new HostException("usage: PdnHost load \"<file type>\" in.ext out.png");
            FileType fileType = FindFileType(args[0]);
            Document document;
            try
            {
                using (FileStream input = File.OpenRead(UserPath(args[1])))
                    document = fileType.Load(input);
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is ExternalException)
            {
                throw new HostException($"Cannot read file: {args[1]}");
            }
            Surface flat = new Surface(document.Surface.Width, document.Surface.Height);
            using (RenderArgs args2 = new RenderArgs(flat))
                document.Render(args2, true);
            Save(flat, UserPath(args[2]));
            Console.WriteLine($"Loaded {args[1]} as {fileType.Name} into {args[2]}");
        }

        private static ColorBgra ParseColor(string text)
        {
            string hex = text.TrimStart('#');
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v) || (hex.Length != 6 && hex.Length != 8))
                throw new HostException($"Bad colour: {text} (use #AARRGGBB)");
            if (hex.Length == 6)
                v |= 0xFF000000;
            ColorBgra c = default(ColorBgra);
            c.Bgra = v;
            return c;
        }

        private static void Run(string[] args)
        {
            List<string> rest = new List<string>();
            bool dialog = false;
            Rectangle? selection = null;
            ColorBgra primary = ColorBgra.FromBgr(0, 0, 0), secondary = ColorBgra.FromBgr(255, 255, 255);
            float brush = 2;
            for (int i = 0; i < args.Length; i++)
            {
                string Next() => i + 1 < args.Length ? args[++i] : throw new HostException($"{args[i]} needs a value");
                switch (args[i])
                {
                    case "--dialog": dialog = true; break;
                    case "--primary": primary = ParseColor(Next()); break;
                    case "--secondary": secondary = ParseColor(Next()); break;
                    case "--brush":
                        if (!float.TryParse(Next(), NumberStyles.Float, CultureInfo.InvariantCulture, out brush))
                            throw new HostException($"Bad brush width: {args[i]}");
                        break;
                    case "--selection":
                        int[] r = Next().Split(',').Select(s => int.TryParse(s, out int n) ? n : -1).ToArray();
                        if (r.Length != 4 || r.Any(n => n < 0) || r[2] == 0 || r[3] == 0)
                            throw new HostException($"Bad selection: {args[i]} (use x,y,w,h)");
                        selection = new Rectangle(r[0], r[1], r[2], r[3]);
                        break;
                    default: rest.Add(args[i]); break;
                }
            }
            if (rest.Count < 3)
                throw new HostException("usage: PdnHost run \"<effect>\" in.png out.png [Name=Value ...]");
            Effect effect = FindEffect(rest[0]);
            Surface src = LoadSurface(UserPath(rest[1]));
            Dictionary<string, string> settings = Settings(rest.Skip(3));
            if (selection.HasValue && !src.Bounds.Contains(selection.Value))
                throw new HostException($"Selection {selection.Value} lies outside the {src.Width} x {src.Height} picture");
            Rectangle selected = selection ?? src.Bounds;
            effect.EnvironmentParameters = new EffectEnvironmentParameters(primary, secondary, brush,
                selection.HasValue ? new PdnRegion(selected) : null, src);

            Surface dst = new Surface(src.Width, src.Height);
            dst.CopySurface(src);
            bool cancelled;
            try
            {
                EffectConfigToken token = MakeToken(effect, src, selected, settings, dialog, out cancelled);
                if (!cancelled)
                    Render(effect, token, src, dst, selected);
            }
            catch (Exception e) when (!(e is HostException))
            {
                // an exception of the effect, its token or its dialog: one line, and no picture
                throw new HostException(Failed(effect, e));
            }
            Save(dst, UserPath(rest[2]));
            Console.WriteLine(cancelled ? $"Cancelled: {rest[2]} is the picture unchanged" : $"Rendered {effect.Name} to {rest[2]}");
        }

        private static Surface LoadSurface(string path)
        {
            try
            {
                using (Bitmap bitmap = new Bitmap(path))
                    return Surface.CopyFromBitmap(bitmap);
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is ExternalException)
            {
                throw new HostException($"Cannot read picture: {path}");
            }
        }

        private static void Save(Surface surface, string path)
        {
            try
            {
                using (Bitmap alias = surface.CreateAliasedBitmap())
                using (Bitmap copy = alias.Clone(surface.Bounds, PixelFormat.Format32bppArgb))
                    copy.Save(path, ImageFormat.Png);
            }
            catch (Exception e) when (e is ArgumentException || e is IOException || e is ExternalException || e.GetType() == typeof(Exception))
            {
                // libgdiplus reports a file it cannot create as a plain Exception ("Generic Error")
                throw new HostException($"Cannot write picture: {path}");
            }
        }

        private static EffectConfigToken MakeToken(Effect effect, Surface src, Rectangle selected, Dictionary<string, string> settings, bool showDialog, out bool cancelled)
        {
            cancelled = false;
            if (effect is PropertyBasedEffect pbe)
            {
                if (showDialog)
                    throw new HostException($"{effect.Name} has no dialog of its own: give its settings as Name=Value");
                PropertyCollection props = pbe.CreatePropertyCollection();
                pbe.CreateConfigUI(props);
                SetProperties(props, settings);
                return new PropertyBasedEffectConfigToken(props);
            }

            EffectConfigDialog dialog;
            try { dialog = (effect.EffectFlags & EffectFlags.Configurable) != 0 || showDialog ? effect.CreateConfigDialog() : null; }
            catch (Exception e) when (e is TypeLoadException || e is FileNotFoundException)
            {
                // a dialog built on a framework this machine lacks (021's WPF): the effect renders with its own token
                Type[] own = PluginTypes.Where(t => t.Assembly == effect.GetType().Assembly && typeof(EffectConfigToken).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
                if (showDialog || own.Length != 1)
                    throw new HostException($"{effect.Name}'s dialog can't be created here: {e.Message}");
                EffectConfigToken ownToken = (EffectConfigToken)Activator.CreateInstance(own[0], true);
                foreach (var setting in settings)
                    SetMember(ownToken, setting.Key, setting.Value);
                return ownToken;
            }
            if (dialog == null)
            {
                if (showDialog)
                    throw new HostException($"{effect.Name} has no dialog");
                if (settings.Count > 0)
                    throw new HostException($"Unknown property: {settings.Keys.First()}");
                return null;
            }
            dialog.Effect = effect;
            dialog.EffectSourceSurface = src;
            dialog.EffectSourceRectangle = selected;
            EffectConfigToken token = dialog.EffectToken;
            foreach (var setting in settings)
                SetMember(token, setting.Key, setting.Value);
            dialog.EffectToken = token;
            if (showDialog)
            {
                dialog.Shown += (s, e) => DialogShown?.Invoke(dialog);
                // the live preview: every change of the dialog's token renders the effect again, with a copy of the
                // token, as the dialog goes on changing its own (047 keeps the last token it drew to compare)
                dialog.EffectTokenChanged += (s, e) =>
                {
                    using (Surface preview = new Surface(src.Width, src.Height))
                    {
                        preview.CopySurface(src);
                        // a preview that fails says so and leaves the dialog open
                        try { Render(effect, (EffectConfigToken)dialog.EffectToken?.Clone(), src, preview, selected); }
                        catch (Exception ex) { Console.WriteLine(Failed(effect, ex)); }
                    }
                };
                // an exception in one of the dialog's own handlers closes it, and the run fails with it
                Exception failure = null;
                ThreadExceptionEventHandler fail = (s, e) => { failure = failure ?? e.Exception; dialog.Close(); };
                Application.ThreadException += fail;
                try { cancelled = dialog.ShowDialog() != DialogResult.OK; }
                finally { Application.ThreadException -= fail; }
                if (failure != null)
                    throw failure;
            }
            else
                dialog.LoadWithoutShowing(); // Render gets only what the dialog's controls hold
            token = dialog.EffectToken;
            // the dialog keeps its window until the render is done: an effect may Invoke on it (025)
            IntPtr handle = dialog.Handle;
            return token;
        }

        private static string Failed(Effect effect, Exception e) => $"{effect.Name} failed: {e.GetBaseException().Message}";

        private static Dictionary<string, string> Settings(IEnumerable<string> items)
        {
            Dictionary<string, string> settings = new Dictionary<string, string>();
            foreach (string s in items)
            {
                int eq = s.IndexOf('=');
                if (eq <= 0)
                    throw new HostException($"Bad setting: {s} (use Name=Value)");
                settings[s.Substring(0, eq)] = s.Substring(eq + 1);
            }
            return settings;
        }

        private static void SetProperties(PropertyCollection props, Dictionary<string, string> settings)
        {
            foreach (var setting in settings)
            {
                if (!props.TryGet(setting.Key, out Property p))
                    throw new HostException($"Unknown property: {setting.Key}");
                try { p.Value = ParsePropertyValue(p, setting.Value); }
                catch (Exception e) when (!(e is HostException))
                {
                    throw new HostException($"Bad value for {setting.Key}: {setting.Value}");
                }
            }
        }

        private static object ParsePropertyValue(Property p, string text)
        {
            switch (p)
            {
                case Int32Property _:
                    return text.StartsWith("#") ? ColorBgra.ToOpaqueInt32(ParseColor(text)) : int.Parse(text, CultureInfo.InvariantCulture);
                case DoubleProperty _:
                    return double.Parse(text, CultureInfo.InvariantCulture);
                case BooleanProperty _:
                    return bool.Parse(text);
                case StaticListChoiceProperty list:
                    object choice = list.ValueChoices.FirstOrDefault(c => string.Equals(c.ToString(), text, StringComparison.OrdinalIgnoreCase))
                        ?? (int.TryParse(text, out int index) && index >= 0 && index < list.ValueChoices.Length ? list.ValueChoices[index] : null);
                    if (choice == null)
                        throw new HostException($"Bad value for {p.Name}: {text} (one of {list.RangeText})");
                    return choice;
                case DoubleVectorProperty _:
                    double[] xy = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    return Pair.Create(xy[0], xy[1]);
                default:
                    return text;
            }
        }

        /// <summary>Sets a field or property of a dialog's token by name, public or not.</summary>
        private static void SetMember(object token, string name, string text)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = token?.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo property = t.GetProperties(all).FirstOrDefault(m => m.Name == name && m.GetIndexParameters().Length == 0);
                FieldInfo field = t.GetFields(all).FirstOrDefault(m => m.Name == name)
                    ?? t.GetField($"<{name}>k__BackingField", all);
                Type type = property?.PropertyType ?? field?.FieldType;
                if (type == null)
                    continue;
                object value;
                try { value = ConvertText(text, type); }
                catch (Exception e) when (!(e is HostException))
                {
                    throw new HostException($"Bad value for {name}: {text}");
                }
                if (property != null && property.GetSetMethod(true) != null)
                    property.SetValue(token, value);
                else if (field != null)
                    field.SetValue(token, value);
                else
                    continue;
                return;
            }
            throw new HostException($"Unknown property: {name}");
        }

        private static object ConvertText(string text, Type type)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(ColorBgra))
                return ParseColor(text);
            if (type == typeof(Color))
                return ParseColor(text).ToColor();
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(PointF) || type == typeof(Point))
            {
                float[] xy = text.Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return type == typeof(Point) ? (object)new Point((int)xy[0], (int)xy[1]) : new PointF(xy[0], xy[1]);
            }
            if (typeof(IConvertible).IsAssignableFrom(type))
                return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        /// <summary>Renders the selection in bands, as the host splits its work, and keeps the pixels outside it.</summary>
        private static void Render(Effect effect, EffectConfigToken token, Surface src, Surface dst, Rectangle selected)
        {
            const int band = 8;
            List<Rectangle> rois = new List<Rectangle>();
            for (int y = selected.Top; y < selected.Bottom; y += band)
                rois.Add(new Rectangle(selected.Left, y, selected.Width, Math.Min(band, selected.Bottom - y)));
            using (RenderArgs dstArgs = new RenderArgs(dst))
            using (RenderArgs srcArgs = new RenderArgs(src))
            {
                effect.SetRenderInfo(token, dstArgs, srcArgs);
                Rectangle[] array = rois.ToArray();
                for (int i = 0; i < array.Length; i++)
                    effect.Render(token, dstArgs, srcArgs, array, i, 1);
            }
            if (selected != src.Bounds)
            {
                // the host keeps every pixel outside the selection
                for (int y = 0; y < src.Height; y++)
                    for (int x = 0; x < src.Width; x++)
                        if (!selected.Contains(x, y))
                            dst[x, y] = src[x, y];
            }
        }
    }
}
