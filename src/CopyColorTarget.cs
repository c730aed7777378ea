/*
 * Copies the colour of a target's Image or SpriteRenderer onto this object's Image, optionally
 * replacing alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyColorTarget : MonoBehaviour
{
	public GameObject Target;
	public bool AlphaColor;
	public float AlphaColorAmount;
	public Dot dotScript;

	public Image image;

	public void GetColour()
	{
		if(Target != null)
		{
			Color col = Color.blue;
			try
			{
				col = Target.GetComponent<Image>().color;
			}
			catch { }
			// Runs after the Image read, so a SpriteRenderer wins when both exist; a missing
			// component throws into the empty catch, leaving blue.
			try
			{
				col = Target.GetComponent<SpriteRenderer>().color;
			}
			catch { }

			SetColor(col);
		}
	}

	public void SetColor(Color col)
	{
        if (AlphaColor)
        {
            col.a = AlphaColorAmount;
        }
        if (image == null)
	    {
	    	image = GetComponent<Image>();
	    }
	    if(image != null)
	    {
	    	image.color = col;
	    }
	}
}
