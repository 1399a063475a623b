// Plain stand-in for the Silverlight runtime: only the types and members that the app and its
// XAML use. It draws nothing; Host.Show prints a visual tree as text instead of a screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextWrapping { NoWrap, Wrap }
    public enum FontWeight { Normal, Bold }
    public enum GridUnitType { Auto, Pixel, Star }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    public struct GridLength
    {
        public double Value;
        public GridUnitType GridUnitType;

        public GridLength(double value, GridUnitType type)
        {
            Value = value;
            GridUnitType = type;
        }
    }

    public class DependencyProperty
    {
        internal Type Type;

        internal DependencyProperty(Type type)
        {
            Type = type;
        }
    }

    public class DependencyObject
    {
        Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty property, object value)
        {
            values[property] = value;
        }

        /// <summary>
        /// A property that was never set gives null here, where Silverlight returns the property's
        /// default value, such as 0 for Canvas.Left. Host.Show depends on that null to leave out
        /// the position.
        /// </summary>
        public object GetValue(DependencyProperty property)
        {
            object value;
            values.TryGetValue(property, out value);
            return value;
        }
    }

    public class UIElement : DependencyObject
    {
        public Transform RenderTransform { get; set; }

        // The element's text on the stand-in's screen.
        protected internal virtual string ScreenText()
        {
            return null;
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names = new Dictionary<string, object>();

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
        }

        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public event EventHandler<RoutedEventArgs> Loaded;

        public object FindName(string name)
        {
            object element;
            names.TryGetValue(name, out element);
            return element;
        }

        internal void RaiseLoaded()
        {
            if (Loaded != null)
                Loaded(this, new RoutedEventArgs());
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Carries no OldValue or NewValue, unlike Silverlight's class.
    /// </summary>
    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // Reads the .xaml that the app assembly embeds under the path after "component/".
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path.Substring(path.IndexOf("component/") + 10)))
            {
                Xaml.Apply(component, component, XElement.Load(stream));
            }
        }

        internal void RaiseStartup()
        {
            if (Startup != null)
                Startup(this, new StartupEventArgs());
        }

        internal void RaiseExit()
        {
            if (Exit != null)
                Exit(this, EventArgs.Empty);
        }

        // True when a handler marked the exception handled.
        internal bool RaiseUnhandledException(Exception ex)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = ex };
            if (UnhandledException != null)
                UnhandledException(this, e);
            return e.Handled;
        }
    }

    public class Deployment
    {
        public static readonly Deployment Current = new Deployment();
        public readonly Dispatcher Dispatcher = new Dispatcher();
    }
}

namespace System.Windows.Threading
{
    // A queue that the host runs; what it runs may throw to Application.UnhandledException.
    public class Dispatcher
    {
        Queue<Action> queue = new Queue<Action>();

        /// <summary>
        /// Queued actions run only when the host calls Run. They run one after another on the
        /// calling thread until the queue is empty, including any queued meanwhile. Silverlight
        /// runs them from its UI thread's message loop without such a call.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            queue.Enqueue(a);
        }

        internal void Run()
        {
            while (queue.Count > 0)
            {
                try
                {
                    queue.Dequeue()();
                }
                catch (Exception ex)
                {
                    if (!Application.Current.RaiseUnhandledException(ex))
                        throw;
                }
            }
        }
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }

    public class SolidColorBrush : Brush
    {
        public System.Drawing.Color Color { get; set; }
    }

    public class Transform
    {
    }

    /// <summary>
    /// ScaleX and ScaleY start at 0 here, whereas Silverlight's ScaleTransform starts at 1.
    /// </summary>
    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }
    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl
    {
    }

    public class ScrollViewer : ContentControl
    {
        public ScrollBarVisibility HorizontalScrollBarVisibility { get; set; }
        public ScrollBarVisibility VerticalScrollBarVisibility { get; set; }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            if (Click != null)
                Click(this, new RoutedEventArgs());
        }

        protected internal override string ScreenText()
        {
            return Content as string;
        }
    }

    public class Panel : FrameworkElement
    {
        public readonly List<UIElement> Children = new List<UIElement>();
        public Brush Background { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double));
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double));
    }

    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; }
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = new DependencyProperty(typeof(int));
        List<RowDefinition> rowDefinitions = new List<RowDefinition>();

        public List<RowDefinition> RowDefinitions
        {
            get { return rowDefinitions; }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        public TextWrapping TextWrapping { get; set; }

        protected internal override string ScreenText()
        {
            return Text;
        }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class ComboBox : Control
    {
        public readonly List<object> Items = new List<object>();
        int selectedIndex = -1;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                    return;
                selectedIndex = value;
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs());
            }
        }

        // Setting an item equal to one in Items selects it; any other value clears the selection.
        public object SelectedItem
        {
            get { return selectedIndex < 0 ? null : Items[selectedIndex]; }
            set { SelectedIndex = Items.IndexOf(value); }
        }

        protected internal override string ScreenText()
        {
            return string.Join(" ", Items.Select((item, i) => i == selectedIndex ? "[" + item + "]" : item.ToString()));
        }
    }

    public class Slider : Control
    {
        double minimum;
        double maximum = 10;
        double value;

        public event EventHandler<RoutedPropertyChangedEventArgs<double>> ValueChanged;

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; Value = this.value; }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; }
        }

        // Kept between Minimum and Maximum; ValueChanged is raised when it changes.
        public double Value
        {
            get { return value; }
            set
            {
                double old = this.value;
                this.value = Math.Max(minimum, Math.Min(maximum, value));
                if (this.value != old && ValueChanged != null)
                    ValueChanged(this, new RoutedPropertyChangedEventArgs<double>());
            }
        }

        protected internal override string ScreenText()
        {
            return Host.Number(value);
        }
    }
}

namespace System.Windows.Printing
{
    public class PrintPageEventArgs : EventArgs
    {
        public bool HasMorePages { get; set; }
        public UIElement PageVisual { get; set; }
    }

    // The printer is a device: each page goes to standard output in the text form of the screen.
    public class PrintDocument
    {
        public event EventHandler<PrintPageEventArgs> PrintPage;

        /// <summary>
        /// Shows no print dialog and has no BeginPrint or EndPrint events, unlike Silverlight.
        /// PrintPage is raised once per page until a handler leaves HasMorePages false.
        /// </summary>
        public void Print(string documentName)
        {
            PrintPageEventArgs e;
            int page = 0;
            do
            {
                e = new PrintPageEventArgs();
                PrintPage(this, e);
                FrameworkElement visual = (FrameworkElement)e.PageVisual;
                page++;
                Console.WriteLine("Printed " + documentName + " page " + page + ": " + Host.Number(visual.Width) + " x " + Host.Number(visual.Height));
                Host.Show(visual, 1);
            }
            while (e.HasMorePages);
        }
    }
}

namespace System.Windows.Browser
{
    public class HtmlWindow
    {
        // The browser is not rebuilt: the script is written where a browser's console would show it.
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }

    public static class HtmlPage
    {
        public static readonly HtmlWindow Window = new HtmlWindow();
    }
}

namespace System.Net
{
    public delegate void OpenReadCompletedEventHandler(object sender, OpenReadCompletedEventArgs e);

    public class OpenReadCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// After a failed read, Result stays null here, whereas reading Silverlight's Result throws
        /// while Error is set.
        /// </summary>
        public Exception Error { get; internal set; }
        public Stream Result { get; internal set; }
    }

    public class WebClient
    {
        public event OpenReadCompletedEventHandler OpenReadCompleted;

        // A relative address is read from the site folder that the host was given.
        public void OpenReadAsync(Uri address)
        {
            Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                OpenReadCompletedEventArgs e = new OpenReadCompletedEventArgs();
                try
                {
                    e.Result = File.OpenRead(address.IsAbsoluteUri ? address.LocalPath : Path.Combine(Host.Site, address.OriginalString));
                }
                catch (Exception ex)
                {
                    e.Error = ex;
                }
                if (OpenReadCompleted != null)
                    OpenReadCompleted(this, e);
            });
        }
    }
}

// Namespaces that the app only imports.
namespace System.Windows.Documents
{
    public class TextPointer
    {
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard
    {
    }
}
