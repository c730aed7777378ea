using UnityEngine;

/// <summary>
/// Watches for the body and limbs to stand in the level's stored end pose, each stored joint within
/// allowedDistance of its place; that completes the challenge level.
/// </summary>
public class EndPoseDetection : MonoBehaviour
{
    public StoreEndPose storedEndPosFile;
    public float allowedDistance = 0.5f;

    void Update()
    {
        if (GameController.instance.gameState == GameController.GameState.Playing && InEndPose())
        {
            ChallengeLevelController.instance.StoreHighScore();
            GameController.instance.SetGameEnd();
            ChallengeLevelController.instance.NextLevel();
        }
    }

    /// <summary>
    /// The slots follow StoreEndPose: 0 body, 1 ArmLeft, 2 ArmRight, 3 LegRight, 4 LegLeft. The
    /// body's own position is stored; for a limb, the world positions of its children.
    /// </summary>
    bool InEndPose()
    {
        BodyReferences body = GameController.instance.body;
        Transform[] parts = { body.transform, body.limbs[0].parent, body.limbs[1].parent, body.limbs[3].parent, body.limbs[2].parent };

        for (int i = 0; i < storedEndPosFile.targets.Length; i++)
        {
            for (int j = 0; j < storedEndPosFile.targets[i].pos.Count; j++)
            {
                Vector3 current = i == 0 ? parts[0].position : parts[i].GetChild(j).position;
                if (Vector3.Distance(current, storedEndPosFile.targets[i].pos[j]) > allowedDistance)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
