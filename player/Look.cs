/*
 * Turns the current game state into plain text. A header line gives the scene, time and game
 * state. Then come the active panels of every root Canvas with their texts, buttons, toggles and
 * partly filled images, and then every sound object. When the climber is active, the text adds
 * each limb's position and grip, what is worn, and the dots, coins and special objects within four
 * world units of it. Positions are printed in world units and, through the main camera, as the
 * screen pixel a down or up command would need.
 */
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The screen as text: the active panels with their texts and part-filled bars, the climber's limbs and the dots, coins and special objects near them.</summary>
public static class Look
{
    const float DotsRadius = 4f;

    public static string Screen()
    {
        StringBuilder s = new StringBuilder();
        s.Append("scene ").Append(SceneManager.GetActiveScene().buildIndex).Append(", t=").Append(Time.time.ToString("F1")).Append(" s");
        if (GameController.instance != null)
        {
            s.Append(", ").Append(GameController.instance.gameState);
        }
        s.AppendLine();
        // Only root objects named Canvas count, and only their direct children are printed as
        // panels.
        foreach (GameObject canvas in Object.FindObjectsOfType<Transform>().Where(t => t.parent == null && t.name == "Canvas").Select(t => t.gameObject))
        {
            foreach (Transform panel in canvas.transform)
            {
                if (panel.gameObject.activeInHierarchy)
                {
                    s.Append("[").Append(panel.name).Append("]");
                    // GetComponentsInChildren skips inactive children, so hidden parts of an
                    // active panel print nothing.
                    foreach (Component c in panel.GetComponentsInChildren<Component>())
                    {
                        // One text per component. Text fields print as they are, buttons as <name>
                        // and toggles as <name on> or <name off>. Images print only when partly
                        // filled, so Bar with a fill of 0.25 prints Bar 25%.
                        string text = c is TMP_Text tmp ? tmp.text : c is Text t ? t.text : c is Button ? "<" + c.name + ">" : c is Toggle tg ? "<" + c.name + (tg.isOn ? " on>" : " off>")
                            : c is Image im && im.fillAmount < 1f ? c.name + " " + (im.fillAmount * 100).ToString("F0") + "%" : null;
                        if (!string.IsNullOrEmpty(text))
                        {
                            s.Append(' ').Append(text);
                        }
                    }
                    s.AppendLine();
                }
            }
        }
        foreach (SfxObject sound in Object.FindObjectsOfType<SfxObject>())
        {
            s.Append("sound ").Append(sound.name).Append(' ').Append(sound.currentState).Append(sound.AS.isPlaying ? " playing" : " stopped")
                .Append(" volume ").Append(sound.AS.volume.ToString("F2")).AppendLine();
        }
        BodyReferences body = GameController.instance != null ? GameController.instance.body : null;
        if (body != null && body.gameObject.activeInHierarchy)
        {
            s.Append("climber at ").Append(Screen(body.transform.position)).AppendLine();
            foreach (BodyReferences.Limb limb in body.limbs)
            {
                FollowTarget hand = limb.followScripts;
                // "held" means limbControl is currently moving this limb; otherwise the pin
                // decides between pinned and loose.
                string state = body.limbControl.limb == hand ? "held" : hand.pin.enabled ? "pinned" : "loose";
                s.Append("  ").Append(limb.name).Append(' ').Append(Screen(hand.transform.position)).Append(' ').Append(state);
                if (hand.pinnedDot != null)
                {
                    s.Append(" on dot ").Append(Screen(hand.pinnedDot.transform.position));
                }
                s.AppendLine();
            }
            // Only layer-0 accessories with an array are read, each giving the name at its current
            // index.
            string[] worn = body.GetComponentsInChildren<Accessories>().Where(a => a.thisLayer == 0 && a.cosArrayLayered != null)
                .Select(a => a.cosArrayLayered[a.index].name.Trim()).ToArray();
            if (worn.Length > 0)
            {
                s.Append("  wears ").Append(string.Join(", ", worn)).AppendLine();
            }
            foreach (Dot dot in Object.FindObjectsOfType<Dot>().Where(d => Vector2.Distance(d.transform.position, body.transform.position) < DotsRadius)
                .OrderByDescending(d => d.transform.position.y))
            {
                s.Append("  dot ").Append(Screen(dot.transform.position)).Append(" colour ").Append(dot.colorID);
                if (dot.lifetime > 0)
                {
                    // The time left is derived from the fill, the lifetime and a factor of 3, so a
                    // fill of 0.5 with lifetime 2 prints 3.0 s.
                    s.Append(" lifetime ").Append(dot.lifetime).Append(" left ").Append((dot.fill.fillAmount * dot.lifetime * 3f).ToString("F1")).Append(" s");
                }
                if (!dot.isInteractable)
                {
                    s.Append(" cooling down");
                }
                if (dot.comboText != null && dot.comboText.gameObject.activeInHierarchy)
                {
                    s.Append(" combo ").Append(dot.comboText.text);
                }
                s.AppendLine();
            }
            foreach (Collectables coin in Object.FindObjectsOfType<Collectables>().Where(c => Vector2.Distance(c.transform.position, body.transform.position) < DotsRadius))
            {
                s.Append("  coin ").Append(Screen(coin.transform.position)).AppendLine();
            }
            foreach (SpecialObject special in Object.FindObjectsOfType<SpecialObject>().Where(o => Vector2.Distance(o.transform.position, body.transform.position) < DotsRadius))
            {
                // A special object is named by its first active content, lower-cased.
                s.Append("  ").Append(special.contents.First(c => c.activeSelf).name.ToLower()).Append(' ').Append(Screen(special.transform.position)).AppendLine();
            }
        }
        // TrimEnd drops the final line break.
        return s.ToString().TrimEnd();
    }

    /// <summary>A world point with the screen pixel a touch would use to reach it.</summary>
    static string Screen(Vector3 world)
    {
        // Camera.main finds the camera tagged MainCamera; without one, only the world point is
        // printed.
        Camera cam = Camera.main;
        string at = "(" + world.x.ToString("F2") + ", " + world.y.ToString("F2") + ")";
        if (cam == null)
        {
            return at;
        }
        Vector3 p = cam.WorldToScreenPoint(world);
        // Pixels are rounded to whole numbers, so a point at the centre of the camera's view on a
        // 1080 x 1920 screen gives px 540 960.
        return at + " px " + Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
    }
}
