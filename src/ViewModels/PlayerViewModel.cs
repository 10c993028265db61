/*
 * Tracks whether a video player is buffering so the view can show a busy state. The flag turns on
 * when the view loads, then follows MediaElement state changes delivered through Caliburn action
 * messages, and turns off once the media opens. Parameter holds the VideoInfo passed in.
 */
using Caliburn.Micro;
using System;
using Dratevia.Beauty.Domain;
using Windows.UI.Xaml.Controls;

namespace Dratevia.Beauty.ViewModels
{
    public class PlayerViewModel : Screen
    {
        private bool _isBuffering;
        public bool IsBuffering
        {
            get { return _isBuffering; }
            set
            {
                if (value.Equals(_isBuffering)) return;
                _isBuffering = value;
                NotifyOfPropertyChange(() => IsBuffering);
            }
        }

        public VideoInfo Parameter
        {
            get;
            set;
        }


        protected override void OnViewLoaded(object view)
        {
            IsBuffering = true;
        }

        public void OnCurrentStateChanged(ActionExecutionContext context)
        {
            var mediaElement = context.Source as MediaElement;
            if (mediaElement == null) return;
            switch (mediaElement.CurrentState)
            {
                case Windows.UI.Xaml.Media.MediaElementState.Buffering:
                    IsBuffering = true;
                    break;
                // Opening leaves the flag unchanged, so the value set on load holds until
                // MediaOpened or a later state arrives; every state other than Buffering and
                // Opening clears it.
                case Windows.UI.Xaml.Media.MediaElementState.Opening:
                    break;
                default:
                    IsBuffering = false;
                    break;

            }
        }

        public void OnMediaOpened(ActionExecutionContext context)
        {
            IsBuffering = false;
        }
    }
}
