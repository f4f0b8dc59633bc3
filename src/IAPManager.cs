/*
 * Wraps Unity IAP behind a lazily created singleton that also acts as the store listener.
 * InitializePurchasing checks connectivity, registers four non-consumable products, lets the
 * subclass set up, and then starts Unity IAP. Unity IAP answers through OnInitialized or
 * OnInitializeFailed. Failure and the offline case both show a popup that retries or quits. Buying
 * and restoring are refused until both store references are set. Purchase results flow through
 * subclass hooks and the shared _onSuccess and _onFail callbacks.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;
using System.Net;

public class IAPManager : IStoreListener
{
    /// <summary>
    /// These are the store product IDs. GetProductID maps the three style IDs onto the first three,
    /// and the contouring ID has no style mapping.
    /// </summary>
    public const string PurchaseID_NaturalStyle = "com.callatro.zenronex.style.natural";
    public const string PurchaseID_EveningStyle = "com.callatro.zenronex.style.evening";
    public const string PurchaseID_BridalStyle = "com.callatro.zenronex.style.bridal";
	public const string PurchaseID_Contouring = "com.callatro.zenronex.contouring";

    /// <summary>
    /// Assigned only in OnInitialized; _isInitialized needs both to be non-null before buying or
    /// restoring is allowed.
    /// </summary>
    protected IStoreController m_StoreController;
    protected IExtensionProvider m_StoreExtensionProvider;

    private static IAPManager _instance;
    /// <summary>
    /// The instance is built on first access and then reused, so the choice between the development
    /// and release subclass is made once per run.
    /// </summary>
    public static IAPManager Instance
    {
        get
        {
            if (_instance == null)
            {

                if (Debug.isDebugBuild && !Config.IN_APP_PURCHASING)
                {
                    _instance = new IAPDevelopment();
                    Debug.Log("IAP DEVELOPMENT");
                }
                else
                {
                    _instance = new IAPRelease();
                    Debug.Log("IAP RELEASE");
                }
            }

            return _instance;
        }
    }
     
    /// <summary>
    /// Kept so that the retry popups can call InitializePurchasing again with the same callback.
    /// </summary>
    protected System.Action _onLoaded;
    /// <summary>
    /// Set by the store-backed _buyProduct and used when Unity IAP reports the result later;
    /// RestorePurchases clears them.
    /// </summary>
    protected System.Action _onSuccess;
    protected System.Action _onFail;

    /// <summary>
    /// Any value other than the three style IDs, including null, falls through the switch and
    /// returns an empty string.
    /// </summary>
    public static string GetProductID(string styleID)
    {
        switch (styleID)
        {
        case StringIDs.ID_STYLE_NATURAL:
            return PurchaseID_NaturalStyle;
        
        case StringIDs.ID_STYLE_EVENING:
            return PurchaseID_EveningStyle;
        
        case StringIDs.ID_STYLE_BRIDAL:
            return PurchaseID_BridalStyle;
        }

        return string.Empty;
    }

    public virtual bool HasPurchased(string productId)
    {
        return false;
    }

    public virtual bool EligibleForBundle()
    {
        return true;
    }

    /// <summary>
    /// Always starts from all four IDs in a fixed order and lets the subclass drop the bought ones,
    /// so the result holds at most four IDs.
    /// </summary>
    public virtual List<string> GetAvalibleProducts()
    {    
        List<string> products = new List<string>();
        products.Add(PurchaseID_NaturalStyle);
        products.Add(PurchaseID_EveningStyle);
        products.Add(PurchaseID_BridalStyle);
		products.Add(PurchaseID_Contouring);

        _filterAvailable(products);

        return products;
    }

    public void InitializePurchasing(System.Action onLoaded)
    {
        Debug.Log("InitializePurchasing");
        _onLoaded = onLoaded;

        // _checkForInternet makes a blocking web request, so this call waits on the network before
        // anything else happens.
        if (_checkForInternet() ==true)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            builder.AddProduct(PurchaseID_NaturalStyle, ProductType.NonConsumable);
            builder.AddProduct(PurchaseID_EveningStyle, ProductType.NonConsumable);
            builder.AddProduct(PurchaseID_BridalStyle, ProductType.NonConsumable);
            builder.AddProduct(PurchaseID_Contouring, ProductType.NonConsumable);

            // Subclass setup runs before Initialize so that its state exists before any store
            // callback can arrive.
            _initializePurchasing();

            UnityPurchasing.Initialize(this, builder);
        }
        else
        {
            // Yes re-enters this method with the stored _onLoaded; No quits the application.
            System.Action _tryAgain = delegate { InitializePurchasing(_onLoaded); };
            System.Action _cancel = delegate { Application.Quit(); };

            QuestionPopupParams _params = new QuestionPopupParams("Could not connect to the Internet, please check your connection. \n Try Again?", 
                new QuestionPopupData("Yes", _tryAgain), new QuestionPopupData("No", _cancel));

            MonoSingletonPersistent<UIManager>.Instance.ShowYesNoQuestionPopup(_params, null, 3f);
        }
    }

    /// <summary>
    /// Storing both references first makes _isInitialized true before the subclass hook and
    /// _onLoaded run, so both can already use the store.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        _onInitialized();

        _onLoaded();
    }

    /// <summary>
    /// Offers the same retry-or-quit choice as the offline path; _onLoaded is reached only if a
    /// later retry succeeds.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);

        System.Action _tryAgain = delegate { InitializePurchasing(_onLoaded); };
        System.Action _cancel = delegate { Application.Quit(); };

        string _errormessage = string.Empty;
        _errormessage = "Could not connect to Play Store, please make sure you are logged in. \n Try Again?";

        QuestionPopupParams _params = new QuestionPopupParams(_errormessage, new QuestionPopupData("Yes", _tryAgain), new QuestionPopupData("No", _cancel));
        MonoSingletonPersistent<UIManager>.Instance.ShowYesNoQuestionPopup(_params, null, 0);

        _onInitializeFailed();
    }

    public void BuyProductID(string productId, System.Action onSuccess, System.Action onFail)
    {
        Debug.Log("BUY PRODUCT : " + productId);

        // Until Unity IAP reports success, every buy fails at once. This includes the in-memory
        // development subclass, which is still gated on the real store references.
        if (_isInitialized() == false)
        {
            onFail();
            return;
        }

        _buyProduct(productId, onSuccess, onFail);
    }

    public void RestorePurchases(System.Action onSuccess, System.Action onFail)
    {
        if (_isInitialized() == false)
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");

            onFail();
            return;
        }

        // Clearing these keeps ProcessPurchase calls raised by the restore from re-running an
        // earlier buy's success callback.
        _onSuccess = null;
        _onFail = null;

        // Restore runs only through the Apple extension on iPhone and macOS players. On other
        // platforms, a one-button popup whose Continue calls onFail is shown instead.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            IAppleExtensions _appleExtensions = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            _appleExtensions.RestoreTransactions((bool result) =>
            {
                if (result == true)
                    onSuccess();
                else
                    onFail();
            });
        }
        else
        {
            string _errormessage = "RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform;
            QuestionPopupParams _params = new QuestionPopupParams(_errormessage, new QuestionPopupData("Continue",onFail), new QuestionPopupData(string.Empty, null));
            MonoSingletonPersistent<UIManager>.Instance.ShowYesNoQuestionPopup(_params, null);
        }
    }

    /// <summary>
    /// Reports success to a pending buyer, if there is one, and returns Complete so Unity IAP does
    /// not keep the transaction pending.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (_onSuccess != null)
            _onSuccess();

        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        System.Action _tryAgain = delegate { BuyProductID(product.definition.id, _onSuccess, _onFail); };
        System.Action _cancel = delegate { _onFail(); };

        // Cancellation offers only Okay, which calls _onFail. Other reasons offer a retry that
        // buys the same product with the same stored callbacks.
        if (failureReason == PurchaseFailureReason.UserCancelled)
        {
            string _errormessage2 = string.Format("Purchase Cancelled");
            QuestionPopupParams _params2 = new QuestionPopupParams(_errormessage2, new QuestionPopupData("Okay", _cancel), new QuestionPopupData(string.Empty, null));
            MonoSingletonPersistent<UIManager>.Instance.ShowYesNoQuestionPopup(_params2, null);
        }
        else
        {
            string _errormessage = string.Format("Purchase Failed : '{0}' \n Do you want to try again?", failureReason);
            QuestionPopupParams _params = new QuestionPopupParams(_errormessage, new QuestionPopupData("Yes", _tryAgain), new QuestionPopupData("No", _cancel));
            MonoSingletonPersistent<UIManager>.Instance.ShowYesNoQuestionPopup(_params, null);
        }

        // The failure is logged to analytics whichever branch ran.
        FacebookAnalytics.PurchaseFailed(product.metadata.localizedTitle, failureReason.ToString());

        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
    
	public Product GetProduct(string id)
    {
        // Reads the controller directly, so initialization must have happened first; Unity IAP's
        // WithID gives null for an unknown ID.
        return m_StoreController.products.WithID(id);
    }

    protected virtual void _initializePurchasing()
    {
        // takes initial setup per platform
    }

    protected virtual void _onInitialized()
    {
        // initialization was successful, take platform specific action
    }

    protected virtual void _onInitializeFailed()
    {
        // failed to initialize, take necessary actions
    }

    protected virtual void _buyProduct(string productId, System.Action onSuccess, System.Action onFail)
    {
        // buy specific product
    }

    protected virtual void _filterAvailable(List<string> products)
    {
        // remove unnecessary products
    }

    protected bool _isInitialized()
    {
        return ((m_StoreController != null) && (m_StoreExtensionProvider != null));
    }

    /// <summary>
    /// Returns true only if opening Config.INTERNET_CHECK_URL succeeds. Any exception, such as a
    /// DNS failure or timeout, gives false, and the response stream is closed unread.
    /// </summary>
    private bool _checkForInternet(){
        try
        {
            using (WebClient client = new WebClient()){
                using (client.OpenRead(Config.INTERNET_CHECK_URL))
                {
                    return true;
                }
            }
            }
        catch
        {
            return false;

        }
    }

}
