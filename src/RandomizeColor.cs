/*
 * On start, gives each direct child's Image a random entry of RandomizeColours; every child needs
 * an Image, and the array must be non-empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomizeColor : MonoBehaviour
{
    public Color[] RandomizeColours;

    void Start()
    {
        foreach (Transform tr in transform)
        {
            tr.GetComponent<Image>().color = RandomizeColours[Random.Range(0, RandomizeColours.Length)];

        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
