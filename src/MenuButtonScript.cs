/*
 * Returns to the menu by swapping cameras, reloading "SampleScene" and resetting every static
 * player stat, balance and shop price to its starting value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuButtonScript : MonoBehaviour
{
    public Button MenuButton;
    public Camera MenuCamera;
    public Camera GameCamera;
    // Start is called before the first frame update
    void Start()
    {
        MenuButton.onClick.AddListener(OpenMenu);
    }

    public void OpenMenu()
    {
        MenuCamera.gameObject.SetActive(true);
        GameCamera.gameObject.SetActive(false);
        
        // Static fields survive scene loads, and the load completes on a later frame, so the
        // resets below still run and the new scene starts from fresh values.
        SceneManager.LoadScene("SampleScene");
        DungeonTraderGlobalVar.MaxHealth = 3;
        DungeonTraderGlobalVar.Damage = 1;
        DungeonTraderGlobalVar.Range = 1;
        DungeonTraderGlobalVar.Luck = 0;
        DungeonTraderGlobalVar.MoneyBalance = 0;
        DungeonTraderGlobalVar.Health = 3;
        DungeonTraderGlobalVar.InvestedBalance = 0;
        DungeonTraderGlobalVar.MarketBalance = 0;
        DungeonTraderGlobalVar.Traded = false;
        ShopScript.DamageCost = 10;
        ShopScript.HealthCost = 10;
        ShopScript.HealCost = 10;
        ShopScript.RangeCost = 20;
        ShopScript.LuckCost = 5;
    }
}
