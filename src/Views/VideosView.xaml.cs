/*
 * VideosView code-behind whose constructor just loads the layout defined in XAML.
 */
namespace Dratevia.Beauty.Views
{
    public sealed partial class VideosView
    {
        public VideosView()
        {
            InitializeComponent();
        }
    }
}
