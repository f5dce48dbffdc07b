// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that answers every purchase as not paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        /// <summary>
        /// False: every purchase answers not paid. Only a test sets it true, for its own run; nothing in the
        /// game, the start or the settings does.
        /// </summary>
        public static bool AnswerPaid { get; set; }

        // Reports the answer to onDone: true when paid.
        public static void Buy(string productId, Action<bool> onDone)
        {
            bool paid = AnswerPaid;
            Host.Print("Store: purchase of " + productId + (paid ? " paid" : " not paid"));
            onDone(paid);
        }
    }
}
