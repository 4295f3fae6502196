/*
 * Caches the ShopController during Awake, before any click can arrive, then on click passes this
 * GameObject's name to itemConfirm as the item identifier.
 */
using UnityEngine;

[System.Serializable]
public class ItemBuy : MonoBehaviour
{
    //ShopControllerクラスを指す変数
    private ShopController shopController;

    public void Awake()
    {
        shopController = (ShopController)GameObject.FindGameObjectWithTag("GameController").GetComponent(typeof(ShopController));
    }

    public void OnClick()
    {
        shopController.itemConfirm(this.name);
    }
}
