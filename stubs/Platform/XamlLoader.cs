// Stand-in for the XAML parser behind Application.LoadComponent: builds the tree of a page from its
// embedded .xaml. Elements of this stand-in or of `using:` namespaces are made; attributes set
// properties (string, enum, bool, number, Thickness, Color) or hook events to the component's
// handler of that name; x:Key puts an element into Resources; children go into Children, Content or
// Items. Markup extensions, attached properties, templates and element types this stand-in lacks are
// skipped: binding and actions are for the phone.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml.Markup
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public static void Load(object component, Uri resourceLocator)
        {
            using (var stream = component.GetType().Assembly.GetManifestResourceStream(resourceLocator.AbsolutePath.TrimStart('/')))
            {
                Fill(component, component, XElement.Load(stream));
            }
        }

        private static void Fill(object component, object target, XElement element)
        {
            var type = target.GetType();
            foreach (var attribute in element.Attributes())
            {
                var name = attribute.Name == X + "Name" ? "Name" : attribute.Name.LocalName;
                if (name != "Name" && attribute.Name.Namespace != XNamespace.None || name.Contains('.') || attribute.Value.StartsWith("{")) continue;
                var eventInfo = type.GetEvent(name);
                var property = type.GetProperty(name);
                if (eventInfo != null)
                {
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, attribute.Value));
                }
                else if (property != null && property.CanWrite)
                {
                    property.SetValue(target, Convert(attribute.Value, property.PropertyType));
                }
            }
            foreach (var child in element.Elements())
            {
                var dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    Add(target, child, Create(component, child));
                    continue;
                }
                var property = type.GetProperty(child.Name.LocalName.Substring(dot + 1));
                foreach (var item in property == null ? Enumerable.Empty<XElement>() : child.Elements())
                {
                    var value = property.GetValue(target);
                    if (value is IDictionary || value is IList) Add(value, item, Create(component, item));
                    else property.SetValue(target, Create(component, item));
                }
            }
        }

        private static object Create(object component, XElement element)
        {
            var space = element.Name.NamespaceName;
            var name = element.Name.LocalName;
            var type = space.StartsWith("using:")
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(space.Substring(6) + "." + name)).FirstOrDefault(t => t != null)
                : typeof(XamlLoader).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && t.Namespace.StartsWith("Windows.UI.Xaml"));
            if (type == null) return null;
            var created = Activator.CreateInstance(type);
            Fill(component, created, element);
            return created;
        }

        private static void Add(object container, XElement element, object child)
        {
            if (child == null) return;
            if (container is IDictionary) ((IDictionary)container)[(string)element.Attribute(X + "Key")] = child;
            else if (container is Panel) ((Panel)container).Children.Add((UIElement)child);
            else if (container is ItemsControl) ((ItemsControl)container).Items.Add(child);
            else if (container is ContentControl) ((ContentControl)container).Content = child;
            else if (container is IList) ((IList)container).Add(child);
        }

        private static object Convert(string value, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(Thickness))
            {
                var n = value.Split(',').Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                // Two values give a uniform thickness from the first one here, while the
                // platform's XAML reads two values as horizontal and vertical.
                return n.Length == 4 ? new Thickness(n[0], n[1], n[2], n[3]) : new Thickness(n[0]);
            }
            if (type == typeof(Color) || type == typeof(Brush))
            {
                // Only hex colors are read here; named colors such as White, which the platform's
                // XAML accepts, fail to parse.
                var argb = uint.Parse(value.TrimStart('#'), NumberStyles.HexNumber) | (value.Length == 7 ? 0xFF000000 : 0);
                var color = Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
                return type == typeof(Brush) ? new SolidColorBrush(color) : (object)color;
            }
            return type == typeof(object) ? value : global::System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
