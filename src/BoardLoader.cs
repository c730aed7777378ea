/*
 * Builds an endless vertical run of DotsBoard prefabs. The prefabs are sorted into a 3x3 table by
 * entrance and exit count. Each new board is picked at random from the cell whose entrance count
 * matches the previous board's exit count. Boards are stacked boardsHeight apart, and Update
 * spawns the next one when the player's body comes close to its slot. Each board also gets a time
 * penalty by difficulty band: easy boards first, then medium, then a random mix weighted by the
 * two chance fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardLoader : MonoBehaviour
{
    public DotsBoard[] dotsBoardsPrefabs;
    public int currentLevel;
    public int timeToMinusMedium;
    public int timeToMinusHard;

    public int noOfEasyBoardsFromStart;
    public int noOfMediumBoardsFromEasy;

    public int chanceForEasyToAppearInHard;
    public int chanceForMediumToAppearInHard;

    public float boardsHeight = 15;
    [System.Serializable]
    public class BoardList
    {
        [System.Serializable]
        public class BoardListExits
        {
            public List<DotsBoard> boardList = new List<DotsBoard>();
        }
        public BoardListExits[] sortedEntrances = new BoardListExits[3];
    }

    /// <summary>
    /// Indexed by level id, and GenerateLevel reactivates an existing entry instead of creating a
    /// new one.
    /// </summary>
    private List<DotsBoard> loadedBoards = new List<DotsBoard>();

     [HideInInspector]
    public BoardList[] sortedBoards = new BoardList[3];
    // Start is called before the first frame update
    void Start()
    {
       
        loadedBoards.Clear();
        SortBoardsIntoLists();

        // Level 0 always has one entrance and 1 to 3 exits, because the int form of Random.Range
        // excludes its maximum.
        GenerateLevel(0, 1, Random.Range(1, 4));
    }

    // Update is called once per frame
    void Update()
    {
        // Once a body exists, the next level spawns when its y is within 6 units of
        // currentLevel*boardsHeight; with a height of 15 and currentLevel 2, that means between 24
        // and 36.
        if(GameController.instance.body!=null)
        {
            // generate next level
            if (Mathf.Abs(GameController.instance.body.transform.position.y - currentLevel * (boardsHeight))<6)
            {
                //generate levels
                int numEntrances = 1;
                if(currentLevel!=0)
                numEntrances = loadedBoards[currentLevel - 1].numExits;
                int numExits = Random.Range(1, 4);
                GenerateLevel(currentLevel, numEntrances, numExits);

            }

        }
    }
    public void SortBoardsIntoLists()
    {
        for (int i = 0; i<dotsBoardsPrefabs.Length; i++)
        {
            // Entrance and exit counts map to indices 0 to 2, so every prefab needs counts from 1
            // to 3.
            sortedBoards[dotsBoardsPrefabs[i].numEntrances-1].sortedEntrances[dotsBoardsPrefabs[i].numExits-1].boardList.Add(dotsBoardsPrefabs[i]);
        }
    }
    public void GenerateLevel(int levelID,int entrancesCount,int exitsCount)
    {
        if(loadedBoards.Count>levelID&&loadedBoards[levelID]!=null)
        {
            loadedBoards[levelID].gameObject.SetActive(true);
            return;
        }
        List<DotsBoard> matchingBoards = sortedBoards[entrancesCount-1].sortedEntrances[exitsCount-1].boardList;
        int random = Random.Range(0, matchingBoards.Count);
        Vector3 spawnPos = new Vector3(0, levelID * boardsHeight, 0);
        DotsBoard board = Instantiate(matchingBoards[random], spawnPos, Quaternion.identity, this.transform).GetComponent<DotsBoard>();
        board.loader = this;
        board.thisLevelID = levelID;
        // Time to minus for the board
        board.timeToRemove=CalculateTimeToRemoveForBoard(levelID);
        // apply 
        board.UpdateSlidersTime();
        //Add into loadedLevels
        if (loadedBoards.Count>levelID)
        {
            loadedBoards[levelID]=board;
        }
        else
        loadedBoards.Add(board);
        // currentLevel advances only when a board is newly created, not when an existing one is
        // reactivated.
        StartCoroutine(board.CheckDotCoroutine());
        // count
        currentLevel++;

    }

    /// <summary>
    /// Example with 3 easy boards and 2 medium boards: levels 0-2 get 0, levels 3-4 get
    /// timeToMinusMedium, and level 5 onward are rolled.
    /// </summary>
    int CalculateTimeToRemoveForBoard(int _levelID)
    {
        //default
        int time = 0;

        //first easy boards
        if (_levelID < noOfEasyBoardsFromStart)
            return time;
        //next medium boards
        if (_levelID >= noOfEasyBoardsFromStart && _levelID < noOfMediumBoardsFromEasy + noOfEasyBoardsFromStart)
        {
            time = timeToMinusMedium;

            return time;
        }

        //percentage

        int easy;
        int easyToMedium;
        int easyToMediumToHard;

        easy = chanceForEasyToAppearInHard;

        easyToMedium = chanceForEasyToAppearInHard + chanceForMediumToAppearInHard;
        // The cap keeps the medium band inside 1 to 100 when the two chances add up to more than
        // 100.
        if (easyToMedium > 100)
            easyToMedium = 100;

        easyToMediumToHard = 100;

        // Rolls a number from 1 to 100; with chances of 20 and 30, rolls 1-20 give 0, rolls 21-50
        // give medium, and rolls 51-100 give hard.
        int rand = Random.Range(1, 101);
        if (rand > 0 && rand <= easy)
        {
            time = 0;
        }
        else if (rand > easy && rand <= easyToMedium)
        {
            time = timeToMinusMedium;
        }
        else if (rand > easyToMedium && rand <= easyToMediumToHard)
        {
            time = timeToMinusHard;
        }
        else
        {
            time = timeToMinusHard;
        }

        return time;
    }

  

}
