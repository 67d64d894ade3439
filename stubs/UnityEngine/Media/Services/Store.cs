// Stand-in for the app store's billing (UnityEngine.Purchasing): not rebuilt; every purchase is answered unpaid at once, unless a test asked for paid.
using System;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        private static bool answerPaid;

        static Store()
        {
            StandIn.OnReset += Clear;
        }

        public static void Purchase(string productId, Action<string, bool> onResult)
        {
            onResult(productId, answerPaid);
        }

        // For tests: makes the store answer paid (true) or unpaid (false) until StandIn.Reset.
        public static void AnswerPaidForTest(bool paid)
        {
            answerPaid = paid;
        }

        private static void Clear()
        {
            answerPaid = false;
        }
    }
}
