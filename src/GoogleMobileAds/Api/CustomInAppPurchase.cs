#if UNITY_ANDROID || UNITY_IOS
namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;
    using System;

    public interface ICustomInAppPurchase
    {
        string ProductId
        {
            get;
        }

        void RecordResolution(PurchaseResolutionType resolution);
    }

    public interface IDefaultInAppPurchaseProcessor
    {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        String AndroidPublicKey { get; }
    }

    public interface ICustomInAppPurchaseProcessor
    {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    public interface IInAppPurchaseResult
    {
        string ProductId
        {
            get;
        }

        void FinishPurchase();
    }

    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
#endif
