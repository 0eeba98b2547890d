/*
 * Hides the stats panel on click by zeroing its alpha and turning off interaction.
 */
using UnityEngine;
using UnityEngine.UI;
public class ClosePlayerStats : MonoBehaviour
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
    }
}
