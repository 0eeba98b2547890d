/*
 * Holds the current level index, which GameManager sets and which grid size and enemy budget read.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;
    private int LevelCount;

    private void Awake()
    {
        Instance = this;
    }

    public void SetLevel(int v)
    {
        LevelCount = v;
    }

    public int GetLevel()
    {
        return LevelCount;
    }
}
