using UnityEngine;

//ALL GLOBAL VARIABLES GO HERE
public class DungeonTraderGlobalVar : MonoBehaviour
{
    /// <summary>
    /// Static so values survive scene loads; MenuButtonScript must reset each one for a new run.
    /// </summary>
    public static uint MaxHealth = 3;
    public static uint Health = 3;
    public static uint Range = 1;
    public static uint Damage = 1;
    public static uint Luck = 0;
    /// <summary>
    /// Unsigned, so every subtraction from these must be guarded against going below zero.
    /// </summary>
    public static uint MoneyBalance = 0;
    public static uint InvestedBalance = 0;
    public static uint MarketBalance= 0;
    public static bool Traded = false;


    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
