// Stand-in for Xamarin.Forms: bindable properties, bindings and the element tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    /// <summary>
    /// Imitates the Xamarin.Forms property system in small form. Each BindableObject keeps one
    /// value per property and marks which values came from styles, so a SetValue wins over them. It
    /// raises the property's callback, PropertyChanged and any two-way push-back only when the
    /// converted value differs from the old one. A BindingExpression walks its dotted path by
    /// reflection, subscribes to each INotifyPropertyChanged step and reapplies itself on any
    /// change. Elements pass their binding context to children when they adopt them or when the
    /// context changes.
    /// </summary>
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

    /// <summary>
    /// Only three modes exist; Xamarin.Forms also has OneWayToSource and OneTime.
    /// </summary>
    public enum BindingMode { Default, TwoWay, OneWay }

    public sealed class BindableProperty
    {
        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }
        internal BindingPropertyChangedDelegate PropertyChanged;

        /// <summary>
        /// The validateValue argument is accepted but never used, so an invalid value is stored;
        /// Xamarin.Forms instead throws ArgumentException when validation fails.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null)
        {
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
                defaultValue = Activator.CreateInstance(returnType);
            return new BindableProperty
            {
                PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue,
                DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode, PropertyChanged = propertyChanged
            };
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null)
            => Create(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged);

        /// <summary>The static "NameProperty" field of the type or its bases.</summary>
        internal static BindableProperty Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var field = type.GetField(name + "Property", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
                if (field != null && field.FieldType == typeof(BindableProperty))
                    return (BindableProperty)field.GetValue(null);
            }
            return null;
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly HashSet<BindableProperty> styled = new HashSet<BindableProperty>();
        readonly Dictionary<BindableProperty, BindingExpression> bindings = new Dictionary<BindableProperty, BindingExpression>();
        object bindingContext, inheritedContext;
        bool contextSet;

        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject));

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => contextSet ? bindingContext : inheritedContext;
            set
            {
                contextSet = true;
                bindingContext = value;
                ContextChanged();
            }
        }

        internal void InheritContext(object context)
        {
            inheritedContext = context;
            if (!contextSet)
                ContextChanged();
        }

        void ContextChanged()
        {
            foreach (var binding in bindings.Values.ToList())
                binding.Apply();
            OnBindingContextChanged();
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(BindingContext));
        }

        protected virtual void OnBindingContextChanged() => PropagateContext();

        internal virtual void PropagateContext() { }

        public object GetValue(BindableProperty property)
            => values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        internal bool IsSet(BindableProperty property) => values.ContainsKey(property);

        public void SetValue(BindableProperty property, object value)
        {
            if (property == BindingContextProperty) { BindingContext = value; return; }
            styled.Remove(property);
            // A direct SetValue leaves any binding on the property in place, whereas Xamarin.Forms
            // drops one-way bindings and dynamic resources when a value is set this way.
            SetValueCore(property, value);
        }

        /// <summary>A value from a style or trigger: never over a value set on the element itself.</summary>
        internal void SetStyleValue(BindableProperty property, object value)
        {
            if (values.ContainsKey(property) && !styled.Contains(property))
                return;
            styled.Add(property);
            SetValueCore(property, value);
        }

        internal void ClearStyleValue(BindableProperty property)
        {
            if (!styled.Remove(property))
                return;
            var old = GetValue(property);
            values.Remove(property);
            Changed(property, old, property.DefaultValue);
        }

        void SetValueCore(BindableProperty property, object value)
        {
            value = ValueConverter.Convert(value, property.ReturnType);
            var old = GetValue(property);
            values[property] = value;
            if (!Equals(old, value))
                Changed(property, old, value);
        }

        void Changed(BindableProperty property, object old, object value)
        {
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
            if (bindings.TryGetValue(property, out var binding))
                binding.PushBack(value);
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (bindings.TryGetValue(targetProperty, out var old))
                old.Detach();
            // Only Binding is supported: any other BindingBase fails this cast.
            var expression = new BindingExpression(this, targetProperty, (Binding)binding);
            bindings[targetProperty] = expression;
            expression.Apply();
        }

        public void SetBinding(BindableProperty targetProperty, string path) => SetBinding(targetProperty, new Binding(path));

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding() { }
        public Binding(string path, BindingMode mode = BindingMode.Default, object source = null)
        {
            Path = path;
            Mode = mode;
            Source = source;
        }
        public string Path { get; set; } = ".";
        public object Source { get; set; }
    }

    /// <summary>A binding applied to one target property: follows the path, listens for changes and writes two-way values back.</summary>
    sealed class BindingExpression
    {
        readonly BindableObject target;
        readonly BindableProperty property;
        readonly Binding binding;
        readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler handler)> listeners = new();
        object leaf;
        PropertyInfo leafProperty;
        bool applying;

        public BindingExpression(BindableObject target, BindableProperty property, Binding binding)
        {
            this.target = target;
            this.property = property;
            this.binding = binding;
        }

        BindingMode Mode => binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;

        public void Detach()
        {
            foreach (var (obj, handler) in listeners)
                obj.PropertyChanged -= handler;
            listeners.Clear();
        }

        public void Apply()
        {
            Detach();
            object current = binding.Source ?? target.BindingContext;
            // The path is split on dots only. An indexer step such as Items[0], which
            // Xamarin.Forms accepts, finds no property here, so the target gets the property's
            // default.
            string[] parts = (binding.Path ?? ".").Split('.', StringSplitOptions.RemoveEmptyEntries);
            if (binding.Path == "." || parts.Length == 0)
                parts = new string[0];
            leaf = null;
            leafProperty = null;
            for (int i = 0; i < parts.Length && current != null; i++)
            {
                if (current is INotifyPropertyChanged npc)
                {
                    string name = parts[i];
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                            Apply();
                    };
                    npc.PropertyChanged += handler;
                    listeners.Add((npc, handler));
                }
                var info = current.GetType().GetProperty(parts[i], BindingFlags.Public | BindingFlags.Instance);
                if (i == parts.Length - 1)
                {
                    leaf = current;
                    leafProperty = info;
                }
                current = info?.GetValue(current);
            }
            applying = true;
            try
            {
                if (current == null && parts.Length > 0 && leafProperty == null)
                    target.SetValue(property, property.DefaultValue);
                else
                    target.SetValue(property, current ?? property.DefaultValue);
            }
            finally { applying = false; }
        }

        public void PushBack(object value)
        {
            if (applying || Mode != BindingMode.TwoWay || leafProperty == null || !leafProperty.CanWrite)
                return;
            leafProperty.SetValue(leaf, ValueConverter.Convert(value, leafProperty.PropertyType));
        }
    }

    public abstract class Element : BindableObject
    {
        Element parent;

        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element));
        public string ClassId { get => (string)GetValue(ClassIdProperty); set => SetValue(ClassIdProperty, value); }
        public string StyleId { get; set; }

        public Element Parent
        {
            get => parent;
            set
            {
                if (parent == value) return;
                parent = value;
                InheritContext(parent?.BindingContext);
                OnParentSet();
            }
        }

        internal virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        internal override void PropagateContext()
        {
            foreach (var child in LogicalChildren.ToList())
                child?.InheritContext(BindingContext);
        }

        protected virtual void OnParentSet()
        {
            foreach (var (property, key) in dynamicResources)
                if (ResourceLookup.TryFind(this, key, out var value))
                    SetValue(property, value);
        }

        readonly List<(BindableProperty, string)> dynamicResources = new();

        /// <summary>
        /// The key is looked up now and again on each new parent. A later change to the resource
        /// itself is not followed, unlike a Xamarin.Forms dynamic resource.
        /// </summary>
        public void SetDynamicResource(BindableProperty property, string key)
        {
            dynamicResources.Add((property, key));
            if (ResourceLookup.TryFind(this, key, out var value))
                SetValue(property, value);
        }

        /// <summary>Adopts a child into the tree: parent and inherited binding context.</summary>
        internal void Adopt(Element child)
        {
            if (child == null) return;
            child.Parent = this;
            child.InheritContext(BindingContext);
        }

        internal IEnumerable<Element> Descendants()
        {
            foreach (var child in LogicalChildren)
            {
                if (child == null) continue;
                yield return child;
                foreach (var d in child.Descendants())
                    yield return d;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>Conversions a binding or a setter needs between the source's value and the property's type.</summary>
    static class ValueConverter
    {
        public static object Convert(object value, Type type)
        {
            if (value == null || type == typeof(object) || type.IsInstanceOfType(value))
                return value;
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying.IsInstanceOfType(value))
                return value;
            if (value is string text)
                return Xaml.XamlValues.Convert(text, underlying);
            if (underlying == typeof(string))
                return value.ToString();
            var implicitOp = underlying.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == underlying && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (implicitOp != null)
                return implicitOp.Invoke(null, new[] { value });
            if (underlying.IsEnum)
                return Enum.ToObject(underlying, value);
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
                return System.Convert.ChangeType(value, underlying, System.Globalization.CultureInfo.InvariantCulture);
            return value;
        }
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope));

        public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
        public static void SetNameScope(BindableObject bindable, INameScope value) => bindable.SetValue(NameScopeProperty, value);

        public object FindByName(string name) => names.TryGetValue(name, out var value) ? value : null;

        public void RegisterName(string name, object scopedElement)
        {
            if (names.ContainsKey(name))
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            names[name] = scopedElement;
        }
    }

    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
        {
            foreach (T item in enumeration)
                action(item);
        }
    }
}
