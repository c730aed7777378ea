/*
 * Keeps a 3×3 block of DotsGrid tiles around the spawned body. When the body spawns it waits a
 * frame, optionally drops a dot under each limb, and creates nine tiles that all share one random
 * seed. TimerBlock then runs every half second while the game is spawning or playing: it converts
 * the body position into a cell index and compares it with the last cell. On a change, tiles
 * already on a target position stay, and the rest are moved to uncovered targets and reinitialised
 * with the same seed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GridSpawner : MonoBehaviour
{
    /// <summary>
    /// One target tile centre; hasGrid marks that an existing tile already sits there.
    /// </summary>
    public class CheckPos
    {
        public Vector3 pos;
        public bool hasGrid;
    }
    public GameObject grid;
    public DifficultyDataBase data;
    /// <summary>
    /// Shared by every tile's GenerateDots and Init call, and drawn anew for each spawned body.
    /// </summary>
    public int seed;
    public List<DotsGrid> gridList = new List<DotsGrid>();
    /// <summary>
    /// Tiles free to move during one update; it is cleared at the end of each pass.
    /// </summary>
    public List<DotsGrid> gridPool = new List<DotsGrid>();

    public bool spawnDot;
    public bool spawnDotUnderLimb;
    public bool spawnMiddleGrid = true;

    public BodyReferences body;
    private bool started;
    private float delayUpdate;
    /// <summary>
    /// Starts at (-1,-1,-1), so the first pass rebuilds unless the computed cell and the body z
    /// match it exactly.
    /// </summary>
    Vector3 oldPos = new Vector3(-1, -1, -1);

    Vector3 charPos, tempPos;
    int x, y;
    /// <summary>
    /// Tile spacing, twice gridSize; for example, gridSize 5 gives 10.
    /// </summary>
    float sizeDouble;
    List<CheckPos> newPos;
    /// <summary>
    /// One cached instance reused by every TimerBlock cycle.
    /// </summary>
    WaitForSeconds delay = new WaitForSeconds(0.5f);

    /// <summary>
    /// Subscribing in Awake catches a body spawned before Start; OnDestroy removes the handler.
    /// </summary>
    private void Awake()
    {
        GameController.OnBodySpawned += GameController_OnBodySpawned;
    }

    private void OnDestroy()
    {
        GameController.OnBodySpawned -= GameController_OnBodySpawned;
    }

    private void GameController_OnBodySpawned(BodyReferences bodyRef)
    {
        body = bodyRef;
        StartCoroutine(DelayInit());
    }

    /// <summary>
    /// The one-frame wait comes before limb positions are read. The loop below creates tiles with
    /// GridID 0 to 8, all seeded alike.
    /// </summary>
    IEnumerator DelayInit()
    {
        yield return new WaitForEndOfFrame();
        if (spawnDotUnderLimb)
        {
            for (int i = 0; i < body.limbs.Length; i++)
            {
                Dot newDot = Instantiate(data.dotPrefab).GetComponent<Dot>();
                newDot.colorID = Random.Range(0, newDot.randomColors.Length);
                newDot.giveRandomColorOnStart = false;
                newDot.transform.localScale = new Vector3(data.dotScale, data.dotScale, data.dotScale);
                newDot.transform.position = body.limbs[i].followScripts.transform.position;
            }
        }
        seed = GetNewSeedInt();
        for (int i = 0; i < 9; i++)
        {
            GameObject gridObject = Instantiate(grid, transform);
            gridObject.name = "Grid " + i.ToString();
            DotsGrid newGrid = gridObject.GetComponent<DotsGrid>();
            gridList.Add(newGrid);
            gridPool.Add(newGrid);
            newGrid.GS = this;
            newGrid.GridID = i;
            newGrid.GenerateDots(seed);
        }
        sizeDouble = (data.gridSize * 2);
        started = true;
        StartCoroutine(TimerBlock());
    }

    /// <summary>
    /// Restarts itself after each delay, and keeps doing so in other game states, where it only
    /// skips the work. Example: with spacing 10, a body at (23, -4) gives cell (2, 0) and centre
    /// (20, 0). RoundToInt sends .5 to the even integer, so 25 gives cell 2.
    /// </summary>
    IEnumerator TimerBlock()
    {
        if (GameController.instance.gameState == GameController.GameState.Spawning || GameController.instance.gameState == GameController.GameState.Playing)
        {
            if (started)
            {
                charPos = body.transform.position;
                x = Mathf.RoundToInt(charPos.x / sizeDouble);
                y = Mathf.RoundToInt(charPos.y / sizeDouble);
                newPos = new List<CheckPos>(9);
                
                // charPos now holds cell indices with the body z, so the comparison is by cell and
                // not by exact position.
                charPos.x = x;
                charPos.y = y;
                if (charPos != oldPos)
                {

                    // Index 0 is the centre cell, then up and clockwise around the eight
                    // neighbours.
                    for (int i = 0; i < 9; i++)
                    {
                        newPos.Add(new CheckPos());
                    }

                    //Add center
                    newPos[0].pos.x = x * (sizeDouble);
                    newPos[0].pos.y = y * (sizeDouble);

                    //Add up
                    newPos[1].pos.x = x * (sizeDouble);
                    newPos[1].pos.y = (y + 1) * (sizeDouble);

                    //Add up-right
                    newPos[2].pos.x = (x + 1) * (sizeDouble);
                    newPos[2].pos.y =( y + 1) * (sizeDouble);

                    //Add right
                    newPos[3].pos.x = (x + 1) * (sizeDouble);
                    newPos[3].pos.y = y * (sizeDouble);

                    //Add down-right
                    newPos[4].pos.x = (x + 1) * (sizeDouble);
                    newPos[4].pos.y = (y - 1) * (sizeDouble);

                    //Add down
                    newPos[5].pos.x = x * (sizeDouble);
                    newPos[5].pos.y = (y - 1) * (sizeDouble);

                    //Add down-left
                    newPos[6].pos.x = (x - 1) * (sizeDouble);
                    newPos[6].pos.y = (y - 1) * (sizeDouble);
                    
                    //Add left
                    newPos[7].pos.x = (x - 1) * (sizeDouble);
                    newPos[7].pos.y = y * (sizeDouble);

                    //Add up-left
                    newPos[8].pos.x = (x - 1) * (sizeDouble);
                    newPos[8].pos.y = (y + 1) * (sizeDouble);

                    // A tile within 0.1 of a target keeps its place and marks that target covered;
                    // all other tiles become reusable.
                    for (int i = 0; i < gridList.Count; i++)
                    {
                        bool keep = false;
                        for (int j = 0; j < newPos.Count; j++)
                        {
                            if (Vector3.Distance(gridList[i].transform.position, newPos[j].pos) < 0.1f)
                            {
                                keep = true;
                                newPos[j].hasGrid = true;
                                break;
                            }
                        }
                        if (!keep)
                        {
                            gridPool.Add(gridList[i]);
                        }
                    }

                    // Each uncovered target takes the first pooled tile, which is moved, reseeded
                    // and deactivated, then reactivated by the loop below.
                    for (int j = 0; j < newPos.Count; j++)
                    {
                        if (!newPos[j].hasGrid)
                        {
                            gridPool[0].transform.position = newPos[j].pos;
                            gridPool[0].Init(seed);
                            gridPool[0].gameObject.SetActive(false);
                            gridPool.RemoveAt(0);
                        }
                    }

                }
                gridPool.Clear();
                for (int i = 0; i < gridList.Count; i++)
                {
                    gridList[i].gameObject.SetActive(true);
                }
                oldPos = charPos;
            }
        }
        yield return delay;
        StartCoroutine(TimerBlock());
    }

    /// <summary>
    /// Scans from the last level to the first and returns the first whose height is at or below the
    /// given height; with ascending heights 0, 50 and 100, a height of 70 returns the level at 50.
    /// A height below every level returns null.
    /// </summary>
    public DifficultyDataBase.Levels FindLevelByHeight(float height)
    {
        for (int i = data.levels.Length; i > 0; i--)
        {
            if (data.levels[i - 1].height <= height)
            {
               
                return data.levels[i - 1];
            }
        }
        return null;
    }

    /// <summary>
    /// The integer Random.Range excludes its maximum, so the results run from -9999999 to 9999998.
    /// </summary>
    public static int GetNewSeedInt()
    {
        return Random.Range(-9999999, 9999999);
    }
}
