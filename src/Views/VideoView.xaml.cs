/*
 * VideoView code-behind; InitializeComponent builds its elements from the XAML.
 */
namespace Dratevia.Beauty.Views
{
    public sealed partial class VideoView
    {
        public VideoView()
        {
            InitializeComponent();
        }
    }
}
