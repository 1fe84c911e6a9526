using UnityEngine;
using Prime31;


public class IAPController : MonoBehaviour
{
	void Awake()
	{
		// the unique id supplied via the dev portal for this app. this is used to validate purchased items
		IAP.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
		
		
		// Managed product ids to request; only the hints pack is listed.
		string[] managedSkus = new string[]
		{
			Prefs.IAP_HINTS
		};
		string[] subscriptionSkus = new string[]
		{
			""
		};
		
		// grab the product list. This can be done at anytime, even before the user purchases something
		IAP.requestProductData(subscriptionSkus, managedSkus,  (productList) =>
									{
			Debug.Log( "Product list received" );
		});
	}

	void Start () 
	{
    }


    void OnDisable()
    {
    }
}
