using UnityEngine;

/// <summary>
/// A pooled grid obstacle with several content variants, of which one is shown. spacing is the
/// clear radius the grid keeps around it.
/// </summary>
public class SpecialObject : MonoBehaviour
{
    public float spacing;
    public GameObject[] contents;

    /// <summary>
    /// The same seed always shows the same content. System.Random is used so the grid's
    /// UnityEngine.Random sequence is left as it was.
    /// </summary>
    public void ShowRandomContent(int seed)
    {
        int pick = new System.Random(seed).Next(contents.Length);
        for (int i = 0; i < contents.Length; i++)
        {
            contents[i].SetActive(i == pick);
        }
    }
}
