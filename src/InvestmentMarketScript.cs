/*
 * Runs a turn-based investment market over the shared static balances in DungeonTraderGlobalVar.
 * Players move coins between cash and the invested pot through two text fields. Each turn the pot
 * randomly gains or loses up to half its value, with the odds shifted by Luck. Labels for cash,
 * the pot, the running net result and recent turn results are refreshed as the values change.
 */
using System.Security.Cryptography.X509Certificates;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class InvestmentMarketScript : MonoBehaviour
{
    [SerializeField]private TMP_Text MoneyLabel;
    public TMP_InputField InvestAmount;
    public TMP_InputField CashoutAmount;
    public Button InvestButton;
    public Button CashoutButton;
    public TMP_Text InvestedBalanceLabel;
    /// <summary>
    /// A random roll from 1 to 100 counts as a gain when it is above this value minus twice the
    /// Luck.
    /// </summary>
    public int MarketOddsLimit = 50;
    /// <summary>
    /// Running net total of all market gains minus losses, shown in BalanceLabel; it can go
    /// negative.
    /// </summary>
    public int Balance = 0;
    public int LogThisTurn = 0;
    public TMP_Text BalanceLabel;
    public TMP_Text ThisTurnLabel;
    public TMP_Text TurnLabel1;
    public TMP_Text TurnsLabel2;
    public TMP_Text TurnsLabel3;
    public TMP_Text TurnsLabel4;
    public Texture GreenImage;
    public Texture RedImage;
    public RawImage ArrowImage;

    // Start is called before the first frame update
    void Start()
    {
        MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
        InvestButton.onClick.AddListener(MarketInvestOnClick);
        CashoutButton.onClick.AddListener(MarketCashoutOnClick);
    }

    // Update is called once per frame
    void Update()
    {
        // The turn flag is polled every frame so that the market ticks once when it is set, and
        // SetTurnInfo is then called on GameManager.
        if (GameManager.Instance.GetTurnInfo())
        {
            MarketTurnTick();
            GameManager.Instance.SetTurnInfo();
        }
        // Refreshed every frame because the shop also changes MoneyBalance.
        MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";



    }

    public void MarketInvestOnClick()
    {

        // Parsing into uint rejects empty, non-numeric, negative and overflowing text, so nothing
        // happens; 0 is accepted and changes nothing.
        if (uint.TryParse(InvestAmount.text, out uint investAmount))
        {
            // Asking for more than the cash on hand clears the field instead, which also keeps the
            // uint subtraction below from wrapping.
            if (investAmount > DungeonTraderGlobalVar.MoneyBalance)
            {
                InvestAmount.text = "";
                return;
            }
            DungeonTraderGlobalVar.InvestedBalance += investAmount;
            DungeonTraderGlobalVar.MoneyBalance -= investAmount;
            InvestedBalanceLabel.text = DungeonTraderGlobalVar.InvestedBalance + "";
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
        }
    }

//The CashoutOnClick does the same as InvestOnClick, except the other way around.
    public void MarketCashoutOnClick()
    {
        
        // Here the limit is the invested pot, so InvestedBalance cannot drop below zero.
        if (uint.TryParse(CashoutAmount.text, out uint investAmount))
        {
            if (investAmount > DungeonTraderGlobalVar.InvestedBalance)
            {
                CashoutAmount.text = "";
                return;
            }
            DungeonTraderGlobalVar.InvestedBalance -= investAmount;
            DungeonTraderGlobalVar.MoneyBalance += investAmount;
            InvestedBalanceLabel.text = DungeonTraderGlobalVar.InvestedBalance + "";
            MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";
        }
    }

// Every turn the InvestedBalance gets either increased or decreased.
    public void MarketTurnTick()
    {
        // An empty pot skips the whole tick and leaves the history labels unchanged.
        if (DungeonTraderGlobalVar.InvestedBalance == 0){}
        else
        {
            var rand = Random.Range(1, 101);
            uint marketChange =(uint)Random.Range(0, 51);
            // The change is marketChange percent of the pot, rounded up: a pot of 7 at 30% gives
            // ceil(2.1) = 3. Because the percent is at most 50, a loss never exceeds the pot.
            uint profitAmount = (uint) Mathf.Ceil(((float) DungeonTraderGlobalVar.InvestedBalance) *
                                                        marketChange / 100);
            // Moves each result one slot older and drops the oldest before this turn's result is
            // written.
            TurnsLabel4.text = TurnsLabel3.text;
            TurnsLabel3.text = TurnsLabel2.text;
            TurnsLabel2.text = TurnLabel1.text;
            TurnLabel1.text = ThisTurnLabel.text;
            // With luck 0 a roll above 50 gains, a 50% chance; luck 25 or more makes every roll
            // gain.
            if (rand > MarketOddsLimit - (2 * DungeonTraderGlobalVar.Luck))
            {
                Balance += (int) profitAmount;
                BalanceLabel.text = Balance + "";
                DungeonTraderGlobalVar.InvestedBalance += profitAmount;
                InvestedBalanceLabel.text = DungeonTraderGlobalVar.InvestedBalance + "";
                ArrowImage.texture = GreenImage;
                // When marketChange is 0, ThisTurnLabel keeps its previous text.
                if (profitAmount != 0)
                {
                    ThisTurnLabel.text = "+" + profitAmount;
                }
            }
            else
            {
                Balance -= (int) profitAmount;
                BalanceLabel.text = Balance + "";
                DungeonTraderGlobalVar.InvestedBalance -= profitAmount;
                InvestedBalanceLabel.text = DungeonTraderGlobalVar.InvestedBalance + "";
                ArrowImage.texture = RedImage;
                if (profitAmount != 0)
                {
                    ThisTurnLabel.text = "-" + profitAmount;
                }
            }
            
        }
    }
    
}
