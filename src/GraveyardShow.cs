/*
 * Empty component; GameManager instantiates it as the prefab shown on a loss.
 */
using TMPro;
using UnityEngine;

public class GraveyardShow : MonoBehaviour
{

   
}
