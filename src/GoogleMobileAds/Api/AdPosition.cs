/*
 * Defines where a banner ad is anchored on screen and the platform contract that banner code calls
 * through. AdPosition gives explicit values 0 to 5, so the number for each position stays fixed
 * even if members are reordered.
 */
namespace GoogleMobileAds.Api
{
    using UnityEngine;

    /// <summary>
    /// Represents the position on the screen to anchor an ad view upon.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Anchors the ad view to the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Anchors the ad view to the bottom of the screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Anchors the ad view to the top left of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Anchors the ad view to the top right of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Anchors the ad view to the bottom left of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Anchors the ad view to the bottom right of the screen.
        /// </summary>
        BottomRight = 5
    }
}

namespace GoogleMobileAds.Common
{
    using GoogleMobileAds.Api;
    using System;

    /// <summary>
    /// Calls go in this order: CreateBannerView first, then LoadAd with a request, then Show or
    /// Hide as needed, and DestroyBannerView last. The five events report load success or failure,
    /// then opening, closing and leaving the app. Handlers must be attached before LoadAd to catch
    /// the load result.
    /// </summary>
    internal interface IBannerClient
    {
        // Raised when an ad request has successfully loaded.
        event EventHandler<EventArgs> OnAdLoaded;

        // Raised when an ad request failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Raised when an ad is clicked.
        event EventHandler<EventArgs> OnAdOpening;

        // Raised when an ad request is closed.
        event EventHandler<EventArgs> OnAdClosed;

        // Raised when the ad click caused the user to leave the application.
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a new BannerView that is positioned according to the position argument.
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Loads the given request.
        void LoadAd(AdRequest request);

        // Shows banner view if hidden.
        void ShowBannerView();

        // Hides banner view if visible.
        void HideBannerView();

        // Destroys the banner view, freeing up assets.
        void DestroyBannerView();
    }
}
