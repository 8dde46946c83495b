/*
 * Sends payments and analytics events to a Java class through AndroidJavaClass, fetching that
 * class's singleton with a static getter on each call. purchase stores an index and two callbacks,
 * then calls the Java pay method with a target object name and the method name payCallBack. When
 * payCallBack gets a result string, it runs the success callback for exactly "Success" and the
 * failure callback otherwise, passing the stored index as text. getInstance lazily makes one
 * shared instance.
 */
using System;
using UnityEngine;


public class PurchaseAndroid
{
    public enum EventType { lose, IAP, IAPSuccess }
    public static bool m_showVipState;

    private static PurchaseAndroid m_purchaseInstance;

    /// <summary>
    /// Names of the Java class, its static instance getter and its pay method.
    /// </summary>
    public static string m_packageName = "com.csharp.message.MUtils";
    public static string m_getObjFunname = "getInstance";
    public static string m_funName = "pay";
    private callFun m_payFailed;
    private callFun m_paySuccess;
    /// <summary>
    /// Holds only the latest purchase, so a second purchase before the first result replaces the
    /// index and both callbacks.
    /// </summary>
    private int m_payIndex;

    void  Awake()
    {
        m_payIndex = 0;
        m_purchaseInstance = this;
    }

    public string getVersonName()
    {
        return "hasTip";
    }

    public void getVipState()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(m_packageName);
        AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>(m_getObjFunname);
        // A result of 1 turns the flag on; any other value turns it off.
        int i = androidJavaObject.Call<int>("showVipState", new object[0]);
        if (i == 1)
        {
            m_showVipState = true;
        }
        else
        {
                m_showVipState = false;
        }
    }

    public static PurchaseAndroid getInstance()
    {
        if (m_purchaseInstance != null)
            return m_purchaseInstance;
        m_purchaseInstance = new PurchaseAndroid();
        return m_purchaseInstance;
    }

    public void purchase(int index, string objName, callFun paySuccess, callFun payFailed)
    {
        Debug.Log("PurchaseAndroid purchase");

        m_payIndex = index;
        // The index goes as decimal text, e.g. 3 becomes "3".
        string text = string.Empty + m_payIndex;
        m_paySuccess = paySuccess;
        m_payFailed = payFailed;
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(m_packageName);
        AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>(m_getObjFunname);
        androidJavaObject.Call(m_funName, new object[]
        {
            objName,
            "payCallBack",
            text
        });
    }

    public void payCallBack(string end)
    {
        Debug.Log("PurchaseAndroid payCallBack = " + end);
        // Exact, case-sensitive comparison; any other text, including null, counts as failure.
        if ("Success".Equals(end))
        {
            m_paySuccess(string.Empty + m_payIndex);
        }
        else
        {
            m_payFailed(string.Empty + m_payIndex);
        }
    }

    public void sendUMEvent(int index)
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass(m_packageName);
        AndroidJavaObject androidJavaObject = androidJavaClass.CallStatic<AndroidJavaObject>(m_getObjFunname);

        // Forwards only the integer index to the Java method.
        androidJavaObject.Call("sendUmengEvent", index);
        Debug.Log("PurchaseAndroid sengUMEvent " + index);
    }
}
