/*
 * Shows the stats panel after copying the current stats into its labels. The values are a snapshot
 * taken when the panel opens, and the health label shows MaxHealth rather than current Health.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StatsOpenButton : MonoBehaviour
{
    public TMP_Text Health;
    public TMP_Text Damage;
    public TMP_Text Range;
    public TMP_Text Luck;
    public CanvasGroup canvasGroup;
    public Button button;
    
    void Start()
    {
        button.onClick.AddListener(OpenFunction);
    }

    void OpenFunction()
    {
        Health.text = DungeonTraderGlobalVar.MaxHealth + "";
        Damage.text = DungeonTraderGlobalVar.Damage + "";
        Range.text = DungeonTraderGlobalVar.Range + "";
        Luck.text = DungeonTraderGlobalVar.Luck + "";
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
    }
}
