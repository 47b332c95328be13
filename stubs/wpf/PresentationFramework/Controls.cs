// Run-time stand-in of WPF's PresentationFramework for Mono, which has no WPF: the controls the program
// names, with only the members it calls. Properties hold their values; events fire when raised (ButtonBase
// .OnClick, ToggleButton.IsChecked, TreeView.SelectedItem). Nothing is laid out or drawn here; an
// ElementHost (WindowsFormsIntegration stand-in) shows a hosted control's buttons and texts plainly.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Controls;

namespace System.Windows
{
    public class FrameworkElement : UIElement
    {
        public static readonly RoutedEvent LoadedEvent = EventManager.RegisterRoutedEvent("Loaded", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(FrameworkElement));

        private object dataContext;

        /// <summary>The element's x:Name (read from the compiled XAML).</summary>
        public string Name { get; set; }

        /// <summary>The logical parent (the element the compiled XAML nests this one in).</summary>
        public DependencyObject Parent { get; internal set; }

        /// <summary>Own value, else the parent's, as WPF inherits it.</summary>
        public object DataContext
        {
            get
            {
                if (dataContext != null) return dataContext;
                var parent = Parent as FrameworkElement;
                return parent == null ? null : parent.DataContext;
            }
            set { dataContext = value; }
        }

        public object ToolTip { get; set; }

        public event RoutedEventHandler Loaded
        {
            add { AddHandler(LoadedEvent, value); }
            remove { RemoveHandler(LoadedEvent, value); }
        }

        /// <summary>Logical children, for FindName and for a host to show.</summary>
        public virtual IEnumerable LogicalChildren { get { return new object[0]; } }

        /// <summary>The named element in this element's logical tree, or null.</summary>
        public object FindName(string name)
        {
            foreach (object child in LogicalChildren)
            {
                var element = child as FrameworkElement;
                if (element == null) continue;
                if (element.Name == name) return element;
                object found = element.FindName(name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Sets the logical parent of a child put into this element.</summary>
        internal void Adopt(object child)
        {
            var element = child as FrameworkElement;
            if (element != null) element.Parent = this;
        }
    }

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue) { OldValue = oldValue; NewValue = newValue; }
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue, RoutedEvent routedEvent) : base(routedEvent) { OldValue = oldValue; NewValue = newValue; }

        public T OldValue { get; private set; }
        public T NewValue { get; private set; }
    }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);
}

namespace System.Windows.Markup
{
    /// <summary>Connects event handlers in styles and templates (no template is instantiated here).</summary>
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    /// <summary>A view over a collection (here the items themselves, unsorted).</summary>
    public class CollectionView
    {
        private readonly IEnumerable source;

        public CollectionView(IEnumerable collection) { source = collection; }

        public IEnumerable SourceCollection { get { return source; } }

        public int Count
        {
            get
            {
                int count = 0;
                if (source != null) foreach (object item in source) count++;
                return count;
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        private object content;

        public object Content
        {
            get { return content; }
            set { content = value; Adopt(value); }
        }

        public override IEnumerable LogicalChildren { get { return content == null ? new object[0] : new[] { content }; } }
    }

    public class UserControl : ContentControl
    {
    }

    public class ToolTip : ContentControl
    {
        public bool IsOpen { get; set; }
        public bool HasDropShadow { get; set; }
    }

    public class HeaderedContentControl : ContentControl
    {
    }

    public class Expander : HeaderedContentControl
    {
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Panel : FrameworkElement
    {
        private readonly Collection<UIElement> children = new Collection<UIElement>();

        public Collection<UIElement> Children { get { return children; } }

        public override IEnumerable LogicalChildren { get { return children; } }

        internal void AddChild(UIElement child) { children.Add(child); Adopt(child); }
    }

    public class WrapPanel : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Grid : Panel
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ButtonBase));

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>Raises Click (called by a host when its button for this one is clicked).</summary>
        public virtual void OnClick()
        {
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }

    public class ToggleButton : ButtonBase
    {
        public static readonly RoutedEvent CheckedEvent = EventManager.RegisterRoutedEvent("Checked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ToggleButton));
        public static readonly RoutedEvent UncheckedEvent = EventManager.RegisterRoutedEvent("Unchecked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ToggleButton));

        private bool? isChecked = false;

        public bool? IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                if (value == true) RaiseEvent(new RoutedEventArgs(CheckedEvent, this));
                else if (value == false) RaiseEvent(new RoutedEventArgs(UncheckedEvent, this));
            }
        }

        public event RoutedEventHandler Checked
        {
            add { AddHandler(CheckedEvent, value); }
            remove { RemoveHandler(CheckedEvent, value); }
        }

        public event RoutedEventHandler Unchecked
        {
            add { AddHandler(UncheckedEvent, value); }
            remove { RemoveHandler(UncheckedEvent, value); }
        }

        /// <summary>A click toggles the state, then raises Click, as in WPF.</summary>
        public override void OnClick()
        {
            IsChecked = IsChecked != true;
            base.OnClick();
        }
    }

    public class Selector : ItemsControl
    {
        public object SelectedItem { get; set; }
    }
}

namespace System.Windows.Controls
{
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;

    public class Button : ButtonBase
    {
    }

    public class CheckBox : ToggleButton
    {
    }

    /// <summary>The items of an ItemsControl: its ItemsSource, else the items added to it.</summary>
    public sealed class ItemCollection : CollectionView, IEnumerable
    {
        internal ItemCollection(IEnumerable source) : base(source) { }

        public IEnumerator GetEnumerator() { return SourceCollection.GetEnumerator(); }
    }

    /// <summary>Item containers are made when WPF lays out the items; nothing is laid out here, so
    /// there are none: ContainerFromItem gives null, as WPF does for an item not yet generated.</summary>
    public sealed class ItemContainerGenerator
    {
        private readonly ItemsControl host;

        internal ItemContainerGenerator(ItemsControl host) { this.host = host; }

        public DependencyObject ContainerFromItem(object item)
        {
            foreach (object each in host.Items) if (each == item && each is DependencyObject) return (DependencyObject)each;
            return null;
        }

        public object ItemFromContainer(DependencyObject container)
        {
            foreach (object each in host.Items) if (each == container) return each;
            return DependencyProperty.UnsetValue;
        }

        public int IndexFromContainer(DependencyObject container)
        {
            int index = 0;
            foreach (object each in host.Items)
            {
                if (each == container) return index;
                index++;
            }
            return -1;
        }
    }

    public class ItemsControl : Control
    {
        private readonly List<object> items = new List<object>();
        private IEnumerable itemsSource;
        private ItemContainerGenerator generator;

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set { itemsSource = value; }
        }

        public ItemCollection Items { get { return new ItemCollection(itemsSource ?? items); } }

        public ItemContainerGenerator ItemContainerGenerator
        {
            get { return generator ?? (generator = new ItemContainerGenerator(this)); }
        }

        /// <summary>The ItemsControl whose item (container) the element is: its logical parent, if an ItemsControl.</summary>
        public static ItemsControl ItemsControlFromItemContainer(DependencyObject container)
        {
            var element = container as FrameworkElement;
            return element == null ? null : element.Parent as ItemsControl;
        }

        internal void AddItem(object item) { items.Add(item); Adopt(item); }

        public override IEnumerable LogicalChildren { get { return items; } }
    }

    public class ListBox : Selector
    {
    }

    public class ListView : ListBox
    {
    }

    public class DataGrid : Selector
    {
    }

    public class HeaderedItemsControl : ItemsControl
    {
    }

    public class TreeViewItem : HeaderedItemsControl
    {
        public bool IsSelected { get; set; }
    }

    public class TreeView : ItemsControl
    {
        public static readonly RoutedEvent SelectedItemChangedEvent = EventManager.RegisterRoutedEvent("SelectedItemChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(TreeView));

        private object selectedItem;

        /// <summary>Read-only in WPF; set here by SelectItem, which raises SelectedItemChanged.</summary>
        public object SelectedItem { get { return selectedItem; } }

        public void SelectItem(object item)
        {
            object old = selectedItem;
            selectedItem = item;
            if (old != item) RaiseEvent(new RoutedPropertyChangedEventArgs<object>(old, item, SelectedItemChangedEvent));
        }

        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged
        {
            add { AddHandler(SelectedItemChangedEvent, value); }
            remove { RemoveHandler(SelectedItemChangedEvent, value); }
        }
    }
}
