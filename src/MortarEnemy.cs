using UnityEngine;

/// <summary>
/// Has no behaviour of its own; the reward comes from the type string set on Enemy.
/// </summary>
public class MortarEnemy : Enemy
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
