// Stand-in for the Windows Runtime's XAML core (Windows.UI.Xaml, Windows.UI, Windows.Foundation):
// dependency properties, elements, the application and its window. No rendering, layout or binding.
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.Foundation;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public struct Rect
    {
        public Rect(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }
}

namespace Windows.UI
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }
    }

    public static class Colors
    {
        public static Color White => Color.FromArgb(255, 255, 255, 255);
    }
}

namespace Windows.UI.Xaml
{
    public enum Visibility { Visible, Collapsed }

    public enum ElementTheme { Default, Light, Dark }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public class ApplicationInitializationCallbackParams
    {
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class Style
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; }
        public double Top { get; }
        public double Right { get; }
        public double Bottom { get; }
    }

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback = null)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }

        public object DefaultValue { get; }
        public PropertyChangedCallback PropertyChangedCallback { get; }
    }

    public class DependencyProperty
    {
        internal PropertyMetadata Metadata;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            // Only the metadata is kept; the name, property type and owner are ignored, whereas
            // the platform's Register uses them to identify the property.
            return new DependencyProperty { Metadata = typeMetadata };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }
    }

    public class DependencyPropertyChangedEventArgs
    {
        public DependencyProperty Property { get; internal set; }
        public object OldValue { get; internal set; }
        public object NewValue { get; internal set; }
    }

    /// <summary>
    /// Keeps a value per dependency property and calls the metadata's callback when it changes.
    /// </summary>
    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();
        internal Controls.ItemsControl ItemsOwner;

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : dp.Metadata.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            var oldValue = GetValue(dp);
            _values[dp] = value;
            if (!Equals(oldValue, value) && dp.Metadata.PropertyChangedCallback != null)
            {
                dp.Metadata.PropertyChangedCallback(this, new DependencyPropertyChangedEventArgs { Property = dp, OldValue = oldValue, NewValue = value });
            }
        }
    }

    public class UIElement : DependencyObject
    {
        /// <summary>
        /// A plain property here, not a dependency property as on the platform, so SetValue and
        /// change callbacks never see it.
        /// </summary>
        public Visibility Visibility { get; set; }
        public double Opacity { get; set; } = 1;
        public event EventHandler<Input.TappedRoutedEventArgs> Tapped;

        /// <summary>
        /// The user's tap on the element.
        /// </summary>
        public void RaiseTapped()
        {
            Tapped?.Invoke(this, new Input.TappedRoutedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public Thickness Margin { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ElementTheme RequestedTheme { get; set; }
        public object DataContext { get; set; }
        public DependencyObject Parent { get; internal set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event EventHandler<RoutedEventArgs> Loaded;

        internal virtual IEnumerable<object> LogicalChildren => Enumerable.Empty<object>();

        /// <summary>
        /// This element and every element below it, parents first.
        /// </summary>
        public IEnumerable<FrameworkElement> Descendants()
        {
            return new[] { this }.Concat(LogicalChildren.OfType<FrameworkElement>().SelectMany(c => c.Descendants()));
        }

        public object FindName(string name)
        {
            // Searches only this element's subtree and returns the first match, parents first; the
            // platform's FindName looks the name up in the XAML namescope.
            return Descendants().FirstOrDefault(e => e.Name == name);
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }
    }

    public sealed class Window
    {
        public static Window Current { get; internal set; }
        /// <summary>
        /// Fixed at 480 by 800; the platform's Bounds follows the real window size.
        /// </summary>
        public Rect Bounds { get; } = new Rect(0, 0, 480, 800);
        public UIElement Content { get; set; }
    }

    public partial class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();
        public event EventHandler<object> Resuming;
        public event EventHandler<SuspendingEventArgs> Suspending;

        protected internal virtual void OnLaunched(LaunchActivatedEventArgs args)
        {
        }

        protected internal virtual void OnActivated(IActivatedEventArgs args)
        {
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            Markup.XamlLoader.Load(component, resourceLocator);
        }
    }
}

namespace Windows.UI.Xaml.Input
{
    public class TappedRoutedEventArgs : RoutedEventArgs
    {
    }
}
