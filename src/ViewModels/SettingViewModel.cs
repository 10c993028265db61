/*
 * Holds one auto-play switch as a bindable flag that raises change notification only when its
 * value changes; nothing here stores it or reads it elsewhere.
 */
using System;
using Caliburn.Micro;

namespace Dratevia.Beauty.ViewModels
{
    public class SettingViewModel:Screen
    {

        private bool _isAutoPlay;
        public SettingViewModel()
        {
        }

        public bool IsAutoPlay
        {
            get { return _isAutoPlay; }
            set
            {
                if (value.Equals(_isAutoPlay)) return;
                _isAutoPlay = value;
                NotifyOfPropertyChange(() => IsAutoPlay);
            }
        }
    }
}
