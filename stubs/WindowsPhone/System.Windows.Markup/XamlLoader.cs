// Part of the phone platform stand-in: loads a view's XAML at run time (Application.LoadComponent, ResourceDictionary.Source, DataTemplate.LoadContent).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows.Markup
{
    /// <summary>
    /// Builds objects from XAML by reflection. LoadComponent reads a view's resource and fills the
    /// given component, while Create makes each child element, resolving its type from the
    /// presentation namespace or a clr-namespace and caching it. Attributes become names, handlers
    /// on the component, attached or plain properties, bindings, or values from XamlValues. Child
    /// elements go to property elements, the content property, lists, or dictionaries by x:Key. A
    /// template keeps its first child element with the component and scopes so Build can make it
    /// later, and resources are sought through those scopes, the component's parents, the
    /// application and a small theme.
    /// </summary>
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const BindingFlags Instance = BindingFlags.Public | BindingFlags.Instance;
        private const BindingFlags AnyMethod = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;

        private static readonly string[] DefaultNamespaces =
        {
            "System.Windows", "System.Windows.Controls", "System.Windows.Controls.Primitives", "System.Windows.Media",
            "System.Windows.Media.Animation", "System.Windows.Media.Imaging", "System.Windows.Shapes", "System.Windows.Documents",
            "System.Windows.Data", "Microsoft.Phone.Controls", "Microsoft.Phone.Shell"
        };

        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private static ResourceDictionary theme;

        /// <summary>What a build needs: the component (event handlers) and the resource scopes around the element.</summary>
        private sealed class Context
        {
            public object Component;
            public List<object> Scopes = new List<object>();
        }

        public static void LoadComponent(object component, Uri uri)
        {
            Stream s = Application.OpenResource(uri.OriginalString);
            if (s == null) throw new IOException("XAML resource not found: " + uri.OriginalString);
            XElement root;
            using (s) root = XDocument.Load(s).Root;
            var fe = component as FrameworkElement;
            if (fe != null) fe.IsNameScope = true;
            var ctx = new Context { Component = component };
            Apply(component, root, ctx);
        }

        /// <summary>Builds a template's content.</summary>
        public static object Build(FrameworkTemplate template)
        {
            var ctx = new Context { Component = template.Component, Scopes = new List<object>(template.Scopes) };
            return Create(template.Xaml, ctx);
        }

        /// <summary>The x:Class a view's XAML names, or null.</summary>
        public static string ClassOf(Stream s)
        {
            using (s)
            {
                XElement root = XDocument.Load(s).Root;
                return root == null ? null : (string)root.Attribute(XName.Get("Class", X));
            }
        }

        private static object Create(XElement el, Context ctx)
        {
            Type t = ResolveType(el.Name.NamespaceName, el.Name.LocalName, ctx);
            // An element whose type cannot be resolved or constructed is dropped as null, whereas
            // the platform parser throws XamlParseException.
            if (t == null) return null;
            string text = el.HasElements ? null : el.Value;
            if (!string.IsNullOrWhiteSpace(text) && (t.IsValueType || t == typeof(string) || t.GetConstructor(Type.EmptyTypes) == null))
            {
                object v;
                return XamlValues.TryConvert(text, t, out v) ? v : null;
            }
            if (t == typeof(string)) return "";
            object o;
            try { o = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return null; }
            Apply(o, el, ctx);
            return o;
        }

        private static void Apply(object o, XElement el, Context ctx)
        {
            var template = o as FrameworkTemplate;
            foreach (XAttribute a in el.Attributes())
                if (!a.IsNamespaceDeclaration) SetAttribute(o, el, a, ctx);
            if (template != null)
            {
                template.Xaml = el.Elements().FirstOrDefault();
                template.Component = ctx.Component;
                template.Scopes = new List<object>(ctx.Scopes);
                return;
            }
            ctx.Scopes.Add(o);
            try
            {
                foreach (XElement c in el.Elements())
                {
                    if (c.Name.LocalName.Contains('.')) SetPropertyElement(o, c, ctx);
                    else AddContent(o, c, Create(c, ctx));
                }
                if (!el.HasElements && !string.IsNullOrWhiteSpace(el.Value))
                {
                    PropertyInfo p = ContentProperty(o.GetType());
                    object v;
                    if (p != null && p.CanWrite && XamlValues.TryConvert(el.Value, p.PropertyType, out v)) p.SetValue(o, v, null);
                }
            }
            finally { ctx.Scopes.RemoveAt(ctx.Scopes.Count - 1); }
        }

        private static void SetAttribute(object o, XElement el, XAttribute a, Context ctx)
        {
            string ns = a.Name.NamespaceName, name = a.Name.LocalName, value = a.Value;
            if (ns == X)
            {
                if (name == "Name") SetName(o, value, ctx);
                return;
            }
            int dot = name.IndexOf('.');
            if (dot > 0)
            {
                Type owner = ResolveType(ns == "" ? el.Name.NamespaceName : ns, name.Substring(0, dot), ctx);
                if (owner != null) SetAttached(o, owner, name.Substring(dot + 1), value, ctx);
                return;
            }
            if (ns != "") return;
            if (name == "Name") { SetName(o, value, ctx); return; }
            EventInfo ev = o.GetType().GetEvent(name, Instance);
            if (ev != null) { Hook(o, ev, value, ctx); return; }
            PropertyInfo p = FindProperty(o.GetType(), name);
            // An unknown attribute, an x: attribute other than Name, or a value that fails to
            // convert is skipped silently here; the platform parser throws XamlParseException for
            // these.
            if (p == null) return;
            if (IsMarkup(value))
            {
                string kind = value.Substring(1).TrimStart().Split(' ', '}')[0];
                if (kind == "Binding") { Bind(o, p.Name, p, value, ctx); return; }
            }
            object v;
            if (p.CanWrite && Value(value, p.PropertyType, ctx, out v)) p.SetValue(o, v, null);
        }

        /// <summary>An element takes the name; another object (a transform, a brush) is named in the element around it.</summary>
        private static void SetName(object o, string name, Context ctx)
        {
            var fe = o as FrameworkElement;
            if (fe != null) fe.Name = name;
            FrameworkElement holder = ctx.Scopes.OfType<FrameworkElement>().LastOrDefault() ?? ctx.Component as FrameworkElement;
            if (fe == null && holder != null) (holder.NamedObjects ?? (holder.NamedObjects = new Dictionary<string, object>()))[name] = o;
        }

        private static void SetAttached(object o, Type owner, string prop, string value, Context ctx)
        {
            if (IsMarkup(value) && value.Substring(1).TrimStart().StartsWith("Binding"))
            {
                Bind(o, prop, null, value, ctx, owner);
                return;
            }
            MethodInfo set = owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "Set" + prop && m.GetParameters().Length == 2 && m.GetParameters()[0].ParameterType.IsInstanceOfType(o));
            if (set != null)
            {
                object v;
                if (Value(value, set.GetParameters()[1].ParameterType, ctx, out v)) set.Invoke(null, new[] { o, v });
                return;
            }
            PropertyInfo p = owner.IsInstanceOfType(o) ? FindProperty(owner, prop) : null;
            if (p != null)
            {
                object v;
                if (p.CanWrite && Value(value, p.PropertyType, ctx, out v)) p.SetValue(o, v, null);
                return;
            }
            DependencyProperty dp = DependencyProperty.Find(owner, prop);
            var d = o as DependencyObject;
            if (dp != null && d != null)
            {
                object v;
                if (Value(value, dp.PropertyType, ctx, out v)) d.SetValue(dp, v);
            }
        }

        private static void Hook(object o, EventInfo ev, string method, Context ctx)
        {
            if (ctx.Component == null) return;
            // A handler name that matches no method on the component leaves the event unhooked
            // without error, whereas the platform throws XamlParseException.
            for (Type t = ctx.Component.GetType(); t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyMethod).Where(x => x.Name == method))
                {
                    Delegate d = m.IsStatic ? Delegate.CreateDelegate(ev.EventHandlerType, m, false)
                        : Delegate.CreateDelegate(ev.EventHandlerType, ctx.Component, m, false);
                    if (d != null) { ev.AddEventHandler(o, d); return; }
                }
            }
        }

        private static void SetPropertyElement(object o, XElement c, Context ctx)
        {
            string local = c.Name.LocalName;
            int dot = local.IndexOf('.');
            Type owner = ResolveType(c.Name.NamespaceName, local.Substring(0, dot), ctx);
            if (owner == null) return;
            string prop = local.Substring(dot + 1);
            var items = c.Elements().Select(x => new KeyValuePair<XElement, object>(x, Create(x, ctx))).Where(x => x.Value != null).ToList();
            List<object> values = items.Select(x => x.Value).ToList();
            if (values.Count == 0)
            {
                if (!string.IsNullOrWhiteSpace(c.Value)) SetAttached(o, owner, prop, c.Value, ctx);
                return;
            }
            PropertyInfo p = owner.IsInstanceOfType(o) ? FindProperty(o.GetType(), prop) : null;
            if (p == null)
            {
                MethodInfo set = owner.GetMethods(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(m => m.Name == "Set" + prop && m.GetParameters().Length == 2);
                if (set != null && set.GetParameters()[0].ParameterType.IsInstanceOfType(o) && set.GetParameters()[1].ParameterType.IsInstanceOfType(values[0]))
                    set.Invoke(null, new[] { o, values[0] });
                return;
            }
            if (values.Count == 1 && p.CanWrite && p.PropertyType.IsInstanceOfType(values[0]))
            {
                p.SetValue(o, values[0], null);
                return;
            }
            object target = p.GetValue(o, null);
            if (target == null) return;
            foreach (KeyValuePair<XElement, object> x in items) Add(target, x.Value, Key(x.Key));
        }

        private static string Key(XElement x)
        {
            return (string)x.Attribute(XName.Get("Key", X)) ?? (string)x.Attribute(XName.Get("Name", X));
        }

        /// <summary>A child element: to the content property (collections get it added), or into a dictionary by x:Key.</summary>
        private static void AddContent(object o, XElement c, object child)
        {
            if (child == null) return;
            if (o is ResourceDictionary || o is IList) { Add(o, child, Key(c)); return; }
            PropertyInfo p = ContentProperty(o.GetType());
            if (p == null) return;
            if (p.CanWrite && p.PropertyType.IsInstanceOfType(child))
            {
                p.SetValue(o, child, null);
                return;
            }
            object target = p.GetValue(o, null);
            if (target != null) Add(target, child, Key(c));
        }

        private static void Add(object target, object child, string key)
        {
            var rd = target as ResourceDictionary;
            if (rd != null)
            {
                var merged = child as ResourceDictionary;
                if (key != null) rd[key] = child;
                else if (merged != null) rd.MergedDictionaries.Add(merged);
                return;
            }
            var list = target as IList;
            if (list != null) { list.Add(child); return; }
            MethodInfo add = target.GetType().GetMethods(Instance).FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1
                && m.GetParameters()[0].ParameterType.IsInstanceOfType(child));
            if (add != null) add.Invoke(target, new[] { child });
        }

        private static PropertyInfo ContentProperty(Type t)
        {
            var attr = (ContentPropertyAttribute)Attribute.GetCustomAttribute(t, typeof(ContentPropertyAttribute), true);
            return attr == null ? null : FindProperty(t, attr.Name);
        }

        private static PropertyInfo FindProperty(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, Instance | BindingFlags.DeclaredOnly);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        private static bool IsMarkup(string value)
        {
            return value.StartsWith("{") && !value.StartsWith("{}");
        }

        /// <summary>An attribute value for a property of the type: text, {StaticResource}, {x:Null}.</summary>
        private static bool Value(string value, Type t, Context ctx, out object result)
        {
            result = null;
            if (!IsMarkup(value))
            {
                if (value.StartsWith("{}")) value = value.Substring(2);
                return XamlValues.TryConvert(value, t, out result);
            }
            string kind;
            List<KeyValuePair<string, string>> args = ParseMarkup(value, out kind);
            if (kind == "x:Null") return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
            // Only StaticResource and x:Null are read here, so any other markup extension, such as
            // TemplateBinding, leaves the property unset, while the platform supports them.
            if (kind != "StaticResource" || args.Count == 0) return false;
            object v = FindResource(args[0].Value, ctx);
            if (v == null) return false;
            return XamlValues.TryCoerce(v, t, out result);
        }

        private static object FindResource(string key, Context ctx)
        {
            for (int i = ctx.Scopes.Count - 1; i >= 0; i--)
            {
                object s = ctx.Scopes[i];
                var rd = s as ResourceDictionary ?? (s is Application ? ((Application)s).Resources : null);
                var fe = s as FrameworkElement;
                if (fe != null && fe.HasResources) rd = fe.Resources;
                if (rd != null && rd.Contains(key)) return rd[key];
            }
            for (DependencyObject d = ctx.Component as DependencyObject; d != null; d = (d as FrameworkElement)?.Parent)
            {
                var fe = d as FrameworkElement;
                if (fe != null && fe.HasResources && fe.Resources.Contains(key)) return fe.Resources[key];
            }
            if (Application.Current != null && Application.Current.Resources.Contains(key)) return Application.Current.Resources[key];
            return Theme[key];
        }

        /// <summary>The phone theme keys the views name.</summary>
        private static ResourceDictionary Theme
        {
            get
            {
                if (theme == null)
                {
                    // Only three keys, fixed to dark-theme values; the platform theme holds many
                    // more resources and switches brush colors with the user's light or dark
                    // theme.
                    theme = new ResourceDictionary();
                    theme["PhoneFontFamilyNormal"] = new FontFamily("Segoe WP");
                    theme["PhoneFontSizeNormal"] = 20.0;
                    theme["PhoneForegroundBrush"] = new SolidColorBrush(Colors.White);
                }
                return theme;
            }
        }

        private static void Bind(object o, string name, PropertyInfo clr, string value, Context ctx, Type owner = null)
        {
            var fe = o as FrameworkElement;
            if (fe == null) return;
            string kind;
            List<KeyValuePair<string, string>> args = ParseMarkup(value, out kind);
            var b = new Binding();
            foreach (KeyValuePair<string, string> kv in args)
            {
                object v;
                // Keys other than these, such as ElementName, RelativeSource or StringFormat, are
                // ignored here, whereas the platform binding honors them.
                switch (kv.Key ?? "Path")
                {
                    case "Path": b.Path = new PropertyPath(kv.Value); break;
                    case "Mode": b.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), kv.Value, true); break;
                    case "Converter": if (Value(kv.Value, typeof(IValueConverter), ctx, out v)) b.Converter = (IValueConverter)v; break;
                    case "ConverterParameter": if (Value(kv.Value, typeof(object), ctx, out v)) b.ConverterParameter = v; break;
                    case "Source": if (Value(kv.Value, typeof(object), ctx, out v)) b.Source = v; break;
                    case "FallbackValue": b.FallbackValue = kv.Value; break;
                    case "TargetNullValue": b.TargetNullValue = kv.Value; break;
                }
            }
            FieldInfo f = null;
            for (Type t = owner ?? o.GetType(); t != null && f == null; t = t.BaseType)
                f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
            var dp = f == null ? null : f.GetValue(null) as DependencyProperty;
            if (dp != null || clr != null) fe.AddBinding(new BindingExpression(fe, dp, dp == null ? clr : null, b));
        }

        /// <summary>"{Kind a, K=v, K={Nested x}}" into its kind and (name or null, value) pairs.</summary>
        private static List<KeyValuePair<string, string>> ParseMarkup(string value, out string kind)
        {
            string body = value.Trim();
            body = body.Substring(1, body.Length - 2).Trim();
            int sp = body.IndexOfAny(new[] { ' ', ',' });
            kind = sp < 0 ? body : body.Substring(0, sp);
            body = sp < 0 ? "" : body.Substring(sp + 1);
            var parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i <= body.Length; i++)
            {
                if (i == body.Length || (body[i] == ',' && depth == 0))
                {
                    parts.Add(body.Substring(start, i - start).Trim());
                    start = i + 1;
                }
                else if (body[i] == '{') depth++;
                else if (body[i] == '}') depth--;
            }
            var list = new List<KeyValuePair<string, string>>();
            foreach (string part in parts.Where(x => x.Length > 0))
            {
                int eq = part.IndexOf('=');
                int brace = part.IndexOf('{');
                if (eq > 0 && (brace < 0 || eq < brace))
                    list.Add(new KeyValuePair<string, string>(part.Substring(0, eq).Trim(), part.Substring(eq + 1).Trim()));
                else list.Add(new KeyValuePair<string, string>(null, part));
            }
            return list;
        }

        private static Type ResolveType(string ns, string name, Context ctx)
        {
            string cacheKey = ns + "|" + name;
            Type t;
            lock (types)
                if (types.TryGetValue(cacheKey, out t)) return t;
            if (ns == Presentation)
            {
                Assembly own = typeof(XamlLoader).Assembly;
                t = DefaultNamespaces.Select(n => own.GetType(n + "." + name)).FirstOrDefault(x => x != null);
            }
            else if (ns.StartsWith("clr-namespace:"))
            {
                string[] parts = ns.Substring("clr-namespace:".Length).Split(';');
                string full = parts[0] + "." + name;
                t = Search(full, ctx);
                string asm = parts.Skip(1).Where(p => p.StartsWith("assembly=")).Select(p => p.Substring(9)).FirstOrDefault();
                if (t == null && asm != null)
                {
                    try { Assembly.Load(new AssemblyName(asm)); }
                    catch (IOException) { }
                    t = Search(full, ctx);
                }
            }
            lock (types) types[cacheKey] = t;
            return t;
        }

        private static Type Search(string fullName, Context ctx)
        {
            IEnumerable<Assembly> all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
            if (ctx.Component != null) all = new[] { ctx.Component.GetType().Assembly }.Concat(all);
            foreach (Assembly a in all)
            {
                Type t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }
    }
}
