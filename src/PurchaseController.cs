/*
 * Keeps a single billing object alive across scene loads. It requests the product list from the
 * native billing binding at start, starts purchases and restores, and reacts to the binding's
 * completion events. The Instance getter and Awake both settle on one instance marked
 * DontDestroyOnLoad, and Awake destroys any later copy. Handlers are attached in OnEnable and
 * detached in OnDisable, so callbacks arrive only while the object is enabled. Finished purchases
 * and restores are matched against the first two entries of PurchaseId.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;

public class PurchaseController : MonoBehaviour {
    
	private static PurchaseController _instance;
    public string[] PurchaseId;

	private PurchaseController() {
	}

	/// <summary>
	/// When read before any Awake has stored an instance, the getter searches the scene for one and
	/// marks the object it finds to survive scene loads.
	/// </summary>
	public static PurchaseController Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<PurchaseController>();
				if(_instance) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}
	private void Awake() {
		Debug.Log("Awake called !" + name);
		if(_instance == null) {
			_instance = this; 	// This is the first instance !
			DontDestroyOnLoad(gameObject);
		} else {
			// A copy created later, for example when a scene holding another PurchaseController is
			// reloaded, removes its whole GameObject so the first instance stays the only one.
			if(_instance != this) Destroy(gameObject);
		}
	}
	private void Start () {
		RequestBillingProducts();
	}
	/// <summary>
	/// num must be a valid index into NPSettings.Billing.Products; the result arrives later through
	/// OnDidFinishTransaction.
	/// </summary>
	public void BuyProduct (int num) {
		NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[num]);
	}
	public void RestoreProduct () {
		NPBinding.Billing.RestorePurchases();
	}
	public void RequestBillingProducts () {
		NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
	}
	private void OnEnable () {
		Billing.DidFinishRequestForBillingProductsEvent	+= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent			+= OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent		+= OnDidFinishRestoringPurchases;
	}
	private void OnDisable () {
		Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
		Billing.DidFinishProductPurchaseEvent			-= OnDidFinishTransaction;
		Billing.DidFinishRestoringPurchasesEvent		-= OnDidFinishRestoringPurchases;
	}
	private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
	{
		Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.GetPrintableString()));
		if (_transactions != null)
		{
			Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));
			foreach (BillingTransaction _transaction in _transactions)
			{
				Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
				// PurchaseId needs at least two entries, because index 1 is read whenever a
				// product does not match index 0.
				if (_transaction.ProductIdentifier == PurchaseId[0]) {
                    
                }
				else if(_transaction.ProductIdentifier == PurchaseId[1]) {
                    
                }
			}
		}
	}
	private void OnDidFinishTransaction (BillingTransaction _transaction) {
		// Only transactions that are both verified and in the PURCHASED state get through; failed,
		// unverified or null results are ignored.
		if(_transaction != null && 
                   _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS && 
                   _transaction.TransactionState == eBillingTransactionState.PURCHASED) {
            if (_transaction.ProductIdentifier == PurchaseId[0]) {
                
            }
            else if (_transaction.ProductIdentifier == PurchaseId[1]) {
                
            }
        }
	}
	private void OnDidFinishProductsRequest (BillingProduct[] _regProductsList, string _error) {
		if (_error == null) {
            
        }
	}
}
