// Stand-in for the platform sign-in and billing SDK (GSDKUnityLib and its sub-namespaces).
// No network and no dialogs: a payment answers unpaid (Cancelled) unless a test has called
// GSDK.Instance.TestAnswerPaid(true); an order check answers not verified. The channel and version
// names are plain settings: environment variables GSDK_CHANNEL and GSDK_VERSION, else "local" and "1.0".
using System;
using GSDKUnityLib.Pay;
using GSDKUnityLib.Pay.CheckOrder;

namespace GSDKUnityLib
{
    public class GSDK
    {
        public static readonly GSDK Instance = new GSDK();

        public string GSDKChannelName = Environment.GetEnvironmentVariable("GSDK_CHANNEL") ?? "local";
        public string PackageVersionName = Environment.GetEnvironmentVariable("GSDK_VERSION") ?? "1.0";
        bool answerPaid;
        int orders;

        GSDK() { }

        public void Initialize(object config) { }

        /// <summary>No platform exit dialog here: the game shows its own.</summary>
        public bool hasPlatformExitGame() { return false; }

        /// <summary>There is no dialog to confirm in, so the answer is "stay".</summary>
        public void platformExitGame(Action<bool> onResult) { onResult?.Invoke(false); }

        /// <summary>The app is leaving: ends the player loop.</summary>
        public void OnAppExiting() { UnityEngine.Application.Quit(); }

        /// <summary>Answers at once: not verified (there is no order server).</summary>
        public void StartCheckOrderAsync(string orderId, Action<CheckOrderResultInfo> callback)
        {
            callback?.Invoke(new CheckOrderResultInfo { Status = ECheckOrderResultStatus.CheckFailed, Order = orderId });
        }

        /// <summary>Asks to buy info.PropID and answers at once: Cancelled, or Success with a new order
        /// id when a test has switched paid answers on.</summary>
        public void Pay(PayInfo info, Action<PayResultInfo> callback)
        {
            var result = answerPaid
                ? new PayResultInfo { Status = EPayResultStatus.Success, Order = "local-" + (++orders) }
                : new PayResultInfo { Status = EPayResultStatus.Cancelled, Order = string.Empty };
            callback?.Invoke(result);
        }

        /// <summary>For tests only: makes Pay answer paid (true) or unpaid (false, the default).</summary>
        public void TestAnswerPaid(bool paid) { answerPaid = paid; }
    }
}

namespace GSDKUnityLib.Pay
{
    public class PayInfo
    {
        public string PropID;
    }

    public enum EPayResultStatus { Success, Cancelled }

    public class PayResultInfo
    {
        public EPayResultStatus Status;
        public string Order;   // the order id of a paid purchase
    }
}

namespace GSDKUnityLib.Pay.CheckOrder
{
    public enum ECheckOrderResultStatus { CheckSuccess, CheckFailed }

    public class CheckOrderResultInfo
    {
        public ECheckOrderResultStatus Status;
        public string Order;
    }
}

namespace GSDKUnityLib.Account
{
    /// <summary>Placeholder: imported, nothing used.</summary>
    public class GSDKAccountPlaceholder { }
}

namespace GSDKUnityLib.ShareSDK
{
    /// <summary>Placeholder: imported, nothing used.</summary>
    public class GSDKSharePlaceholder { }
}

namespace gsdk_impl_define_const
{
    /// <summary>Placeholder: imported, nothing used.</summary>
    public class GSDKConstPlaceholder { }
}
