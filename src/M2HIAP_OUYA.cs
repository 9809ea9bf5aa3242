/*
 * On Ouya builds, registers this component for OuyaSDK callbacks and asks for the products named
 * in M2HIAP.IAPNames. When the list arrives, it caches it and sets M2HIAP.googleAndOUYAIABEnabled.
 * Purchase finds a cached product by identifier and requests it. A successful purchase passes the
 * identifier on to M2HIAP.BoughtProduct. Most other callbacks only log.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class M2HIAP_OUYA : MonoBehaviour, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IMenuAppearingListener, OuyaSDK.IPauseListener, OuyaSDK.IResumeListener, OuyaSDK.IFetchGamerUUIDListener, OuyaSDK.IGetProductsListener, OuyaSDK.IPurchaseListener, OuyaSDK.IGetReceiptsListener
{
    public static M2HIAP_OUYA SP;

	private string m_gamerUUID = string.Empty;
	private List<OuyaSDK.Product> m_products = new List<OuyaSDK.Product>();
	private List<OuyaSDK.Receipt> m_receipts = new List<OuyaSDK.Receipt>();

    void Awake()
    {
        Debug.Log("Ouya M2HIAP awake");
        // On other builds the component removes itself before SP is assigned, and no listener is
        // registered.
        if (GameSettings.WELBELIXBuildSettings.IsOuya() == false)
        {
            Destroy(this);
            return;
        }
        
        SP = this;
        

        // Registration comes before requestProductList so that the products callback has a
        // listener to reach.
        OuyaSDK.registerMenuButtonUpListener(this);
        OuyaSDK.registerMenuAppearingListener(this);
        OuyaSDK.registerPauseListener(this);
        OuyaSDK.registerResumeListener(this);
        OuyaSDK.registerFetchGamerUUIDListener(this);
        OuyaSDK.registerGetProductsListener(this);
        OuyaSDK.registerPurchaseListener(this);
        OuyaSDK.registerGetReceiptsListener(this);


        List<OuyaSDK.Purchasable> list = new List<OuyaSDK.Purchasable>();
        foreach (string a in M2HIAP.IAPNames)
        {
            Debug.Log("Ouya request " + a);
            list.Add(new OuyaSDK.Purchasable(a));
        }
        OuyaSDK.requestProductList(list);



    }

	/// <summary>
	/// Each unregister mirrors one register call in Awake.
	/// </summary>
	void OnDestroy() 
	{
		OuyaSDK.unregisterMenuButtonUpListener(this);
		OuyaSDK.unregisterMenuAppearingListener(this);
		OuyaSDK.unregisterPauseListener(this);
		OuyaSDK.unregisterResumeListener(this);
		OuyaSDK.unregisterFetchGamerUUIDListener(this);
		OuyaSDK.unregisterGetProductsListener(this);
		OuyaSDK.unregisterPurchaseListener(this);
		OuyaSDK.unregisterGetReceiptsListener(this);
	}

	public void OuyaMenuButtonUp()  
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
	}

	public void OuyaMenuAppearing() 
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
	}

	public void OuyaOnPause() 
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
	}

	public void OuyaOnResume() 
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
	}

	public void OuyaFetchGamerUUIDOnSuccess(string gamerUUID) 
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
		
		m_gamerUUID = gamerUUID;
	}

	public void OuyaFetchGamerUUIDOnFailure(int errorCode, string errorMessage)
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
	}

	public void OuyaFetchGamerUUIDOnCancel() 
	{
		Debug.Log(MethodBase.GetCurrentMethod().ToString());
	}

	/// <summary>
	/// Sets the enabled flag even when the list is empty. The cache is cleared first so that a
	/// repeated callback replaces the products instead of appending to them.
	/// </summary>
	public void OuyaGetProductsOnSuccess(List<OuyaSDK.Product> products) 
	{

        M2HIAP.googleAndOUYAIABEnabled = true;

        m_products.Clear();
		foreach(OuyaSDK.Product p in products)
		{
			m_products.Add(p);
		}
	}

	public void OuyaGetProductsOnFailure(int errorCode, string errorMessage)    
	{
		Debug.LogError(string.Format("OuyaGetProductsOnFailure: error={0} errorMessage={1}", errorCode, errorMessage));
	}

	public void OuyaGetProductsOnCancel()
	{
		Debug.LogError("OuyaGetProductsOnCancel:");
	}
	
	public void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
	{
        Debug.Log("Ouya bought producht" + product);
        // Only the product identifier reaches M2HIAP.
        M2HIAP.BoughtProduct(product.identifier);

	}

	public void OuyaPurchaseOnFailure(int errorCode, string errorMessage)     
	{
		Debug.LogError(string.Format("OuyaPurchaseOnFailure: error={0} errorMessage={1}", errorCode, errorMessage));
	}

	public void OuyaPurchaseOnCancel()
	{
		Debug.LogError("OuyaPurchaseOnCancel:");

	}

	public void OuyaGetReceiptsOnSuccess(List<OuyaSDK.Receipt> receipts) 
	{
		// Replaces the previous receipts rather than adding to them.
		m_receipts.Clear();
		foreach(OuyaSDK.Receipt r in receipts)
		{
			m_receipts.Add(r);
		}



	}

	public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
	{
		Debug.LogError(string.Format("OuyaGetReceiptsOnFailure: error={0} errorMessage={1}", errorCode, errorMessage));
	}

	public void OuyaGetReceiptsOnCancel()
	{
		Debug.LogError("OuyaGetReceiptsOnCancel:");
	}

    /// <summary>
    /// Linear search, and the first product with a matching identifier is requested. Before the
    /// product list has arrived, m_products is empty, so every call only logs the error and
    /// requests nothing.
    /// </summary>
    public void Purchase(string identifier)
	{
        foreach (OuyaSDK.Product p in m_products)
        {
            if (p.getIdentifier() == identifier)
            {
                Debug.Log(string.Format("Purchase Identifier: {0}", p.getIdentifier()));
                OuyaSDK.requestPurchase(p.getIdentifier());
                return;
            }
        }

        Debug.LogError("Ouya cant buy product ERROR ERROR");
        return;
    }
}
