// Run-time stand-in of WPF's ElementHost for Mono, which has no WPF: a plain Windows Forms control holding a
// WPF child. It shows the child's visible buttons (as Windows Forms buttons whose click raises the WPF
// button's Click) and texts (as labels), top to bottom; it raises the child's Loaded when it is first shown
// and IsVisibleChanged when its own visibility changes. Layout, styles and bindings are not drawn.
using TextBlock = System.Windows.Controls.TextBlock;
using WpfButtonBase = System.Windows.Controls.Primitives.ButtonBase;

namespace System.Windows.Forms.Integration
{
    public class ElementHost : Control
    {
        private UIElement child;
        private bool loaded;
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel
        {
            Dock = DockStyle.Fill,
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            AutoScroll = true,
        };

        public ElementHost()
        {
            // As WPF's ElementHost: a transparent back colour shows the parent through it.
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            panel.BackColor = Drawing.Color.Transparent;
            Controls.Add(panel);
        }

        public UIElement Child
        {
            get { return child; }
            set
            {
                child = value;
                ShowChild();
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (child == null) return;
            if (Visible && !loaded)
            {
                loaded = true;
                child.RaiseEvent(new RoutedEventArgs(FrameworkElement.LoadedEvent, child));
            }
            child.OnIsVisibleChanged(!Visible);
            // The program sets texts and visibilities after assigning the child: shown as they are now.
            if (Visible) ShowChild();
        }

        /// <summary>Puts a Windows Forms button or label in the panel for each visible button or text of the child.</summary>
        private void ShowChild()
        {
            panel.SuspendLayout();
            panel.Controls.Clear();
            Add(child);
            panel.ResumeLayout();
        }

        private void Add(object element)
        {
            var uiElement = element as UIElement;
            if (uiElement != null && uiElement.Visibility != Visibility.Visible) return;
            var button = element as WpfButtonBase;
            if (button != null)
            {
                var control = new Button { Text = TextOf(button.Content), AutoSize = true, MinimumSize = new Drawing.Size(200, 30) };
                control.Click += (sender, e) => button.OnClick();
                panel.Controls.Add(control);
                return;
            }
            var textBlock = element as TextBlock;
            if (textBlock != null)
            {
                if (!string.IsNullOrEmpty(textBlock.Text)) panel.Controls.Add(new Label { Text = textBlock.Text, AutoSize = true });
                return;
            }
            var frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
                foreach (object each in frameworkElement.LogicalChildren) Add(each);
        }

        private static string TextOf(object content)
        {
            var textBlock = content as TextBlock;
            if (textBlock != null) return textBlock.Text;
            var element = content as FrameworkElement;
            if (element == null) return content == null ? string.Empty : content.ToString();
            foreach (object each in element.LogicalChildren)
            {
                string text = TextOf(each);
                if (!string.IsNullOrEmpty(text)) return text;
            }
            return string.Empty;
        }
    }
}
