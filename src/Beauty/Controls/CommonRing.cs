/*
 * Builds the banner AdControl that AdGridNotify adds to tagged grids; each call returns a new 480
 * by 80 control that refreshes itself, collapses on its own and has a transparent background.
 */
using System;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Microsoft.Advertising.Mobile.UI;

namespace Dratevia.Beauty.Beauty.Controls
{
    public class CommonRing
    {
        public static AdControl GetAdControl()
        {
            var adControl = new AdControl
            {
                AdUnitId = "YOUR_AD_UNIT_ID",
                ApplicationId = "YOUR_AD_APPLICATION_ID",
                Width = 480,
                Height = 80,
                IsAutoRefreshEnabled = true
            };
            adControl.IsAutoCollapseEnabled = true;
            adControl.IsBackgroundTransparent = true;
            return adControl;
        }
 
    }
}
