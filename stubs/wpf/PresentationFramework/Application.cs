// Run-time stand-in of WPF's Application.LoadComponent for Mono, which has no WPF. The XAML compiler stores
// each view as BAML in "<assembly>.g.resources"; the view's InitializeComponent calls LoadComponent, which in
// WPF builds the element tree and calls the view's IComponentConnector.Connect(id, element) for each element
// that carries a connection id (named fields, event handlers). This reads the BAML records just enough for
// that: each element's type, nesting, connection id, and its Name, Text or Content string. Elements of a type
// this stand-in has are created and nested; others (layout, resources) are passed over; nothing inside
// templates, styles and resource dictionaries is created (WPF makes those later, per item).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows
{
    public class Application
    {
        /// <summary>
        /// Null arguments fail with NullReferenceException here, where WPF throws
        /// ArgumentNullException; an absolute URI is not rejected as in WPF but cut up as text.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            // "/Assembly;component/path/view.xaml" -> resource "path/view.baml" in "Assembly.g.resources".
            string location = resourceLocator.OriginalString.TrimStart('/');
            int split = location.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            string assemblyName = split < 0 ? component.GetType().Assembly.GetName().Name : location.Substring(0, split);
            string path = split < 0 ? location : location.Substring(split + ";component/".Length);
            string key = Path.ChangeExtension(path, ".baml").ToLowerInvariant();

            Assembly assembly = BamlReader.FindAssembly(assemblyName);
            using (Stream resources = assembly.GetManifestResourceStream(assemblyName + ".g.resources"))
            {
                if (resources == null) throw new IOException("No compiled XAML in " + assemblyName);
                using (var reader = new ResourceReader(resources))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        if (!key.Equals((string)entry.Key, StringComparison.OrdinalIgnoreCase)) continue;
                        new BamlReader(component).Read((Stream)entry.Value);
                        return;
                    }
                }
            }
            throw new IOException("Cannot locate resource '" + path + "'.");
        }
    }

    /// <summary>A minimal walk over BAML records (record numbers and sizes as the XAML compiler writes them).</summary>
    internal sealed class BamlReader
    {
        private const int DocumentEnd = 2, ElementStart = 3, ElementEnd = 4, Property = 5, PropertyComplexStart = 7,
            PropertyComplexEnd = 8, PropertyArrayStart = 9, PropertyArrayEnd = 10, PropertyIListStart = 11,
            PropertyIListEnd = 12, PropertyIDictionaryStart = 13, PropertyIDictionaryEnd = 14, Text = 16,
            TextWithConverter = 17, AssemblyInfo = 28, TypeInfo = 29, AttributeInfo = 31, PropertyWithConverter = 36,
            ConnectionId = 45;

        // Data bytes of the fixed-size records; every other record starts with its 7-bit encoded size.
        private static readonly Dictionary<int, int> FixedSizes = new Dictionary<int, int>
        {
            { 1, 6 }, { 2, 0 }, { 3, 3 }, { 4, 0 }, { 7, 2 }, { 8, 0 }, { 9, 2 }, { 10, 0 }, { 11, 2 }, { 12, 0 },
            { 13, 2 }, { 14, 0 }, { 26, 0 }, { 33, 4 }, { 34, 4 }, { 35, 6 }, { 37, 4 }, { 39, 9 }, { 40, 9 },
            { 41, 0 }, { 42, 0 }, { 43, 0 }, { 44, 2 }, { 45, 4 }, { 46, 2 }, { 48, 3 }, { 49, 0 }, { 50, 2 },
            { 53, 8 }, { 54, 4 }, { 55, 3 }, { 56, 4 },
        };

        // WPF's own types are written as negative numbers (the compiler's known-element table): those this
        // stand-in has, and those whose content is made later (templates, styles, resources).
        private static readonly Dictionary<int, Type> KnownTypes = new Dictionary<int, Type>
        {
            { 55, typeof(Button) }, { 74, typeof(CheckBox) }, { 100, typeof(ContentControl) }, { 107, typeof(Control) },
            { 199, typeof(Expander) }, { 226, typeof(FrameworkElement) }, { 254, typeof(Grid) },
            { 269, typeof(HeaderedContentControl) }, { 270, typeof(HeaderedItemsControl) }, { 329, typeof(ItemsControl) },
            { 373, typeof(ListBox) }, { 377, typeof(ListView) }, { 437, typeof(Panel) }, { 601, typeof(StackPanel) },
            { 638, typeof(TextBlock) }, { 673, typeof(ToolTip) }, { 686, typeof(TreeView) }, { 687, typeof(TreeViewItem) },
            { 706, typeof(UserControl) }, { 742, typeof(WrapPanel) },
        };
        private static readonly int[] DeferredContent = { 108, 120, 231, 271, 330, 524, 620 };

        // Known properties read here: FrameworkElement.Name, TextBlock.Text, ContentControl.Content.
        private static readonly Dictionary<int, string> KnownProperties = new Dictionary<int, string>
        {
            { 54, "Name" }, { 110, "Text" }, { 14, "Content" },
        };

        private sealed class Frame
        {
            public object Element;   // the created element, or null
            public bool Deferred;    // inside a template, style or resource dictionary
            public bool IsProperty;  // a property element (<A.B>): its content is not A's child
        }

        private readonly object component;
        private readonly Dictionary<int, string> assemblies = new Dictionary<int, string>();
        private readonly Dictionary<int, Type> types = new Dictionary<int, Type>();
        private readonly Dictionary<int, string> attributes = new Dictionary<int, string>();
        private readonly Stack<Frame> frames = new Stack<Frame>();

        public BamlReader(object component) { this.component = component; }

        public static Assembly FindAssembly(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name) ?? Assembly.Load(name);
        }

        public void Read(Stream stream)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            data.Position = 0;
            var reader = new BinaryReader(data, Encoding.UTF8);
            // Header: "MSBAML" (length-prefixed UTF-16) and three versions.
            reader.ReadBytes(reader.ReadInt32());
            reader.ReadBytes(12);
            while (data.Position < data.Length)
            {
                int record = reader.ReadByte();
                if (record == DocumentEnd) return;
                int size;
                long end;
                if (FixedSizes.TryGetValue(record, out size))
                {
                    end = data.Position + size;
                }
                else
                {
                    long start = data.Position;
                    size = Read7BitEncodedInt(reader);
                    end = start + size;
                }
                ReadRecord(record, reader);
                data.Position = end;
            }
        }

        private void ReadRecord(int record, BinaryReader reader)
        {
            Frame top = frames.Count == 0 ? null : frames.Peek();
            switch (record)
            {
                case AssemblyInfo:
                    assemblies[reader.ReadInt16()] = new AssemblyName(reader.ReadString()).Name;
                    break;
                case TypeInfo:
                    {
                        int id = reader.ReadInt16();
                        int assemblyId = reader.ReadInt16() & 0x0FFF;
                        string name = reader.ReadString();
                        string assembly;
                        // A type that cannot be found gives null and its element is passed over,
                        // where WPF fails the load with XamlParseException.
                        types[id] = assemblies.TryGetValue(assemblyId, out assembly) ? FindAssembly(assembly).GetType(name) : null;
                        break;
                    }
                case AttributeInfo:
                    {
                        int id = reader.ReadInt16();
                        reader.ReadInt16();
                        reader.ReadByte();
                        attributes[id] = reader.ReadString();
                        break;
                    }
                case ElementStart:
                    StartElement(reader.ReadInt16(), top);
                    break;
                case ElementEnd:
                case PropertyComplexEnd:
                case PropertyArrayEnd:
                case PropertyIListEnd:
                case PropertyIDictionaryEnd:
                    frames.Pop();
                    break;
                case PropertyComplexStart:
                case PropertyArrayStart:
                case PropertyIListStart:
                case PropertyIDictionaryStart:
                    frames.Push(new Frame { Deferred = top != null && top.Deferred, IsProperty = true });
                    break;
                case ConnectionId:
                    {
                        int id = reader.ReadInt32();
                        // Elements inside templates and styles are never connected, and
                        // IStyleConnector.Connect is not called for them as WPF does when it
                        // builds them.
                        if (top != null && top.Element != null && !top.Deferred) ((IComponentConnector)component).Connect(id, top.Element);
                        break;
                    }
                case Property:
                case PropertyWithConverter:
                    {
                        string name;
                        int id = reader.ReadInt16();
                        if (top != null && top.Element != null && (attributes.TryGetValue(id, out name) || KnownProperties.TryGetValue(-id, out name)))
                            SetValue(top.Element, name, reader.ReadString());
                        break;
                    }
                case Text:
                case TextWithConverter:
                    // Text content goes to Text on a TextBlock and to Content otherwise, so other
                    // elements drop it, where WPF fills each type's own content property.
                    if (top != null && top.Element != null) SetValue(top.Element, top.Element is TextBlock ? "Text" : "Content", reader.ReadString());
                    break;
            }
        }

        private void StartElement(int typeId, Frame parent)
        {
            var frame = new Frame { Deferred = parent != null && parent.Deferred };
            Type type;
            if (typeId < 0) KnownTypes.TryGetValue(-typeId, out type);
            else types.TryGetValue(typeId, out type);
            if (parent == null)
            {
                // The root is taken to be the component whatever its recorded type, where WPF
                // throws when the component's type does not match the resource's root.
                frame.Element = component;
            }
            else if (!frame.Deferred && type != null && typeof(UIElement).IsAssignableFrom(type) && !type.IsAbstract)
            {
                frame.Element = Activator.CreateInstance(type);
                // Children of elements passed over attach to the nearest created ancestor, so
                // those layers are missing from the logical tree.
                if (!parent.IsProperty) AddChild(frames.FirstOrDefault(f => f.Element != null), frame.Element);
            }
            if (Array.IndexOf(DeferredContent, -typeId) >= 0 || (type != null && !typeof(UIElement).IsAssignableFrom(type)))
                frame.Deferred = true;
            frames.Push(frame);
        }

        private static void AddChild(Frame parent, object child)
        {
            if (parent == null) return;
            // Only the first child of a ContentControl is kept and later ones are dropped, where
            // WPF rejects setting Content more than once; children of other element types are
            // dropped too.
            if (parent.Element is Panel) ((Panel)parent.Element).AddChild((UIElement)child);
            else if (parent.Element is ItemsControl) ((ItemsControl)parent.Element).AddItem(child);
            else if (parent.Element is ContentControl && ((ContentControl)parent.Element).Content == null) ((ContentControl)parent.Element).Content = child;
        }

        private static void SetValue(object element, string name, string value)
        {
            if (name == "Name" && element is FrameworkElement) ((FrameworkElement)element).Name = value;
            else if (name == "Text" && element is TextBlock) ((TextBlock)element).Text = value;
            else if (name == "Content" && element is ContentControl) ((ContentControl)element).Content = value;
        }

        private static int Read7BitEncodedInt(BinaryReader reader)
        {
            int value = 0, shift = 0;
            byte b;
            do
            {
                b = reader.ReadByte();
                value |= (b & 0x7F) << shift;
                shift += 7;
            } while ((b & 0x80) != 0);
            return value;
        }
    }
}
