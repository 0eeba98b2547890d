using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quits the application; this has no effect in the editor.
/// </summary>
public class ExitButtonScript : MonoBehaviour
{
    private Button ExitButton;

    // Start is called before the first frame update
    void Start()
    {
        ExitButton = GetComponent<Button>();
        ExitButton.onClick.AddListener(ExitFunction);

    }

    void ExitFunction()
    {
        Application.Quit();
    }
}
