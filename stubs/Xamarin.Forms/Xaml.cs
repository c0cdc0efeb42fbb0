// Stand-in for Xamarin.Forms.Xaml: a runtime XAML loader that builds a view's tree from its embedded .xaml by reflection.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)NameScope.GetNameScope(element)?.FindByName(name);
    }
}

namespace Xamarin.Forms.Xaml
{
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions) { XamlCompilationOptions = xamlCompilationOptions; }
        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    public class XamlParseException : Exception
    {
        /// <summary>
        /// This exception carries only its message, with no line position, unlike Xamarin.Forms,
        /// whose XamlParseException takes the XML line info of the failing node and exposes it
        /// through XmlInfo.
        /// </summary>
        public XamlParseException(string message) : base(message) { }
    }

    public static class Extensions
    {
        static readonly ConcurrentDictionary<Type, XElement> documents = new ConcurrentDictionary<Type, XElement>();

        /// <summary>Builds the tree that the calling type's embedded XAML (the one whose x:Class names it) describes, on this instance.</summary>
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            var root = documents.GetOrAdd(callingType, Find);
            new XamlLoader(view, callingType.Assembly).Load(root);
            return view;
        }

        static XElement Find(Type type)
        {
            // This stub finds the resource by parsing every embedded .xaml file and matching its
            // x:Class against the type's full name. Xamarin.Forms instead looks the resource up
            // through the assembly's XamlResourceId attributes.
            foreach (var name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)))
            {
                using var stream = type.Assembly.GetManifestResourceStream(name);
                var root = XDocument.Load(stream).Root;
                if ((string)root.Attribute(XamlLoader.X + "Class") == type.FullName)
                    return root;
            }
            throw new XamlParseException($"No embedded XAML has x:Class=\"{type.FullName}\"");
        }
    }

    /// <summary>Turns attribute text into a value of the property's type.</summary>
    static class XamlValues
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static object Convert(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            text = text.Trim();
            if (type == typeof(string) || type == typeof(object)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(int)) return int.Parse(text, Invariant);
            if (type == typeof(uint)) return uint.Parse(text, Invariant);
            if (type == typeof(float)) return float.Parse(text, Invariant);
            if (type == typeof(double))
                return double.TryParse(text, NumberStyles.Float, Invariant, out var d) ? d : Device.GetNamedSize((NamedSize)Enum.Parse(typeof(NamedSize), text), typeof(Label));
            if (type == typeof(TimeSpan)) return TimeSpan.Parse(text, Invariant);
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (type == typeof(Color))
                return text.StartsWith("#") ? Color.FromHex(text) : Static(type, text);
            if (type == typeof(Thickness))
            {
                var p = Numbers(text);
                return p.Length == 1 ? new Thickness(p[0]) : p.Length == 2 ? new Thickness(p[0], p[1]) : new Thickness(p[0], p[1], p[2], p[3]);
            }
            if (type == typeof(GridLength)) return Length(text);
            if (type == typeof(RowDefinitionCollection))
            {
                var rows = new RowDefinitionCollection();
                rows.AddRange(text.Split(',').Select(t => new RowDefinition(Length(t.Trim()))));
                return rows;
            }
            if (type == typeof(ColumnDefinitionCollection))
            {
                var columns = new ColumnDefinitionCollection();
                columns.AddRange(text.Split(',').Select(t => new ColumnDefinition(Length(t.Trim()))));
                return columns;
            }
            // Any text becomes a file source here, unlike Xamarin.Forms, whose image source
            // converter turns an absolute non-file URI into a URI source.
            if (typeof(ImageSource).IsAssignableFrom(type)) return ImageSource.FromFile(text);
            if (type == typeof(IList<string>)) return text.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            if (type == typeof(LayoutOptions) || type == typeof(Keyboard) || type == typeof(Easing)) return Static(type, text);
            // Only the types listed above convert here; anything else throws. Xamarin.Forms
            // instead falls back to the TypeConverter declared on the property or its type.
            throw new XamlParseException($"Cannot convert \"{text}\" to {type}");
        }

        static double[] Numbers(string text) => text.Split(',').Select(t => double.Parse(t.Trim(), Invariant)).ToArray();

        static GridLength Length(string text)
        {
            if (text.Equals("Auto", StringComparison.OrdinalIgnoreCase)) return GridLength.Auto;
            if (text.EndsWith("*"))
                return new GridLength(text.Length == 1 ? 1 : double.Parse(text.TrimEnd('*'), Invariant), GridUnitType.Star);
            return new GridLength(double.Parse(text, Invariant));
        }

        static object Static(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase;
            var member = (object)type.GetField(name, flags)?.GetValue(null) ?? type.GetProperty(name, flags)?.GetValue(null);
            return member ?? throw new XamlParseException($"{type.Name} has no value \"{name}\"");
        }
    }

    /// <summary>One load of one XAML tree (or of one DataTemplate's content) onto objects made by reflection.</summary>
    sealed class XamlLoader
    {
        public static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";
        const string Forms = "http://xamarin.com/schemas/2014/forms";
        static readonly XNamespace Mc = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        readonly object root;
        readonly Assembly local;
        readonly NameScope scope = new NameScope();
        readonly XamlLoader outer;
        readonly List<object> ancestors;
        readonly List<Action> deferred = new List<Action>();

        public XamlLoader(object root, Assembly local, XamlLoader outer = null, IEnumerable<object> ancestors = null)
        {
            this.root = root;
            this.local = local;
            this.outer = outer;
            this.ancestors = ancestors?.ToList() ?? new List<object>();
        }

        public void Load(XElement element)
        {
            if (root is BindableObject bindable)
                NameScope.SetNameScope(bindable, scope);
            Fill(root, element);
            deferred.ForEach(a => a());
        }

        /// <summary>Builds a template's content anew: its own name scope, the names and resources of the document around it.</summary>
        object LoadTemplate(XElement content, List<object> chain)
        {
            var loader = new XamlLoader(null, local, this, chain);
            var result = loader.Create(content);
            if (result is BindableObject bindable)
                NameScope.SetNameScope(bindable, loader.scope);
            loader.deferred.ForEach(a => a());
            return result;
        }

        Type Resolve(XName name) => Resolve(name.NamespaceName, name.LocalName);

        Type Resolve(string xmlns, string typeName)
        {
            if (xmlns == Forms)
                return typeof(Element).Assembly.GetType("Xamarin.Forms." + typeName)
                    ?? throw new XamlParseException($"Type {typeName} not found in Xamarin.Forms");
            if (!xmlns.StartsWith("clr-namespace:"))
                throw new XamlParseException($"Unknown XML namespace {xmlns}");
            var parts = xmlns.Substring("clr-namespace:".Length).Split(';');
            var assemblyName = parts.Skip(1).Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("assembly="))?.Substring("assembly=".Length);
            var assembly = assemblyName == null ? local
                : AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName) ?? Assembly.Load(assemblyName);
            return assembly.GetType(parts[0].Trim() + "." + typeName) ?? throw new XamlParseException($"Type {parts[0]}.{typeName} not found in {assembly.GetName().Name}");
        }

        Type ResolvePrefixed(XElement context, string qualified)
        {
            int colon = qualified.IndexOf(':');
            var ns = colon < 0 ? context.GetDefaultNamespace() : context.GetNamespaceOfPrefix(qualified.Substring(0, colon));
            return Resolve(ns.NamespaceName, qualified.Substring(colon + 1));
        }

        object Create(XElement element)
        {
            var type = Resolve(element.Name);
            if (!element.HasElements && !string.IsNullOrWhiteSpace(element.Value) && ContentProperty(type) == null)
                return XamlValues.Convert(element.Value, type);
            object instance;
            if (type == typeof(Style))
                instance = new Style(ResolvePrefixed(element, (string)element.Attribute("TargetType")));
            else if (type == typeof(DataTemplate))
            {
                var content = element.Elements().Single();
                var chain = ancestors.ToList();
                return new DataTemplate(() => LoadTemplate(content, chain));
            }
            else
                instance = Activator.CreateInstance(type);
            Fill(instance, element);
            return instance;
        }

        static string ContentProperty(Type type)
        {
            for (; type != null; type = type.BaseType)
            {
                var attribute = type.GetCustomAttribute<ContentPropertyAttribute>(false);
                if (attribute != null) return attribute.Name;
            }
            return null;
        }

        void Fill(object instance, XElement element)
        {
            var name = (string)element.Attribute(X + "Name");
            if (name != null)
            {
                scope.RegisterName(name, instance);
                if (instance is Element e && string.IsNullOrEmpty(e.StyleId))
                    e.StyleId = name;
                if (instance is VisualStateGroup group) group.Name = name;
                if (instance is VisualState state) state.Name = name;
            }
            ancestors.Add(instance);
            try
            {
                foreach (var attribute in element.Attributes())
                    SetAttribute(instance, element, attribute);
                foreach (var child in element.Elements())
                {
                    if (child.Name.LocalName.Contains('.'))
                        SetPropertyElement(instance, element, child);
                    else
                        AddContent(instance, child);
                }
                if (!element.HasElements && !string.IsNullOrWhiteSpace(element.Value) && ContentProperty(instance.GetType()) is string content)
                    SetMember(instance, element, content, element.Value.Trim());
                if (instance is Setter setter && setter.Value is string text && setter.Property != null)
                    setter.Value = XamlValues.Convert(text, setter.Property.ReturnType);
            }
            finally { ancestors.RemoveAt(ancestors.Count - 1); }
        }

        void SetAttribute(object instance, XElement element, XAttribute attribute)
        {
            var an = attribute.Name;
            if (attribute.IsNamespaceDeclaration || an.Namespace == X || an.Namespace == Mc || an.Namespace.NamespaceName.StartsWith("http://xamarin.com/schemas/2014/forms/design"))
                return;
            if (instance is Style && an.LocalName == "TargetType")
                return;
            if (instance is Setter setter && an.LocalName == "Property")
            {
                setter.Property = FindProperty(element, attribute.Value);
                return;
            }
            if (an.LocalName.Contains('.'))
            {
                var (ownerType, property) = Attached(element, an.LocalName);
                Assign(instance, BindableProperty.Find(ownerType, property) ?? throw new XamlParseException($"No attached property {an.LocalName}"), attribute.Value, element);
                return;
            }
            SetMember(instance, element, an.LocalName, attribute.Value);
        }

        (Type, string) Attached(XElement context, string qualified)
        {
            var dot = qualified.LastIndexOf('.');
            return (ResolvePrefixed(context, qualified.Substring(0, dot)), qualified.Substring(dot + 1));
        }

        /// <summary>A setter's property, on the target type of the style (or visual state's element) around it.</summary>
        BindableProperty FindProperty(XElement context, string name)
        {
            if (name.Contains('.'))
            {
                var (owner, property) = Attached(context, name);
                return BindableProperty.Find(owner, property);
            }
            var target = ancestors.AsEnumerable().Reverse().Select(a => a is Style s ? s.TargetType : a is VisualElement ? a.GetType() : null).First(t => t != null);
            return BindableProperty.Find(target, name) ?? throw new XamlParseException($"{target.Name} has no bindable property {name}");
        }

        void SetMember(object instance, XElement element, string member, string value)
        {
            var type = instance.GetType();
            var eventInfo = type.GetEvent(member);
            if (eventInfo != null)
            {
                var method = root.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    ?? throw new XamlParseException($"{root.GetType().Name} has no method {value} for {member}");
                eventInfo.AddEventHandler(instance, Delegate.CreateDelegate(eventInfo.EventHandlerType, root, method));
                return;
            }
            var bindable = instance is BindableObject ? BindableProperty.Find(type, member) : null;
            if (bindable != null)
            {
                Assign(instance, bindable, value, element);
                return;
            }
            var property = type.GetProperty(member) ?? throw new XamlParseException($"{type.Name} has no property {member}");
            var result = Value(value, property.PropertyType, element);
            if (result is Binding)
                throw new XamlParseException($"{type.Name}.{member} is not bindable");
            property.SetValue(instance, result);
        }

        void Assign(object instance, BindableProperty property, string value, XElement element)
        {
            var result = Value(value, property.ReturnType, element);
            if (result is Binding binding)
                ((BindableObject)instance).SetBinding(property, binding);
            else if (result is Action<Action<object>> later)
                later(v => ((BindableObject)instance).SetValue(property, v));
            else
                ((BindableObject)instance).SetValue(property, result);
        }

        /// <summary>Attribute text as a value: a markup extension, or text converted to the type.</summary>
        object Value(string text, Type type, XElement element)
        {
            if (!text.StartsWith("{") || text.StartsWith("{}"))
                return type == typeof(Type) ? ResolvePrefixed(element, text) : XamlValues.Convert(text.StartsWith("{}") ? text.Substring(2) : text, type);
            var (name, positional, named) = ParseExtension(text);
            switch (name)
            {
                case "StaticResource":
                    return StaticResource(positional);
                case "x:Reference":
                    return Reference(positional);
                case "Binding":
                    // Only Path, Mode and Source are read here. Other named arguments, such as
                    // Converter, ConverterParameter, StringFormat or FallbackValue, are silently
                    // dropped, whereas Xamarin.Forms applies them to the binding.
                    var binding = new Binding(named.TryGetValue("Path", out var path) ? path : positional ?? ".");
                    if (named.TryGetValue("Mode", out var mode))
                        binding.Mode = (BindingMode)Enum.Parse(typeof(BindingMode), mode);
                    if (named.TryGetValue("Source", out var source))
                    {
                        var found = Value(source, typeof(object), element);
                        if (found is Action<Action<object>> later)
                            later(v => binding.Source = v);
                        else
                            binding.Source = found;
                    }
                    return binding;
                default:
                    // StaticResource, x:Reference and Binding are the only extensions handled.
                    // Others, such as DynamicResource, x:Static, TemplateBinding or OnPlatform,
                    // throw here, whereas Xamarin.Forms supports them.
                    throw new XamlParseException($"Markup extension {name} is not supported");
            }
        }

        static (string, string, Dictionary<string, string>) ParseExtension(string text)
        {
            text = text.Trim().Substring(1, text.Trim().Length - 2).Trim();
            int space = text.IndexOfAny(new[] { ' ', ',' });
            string name = space < 0 ? text : text.Substring(0, space);
            var args = new List<string>();
            int depth = 0, start = name.Length;
            for (int i = start; i <= text.Length; i++)
            {
                if (i == text.Length || (text[i] == ',' && depth == 0))
                {
                    var arg = text.Substring(start, i - start).Trim().TrimStart(',').Trim();
                    if (arg.Length > 0) args.Add(arg);
                    start = i + 1;
                }
                else if (text[i] == '{') depth++;
                else if (text[i] == '}') depth--;
            }
            string positional = null;
            var named = new Dictionary<string, string>();
            foreach (var arg in args)
            {
                int eq = arg.IndexOf('=');
                if (eq > 0 && (arg.IndexOf('{') < 0 || eq < arg.IndexOf('{')))
                    named[arg.Substring(0, eq).Trim()] = arg.Substring(eq + 1).Trim();
                else
                    positional = arg;
            }
            return (name, positional, named);
        }

        object StaticResource(string key)
        {
            foreach (var ancestor in ancestors.AsEnumerable().Reverse())
            {
                if (ancestor is VisualElement ve && ve.HasResources && ve.Resources.TryGetValue(key, out var value)) return value;
                if (ancestor is ResourceDictionary rd && rd.TryGetValue(key, out value)) return value;
            }
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                return appValue;
            throw new XamlParseException($"StaticResource not found for key {key}");
        }

        /// <summary>A named object of this document or of the documents around it; found at the end of the load if declared later.</summary>
        object Reference(string name)
        {
            for (var loader = this; loader != null; loader = loader.outer)
                if (loader.scope.FindByName(name) is object found)
                    return found;
            return new Action<Action<object>>(set => deferred.Add(() => set(Reference(name))));
        }

        void SetPropertyElement(object instance, XElement element, XElement propertyElement)
        {
            var (ownerType, member) = Attached(propertyElement, propertyElement.Name.LocalName.Contains(':') ? propertyElement.Name.LocalName
                : propertyElement.GetPrefixOfNamespace(propertyElement.Name.Namespace) is string prefix ? prefix + ":" + propertyElement.Name.LocalName : propertyElement.Name.LocalName);
            var children = propertyElement.Elements().ToList();
            if (!ownerType.IsInstanceOfType(instance))
            {
                var attached = BindableProperty.Find(ownerType, member) ?? throw new XamlParseException($"No attached property {propertyElement.Name.LocalName}");
                ((BindableObject)instance).SetValue(attached, Create(children.Single()));
                return;
            }
            var property = instance.GetType().GetProperty(member) ?? throw new XamlParseException($"{instance.GetType().Name} has no property {member}");
            var current = property.GetValue(instance);
            if (children.Count == 1 && property.CanWrite && property.PropertyType.IsAssignableFrom(Resolve(children[0].Name)))
            {
                var value = Create(children[0]);
                var bindable = instance is BindableObject ? BindableProperty.Find(instance.GetType(), member) : null;
                if (bindable != null) ((BindableObject)instance).SetValue(bindable, value);
                else property.SetValue(instance, value);
                return;
            }
            ancestors.Add(current);
            try
            {
                foreach (var child in children)
                    AddTo(current, child);
            }
            finally { ancestors.RemoveAt(ancestors.Count - 1); }
        }

        void AddContent(object instance, XElement child)
        {
            if (instance is ResourceDictionary || instance is IList && ContentProperty(instance.GetType()) == null)
            {
                AddTo(instance, child);
                return;
            }
            var content = ContentProperty(instance.GetType()) ?? throw new XamlParseException($"{instance.GetType().Name} has no content property");
            var property = instance.GetType().GetProperty(content);
            if (typeof(IList).IsAssignableFrom(property.PropertyType) || property.PropertyType.IsGenericType && property.PropertyType.GetGenericTypeDefinition() == typeof(IList<>))
                AddTo(property.GetValue(instance), child);
            else
            {
                var value = Create(child);
                var bindable = instance is BindableObject ? BindableProperty.Find(instance.GetType(), content) : null;
                if (bindable != null) ((BindableObject)instance).SetValue(bindable, value);
                else property.SetValue(instance, value);
            }
        }

        void AddTo(object collection, XElement child)
        {
            var value = Create(child);
            if (collection is ResourceDictionary dictionary)
            {
                var key = (string)child.Attribute(X + "Key");
                if (key == null && value is Style style) dictionary.Add(style);
                else dictionary.Add(key, value);
            }
            else if (collection is IList list)
                list.Add(value);
            else
                collection.GetType().GetMethod("Add").Invoke(collection, new[] { value });
        }
    }
}
