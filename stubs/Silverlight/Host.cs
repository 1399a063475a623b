// Plain stand-in for the browser plug-in: loads the app, runs it on the dispatcher, shows the root
// visual as text and takes a user's input as typed commands. Xaml reads the markup of a component.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace System.Windows
{
    public static class Host
    {
        // The folder that stands for the web site the app was loaded from.
        internal static string Site;

        // Arguments: the app's assembly, then optionally the site folder.
        public static void Main(string[] args)
        {
            string path = Path.GetFullPath(args[0]);
            AssemblyLoadContext.Default.Resolving += delegate(AssemblyLoadContext context, AssemblyName name)
            {
                return context.LoadFromAssemblyPath(Path.Combine(Path.GetDirectoryName(path), name.Name + ".dll"));
            };
            Run(AssemblyLoadContext.Default.LoadFromAssemblyPath(path), args.Length > 1 ? args[1] : null);
        }

        public static void Run(Assembly app, string site)
        {
            Site = site ?? Path.GetDirectoryName(app.Location);
            Application application = (Application)Activator.CreateInstance(app.GetTypes().First(t => t.IsSubclassOf(typeof(Application))));
            Threading.Dispatcher dispatcher = Deployment.Current.Dispatcher;
            // Startup and Loaded run only when Run drains the queue below. Loaded is raised for
            // the root visual alone, whereas Silverlight raises it for each element in the tree.
            dispatcher.BeginInvoke(delegate
            {
                application.RaiseStartup();
                ((FrameworkElement)application.RootVisual).RaiseLoaded();
            });
            dispatcher.Run();
            FrameworkElement root = (FrameworkElement)application.RootVisual;
            Show(root, 0);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string[] words = line.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                dispatcher.BeginInvoke(delegate { Command(root, words); });
                dispatcher.Run();
                Show(root, 0);
            }
            application.RaiseExit();
        }

        // click NAME, select NAME ITEM, slide NAME VALUE; NAME is an x:Name on the root visual.
        static void Command(FrameworkElement root, string[] words)
        {
            object target = words.Length > 1 ? root.FindName(words[1]) : null;
            string arg = words.Length > 2 ? words[2] : null;
            Button button = target as Button;
            ComboBox combo = target as ComboBox;
            object item = combo != null ? combo.Items.FirstOrDefault(i => i.ToString() == arg) : null;
            Slider slider = target as Slider;
            double value;
            if (words[0] == "click" && button != null)
                button.RaiseClick();
            else if (words[0] == "select" && item != null)
                combo.SelectedItem = item;
            else if (words[0] == "slide" && slider != null && double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                slider.Value = value;
            else
                Console.WriteLine("Unknown command or name: " + string.Join(" ", words));
        }

        internal static string Number(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }

        // One line per element: type, x:Name, Canvas position, size, scale and text.
        internal static void Show(FrameworkElement element, int depth)
        {
            StringBuilder line = new StringBuilder(new string(' ', 2 * depth) + element.GetType().Name);
            if (element.Name != null)
                line.Append(" #" + element.Name);
            if (element.GetValue(Canvas.LeftProperty) != null)
                line.Append(" at (" + Number((double)element.GetValue(Canvas.LeftProperty)) + ", " + Number((double)element.GetValue(Canvas.TopProperty)) + ")");
            if (!double.IsNaN(element.Width) || !double.IsNaN(element.Height))
                line.Append(" " + Number(element.Width) + " x " + Number(element.Height));
            ScaleTransform scale = element.RenderTransform as ScaleTransform;
            if (scale != null)
                line.Append(" scale " + Number(scale.ScaleX));
            string text = element.ScreenText();
            if (text != null)
                line.Append(" \"" + text + "\"");
            Console.WriteLine(line);
            Panel panel = element as Panel;
            ContentControl content = element as ContentControl;
            if (panel != null)
                foreach (FrameworkElement child in panel.Children)
                    Show(child, depth + 1);
            else if (content != null && content.Content is FrameworkElement)
                Show((FrameworkElement)content.Content, depth + 1);
        }
    }

    static class Xaml
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        // Sets the element's attributes and content on target; names go into root's name scope
        // and events are bound to root's methods.
        internal static void Apply(object root, object target, XElement element)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name != X + "Class"))
            {
                string[] name = attribute.Name.LocalName.Split('.');
                EventInfo info = type.GetEvent(name[0]);
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    ((FrameworkElement)root).names[attribute.Value] = target;
                }
                else if (name.Length > 1)
                {
                    DependencyProperty property = (DependencyProperty)TypeOf(element.GetDefaultNamespace() + name[0]).GetField(name[1] + "Property").GetValue(null);
                    ((DependencyObject)target).SetValue(property, Convert(attribute.Value, property.Type));
                }
                else if (info != null)
                {
                    MethodInfo method = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    info.AddEventHandler(target, method.CreateDelegate(info.EventHandlerType, root));
                }
                else
                {
                    PropertyInfo property = type.GetProperty(name[0]);
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] name = child.Name.LocalName.Split('.');
                if (name.Length > 1)
                {
                    // A property element: its children go into the property's list, or set it.
                    PropertyInfo property = type.GetProperty(name[1]);
                    foreach (XElement item in child.Elements())
                    {
                        IList list = property.GetValue(target) as IList;
                        if (list != null)
                            list.Add(Create(root, item));
                        else
                            property.SetValue(target, Create(root, item));
                    }
                }
                else if (target is Panel)
                    ((Panel)target).Children.Add((UIElement)Create(root, child));
                else
                    ((ContentControl)target).Content = Create(root, child);
            }
        }

        static object Create(object root, XElement element)
        {
            object target = Activator.CreateInstance(TypeOf(element.Name));
            Apply(root, target, element);
            return target;
        }

        // The presentation namespace maps to this assembly; clr-namespace:NS;assembly=A to A.
        static Type TypeOf(XName name)
        {
            string[] parts = name.NamespaceName.Split(':', ';', '=');
            if (parts[0] == "clr-namespace")
                return Assembly.Load(parts[3]).GetType(parts[1] + "." + name.LocalName, true);
            return typeof(Xaml).Assembly.GetExportedTypes().First(t => t.Name == name.LocalName);
        }

        static object Convert(string text, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(Thickness))
            {
                double[] n = text.Split(',').Select(number => double.Parse(number, CultureInfo.InvariantCulture)).ToArray();
                // Reads one or four comma-separated numbers. Silverlight's XAML also takes two, as
                // left-right and top-bottom.
                return n.Length == 1 ? new Thickness(n[0], n[0], n[0], n[0]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            if (type == typeof(GridLength))
                return text == "Auto" || text == "*" ? new GridLength(1, text == "*" ? GridUnitType.Star : GridUnitType.Auto) : new GridLength(double.Parse(text, CultureInfo.InvariantCulture), GridUnitType.Pixel);
            if (type == typeof(Brush))
                return new SolidColorBrush { Color = System.Drawing.Color.FromName(text) };
            if (type == typeof(object))
                return text;
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
