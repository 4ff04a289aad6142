using UnityEngine;

/// <summary>
/// コイン購入機能クラス
/// </summary>
public class BuyShopCoinController : MonoBehaviour
{
}
