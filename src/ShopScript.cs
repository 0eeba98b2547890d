using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sells stat upgrades for coins; prices are static so they persist between visits and rise after
/// each purchase.
/// </summary>
public class ShopScript : MonoBehaviour
{
    //Here we can see all labels and buttons being kept.
    public TMP_Text HealthLabel;
    public TMP_Text DamageLabel;
    public TMP_Text RangeLabel;
    public TMP_Text LuckLabel;
    public TMP_Text MoneyLabel;
    public Button BuyHealth;
    public Button BuyDamage;
    public Button BuyRange;
    public Button BuyLuck;
    public Button BuyHeal;
    public TMP_Text HealthCostLabel;
    public TMP_Text DamageCostLabel;
    public TMP_Text RangeCostLabel;
    public TMP_Text LuckCostLabel;
    public TMP_Text HealCostLabel;
    public static uint HealthCost = 10;
    public static uint DamageCost = 10;
    public static uint RangeCost = 20;
    public static uint LuckCost = 5;
    public static uint HealCost = 10;
    // Start is called before the first frame update
    void Start()
    {
        MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
        BuyHealth.onClick.AddListener(BuyStatHealth);
        BuyDamage.onClick.AddListener(BuyStatDamage);
        BuyRange.onClick.AddListener(BuyStatRange);
        BuyLuck.onClick.AddListener(BuyStatLuck);
        BuyHeal.onClick.AddListener(HealFunction);
    }


//The BuyStat functions are pretty similar. Check if the player has enough money, reduce money if so, increase the stat
//and increase the cost of the item, then display the new values on both the cost and what they bought.
    public void BuyStatHealth()
    {
        // The check comes before the unsigned subtraction so money never wraps.
        if (HealthCost <= DungeonTraderGlobalVar.MoneyBalance)
        {
            DungeonTraderGlobalVar.MoneyBalance -= HealthCost;
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
            DungeonTraderGlobalVar.MaxHealth++;
            // Raising Health along with MaxHealth keeps the amount of missing health the same.
            DungeonTraderGlobalVar.Health++;
            // Truncated growth, e.g. 10 becomes 15, then 22, then 33.
            HealthCost = (uint) (HealthCost * 1.5);
            HealthLabel.text = DungeonTraderGlobalVar.MaxHealth + "";
            HealthCostLabel.text = HealthCost + "";
        }
    }
    public void BuyStatDamage()
    {
        if (DamageCost <= DungeonTraderGlobalVar.MoneyBalance)
        {
            DungeonTraderGlobalVar.MoneyBalance -= DamageCost;
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
            DungeonTraderGlobalVar.Damage++;
            DamageCost = (uint) (DamageCost * 1.5);
            DamageLabel.text = DungeonTraderGlobalVar.Damage + "";
            DamageCostLabel.text = DamageCost + "";
        }
    }
    public void BuyStatRange()
    {
        if (RangeCost <= DungeonTraderGlobalVar.MoneyBalance)
        {
            DungeonTraderGlobalVar.MoneyBalance -= RangeCost;
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
            DungeonTraderGlobalVar.Range++;
            // Range doubles in price, e.g. 20, 40, 80.
            RangeCost *= 2;
            RangeLabel.text = DungeonTraderGlobalVar.Range + "";
            RangeCostLabel.text = RangeCost + "";
        }
    }
    public void BuyStatLuck()
    {
        if (LuckCost <= DungeonTraderGlobalVar.MoneyBalance)
        {
            DungeonTraderGlobalVar.MoneyBalance -= LuckCost;
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
            DungeonTraderGlobalVar.Luck++;
            // From 5 the price goes 7, then 10, then 15, because the 1.5 multiplier is truncated.
            LuckCost = (uint) (LuckCost * 1.5);
            LuckLabel.text = DungeonTraderGlobalVar.Luck + "";
            LuckCostLabel.text = LuckCost + "";
        }
    }



//This function is somewhat similar to other functions, but this function also checks if the player is at max health.
    public void HealFunction()
    {
        // Healing is refused at full health so coins are not spent on nothing.
        if (HealCost <= DungeonTraderGlobalVar.MoneyBalance && DungeonTraderGlobalVar.Health != DungeonTraderGlobalVar.MaxHealth)
        {
            DungeonTraderGlobalVar.MoneyBalance -= HealCost;
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
            // Restores all of the missing health in one purchase.
            DungeonTraderGlobalVar.Health = DungeonTraderGlobalVar.MaxHealth;
            HealCost = (uint)(HealCost * 1.5);
            HealCostLabel.text =  HealCost + "";
        }
    }


}
