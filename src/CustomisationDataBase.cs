/*
 * ScriptableObject asset, created from the editor's Create menu, that groups one DB_Objects list
 * for each of nine body parts and answers shop-wide questions by asking each list in turn.
 * Notification, affordability and completion checks read seven of the lists, skipping
 * rightShoulderLists and leftThighLists, while UsePartPrice and isPartAllUnlocked cover all nine.
 * Every list field must be assigned in the asset, since each method reads them directly.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CustomisationDataBase", menuName = "CustomisationDataBase")]
public class CustomisationDataBase : ScriptableObject
{
    /// <summary>
    /// One list per body part; all methods below forward to these fields.
    /// </summary>
    public DB_Objects skinLists;
    public DB_Objects hairLists;
    public DB_Objects buttLists;
    public DB_Objects wraistLists;
    public DB_Objects ankleLists;
    public DB_Objects leftShoulderLists;
    public DB_Objects rightShoulderLists;
    public DB_Objects leftThighLists;
    public DB_Objects rightThighLists;

    [HideInInspector]
    public bool hasNotification
    {
        get
        {
            if (skinLists.hasNotification)
            {
                return true;
            }
            else if (hairLists.hasNotification)
            {
                return true;
            }
            else if (buttLists.hasNotification)
            {
                return true;
            }
            else if (wraistLists.hasNotification)
            {
                return true;
            }
            else if (ankleLists.hasNotification)
            {
                return true;
            }
            else if (leftShoulderLists.hasNotification)
            {
                return true;
            }
            else if (rightThighLists.hasNotification)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Forwards UsePartPrice to all nine lists in a fixed order.
    /// </summary>
    public void UsePartPrice()
    {
        skinLists.UsePartPrice();
        hairLists.UsePartPrice();
        buttLists.UsePartPrice();
        wraistLists.UsePartPrice();
        ankleLists.UsePartPrice();
        leftShoulderLists.UsePartPrice();
        rightShoulderLists.UsePartPrice();
        leftThighLists.UsePartPrice();
        rightThighLists.UsePartPrice();
    }

    /// <summary>
    /// Maps part to its list and returns that list's IsAllUnlocked result; a part with no matching
    /// branch gives false.
    /// </summary>
    public bool isPartAllUnlocked(CosmeticPart part)
    {
        if (part == CosmeticPart.Skin)
        {
            if (skinLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.Hair)
        {
            if (hairLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.Butt)
        {
            if (buttLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.Wrist)
        {
            if (wraistLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.Ankle)
        {
            if (ankleLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.LeftShoulder)
        {
            if (leftShoulderLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.RightShoulder)
        {
            if (rightShoulderLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.LeftThigh)
        {
            if (leftThighLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (part == CosmeticPart.RightThigh)
        {
            if (rightThighLists.IsAllUnlocked())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;
    }



    // Check if player unlocked by the help of Currency earned from game
    public bool canUnlockSomething()
    {
        if (skinLists.canUnlockSomething())
        {
            return true;
        }
        if (hairLists.canUnlockSomething())
        {
            return true;
        }
        if (buttLists.canUnlockSomething())
        {
            return true;
        }
        if (wraistLists.canUnlockSomething())
        {
            return true;
        }
        if (ankleLists.canUnlockSomething())
        {
            return true;
        }
        if (leftShoulderLists.canUnlockSomething())
        {
            return true;
        }
        if (rightThighLists.canUnlockSomething())
        {
            return true;
        }
        return false;
    }

    // retuens rate of cosmetics unlocked in scale of 1 to 100

    public int CosmeticCompletionRate()
    {
        // Summed as floats so the ratio below keeps its fraction.
        float totalCosmetic = (float)skinLists.list.Length + (float)hairLists.list.Length +
            (float)buttLists.list.Length + (float)wraistLists.list.Length +
            (float)ankleLists.list.Length + (float)leftShoulderLists.list.Length + 
            (float)rightThighLists.list.Length;
        
        float unlocked = 0;
        unlocked += skinLists.unlockedCount();
        unlocked += hairLists.unlockedCount();
        unlocked += buttLists.unlockedCount();
        unlocked += wraistLists.unlockedCount();
        unlocked += ankleLists.unlockedCount();
        unlocked += leftShoulderLists.unlockedCount();
        unlocked += rightThighLists.unlockedCount();
        return Mathf.CeilToInt((unlocked / totalCosmetic) * 100f);
    }
}
