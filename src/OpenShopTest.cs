/*
 * Opens the shop on click by turning off the game camera and turning on the shop camera; the game
 * state is not changed here.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenShopTest : MonoBehaviour
{
    public Button testbutton;
    public Camera ShopCamera;
    public Camera GameCamera;
    public Canvas ShopCanvas;


    void Start()
    {
        testbutton.onClick.AddListener(testopen);
    }

    public void testopen()
    {
        GameCamera.gameObject.SetActive(false);
        ShopCamera.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
