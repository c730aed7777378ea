/*
 * Fills one grid cell of the play area with dots, collectables and pooled special objects, placing
 * them by seeded random tries that reject spots overlapping the whatIsDot layer. GenerateDots
 * builds a fixed stock of 20 dots and 30 collectables; for preDesigned grids, Start instead
 * gathers the children already under the parents. Init derives a per-cell seed from the passed
 * seed and the rounded position, sets the start or height marker, and calls Reset. Reset hides
 * everything and reactivates as many items as the level found for this height asks for, reusing
 * the same objects each time.
 */
using System.Collections.Generic;
using UnityEngine;
using uDebug = UnityEngine.Debug;
using TMPro;
using Sirenix.OdinInspector;


public class DotsGrid : MonoBehaviour
{
    BodyReferences body;

    public int GridID;
    /// <summary>
    /// When set, Start fills the lists from the existing children of dotParent and
    /// collectableParent instead of relying on GenerateDots.
    /// </summary>
    public bool preDesigned;
    public GridSpawner GS;
    public DifficultyDataBase.Levels currentLevel;
    public LayerMask whatIsDot;
    public GameObject startLine;
    public GameObject heightLine;
    public TextMeshPro heightTxt;

    /// <summary>
    /// Reset indexes these lists from 0 up to the level's densities, so they must hold at least
    /// that many entries.
    /// </summary>
    List<Transform> dotsList = new List<Transform>();
    List<Transform> collectableList = new List<Transform>();
    /// <summary>
    /// Pooled objects activated by the last Reset, kept so the next Reset can deactivate them.
    /// </summary>
    List<GameObject> specialObjects = new List<GameObject>();
    public Transform dotParent;
    public Transform collectableParent;
    /// <summary>
    /// Seed last derived by Init for this cell's position.
    /// </summary>
    public int gridSeed = 0;
    

    [ButtonAttribute(ButtonSizes.Small), PropertyTooltip("Init")]
    public void InitWithoutParameter() {

        //delete child
        for (int i = dotParent.childCount - 1; i >= 0; i--)
        {
            // Immediate for editor code, since it's not playtime.
            DestroyImmediate(dotParent.GetChild(i).gameObject);
        }
        // Walks the children from the last index down because DestroyImmediate removes each one at
        // once, which would shift later indices in a forward loop.
        for (int i = collectableParent.childCount - 1; i >= 0; i--)
        {
            // Immediate for editor code, since it's not playtime.
            DestroyImmediate(collectableParent.GetChild(i).gameObject);
        }
        // Drops references to the destroyed children before GenerateDots refills the lists.
        dotsList.Clear();
        collectableList.Clear();

        // The same seed drives both generation and layout, so rebuilding with a given seed repeats
        // the result.
        int newSeed = GridSpawner.GetNewSeedInt();
        GenerateDots(newSeed);
        Init(newSeed);
    }
    

    void Start()
    {
        body = GS.body;
        if (preDesigned)
        {
            dotsList.Clear();
            collectableList.Clear();

            // Dots are gathered only when the spawner spawns dots; collectables are always
            // gathered.
            if (GS.spawnDot)
            {
                for (int i = 0; i < dotParent.childCount; i++)
                {
                    dotsList.Add(dotParent.GetChild(i));
                }
            }
            
            for (int i = 0; i < collectableParent.childCount; i++)
            {
                collectableList.Add(collectableParent.GetChild(i));
            }
        }
    }
    public void Init(int seed)
    {
        // Skipped only for the cell at x=0, y=0, unless spawnMiddleGrid is set; that cell instead
        // hides all of its dots and collectables.
        if (transform.position.x != 0 || transform.position.y != 0 || GS.spawnMiddleGrid)
        {
            // Example: seed 500 at position (2.4, 30) gives 500 + 2*1000 + 30 = 2530.
            int newSeed = seed + Mathf.RoundToInt(transform.position.x)*1000 + Mathf.RoundToInt(transform.position.y);
            gridSeed = newSeed;

            startLine.SetActive(false);
            heightLine.SetActive(false);
            if (GS.spawnDot)
            {
                // The row at y=0 shows the start line. Other rows show the height line only when
                // their y exactly equals one of the configured heights, and label it with that
                // height.
                if (transform.position.y == 0)
                {
                    
                    startLine.SetActive(true);
                }
                else
                {
                    float markerHeight = FindLevelByHeight(transform.position.y);
                    if (markerHeight != -1)
                    {
                        heightLine.SetActive(true);
                        heightTxt.text = markerHeight.ToString();
                    }
                }
            }

            Reset(newSeed);
        }
        else
        {
            if (GS.spawnDot)
            {
                for (int i = 0; i < dotsList.Count; i++)
                {
                    dotsList[i].gameObject.SetActive(false);
                }
            }
           
            for (int i = 0; i < collectableList.Count; i++)
            {
                collectableList[i].gameObject.SetActive(false);
            }
        }
        
        
    }
    
    [Sirenix.OdinInspector.ButtonAttribute(ButtonSizes.Small)]
    public void GenerateDots(int newSeed)
    {
        // ADD DOTS
        Random.InitState(newSeed);
        if (GS.spawnDot) { 
            for (int i = 0; i < 20; i++)
            {
                // Instantiated under the grid, then reparented to dotParent.
                GameObject dot = GameObject.Instantiate(GS.data.dotPrefab, transform);
                Dot newDot = dot.GetComponent<Dot>();
                // Integer Random.Range excludes the maximum, giving 0 to Length-1.
                newDot.colorID = Random.Range(0, newDot.randomColors.Length);
                newDot.giveRandomColorOnStart = false;
                dot.transform.localScale = new Vector3(GS.data.dotScale, GS.data.dotScale, GS.data.dotScale);
                dotsList.Add(dot.transform);
                dot.transform.parent = dotParent;
            }
        }
        // ADD COLLECTABLES
        for (int i = 0; i < 30; i++)
        {
            // Returns -1 when the weights list is empty or every weight is zero.
            int id = PickRandomCollectableIDBySpawnWeight();

            if (id != -1)
            {
                GameObject collectable = GameObject.Instantiate(GS.data.collectables[id], collectableParent);
                collectableList.Add(collectable.transform);
                // Reset later uses typeID to look up this collectable's spacing.
                collectable.GetComponent<Collectables>().typeID = id;

            }
            else
            {
                uDebug.LogError("ERROR");
            }
        }
    }
    public void Reset(int newSeed)
    {
        // Reseeding here makes the layout repeat for the same cell seed.
        Random.InitState(newSeed);
            //SPAWN SPECIAL OBJECTS
        if (GS.spawnDot) { 
            for (int i = 0; i < specialObjects.Count; i++)
            {
                specialObjects[i].SetActive(false);
            }
            specialObjects.Clear();

            //RESET DOTS
            for (int i = 0; i < dotsList.Count; i++)
            {
                dotsList[i].gameObject.SetActive(false);
            }
        }

        for (int i = 0; i < collectableList.Count; i++)
        {
            collectableList[i].gameObject.SetActive(false);
        }

        // If no level matches this height, everything stays hidden.
        currentLevel = GS.FindLevelByHeight(transform.position.y);

        if (currentLevel != null) { 

            if (GS.spawnDot) { 

            for (int i = 0; i < currentLevel.specialObjects.Length; i++)
                {
                    // Adding 1 makes maxDensity inclusive: min 1 and max 3 gives 1, 2 or 3
                    // objects.
                    int count = Random.Range(currentLevel.specialObjects[i].minDensity, currentLevel.specialObjects[i].maxDensity+1);
                
                
                    for (int j = 0; j < count; j++)
                    {

                        bool foundFreeSpot = false;
                        int maxLoop = 100;
                        GameObject specialObject = null;
                    
               
                        // When the pool returns null, that object is skipped without retrying.
                        specialObject = PoolingManager.instance.Poolers[currentLevel.specialObjects[i].poolerID].GetPooledObject();
                        if (specialObject != null)
                        {
                            SpecialObject specialObjectScript = specialObject.GetComponent<SpecialObject>();
                            float spacing = specialObjectScript.spacing;
                            specialObjectScript.ShowRandomContent(newSeed);
                            while (!foundFreeSpot && maxLoop > 0)
                            {
                                maxLoop--;
                                // Each coordinate falls within plus or minus (gridSize - padding)
                                // of the cell position; with gridSize 5 and padding 1, that is -4
                                // to 4.
                                float x = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                                float y = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                                specialObject.transform.position = transform.position + new Vector3(x, y, 0);
                                // Deactivating the object while testing keeps its own collider out
                                // of the overlap check.
                                specialObject.SetActive(false);

                                // Any collider on the whatIsDot layer within spacing rejects the
                                // spot. After 100 rejected tries the object stays inactive and is
                                // not tracked.
                                Collider2D colInRange = Physics2D.OverlapCircle(specialObject.transform.position, spacing, whatIsDot);
                                if (colInRange == null)
                                {
                                    
                                    foundFreeSpot = true;
                                    specialObjects.Add(specialObject);
                                    specialObject.SetActive(true);
                                }
                            
                            }

                            if (!foundFreeSpot)
                            {

                                uDebug.Log("INFINITE LOOP  specialObjects");
                                specialObject.SetActive(false);
                            }
                        }

                    }
                
                }
            
                // SET DOTS
                for (int i = 0; i < currentLevel.dotsDensity; i++)
                {

                    // Each dot gets up to 100 tries. Dots placed earlier in this loop are already
                    // active, so later ones avoid them. dotsDensity must not exceed
                    // dotsList.Count.
                    bool foundFreeSpot = false;

                    int maxLoop = 100;
                    while (!foundFreeSpot && maxLoop > 0)
                    {
                        maxLoop--;
                        float x = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                        float y = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                        dotsList[i].localPosition = new Vector3(x, y, 0);

                        Collider2D colInRange = Physics2D.OverlapCircle(dotsList[i].position, currentLevel.dotSpacing, whatIsDot);
                        if (colInRange == null)
                        {
                            foundFreeSpot = true;
                            dotsList[i].gameObject.SetActive(true);

                            // Integer Range gives 1 to 99. With hasLifeTimeChance at 30, values 1
                            // to 30 get a lifetime, which is 30 of 99 outcomes.
                            int chanceToHaveLifetime = Random.Range(1, 100);

                            Dot d = dotsList[i].GetComponent<Dot>();

                            if (chanceToHaveLifetime <= currentLevel.hasLifeTimeChance)
                            {
                                d.SetTime(Random.Range(currentLevel.minDotLifetime, currentLevel.maxDotLifetime));
                            }
                            else
                            {
                                d.SetTime(-1);
                            }

                            // Called after SetTime, so the dot resets with its new time in place.
                            d.Reset();

                        }

                    }
                    if (maxLoop <= 0)
                    {
                        uDebug.Log("INFINITE LOOP");
                    }

                }
            }


            
            //SET COLLECTABLES

            for (int i = 0; i < currentLevel.collectableDensity; i++)
            {

                bool foundFreeSpot = false;

                int maxLoop = 100;

                // typeID indexes collectableSpacing, so that array must cover every collectable
                // type. collectableDensity must not exceed collectableList.Count.
                int typeID = collectableList[i].GetComponent<Collectables>().typeID;

                float spacing = currentLevel.collectableSpacing[typeID];

                while (!foundFreeSpot && maxLoop > 0)
                {
                    maxLoop--;
                    float x = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                    float y = Random.Range(-GS.data.gridSize + GS.data.padding, GS.data.gridSize - GS.data.padding);
                    collectableList[i].localPosition = new Vector3(x, y, 0);

                    // Collectables test against the same whatIsDot layer. One that finds no free
                    // spot in 100 tries stays hidden.
                    Collider2D colInRange = Physics2D.OverlapCircle(collectableList[i].position, spacing, whatIsDot);
                    if (colInRange == null)
                    {
                        foundFreeSpot = true;
                        collectableList[i].gameObject.SetActive(true);
                    }

                }

            }
        }
    }
    int PickRandomCollectableIDBySpawnWeight()
    {
        int totalWeight = 0;

        for (int i = 0; i < GS.data.collectableChanceWeight.Length; i++)
        {
            totalWeight += GS.data.collectableChanceWeight[i];
        }

        // Example: weights [5, 3, 2] give a total of 10 and a pick from 0 to 9. A pick of 6 passes
        // the first slot (6 < 5 fails), then lands in the second (6 < 8), so it returns 1.
        int pick = Random.Range(0, totalWeight);

        int currentWeight = 0;

        for (int i = 0; i < GS.data.collectableChanceWeight.Length; i++)
        {
            if (pick < currentWeight + GS.data.collectableChanceWeight[i])
            {
                return i;
            }
            else {
                currentWeight += GS.data.collectableChanceWeight[i];
            }

        }

        return -1;
    }
    public float FindLevelByHeight(float h)
    {
        // Uses exact float equality and returns the matched value itself, so a y value that only
        // nearly matches a height gets -1.
        for (int i = GS.data.height.Length-1; i >= 0; i--)
        {
            if (GS.data.height[i] == h)
            {
                return GS.data.height[i];
            }
        }

        return -1;
    }

}
