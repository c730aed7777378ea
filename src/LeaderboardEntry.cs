/*
 * Holds the references for one leaderboard row: two images, colour pairs for the local player and
 * others, rank, name and score texts, and a CharacterUI.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LeaderboardEntry : MonoBehaviour {

    //have one prefab entry for this.
    public Image backgroundColor;
    public Image nameEntryColor;

    public Color yourEntryColour;
    public Color yourEntryNameSectionColour;

    public Color otherPlayerEntryColour;
    public Color otherPlayerNameSectionEntryColour;

    public Text entryNumber;
    public TextMeshProUGUI entryPlayerName;
    public TextMeshProUGUI entryScore;

    public CharacterUI characterUI;


}
