/*
 * Editor tool that fills a board with randomly placed prefabs and then gives its dots random
 * colours and timers. Generate clears spawnParent and, for each entry in objectsToBePlaced, places
 * a random number of prefabs. For each one it tries random positions until no collider on the
 * whatIsDot layer lies within the entry's spacing. Entries are placed in array order, so larger
 * objects listed first get the free space. Any object that never found room is deleted, and
 * SetRandomTimerColor finishes the pass. The borders are switched off when play starts.
 */
using UnityEngine;
using Sirenix.OdinInspector;
public class BoardsGenerator : MonoBehaviour
{
    [System.Serializable]
    public class PlaceObjects
    {
        public GameObject[] prefabs;
        public bool useRandomRotation;

        public int minCount;
        public int maxCount;
        public float spacing;
    }

    [Title(title: "Type of things to be placed", subtitle: "Please populate the array in decending order of size,i.e. big object first", titleAlignment: TitleAlignments.Left, horizontalLine: true, boldTitle: true)]
    public PlaceObjects[] objectsToBePlaced;

    [Header("Layer for detecting overlapping objects")]
    public LayerMask whatIsDot;
    [Header("Place ranges")]
    public Transform spawnParent;
    [Title(title: "Borders will be deactivated in game", subtitle: "These are here so that generating big objects dont spawn over the edge", titleAlignment: TitleAlignments.Left, horizontalLine: true, boldTitle: true)]
    public GameObject[] borders;
    public Vector2 heightRange = new Vector2(0, 15);
    public Vector2 widthRange = new Vector2(-9, 9);
    [Header("Dot settings")]
    public int dotsTimerRangeMin = 4;
    public int dotsTimerRangeMax = 10;
    /// <summary>
    /// A percentage, compared against a roll from 1 to 99.
    /// </summary>
    public float dotsChangeToHaveLifeTime = 80;

    void Start()
    {
        foreach (GameObject border in borders)
        {
            border.SetActive(false);
        }
    }

    [Button(ButtonSizes.Small)]
    public void DeleteAll()
    {
        // Counts down so that removing children does not shift the ones still to visit;
        // DestroyImmediate is used because this also runs from an editor button outside play.
        for (int i = spawnParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(spawnParent.GetChild(i).gameObject);
        }
    }

    [Button(ButtonSizes.Small)]
    public void Generate()
    {
        DeleteAll();
        for (int i = 0; i < objectsToBePlaced.Length; i++)
        {
            // The int form of Random.Range excludes its maximum, so a minCount of 2 and a maxCount
            // of 5 give 2 to 4 objects.
            int rand = Random.Range(objectsToBePlaced[i].minCount, objectsToBePlaced[i].maxCount);
            SpawnObj(objectsToBePlaced[i].prefabs, rand, objectsToBePlaced[i].spacing, objectsToBePlaced[i].useRandomRotation);
        }
        // remove any spawned child that is inactive
        for (int i = spawnParent.childCount - 1; i >= 0; i--)
        {
            if (!spawnParent.GetChild(i).gameObject.activeSelf)
            {
                DestroyImmediate(spawnParent.GetChild(i).gameObject);
            }
        }
        SetRandomTimerColor();
    }

    public void SetRandomTimerColor()
    {
        Dot[] dotsOnBoard = GetComponentsInChildren<Dot>();
        for (int i = 0; i < dotsOnBoard.Length; i++)
        {
            // The flag is switched on only while DisplayColour and Reset run and is switched off
            // again afterwards.
            dotsOnBoard[i].giveRandomColorOnStart = true;

            dotsOnBoard[i].DisplayColour();

            // With dotsChangeToHaveLifeTime at 80, rolls 1-80 get a time from dotsTimerRangeMin to
            // dotsTimerRangeMax-1, and rolls 81-99 get -1.
            int rand = Random.Range(1, 100);
            if (rand <= dotsChangeToHaveLifeTime)
            {
                dotsOnBoard[i].SetTime(Random.Range(dotsTimerRangeMin, dotsTimerRangeMax));
            }
            else
            {
                dotsOnBoard[i].SetTime(-1);
            }
            dotsOnBoard[i].Reset();
            dotsOnBoard[i].giveRandomColorOnStart = false;
        }
    }

    public void SpawnObj(GameObject[] prefabArray, int count, float spacing, bool useRandomRot)
    {
        for (int i = 0; i < count; i++)
        {
            // loooping till get valid place
            GameObject tempPref = Instantiate(prefabArray[Random.Range(0, prefabArray.Length)], spawnParent);
            bool found = false;
            // Limits the search to 100 positions per object.
            int watchdog = 100;
            while (!found && watchdog > 0)
            {
                // The object stays inactive during the test so its own collider is not picked up
                // by the overlap check.
                tempPref.SetActive(false);
                float x = Random.Range(widthRange.x, widthRange.y);
                float y = Random.Range(heightRange.x, heightRange.y);

                tempPref.transform.localPosition = new Vector3(x, y, 0);


                if (useRandomRot)
                {
                    tempPref.transform.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
                }

                if (Physics2D.OverlapCircle(tempPref.transform.position, spacing, whatIsDot) == null)
                {
                    found = true;
                    tempPref.SetActive(true);
                }

                watchdog--;
            }
            if (!found)
            {
                Debug.Log("INFINITE LOOP  specialObjects");
                // Left inactive so that Generate's cleanup deletes it.
                tempPref.SetActive(false);
            }
        }
    }
}
