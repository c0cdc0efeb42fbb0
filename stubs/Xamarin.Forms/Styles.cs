// Stand-in for Xamarin.Forms: resource dictionaries, styles (keyed, implicit, class), property triggers, visual states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    /// <summary>
    /// Lookups read only this dictionary's own items, whereas a Xamarin.Forms ResourceDictionary
    /// also searches its merged dictionaries, which this stub lacks.
    /// </summary>
    public class ResourceDictionary : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> items = new Dictionary<string, object>();

        internal const string ClassPrefix = "Xamarin.Forms.StyleClass.";

        public object this[string key]
        {
            get => items.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => items[key] = value;
        }

        public void Add(string key, object value) => items.Add(key, value);

        /// <summary>An implicit style (keyed by its target type) or a class style (keyed by its class).</summary>
        public void Add(Style style)
        {
            if (string.IsNullOrEmpty(style.Class))
                items[style.TargetType.FullName] = style;
            else
                items[ClassPrefix + style.Class] = style;
        }

        public bool TryGetValue(string key, out object value) => items.TryGetValue(key, out value);
        public bool ContainsKey(string key) => items.ContainsKey(key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>Resource lookup from an element up its parents to Application.Resources.</summary>
    static class ResourceLookup
    {
        public static bool TryFind(Element element, string key, out object value)
        {
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is VisualElement ve && ve.HasResources && ve.Resources.TryGetValue(key, out value))
                    return true;
                if (e is Application app && app.Resources != null && app.Resources.TryGetValue(key, out value))
                    return true;
            }
            value = null;
            var current = Application.Current;
            return current?.Resources != null && current.Resources.TryGetValue(key, out value);
        }
    }

    [ContentProperty("Value")]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    public abstract class TriggerBase : BindableObject
    {
        protected TriggerBase(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    [ContentProperty("Setters")]
    public sealed class Trigger : TriggerBase
    {
        public Trigger(Type targetType) : base(targetType) { }
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
    }

    [ContentProperty("Setters")]
    public sealed class Style
    {
        public Style(Type targetType) { TargetType = targetType; }
        public Type TargetType { get; }
        public Style BasedOn { get; set; }
        public string Class { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
        public IList<TriggerBase> Triggers { get; } = new List<TriggerBase>();

        internal IEnumerable<Style> Chain()
        {
            for (var style = this; style != null; style = style.BasedOn)
                yield return style;
        }

        /// <summary>Setters from the base style first, so that a derived style's setters win.</summary>
        internal IEnumerable<Setter> AllSetters() => Chain().Reverse().SelectMany(s => s.Setters);
        internal IEnumerable<Trigger> AllTriggers() => Chain().SelectMany(s => s.Triggers).OfType<Trigger>();
    }

    public class VisualStateGroupList : List<VisualStateGroup>
    {
    }

    [ContentProperty("States")]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
        public VisualState CurrentState { get; internal set; }
    }

    [ContentProperty("Setters")]
    public sealed class VisualState
    {
        public string Name { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty =
            BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement));

        public static VisualStateGroupList GetVisualStateGroups(VisualElement visualElement) => (VisualStateGroupList)visualElement.GetValue(VisualStateGroupsProperty);

        /// <summary>Applies the named state's setters (as style values) and records it as the group's current state.</summary>
        public static bool GoToState(VisualElement visualElement, string name)
        {
            var groups = GetVisualStateGroups(visualElement);
            var group = groups?.FirstOrDefault(g => g.States.Any(s => s.Name == name));
            if (group == null)
                return false;
            foreach (var setter in group.CurrentState?.Setters ?? Enumerable.Empty<Setter>())
                visualElement.ClearStyleValue(setter.Property);
            group.CurrentState = group.States.First(s => s.Name == name);
            foreach (var setter in group.CurrentState.Setters)
                visualElement.SetStyleValue(setter.Property, setter.Value);
            return true;
        }
    }
}
