/*
 * ProfileView code-behind: construction loads the XAML markup and nothing more.
 */
namespace Dratevia.Beauty.Views
{
    public sealed partial class ProfileView
    {
        public ProfileView()
        {
            InitializeComponent();
        }
    }
}
