using UnityEngine;

/// <summary>
/// Holds the scene's NewObjectPoolerScript pools; a pool's index here is the poolerID that the
/// difficulty levels name.
/// </summary>
public class PoolingManager : MonoBehaviour
{
    public static PoolingManager instance;

    public NewObjectPoolerScript[] Poolers;

    void Awake()
    {
        instance = this;
    }
}
