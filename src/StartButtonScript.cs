/*
 * Starts play from the menu: fills the game screen's health and money labels from the shared
 * statics, switches from the menu camera to the game camera and puts the game into the Setup
 * state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StartButtonScript : MonoBehaviour
{
    public Button StartButton;
    public Camera MenuCamera;
    public Camera GameCamera;
    public TMP_Text MoneyLabel;
    public TMP_Text GameHealthLabel;

    void Start()
    {
        StartButton.onClick.AddListener(StartGame);
    }

    public void StartGame()
    {
        GameHealthLabel.text = DungeonTraderGlobalVar.Health + "";
        GameCamera.gameObject.SetActive(true);
        MenuCamera.gameObject.SetActive(false);
        MoneyLabel.text = DungeonTraderGlobalVar.MoneyBalance + "";

        GameManager.Instance.UpdateGameState(GameState.Setup);
    }
}
