/*
 * Closes the investment panel by making it invisible and non-interactive, then moves the game on
 * to the enemy's turn.
 */
using UnityEngine;
using UnityEngine.UI;
public class CloseInvestMarket : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Button button;
    
    void Start()
    {
        button.onClick.AddListener(ExitFunction);
    }

    void ExitFunction()
    {
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = false;
        GameManager.Instance.UpdateGameState(GameState.EnemyTurn);
    }
}
