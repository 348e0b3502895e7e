// The store front: this PC build sells through no store, so a purchase always fails and unlocks nothing.
public class StoreManager : Singleton<StoreManager>
{
	public enum Store
	{
		NONE
	}

	public Store CurrentStore
	{
		get { return Store.NONE; }
	}

	public void BuyProduct(int product)
	{
		SingletonGameObject<SystemMessageManager>.Instance().EndWait();
		SingletonGameObject<SystemMessageManager>.Instance().ShowMessage(SystemMessageManager.Type.purchaseFailed);
	}
}
