/*
 * Builds scene 1's account objects and links them through events. A login success from
 * PlayFabEventsManager triggers both the user-name check and the login-streak check. The name page
 * starts hidden and opens when the game reports dying with no name. Its confirm button stays
 * disabled until SetNamePage raises NameOK. PlayFabReferenceUI is then handed the name input, its
 * placeholder, the streak reward and a hidden leaderboard holder.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Scene 1's online account: the silent login, the name page, the login streak and daily reward.</summary>
    static partial void ClimbAccount()
    {
        Build.Add<AuthenticationManager>(Build.Obj("AuthenticationManager"));
        // The events, details, rewards and cloud-save managers and PlayFabReferenceUI all sit on
        // this one object.
        GameObject playFab = Build.Obj("PlayFab");
        PlayFabEventsManager events = Build.Add<PlayFabEventsManager>(playFab);
        UserDetailsManager details = Build.Add<UserDetailsManager>(playFab);
        RewardsManager rewards = Build.Add<RewardsManager>(playFab);
        Build.Add<CloudSaveManager>(playFab);
        events.OnLoginSuccessEvent.AddListener(details.CheckForUserName);
        events.OnLoginSuccessEvent.AddListener(rewards.CheckLoginStreak);
        // The cooldown on the daily reward button lasts 2 seconds.
        Build.Add<ButtonCoolDown>(Build.Button("DailyReward", Climbing.hud, rewards.CheckDailyReward).gameObject, b => b.coolDownDuration = 2f);

        // The name page: shown when an unnamed climber's run ends; the run is lost once the name is confirmed.
        GameObject page = Build.UI("NamePage", Climbing.canvas, false);
        Build.Label("Title", page.transform, "Choose a name");
        InputField input = Build.Add<InputField>(Build.UI("NameInput", page.transform));
        Text placeholder = Build.OldLabel("Placeholder", input.transform);
        GameObject nameOK = Build.Label("NameOK", page.transform, "Name accepted").gameObject;
        GameObject nameNotOK = Build.Label("NameNotOK", page.transform, "At least 3 characters").gameObject;
        nameOK.SetActive(false);
        nameNotOK.SetActive(false);
        SetNamePage setName = Build.Add<SetNamePage>(page, s => s.inputField = input);
        // Listeners run in the given order: the name change is confirmed, then the page is hidden,
        // and last the game is lost.
        Button confirm = Build.Button("ConfirmName", page.transform, setName.ConfirmNameChange, () => page.SetActive(false), Climbing.game.LoseGame);
        // The button starts disabled, and only the NameOK listener below enables it.
        confirm.interactable = false;
        // Every edit re-runs the check, so the button and the two messages follow the text as it
        // becomes valid or invalid.
        input.onValueChanged.AddListener(_ => setName.CheckNameOK());
        setName.NameOK.AddListener(() => { nameOK.SetActive(true); nameNotOK.SetActive(false); confirm.interactable = true; });
        setName.NameNotOK.AddListener(() => { nameOK.SetActive(false); nameNotOK.SetActive(true); confirm.interactable = false; });
        Climbing.game.OnGameDieingNoName.AddListener(() => page.SetActive(true));

        GameObject streak = Build.UI("LoginStreak", Climbing.canvas, false);
        Build.Add<PlayFabReferenceUI>(playFab, p =>
        {
            p.usernameInput = input;
            p.usernameInputPlaceholder = placeholder;
            p.loginStreakReward = Build.Add<CoinReward>(streak, c => c.amountTxt = Build.Label("Amount", streak.transform));
            p.leaderboardEntries = Build.UI("LeaderboardEntries", Climbing.canvas, false);
        });
    }
}
