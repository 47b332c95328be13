// Run-time stand-in of WPF's PresentationCore for Mono, which has no WPF. Only the members the program
// calls: elements hold their values, routed events are plain handler lists raised on the element itself.
// DependencyObject comes from Mono's own WindowsBase.
using System.Collections.Generic;

namespace System.Windows
{
    public enum Visibility { Visible = 0, Hidden = 1, Collapsed = 2 }

    public enum RoutingStrategy { Tunnel, Bubble, Direct }

    public sealed class RoutedEvent
    {
        internal RoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            Name = name;
            RoutingStrategy = routingStrategy;
            HandlerType = handlerType;
            OwnerType = ownerType;
        }

        public string Name { get; private set; }
        public RoutingStrategy RoutingStrategy { get; private set; }
        public Type HandlerType { get; private set; }
        public Type OwnerType { get; private set; }

        public override string ToString() { return Name; }
    }

    public static class EventManager
    {
        public static RoutedEvent RegisterRoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
        {
            // WPF throws ArgumentException for a name already registered on the owner type; this
            // returns a new event each time.
            return new RoutedEvent(name, routingStrategy, handlerType, ownerType);
        }
    }

    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs() { }
        public RoutedEventArgs(RoutedEvent routedEvent) { RoutedEvent = routedEvent; }
        public RoutedEventArgs(RoutedEvent routedEvent, object source) { RoutedEvent = routedEvent; Source = OriginalSource = source; }

        public RoutedEvent RoutedEvent { get; set; }
        public bool Handled { get; set; }
        public object Source { get; set; }
        public object OriginalSource { get; internal set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement : DependencyObject
    {
        private readonly Dictionary<RoutedEvent, List<Delegate>> handlers = new Dictionary<RoutedEvent, List<Delegate>>();
        private Visibility visibility;

        public static readonly RoutedEvent GotMouseCaptureEvent = EventManager.RegisterRoutedEvent("GotMouseCapture", RoutingStrategy.Bubble, typeof(Input.MouseEventHandler), typeof(UIElement));
        public static readonly RoutedEvent MouseLeaveEvent = EventManager.RegisterRoutedEvent("MouseLeave", RoutingStrategy.Direct, typeof(Input.MouseEventHandler), typeof(UIElement));

        public Visibility Visibility
        {
            get { return visibility; }
            set
            {
                if (visibility == value) return;
                bool wasVisible = IsVisible;
                visibility = value;
                if (wasVisible != IsVisible) OnIsVisibleChanged(wasVisible);
            }
        }

        /// <summary>Visible unless hidden or collapsed (there is no rendering tree here).</summary>
        public bool IsVisible { get { return visibility == Visibility.Visible; } }

        public event DependencyPropertyChangedEventHandler IsVisibleChanged;

        /// <summary>Raises IsVisibleChanged (called when the visibility or the host's visibility changes).</summary>
        public void OnIsVisibleChanged(bool oldValue)
        {
            var handler = IsVisibleChanged;
            // The args carry a null property, where WPF passes UIElement.IsVisibleProperty.
            if (handler != null) handler(this, new DependencyPropertyChangedEventArgs(null, oldValue, !oldValue));
        }

        public event Input.MouseEventHandler GotMouseCapture
        {
            add { AddHandler(GotMouseCaptureEvent, value); }
            remove { RemoveHandler(GotMouseCaptureEvent, value); }
        }

        public event Input.MouseEventHandler MouseLeave
        {
            add { AddHandler(MouseLeaveEvent, value); }
            remove { RemoveHandler(MouseLeaveEvent, value); }
        }

        public void AddHandler(RoutedEvent routedEvent, Delegate handler)
        {
            List<Delegate> list;
            // Null or mismatched handlers are stored as given, where WPF throws on adding them.
            if (!handlers.TryGetValue(routedEvent, out list)) handlers[routedEvent] = list = new List<Delegate>();
            list.Add(handler);
        }

        public void RemoveHandler(RoutedEvent routedEvent, Delegate handler)
        {
            List<Delegate> list;
            if (handlers.TryGetValue(routedEvent, out list)) list.Remove(handler);
        }

        /// <summary>Calls the handlers added on this element for the event (no tree to route through).</summary>
        public void RaiseEvent(RoutedEventArgs e)
        {
            if (e.Source == null) e.Source = this;
            if (e.OriginalSource == null) e.OriginalSource = this;
            List<Delegate> list;
            // A null RoutedEvent returns quietly here, where WPF throws InvalidOperationException.
            if (e.RoutedEvent == null || !handlers.TryGetValue(e.RoutedEvent, out list)) return;
            // Handled is never checked, so all handlers run; a handler's exception arrives wrapped
            // in TargetInvocationException, unlike WPF.
            foreach (Delegate handler in list.ToArray()) handler.DynamicInvoke(this, e);
        }

        public void UpdateLayout() { }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        public MouseEventArgs() { }
        public MouseEventArgs(RoutedEvent routedEvent) : base(routedEvent) { }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
}
