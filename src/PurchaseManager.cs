/*
 * Keeps the in-app store catalogue and runs purchases through a lazily created shared instance.
 * LoadStoreProducts fetches product ids and then store details into StoreProducts; the shop,
 * coin-extinction and golden-wheel loaders join server or global data to that catalogue by product
 * code and drop entries it lacks, so the catalogue must be loaded first for them to list paid
 * items. Purchase pays through HSPPurchaseWrapper, reports the price, and asks the server to
 * deliver the reward, with _purchasable blocking a second purchase until delivery or failure is
 * settled.
 */
using UnityEngine;
using System.Collections.Generic;

using PELDERIX = GlobalSlot.PELDERIX;
using GlobalSlot.Authentication;

public class PELDERIXPurchaseManager
{
	private static PELDERIXPurchaseManager _instance;

	/// <summary>
	/// The first access builds the instance with empty collections so callers can read them before
	/// any load.
	/// </summary>
	public static PELDERIXPurchaseManager Instance
    {
        get
		{
			if(_instance==null)
			{
				_instance = new PELDERIXPurchaseManager();

				_instance.Shop = new ShopDetails();
				_instance.GoldenWheelProducts = new List<GoldenWheelProduct>();
				_instance.CoinExtinctionProducts = new List<CoinExtinctionProduct>();
				_instance.StoreProducts = new Dictionary<string, StoreProductDetails>();
			}
            
		    return _instance;
		}
	}

	public ShopDetails Shop { get; private set; }
	public List<GoldenWheelProduct> GoldenWheelProducts { get; private set; }
	public List<CoinExtinctionProduct> CoinExtinctionProducts { get; private set; }
	public Dictionary<string, StoreProductDetails> StoreProducts { get; private set; }
	public bool IsStoreProductRetrieved { get; private set; }

	/// <summary>
	/// Cleared when a purchase starts and set again only in the failure branch of Purchase or after
	/// the delivery response, so at most one purchase is in flight.
	/// </summary>
	private bool _purchasable = true;

    public void Purchase(string productId, PELDERIX.PurchaseTypes type, PELDERIX.OnCompleted callback)
    {
        // A call made while another purchase is pending returns without invoking its callback.
        if(!_purchasable)
		{
			return;
		}

		_purchasable = false;

        HSPPurchaseWrapper.Purchase(productId, (int code) => {
			if(code == PELDERIX.GENERAL_SUCCESS) {

				// A product LoadStoreProducts did not load has no price to track, but is still
				// delivered.
				StoreProductDetails product = GetStoreProduct(productId);
				if(product != null) {
					AdjustManager.trackPurchase(productId, product.CurrencyCode, product.Price);
				}
				RequestPurchaseReward(type, callback);
			}
			else {
				// Code 10100 skips the error log and popup but still reaches the callback.
				if(code != 10100) {
					StoreProductDetails product = GetStoreProduct(productId);
					SlotUtil.Log.Error("Failed to purchase item(" + code + ") - " + (product != null ? product.Title : productId));
					MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.PurchaseError);
				}
				// The callback runs before the flag is reset, so a purchase started from inside it
				// is ignored.
				callback(code);
				_purchasable = true;
			}
        });
    }

    /// <summary>
    /// Every branch reports 0 after filling its list; the shop and coin-extinction lists arrive
    /// asynchronously from the server, while the golden-wheel list is built at once from data
    /// already in GlobalData.
    /// </summary>
    public void LoadProducts(PELDERIX.PurchaseTypes type, PELDERIX.OnCompleted callback)
	{
		switch(type) 
		{
		case PELDERIX.PurchaseTypes.Shop:
			NET_GetUserShop_C2S requestGetUserShop = new NET_GetUserShop_C2S();
			MonoSingleton<NetworkController>.Instance.Send(requestGetUserShop, (NetworkResponse response) => {

				NET_GetUserShop_S2C getUserShop = new ResponseHandler<NET_GetUserShop_S2C>(response).Data;
				SetShopInfo(getUserShop);
				
				callback(0);
			});
			break;
		case PELDERIX.PurchaseTypes.CoinExtinction:
			NET_GetExtinctionShop_C2S requestGetExtinctionShop = new NET_GetExtinctionShop_C2S();
			MonoSingleton<NetworkController>.Instance.Send(requestGetExtinctionShop, (NetworkResponse response) => {
				
				NET_GetExtinctionShop_S2C getExtinctionShop = new ResponseHandler<NET_GetExtinctionShop_S2C>(response).Data;
				SetCoinExtinctionProducts(getExtinctionShop);
				
				callback(0);
			});
			break;
		case PELDERIX.PurchaseTypes.GoldenWheel:
			SetGoldenWheelProducts(GlobalData.goldenWheelData.shopData);

			callback(0);
			break;
		}
	}

	/// <summary>
	/// Two-step load: the platform returns the product ids, then the store returns details for
	/// them. IsStoreProductRetrieved turns true only after the second step, or after the first when
	/// no ids come back; for the one excluded app type nothing is cleared and the flag keeps its
	/// value.
	/// </summary>
	public void LoadStoreProducts()
	{
		if(Configuration.AppType == Configuration.AppTypes.HangameSlotsKr) {
			return;
			
		}
		StoreProducts.Clear();
		IsStoreProductRetrieved = false;

		Analytics.TraceStartTime(Analytics.TraceTypes.PRODUCT_HSP, string.Empty);
		HSPPurchaseWrapper.LoadHSPProducts((List<string> productIds) => {
			Analytics.TraceEndTime(Analytics.TraceTypes.PRODUCT_HSP, productIds.Count.ToString());

			if(productIds.Count>0) {
				Analytics.TraceStartTime(Analytics.TraceTypes.PRODUCT_STORE, string.Empty);
				HSPPurchaseWrapper.LoadStoreProducts(productIds, (List<StoreProductDetails> storeProducts) => {
					Analytics.TraceEndTime(Analytics.TraceTypes.PRODUCT_STORE, storeProducts.Count.ToString());
					foreach(StoreProductDetails product in storeProducts)
					{
						// On a duplicate id the first entry is kept and the later one only logged.
						if(StoreProducts.ContainsKey(product.ProductId)) {
							SlotUtil.Log.Error("Product Id Duplicated(" + product.ProductId + ")");
						}
						else
						{
							SlotUtil.Log.Warning("product.ProductId >>>>> "+ product.ProductId);
							StoreProducts.Add(product.ProductId, product);
						}
					}

					IsStoreProductRetrieved = true;
				});
			}
			else
			{
				IsStoreProductRetrieved = true;
			}
		});
	}

	/// <summary>
	/// Returns null for a null or empty id, logging an error, and also for an id not in the
	/// catalogue, without logging.
	/// </summary>
	public StoreProductDetails GetStoreProduct(string productId)
	{
		if(string.IsNullOrEmpty(productId)) {
			SlotUtil.Log.Error("Invalid product ID");
			return null;
		}

		if(StoreProducts.ContainsKey(productId)) {
			return StoreProducts[productId];
		}

		return null;
	}

    private void RequestPurchaseReward(PELDERIX.PurchaseTypes type, PELDERIX.OnCompleted callback)
	{
		// The reward location is the lower-cased scene name, or machine_ plus the machine id when
		// in a game with a machine set; for example a machine id Slot7 gives machine_slot7.
		string location = GlobalData.currentScene.ToString();
		if (GlobalData.currentScene == PELDERIXSceneType.Game && GlobalData.Machine != null) {
			location = string.Format("machine_{0}", GlobalData.Machine.machineId);
		}

		NET_PurchasedItemDelivery_C2S request = new NET_PurchasedItemDelivery_C2S();
		request.location = location.ToLower();
		request.entryPath = GlobalData.PurchaseEntryPath.ToString().ToLower();
		MonoSingleton<NetworkController>.Instance.Send(request, (NetworkResponse response) => {
			OnRequestPurchasedReward(type, response, callback);
		});
	}

	/// <summary>
	/// On success it updates player data and shows the popup for the purchase type; in every case
	/// it then passes the server result code to the callback and re-enables purchasing.
	/// </summary>
	private void OnRequestPurchasedReward(PELDERIX.PurchaseTypes type, NetworkResponse response, PELDERIX.OnCompleted callback)
	{
		NET_PurchasedItemDelivery_S2C data = new ResponseHandler<NET_PurchasedItemDelivery_S2C>(response).Data;
		if(data.resultCode == 0) 
		{
			// A zero result code with no coins, VIP points, wheel multiplier or unlocked machines
			// counts as a failed delivery: error popup 10201 is shown and player data is left
			// unchanged.
			if(data.increasedCoin==0 && data.increasedVipPoint==0 && data.goldenWheelMultiplier==0 && data.unlockMachineIdList.Count==0)
			{
				SlotUtil.Log.Error("Failed to get purchased items");
				MonoSingleton<PopupManager>.Instance.OpenSystemErrorPopup(10201);
			}
			else
			{
				GlobalData.SetPlayerData(data.user);

				switch(type) 
				{
				case PELDERIX.PurchaseTypes.Shop:
				case PELDERIX.PurchaseTypes.SpecialOffer:
				case PELDERIX.PurchaseTypes.CoinExtinction:
					MonoSingleton<PopupManager>.Instance.OpenPopup(PopupType.PurchaseRewardPopup, 
						PopupManager.OpenMode.Overlay, data.increasedCoin, data.increasedVipPoint, data.increasedVipLevel);
					break;
				
				case PELDERIX.PurchaseTypes.Package:
					MonoSingleton<PopupManager>.Instance.OpenPopup(PopupType.PackageRewardPopup, 
						PopupManager.OpenMode.Overlay, data.increasedCoin, data.increasedVipPoint, data.increasedVipLevel);
					break;
				
				case PELDERIX.PurchaseTypes.GoldenWheel:
					// Golden-wheel purchases store the new multiplier on the player and show only
					// the VIP level-up popup, and only when the level rose.
					GlobalData.player.goldenWheelMultiple = data.goldenWheelMultiplier;

					if(data.increasedVipLevel>0) {
						MonoSingleton<PopupManager>.Instance.OpenPopup(PopupType.VIPLevelUpPopup);
					}
					break;
				
				case PELDERIX.PurchaseTypes.MachineUnlock:
					// Each unlocked machine in the global lobby list gets its sale price cleared:
					// game-cash currency, zero coins and no product id.
					foreach(string unlockMachineId in data.unlockMachineIdList)
					{
						foreach(NET_LobbyInfo_Machine machine in GlobalData.machines)
						{
							if(unlockMachineId.Equals(machine.machineId))
							{
								machine.salePrice.currencyType = (int)CurrencyTypes.GameCash;
								machine.salePrice.coin = 0;
								machine.salePrice.productId = null;
							}
						}
					}

					if(data.increasedVipLevel>0) {
						MonoSingleton<PopupManager>.Instance.OpenPopup(PopupType.VIPLevelUpPopup);
					}
					break;
				}
			}
		}
		else
		{
			SlotUtil.Log.Error("Failed to get purchased items(" + data.resultCode + ")");
			MonoSingleton<PopupManager>.Instance.OpenSystemPopup(SystemPopupTypes.PurchaseError);
		}

		callback(data.resultCode);
		_purchasable = true;
	}

	private void SetShopInfo(NET_GetUserShop_S2C data)
	{
		// Badge image URLs are keyed by badge type; a repeated badge type in the response makes
		// Dictionary.Add throw.
		Dictionary<ShopProduct.BadgeTypes, string> badgeImgUrls = new Dictionary<ShopProduct.BadgeTypes, string>();
		foreach(NET_COMMON_ShopBadge badge in data.badgeList)
		{
			badgeImgUrls.Add((ShopProduct.BadgeTypes)badge.badgeType, badge.url);
		}

		ShopDetails.ShopTypes shopType = ShopDetails.ShopTypes.Basic;
		// Server type 2 maps to Event, any other value to Basic, matching ShopTypes where Event is
		// 2.
		if(data.type==2) {
			shopType = ShopDetails.ShopTypes.Event;
		}

		// A new ShopDetails replaces the old one, so its product lists start empty and earlier
		// products are discarded.
		Shop = new ShopDetails {
			Type = shopType,
			ShopId = data.shopId,
			ThemeImageUrl = data.themeImgUrl,
			BadgeImgUrls = badgeImgUrls,
		};

		foreach(NET_COMMON_PackageProduct package in data.packageList) 
		{
			StoreProductDetails product = GetStoreProduct(package.productCode);
			if(product!=null) {
				// An empty or null expiry leaves DateTime.MinValue; a non-empty one is parsed with
				// DateTime.Parse, which uses the current culture and throws on text it cannot
				// read.
				System.DateTime expireTime = System.DateTime.MinValue;
				if(!string.IsNullOrEmpty(package.expireTime)) {
					expireTime = System.DateTime.Parse(package.expireTime);
				}

				PackageProduct packageProduct = new PackageProduct(product) {
					Coin = package.coin,
					DailyCoin = package.dailyCoin,
					VipPoint = package.vipPoint,
					Period = package.period,
					ExpireTime = expireTime,
					Purchasable = package.purchasable,
					Collectable = package.collectable,
				};
				Shop.PackageProducts.Add(packageProduct);
			}
		}

		foreach(NET_COMMON_ShopItem item in data.shopItemList) 
		{
			StoreProductDetails product = GetStoreProduct(item.productCode);
			if(product!=null) {
				ShopProduct shopProduct = new ShopProduct(product) {
					OriginCoin = item.coin,
					TotalCoin = item.totalCoin,
					BonusPercent = item.multiplier,
					SalePercent = item.subMultiplier,
					VipPoint = item.vipPoint,
					BadgeType = (ShopProduct.BadgeTypes)item.badgeType,
				};
				Shop.ShopProducts.Add(shopProduct);
			}
		}

		// Shop products end up in descending total coins, e.g. 500, 1200, 800 become 1200, 800,
		// 500; package products keep server order. List.Sort is not stable, so equal totals may
		// swap.
		Shop.ShopProducts.Sort((ShopProduct x, ShopProduct y)=> {
			return y.TotalCoin.CompareTo(x.TotalCoin);
		});
	}

	private void SetCoinExtinctionProducts(NET_GetExtinctionShop_S2C data)
	{
		// Clearing first means a reload replaces the list, which the sort below orders by
		// ascending coins.
		CoinExtinctionProducts.Clear();

		foreach(NET_COMMON_CoinExtinctionItem item in data.shopItemList) 
		{
			StoreProductDetails product = GetStoreProduct(item.productCode);
			if(product!=null) {
				CoinExtinctionProduct cep = new CoinExtinctionProduct(product) {
					Coin = item.coin,
					VipPoint = item.vipPoint,
					BonusPercent = item.additionalBonus,
				};

				CoinExtinctionProducts.Add(cep);
			}
		}

		CoinExtinctionProducts.Sort((CoinExtinctionProduct x, CoinExtinctionProduct y)=> {
			return x.Coin.CompareTo(y.Coin);
		});
	}

	private void SetGoldenWheelProducts(List<NET_COMMON_WheelPurchase> products)
	{
		GoldenWheelProducts.Clear();

		foreach(NET_COMMON_WheelPurchase product in products)
		{
			// Pay entries need a catalogue product and are dropped without one; Coin entries are
			// built without a store listing and carry CoinPrice; entries of any other purchase
			// type are ignored.
			if(product.purchaseType==(int)GoldenWheelProduct.PurchaseTypes.Pay) {
				StoreProductDetails storeProduct = GetStoreProduct(product.productId);
				if(storeProduct!=null) {
					// PurchaseType is not set here, so it keeps its default 0, which is Pay.
					GoldenWheelProduct goldenWheelProduct = new GoldenWheelProduct(storeProduct) {
						Multiplier = product.multiple,
						FakeMultiplier = product.fakeMultiple,
						VipPoint = product.vipPoint,
						BadgeType = (GoldenWheelProduct.BadgeTypes)product.badge,
					};
					GoldenWheelProducts.Add(goldenWheelProduct);
				}
			}
			else if(product.purchaseType==(int)GoldenWheelProduct.PurchaseTypes.Coin) {
				GoldenWheelProduct goldenWheelProduct = new GoldenWheelProduct() {
					PurchaseType = (GoldenWheelProduct.PurchaseTypes)product.purchaseType,
					ProductId = product.productId,
					Multiplier = product.multiple,
					FakeMultiplier = product.fakeMultiple,
					BadgeType = (GoldenWheelProduct.BadgeTypes)product.badge,
					CoinPrice = product.coinPrice,
				};
				GoldenWheelProducts.Add(goldenWheelProduct);
			}
		}

		// Ordered by ascending multiplier, so e.g. multipliers 5, 2, 3 list as 2, 3, 5.
		GoldenWheelProducts.Sort((GoldenWheelProduct x, GoldenWheelProduct y)=> {
			return x.Multiplier.CompareTo(y.Multiplier);
		});
	}
}

public class ShopDetails
{
	public enum ShopTypes
	{
		/// <summary>
		/// Starting at 1 makes Event equal 2, the value SetShopInfo checks for.
		/// </summary>
		Basic = 1,	
		Event,
	}

	public ShopTypes Type { get; set; }
	public int ShopId { get; set; }
	public string ThemeImageUrl { get; set; }
	public Dictionary<ShopProduct.BadgeTypes, string> BadgeImgUrls = new Dictionary<ShopProduct.BadgeTypes, string>();
	public List<ShopProduct> ShopProducts = new List<ShopProduct>();
	public List<PackageProduct> PackageProducts = new List<PackageProduct>();
}

public class ShopProduct : StoreProductDetails
{
	/// <summary>
	/// Cast straight from the server's integer badge field, so 0, 1 and 2 map to None, A and B.
	/// </summary>
	public enum BadgeTypes
	{
		None = 0,
		A,
		B,
	}

	public ShopProduct(StoreProductDetails storeProduct) : base(storeProduct)
	{}

	public long OriginCoin { get; set; }
	public long TotalCoin { get; set; }
	public int BonusPercent { get; set; }
	public int SalePercent { get; set; }
	public int VipPoint { get; set; }
	public BadgeTypes BadgeType { get; set; }
}

public class PackageProduct : StoreProductDetails
{
	public PackageProduct(StoreProductDetails storeProduct) : base(storeProduct)
	{}
	
	public long Coin { get; set; }
	public long DailyCoin { get; set; }
	public int VipPoint { get; set; }
    public int Period { get; set; }
    public System.DateTime ExpireTime { get; set; }
    public bool Purchasable { get; set; }
    public bool Collectable { get; set; }
}

public class CoinExtinctionProduct : StoreProductDetails
{
	public CoinExtinctionProduct(StoreProductDetails storeProduct) : base(storeProduct)
	{}

	public long Coin { get; set; }
	public int VipPoint { get; set; }
	public int BonusPercent { get; set; }
}

public class GoldenWheelProduct : StoreProductDetails
{
	public enum BadgeTypes
	{
		None = 0,
		A,
	}

	public enum PurchaseTypes
	{
		Pay = 0,
		Coin,
	}

	/// <summary>
	/// Used for coin-priced wheel entries, which have no store product to copy.
	/// </summary>
	public GoldenWheelProduct() {}

	public GoldenWheelProduct(StoreProductDetails storeProduct) : base(storeProduct)
	{}

	public int Multiplier { get; set; }
	public int FakeMultiplier { get; set; }
	public int VipPoint { get; set; }
	public BadgeTypes BadgeType { get; set; }
	public PurchaseTypes PurchaseType { get; set; }
	public long CoinPrice { get; set; }
}
