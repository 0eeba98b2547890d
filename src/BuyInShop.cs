using System.Security.Cryptography.X509Certificates;
using UnityEngine;


/// <summary>
/// Empty component with no fields or logic; buying happens in ShopScript.
/// </summary>
public class BuyInShop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
