/*
 * Drives an in-app purchase screen. On start it pulses the buy button, picks the scene to return
 * to from where the screen was opened, and asks a native helper object for the product's price.
 * Buying or restoring shows a progress dialog and sends a request to the helper. The public
 * string-taking methods handle each outcome: they set the price text, store the unlock flag,
 * report a missing purchase record or show an error. Awake must run before Init, because Init uses
 * the helper that Awake creates.
 */
using UnityEngine;
using Holoville.HOTween;
using CodeStage.AntiCheat.ObscuredTypes;

public class A_PaidAds_Control : MonoBehaviour
{
    public tk2dTextMesh priceText;
    public GameObject paidBtn;
    public GameObject restoreBtn;

    //游戏产品ID
    public string productId = "FullVersion";
    public string backSceneName = "Home";

    //Android 
    private GalroLix_Huawei huawei;


    void Awake()
    {
        // huawei is private and assigned only here, so the first Awake always creates the helper,
        // on a new GameObject of its own.
        if(huawei == null)
        {
            huawei = new GameObject("Huawei_JavaObject").AddComponent<GalroLix_Huawei>();
        }
    }

    void Start()
    {
        Init();

    }

    private void Init()
    {
        // Starts the endless pulse; PaidButton_Click pauses it by the id "BtnPaidScale".
        BtnPaidScale(paidBtn);

        // Any source other than PaidIcon returns to Level_Select; the field's initial value is
        // overwritten either way.
        if(GlobalVariable.paidAds_FromPage == GlobalVariable.PaidAds_FromPage.PaidIcon)
        {
            backSceneName = "Home";
        }
        else
        {
            backSceneName = "Level_Select";
        }

        // Each helper call passes this object's name, so renaming the GameObject changes what the
        // helper receives.
        huawei.GetProudctDetail(productId, gameObject.name);
    }

    #region 购买

    private void BuyProduct()
    {
        string loadingText = GameUtility.LocalizedString("Loading");
        // The dialog stays up until AdsClose or HideProgressDialog hides it.
        NativeDialogs.Instance.ShowProgressDialog(string.Empty, loadingText, false, false);

        huawei.PayProduct(productId, gameObject.name);
    }

    void PaidButton_Click()
    {
        HOTween.Pause("BtnPaidScale");
        // Pausing can leave the button mid-pulse, so its scale is reset to 1 before buying.
        paidBtn.transform.localScale = Vector3.one;
        BuyProduct();

    }
    private void AdsClose()
    {
        NativeDialogs.Instance.HideProgressDialog();

        GameUtility.GoToSceneName(backSceneName);
    }

    /// <summary>
    /// result is ignored; this only closes the progress dialog.
    /// </summary>
    public void HideProgressDialog(string result)
    {
        NativeDialogs.Instance.HideProgressDialog();
    }

    //获得IAP价格
    public void SetPrice(string result)
    {   
        // Example: "CNY 6.00" becomes "¥ 6.00"; text without "CNY" passes through unchanged.
        result = result.Replace("CNY", "¥");
        priceText.text = result;
    }


    //获取购买返回结果
    public void GetPayProductResult(string result)
    {
        Debug.Log("Pay Success: " + result);

        // Hiding both buttons stops a second buy or restore from this screen.
        paidBtn.SetActive(false);
        restoreBtn.SetActive(false);

        //特别提示：游戏如果是解锁型【部分关卡上锁或全游戏上锁,通过购买解锁】，切记存储解锁状态（通过开关记录状态就可以了）

        //购买后，解锁游戏中上锁的（部分关卡上锁或全游戏上锁,通过购买解锁）地方
        //在此处记录解锁开关


        string title = GameUtility.LocalizedString("UnlockSuccess");
        // The flag is written and saved before the dialog, so it persists even if OK is never
        // tapped.
        ObscuredPrefs.SetBool(GlobalVariable_Android.PrefsBool, true);
        ObscuredPrefs.Save();
        Debug.Log("成功解锁: " + ObscuredPrefs.GetBool(GlobalVariable_Android.PrefsBool, false) + "\n");

        string strBtn = GameUtility.LocalizedString("OK");

        // Only after OK does AdsClose hide the progress dialog and load backSceneName.
        NativeDialogs.Instance.ShowMessageBox(string.Empty, title, new string[] { strBtn }, false, delegate (string b)
        {
            AdsClose();
        });

    }

    #endregion

    #region 验证

    void RestoreButton_Click()
    {
        string loadingText = GameUtility.LocalizedString("Loading");
        NativeDialogs.Instance.ShowProgressDialog(string.Empty, loadingText, false, false);

        huawei.GetPurchaseInfo(productId, gameObject.name);

    }

    //没有获得该商品的认购记录
    public void NoPurchaseRecord(string result)
    {
        // result is ignored; the message is always the localized NoPurchaseRecord text.
        string strMsg = GameUtility.LocalizedString("NoPurchaseRecord");
        string strBtn = GameUtility.LocalizedString("OK");
        string info = GameUtility.LocalizedString("Info");
        ShowMessageBox(info, strMsg, strBtn);
    }


    public void ShowErrorResult(string result)
    {
        Debug.Log("ShowErrorResult: " + result);

        // Codes arrive as strings and are matched exactly; "-1" reruns the same purchase-info
        // query as RestoreButton_Click, without its progress dialog.
        if (result == "-1")
        {
            //已经购买过
            Debug.Log("已经购买过");
            huawei.GetPurchaseInfo(productId, gameObject.name);
        }
        else if (result == "-1006")
        {
            //重复调用接口
            Debug.Log("重复调用接口");
            // This message and the next two are fixed literals, not localized strings.
            string strMsg = "重复调用接口, 支付界面已打开";
            string strBtn = GameUtility.LocalizedString("OK");
            string info = GameUtility.LocalizedString("Info");
            ShowMessageBox(info, strMsg, strBtn);
        }
        else if (result == "30000")
        {
            //用户取消支付
            Debug.Log("用户取消支付");
        }
        else if (result == "30005")
        {
            //网络连接异常
            string strMsg = "网络连接异常";
            string strBtn = GameUtility.LocalizedString("OK");
            string info = GameUtility.LocalizedString("Info");
            ShowMessageBox(info, strMsg, strBtn);
        }
        else if (result == "30002")
        {
            //支付结果查询超时
            string strMsg = "支付结果查询超时";
            string strBtn = GameUtility.LocalizedString("OK");
            string info = GameUtility.LocalizedString("Info");
            ShowMessageBox(info, strMsg, strBtn);
        }
        else
        {
            // Any unlisted code is shown raw as the message body.
            string strMsg = result;
            string strBtn = GameUtility.LocalizedString("OK");
            string info = GameUtility.LocalizedString("Info");
            ShowMessageBox(info, strMsg, strBtn);
        }

    }

    #endregion

    #region 交互

    //信息弹窗
    private void ShowMessageBox(string title, string msgContent, string strBtn)
    {
        // The empty callback means the box just closes with no further action.
        NativeDialogs.Instance.ShowMessageBox(title, msgContent, new string[] { strBtn }, false, delegate (string b)
        {

        });
    }

    //购买按钮缩放
    void BtnPaidScale(GameObject btn)
    {
        TweenParms parms = new TweenParms();
        parms.Id("BtnPaidScale");
        parms.Prop("localScale", new Vector3(1.1f, 1.1f, 1.1f));
        parms.AutoKill(true);
        parms.Ease(EaseType.Linear);
        // -1 repeats forever; Yoyo scales up to 1.1 and back, 0.5 s each way.
        parms.Loops(-1, LoopType.Yoyo);
        parms.Delay(0);
        HOTween.To(btn.transform, 0.5f, parms);
    }
    #endregion
}
