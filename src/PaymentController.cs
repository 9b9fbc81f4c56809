using System;
using UnityEngine;

/// <summary>
/// Lives on a persistent GameObject named "PaymentController", so the platform's answer reaches
/// it by method name. It never pays by itself: coins come only from a success answer.
/// </summary>
public class PaymentController : MonoSingleton<PaymentController>
{
    private Action<bool> pendingCallback;

    /// <summary>
    /// Asks the platform to buy the sku; the callback, which may be null, gets the answer.
    /// </summary>
    public void GotoPayment(string sku, Action<bool> callback)
    {
        pendingCallback = callback;
        Reg.PlatformAPI.BuyCoin(sku);
    }

    public void OnPaymentSuccess(string sku)
    {
        Reg.EventDispatcher.DispatchEventWith(AppEventType.PaymentSuccess, sku);
        AnswerPayment(true);
    }

    public void OnPaymentFailed(string sku)
    {
        Reg.EventDispatcher.DispatchEventWith(AppEventType.PaymentFailed, sku);
        AnswerPayment(false);
    }

    private void AnswerPayment(bool isPaid)
    {
        Action<bool> callback = pendingCallback;
        pendingCallback = null;
        if (callback != null)
        {
            callback(isPaid);
        }
    }
}
