/*
 * Shows the investment panel on click by restoring full alpha and turning interaction back on.
 */
using UnityEngine;
using UnityEngine.UI;
public class InvestOpenButton : MonoBehaviour
{
    
    public CanvasGroup canvasGroup;
    public Button button;
    void Start()
    {
        button.onClick.AddListener(OpenFunction);
    }

    void OpenFunction()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
    }
}
