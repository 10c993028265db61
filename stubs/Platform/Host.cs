// Stand-in for the phone that hosts the app, in a console: a 480x800 window, the app made and
// launched, the page, its view model and any open dialog printed. Each line of standard input is the
// user's part: 1 or 2 answers an open dialog with its primary or secondary button, `back` is the back
// key, `click TEXT` clicks the button showing TEXT, `tap NAME` taps the named element, `state NAME
// STATE` sets the named media element's state, `print PATH` prints a value of the view model, and
// `ACTION ARGS` calls an action of the page's view model (or of a value on a PATH). An argument
// LIST[I] is item I of the view model's LIST; an action's context is the element named. When
// standard input closes, the app is suspended and the host exits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Caliburn.Micro;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;

namespace Windows.UI.Xaml
{
    public partial class Application
    {
        public static Application Launch(ApplicationInitializationCallback callback)
        {
            Window.Current = new Window();
            callback(new ApplicationInitializationCallbackParams());
            Current.OnLaunched(new LaunchActivatedEventArgs { PreviousExecutionState = ApplicationExecutionState.NotRunning });
            return Current;
        }

        public void Activate(IActivatedEventArgs args)
        {
            OnActivated(args);
        }

        public void Resume()
        {
            Resuming?.Invoke(this, null);
        }

        /// <summary>
        /// Raises Suspending; the task ends when every deferral taken is complete.
        /// </summary>
        public Task Suspend()
        {
            var args = new SuspendingEventArgs();
            Suspending?.Invoke(this, args);
            return Task.WhenAll(args.SuspendingOperation.Deferrals);
        }

        public static void Start(ApplicationInitializationCallback callback)
        {
            var app = Launch(callback);
            for (var line = ""; line != null; line = Console.ReadLine())
            {
                try
                {
                    if (line.Trim().Length > 0) Perform(line.Trim());
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: {0}", (e.InnerException ?? e).Message);
                }
                var page = (Page)((Frame)Window.Current.Content).Content;
                Console.WriteLine("page: {0}, view model: {1}", page.GetType().Name, page.DataContext == null ? "none" : page.DataContext.GetType().Name);
                var dialog = ContentDialog.Current;
                if (dialog != null) Console.WriteLine("dialog: {0}: {1} [1] {2} [2] {3}", dialog.Title, dialog.Content, dialog.PrimaryButtonText, dialog.SecondaryButtonText);
            }
            app.Suspend().Wait();
        }

        private static void Perform(string line)
        {
            var frame = (Frame)Window.Current.Content;
            var page = (Page)frame.Content;
            var words = line.Split(' ');
            var rest = line.Substring(words[0].Length).Trim();
            if (ContentDialog.Current != null && (line == "1" || line == "2"))
            {
                ContentDialog.Current.Answer(line == "1" ? ContentDialogResult.Primary : ContentDialogResult.Secondary);
            }
            else if (line == "back") frame.GoBack();
            else if (words[0] == "click") page.Descendants().OfType<Button>().First(b => Equals(b.Content, rest)).RaiseClick();
            else if (words[0] == "tap") ((UIElement)page.FindName(rest)).RaiseTapped();
            else if (words[0] == "state") ((MediaElement)page.FindName(words[1])).CurrentState = Enum.Parse<MediaElementState>(words[2]);
            else if (words[0] == "print") Console.WriteLine("{0}: {1}", rest, Value(page.DataContext, rest.Split('.')));
            else
            {
                var path = words[0].Split('.');
                var target = Value(page.DataContext, path.Take(path.Length - 1));
                var method = target.GetType().GetMethod(path.Last());
                method.Invoke(target, method.GetParameters().Select((p, i) => Argument(page, words[i + 1], p.ParameterType)).ToArray());
            }
        }

        private static object Value(object source, IEnumerable<string> path)
        {
            return path.Aggregate(source, (value, name) => value.GetType().GetProperty(name).GetValue(value));
        }

        private static object Argument(Page page, string word, Type type)
        {
            var item = Regex.Match(word, @"^(\w+)\[(\d+)\]$");
            if (type == typeof(ActionExecutionContext)) return new ActionExecutionContext { Source = (FrameworkElement)page.FindName(word) };
            if (item.Success) return ((IList)Value(page.DataContext, new[] { item.Groups[1].Value }))[int.Parse(item.Groups[2].Value)];
            return Convert.ChangeType(word, type);
        }
    }
}
