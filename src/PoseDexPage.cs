/*
 * When this page is disabled, it clears the notification flag on every pose in the game
 * controller, but only if a tile manager is assigned.
 */
using UnityEngine;

public class PoseDexPage : MonoBehaviour {

    public PoseTileManager poseTileManage;

    private void OnDisable()
    {
        if(poseTileManage != null)
        {
            for(int i =0; i < GeneralGameController.instance.poses.Length; i++)
            {
                GeneralGameController.instance.poses[i].hasNotification = false;
            }
        }
    }


}
