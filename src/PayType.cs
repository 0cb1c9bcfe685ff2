// How a shop item is paid: ShopItem's coinPrice or moneyPrice.
public enum PayType
{
	Coin,
	Money,
}
