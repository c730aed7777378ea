using UnityEngine;

public static partial class Scenes
{
    /// <summary>The climbing core: the first pin starts a free climb, the hover colour's targets, and the start dots.</summary>
    static partial void ClimbClimbing()
    {
        GameController game = Climbing.game;
        game.FirstInteractionCompleteEvent.AddListener(game.FirstInteractionCheck);
        game.hoverColorTarget = new[] { Build.Image("HoverColor", Climbing.hud).gameObject };
        BodyReferences body = Climbing.bodyPrefab.GetComponent<BodyReferences>();
        body.hoverColorTarget = new[] { body.limbControl.touchIndicator.gameObject };

        // A rung for the feet and one for the hands above the start pose, one of each pair timed.
        Transform start = Build.Obj("StartDots").transform;
        Vector3[] places = { new Vector3(-0.7f, -0.6f), new Vector3(0.7f, -0.6f), new Vector3(-0.5f, 3.6f), new Vector3(0.5f, 3.6f) };
        for (int i = 0; i < places.Length; i++)
        {
            Dot dot = Object.Instantiate(Climbing.dotPrefab, start).GetComponent<Dot>();
            dot.transform.position = places[i];
            dot.giveRandomColorOnStart = false;
            dot.colorID = i;
            dot.lifetime = i % 2 == 0 ? 0 : 4;
        }
    }
}
