// Stand-in for the app store's billing: it answers every purchase unpaid. Only a test's own call
// may set Paid; then the store's answer comes a moment later, as the real one does, and credits the
// pack through MainGui._CreditCoins.
using UnityEngine;

public class InAppPurchase : MonoBehaviour
{
    public bool Paid { get; private set; }

    public void AnswerPaidForTest() { Paid = true; }

    public void PurchaseCoinsPack1() { Purchase("CoinsPack1"); }
    public void PurchaseCoinsPack2() { Purchase("CoinsPack2"); }
    public void PurchaseCoinsPack3() { Purchase("CoinsPack3"); }
    public void PurchaseCoinsPack4() { Purchase("CoinsPack4"); }

    void Purchase(string sku)
    {
        EngineHost.Write("billing: " + sku + (Paid ? " paid" : " not paid"));
        if (Paid) StartCoroutine(Deliver(sku));
    }

    System.Collections.IEnumerator Deliver(string sku)
    {
        yield return new WaitForSeconds(0.5f);
        Persistent<MainGui>.Instance._CreditCoins(sku);
    }
}
