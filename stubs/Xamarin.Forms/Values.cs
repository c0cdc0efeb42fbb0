// Stand-in for Xamarin.Forms: value types, enums and commands.
using System;
using System.Globalization;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public struct Color : IEquatable<Color>
    {
        readonly bool isDefault;

        public Color(double r, double g, double b, double a = 1)
        {
            R = r; G = g; B = b; A = a; isDefault = false;
        }

        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        public bool IsDefault => isDefault;

        public static Color Default => new Color(-1, -1, -1, -1, true);
        Color(double r, double g, double b, double a, bool isDefault) : this(r, g, b, a) { this.isDefault = isDefault; }

        public static Color FromRgb(int r, int g, int b) => new Color(r / 255d, g / 255d, b / 255d);

        /// <summary>
        /// Takes 3, 6 or 8 hex digits. Four digits are read as one plain number with full alpha, so
        /// "#F00F" gives R 0, G 240/255, B 15/255, whereas Xamarin.Forms reads them as #ARGB.
        /// Non-hex text makes uint.Parse throw here.
        /// </summary>
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            if (hex.Length == 3)
                hex = string.Concat(hex[0], hex[0], hex[1], hex[1], hex[2], hex[2]);
            uint value = uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            double a = hex.Length == 8 ? (value >> 24) / 255d : 1;
            return new Color(((value >> 16) & 0xff) / 255d, ((value >> 8) & 0xff) / 255d, (value & 0xff) / 255d, a);
        }

        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color Blue = FromRgb(0, 0, 255);
        public static readonly Color LightBlue = FromRgb(173, 216, 230);
        public static readonly Color WhiteSmoke = FromRgb(245, 245, 245);
        public static readonly Color Beige = FromRgb(245, 245, 220);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);

        public bool Equals(Color other) => isDefault == other.isDefault && R == other.R && G == other.G && B == other.B && A == other.A;
        public override bool Equals(object obj) => obj is Color other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(R, G, B, A, isDefault);
        public static bool operator ==(Color a, Color b) => a.Equals(b);
        public static bool operator !=(Color a, Color b) => !a.Equals(b);
        /// <summary>
        /// Formats as #AARRGGBB, whereas Xamarin.Forms gives a bracketed "[Color: A=..., R=...,
        /// ...]" text.
        /// </summary>
        public override string ToString() => isDefault ? "Default" : $"#{(int)(A * 255):X2}{(int)(R * 255):X2}{(int)(G * 255):X2}{(int)(B * 255):X2}";
    }

    public struct Thickness
    {
        public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }
        public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }
        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }
        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
        public static implicit operator Thickness(double uniformSize) => new Thickness(uniformSize);
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        /// <summary>
        /// The value is not checked here, whereas Xamarin.Forms throws ArgumentException for a
        /// negative or NaN length.
        /// </summary>
        public GridLength(double value, GridUnitType type)
        {
            Value = value; GridUnitType = type;
        }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double absoluteValue) => new GridLength(absoluteValue);
    }

    public enum LayoutAlignment { Start, Center, End, Fill }

    public struct LayoutOptions
    {
        public LayoutOptions(LayoutAlignment alignment, bool expands)
        {
            Alignment = alignment; Expands = expands;
        }
        public LayoutAlignment Alignment { get; }
        public bool Expands { get; }

        public static readonly LayoutOptions Start = new LayoutOptions(LayoutAlignment.Start, false);
        public static readonly LayoutOptions Center = new LayoutOptions(LayoutAlignment.Center, false);
        public static readonly LayoutOptions End = new LayoutOptions(LayoutAlignment.End, false);
        public static readonly LayoutOptions Fill = new LayoutOptions(LayoutAlignment.Fill, false);
        public static readonly LayoutOptions StartAndExpand = new LayoutOptions(LayoutAlignment.Start, true);
        public static readonly LayoutOptions CenterAndExpand = new LayoutOptions(LayoutAlignment.Center, true);
        public static readonly LayoutOptions EndAndExpand = new LayoutOptions(LayoutAlignment.End, true);
        public static readonly LayoutOptions FillAndExpand = new LayoutOptions(LayoutAlignment.Fill, true);
    }

    public enum FontAttributes { None, Bold, Italic }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, TailTruncation }
    public enum TextAlignment { Start, Center, End }
    public enum Aspect { AspectFit, AspectFill, Fill }
    public enum NamedSize { Default, Medium, Title }
    public enum ScrollOrientation { Vertical, Horizontal, Both }
    public enum StackOrientation { Vertical, Horizontal }
    public enum ScrollBarVisibility { Default, Never }
    public enum SeparatorVisibility { Default, None }
    public enum ListViewSelectionMode { None, Single }
    public enum SelectionMode { None, Single }
    public enum ToolbarItemOrder { Default, Primary }
    public enum FlexDirection { Column, Row }
    public enum FlexWrap { NoWrap, Wrap }
    public enum FlexJustify { Start = 1, SpaceEvenly = 6 }

    public sealed class Keyboard
    {
        readonly string name;
        Keyboard(string name) { this.name = name; }
        public static Keyboard Default { get; } = new Keyboard("Default");
        public static Keyboard Email { get; } = new Keyboard("Email");
        public static Keyboard Text { get; } = new Keyboard("Text");
        public override string ToString() => name;
    }

    /// <summary>
    /// Keeps the function but has no Ease method to apply it, unlike Xamarin.Forms.
    /// </summary>
    public sealed class Easing
    {
        readonly Func<double, double> function;
        public Easing(Func<double, double> easingFunc) { function = easingFunc; }
        public static readonly Easing SinIn = new Easing(x => 1 - Math.Cos(x * Math.PI / 2));
        public static readonly Easing SinOut = new Easing(x => Math.Sin(x * Math.PI / 2));
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        public Command(Action execute) : this(o => execute()) { }
        /// <summary>
        /// A null execute is accepted here, whereas Xamarin.Forms throws ArgumentNullException.
        /// CanExecuteChanged is never raised, and there is no ChangeCanExecute to raise it.
        /// </summary>
        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;
        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);
        public void Execute(object parameter) => execute(parameter);
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// The parameter is converted with ValueConverter.Convert, whereas Xamarin.Forms skips the
        /// call when the parameter is not a T.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute(o == null ? default : (T)ValueConverter.Convert(o, typeof(T)))) { }
    }
}
