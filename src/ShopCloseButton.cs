/*
 * Leaves the shop by refreshing the game screen's health and money labels, which purchases may
 * have changed, switching back to the game camera and passing play to the enemy turn.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopCloseButton : MonoBehaviour
{
    public Button CloseButton;
    public Camera ShopCamera;
    public Camera GameCamera;
    public TMP_Text MoneyLabel;
    public TMP_Text GameHealthLabel;

    void Start()
    {
        CloseButton.onClick.AddListener(CloseShop);
    }

    public void CloseShop()
    {
        GameHealthLabel.text = DungeonTraderGlobalVar.Health + "";
        GameCamera.gameObject.SetActive(true);
        ShopCamera.gameObject.SetActive(false);
        MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
        GameManager.Instance.UpdateGameState(GameState.EnemyTurn);
    }
}
