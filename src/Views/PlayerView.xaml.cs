/*
 * PlayerView code-behind; the constructor only builds the page from its XAML.
 */
namespace Dratevia.Beauty.Views
{
    public sealed partial class PlayerView
    {
        public PlayerView()
        {
            InitializeComponent();
        }
    }
}
