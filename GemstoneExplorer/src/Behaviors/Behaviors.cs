/*
 * Two Xamarin.Forms behaviors that hook view events when they are attached and unhook them when
 * they are detached. ViewTappedButtonBehavior adds its own tap recognizer to the view and mirrors
 * the view's binding context, so that its Command and CommandParameter bindings resolve against
 * the same view model as the view. A tap runs the command only when one is set and CanExecute
 * allows it. SearchBarTextChangedBehavior forwards every text change to the search bar's
 * SearchCommand.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace GemstoneExplorer.Behaviors
{
    /// <summary>Runs a command when the view is tapped (with the view's binding context, as behaviors don't inherit it).</summary>
    public class ViewTappedButtonBehavior : Behavior<View>
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ViewTappedButtonBehavior));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ViewTappedButtonBehavior));
        public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(ViewTappedButtonBehavior), AnimationType.Fade);

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public AnimationType AnimationType { get => (AnimationType)GetValue(AnimationTypeProperty); set => SetValue(AnimationTypeProperty, value); }

        /// <summary>
        /// Each behavior instance has its own recognizer; it is added to the view on attach and
        /// removed on detach.
        /// </summary>
        readonly TapGestureRecognizer tap = new TapGestureRecognizer();
        View view;

        public ViewTappedButtonBehavior()
        {
            // Subscribed once, in the constructor, so the handler stays in place across detach and
            // reattach, and only the recognizer moves.
            tap.Tapped += Tapped;
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            view = bindable;
            // Copied now because BindingContextChanged fires only on later changes, so without
            // this the bindings would stay unresolved until the view's context changed.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += ContextChanged;
            bindable.GestureRecognizers.Add(tap);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.GestureRecognizers.Remove(tap);
            bindable.BindingContextChanged -= ContextChanged;
            // Cleared only after the context handler is removed, so ContextChanged never sees a
            // null view.
            view = null;
            base.OnDetachingFrom(bindable);
        }

        void ContextChanged(object sender, EventArgs e) => BindingContext = view.BindingContext;

        void Tapped(object sender, EventArgs e)
        {
            // The same CommandParameter is passed to both CanExecute and Execute; a missing
            // command or a false CanExecute makes the tap do nothing.
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }

    /// <summary>Searches as the text changes: the search bar's search command runs with the new text.</summary>
    public class SearchBarTextChangedBehavior : Behavior<SearchBar>
    {
        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += TextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            bindable.TextChanged -= TextChanged;
            base.OnDetachingFrom(bindable);
        }

        /// <summary>
        /// Runs on every change, including clearing the text, when NewTextValue is empty; a search
        /// bar with no SearchCommand is skipped by the null-conditional call.
        /// </summary>
        static void TextChanged(object sender, TextChangedEventArgs e) => ((SearchBar)sender).SearchCommand?.Execute(e.NewTextValue);
    }
}
