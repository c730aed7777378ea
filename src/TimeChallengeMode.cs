using UnityEngine;

public class TimeChallengeMode : MonoBehaviour
{


    // Start is called before the first frame update
    void Start()
    {
        // Requires GeneralGameController.instance to exist by this Start.
        GeneralGameController.instance.gameMode = GeneralGameController.GameMode.timeChallenge;
    }
}
