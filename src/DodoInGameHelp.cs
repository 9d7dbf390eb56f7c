/*
 * Shows two timed in-game help pop-ups, one about jumps and one about lives, each with a grow-in
 * background and a label. Start reads per-account flags from ObscuredPrefs (missing keys count as
 * true), combines them with the global description setting and the Jump and Life booster
 * selection, and picks label texts. ShowJumpsHelp and ShowLifesHelp open a pop-up only when its
 * flags allow, and schedule its hide five seconds later. DisableHelp stores false for the flags so
 * that later calls to Start turn the pop-ups off.
 */
using UnityEngine;
using System;
using TELVOVIO;
using TELVOVIO.Engine;
using CodeStage.AntiCheat.ObscuredTypes;

public class DodoInGameHelp : DodoGameScript
{
    [System.Serializable]
    public class LocalizationKeys
    {
        [LocalizationKey]
        public string DodoInGameHelpJumps = "DodoInGameHelpJumps";
        [LocalizationKey]
        public string DodoInGameHelpJumpsUnlimited = "DodoInGameHelpJumpsUnlimited";
        [LocalizationKey]
        public string DodoInGameHelpLives = "DodoInGameHelpLives";
        [LocalizationKey]
        public string DodoInGameHelpLivesBooster = "DodoInGameHelpLivesBooster";
    }
    public LocalizationKeys localizationKeys;

    [Serializable]
    public class DodoBoosterTutorialPopUp
    {
        public GameObject m_gameObject;
        public UITweener m_backgroundTweener;
        public UILabel m_label;

        public void Init()
        {
            m_gameObject.SetActive(false);
            // Y scale 0 collapses the background vertically, which matches the start of the
            // forward tween that Show plays.
            m_backgroundTweener.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
            m_label.gameObject.SetActive(false);
        }

        public void Show()
        {
            // The label appears only after the background finishes growing; oneShot keeps the
            // callbacks from piling up on the shared tweener across repeated shows.
            EventDelegate callback = new EventDelegate(() =>
            {
                m_label.gameObject.SetActive(true);
            });
            callback.oneShot = true; // Remove the callback once executed

            m_gameObject.SetActive(true);
            m_backgroundTweener.AddOnFinished(callback);
            m_backgroundTweener.ResetToAbsoluteBeginning();
            m_backgroundTweener.PlayForward();
        }

        public void Hide()
        {
            EventDelegate callback = new EventDelegate(() =>
            {
                m_gameObject.SetActive(false);
            });
            callback.oneShot = true; // Remove the callback once executed

            // The label is hidden at once, before the shrink starts, and the whole object is
            // deactivated only once the reverse tween ends.
            m_label.gameObject.SetActive(false);
            m_backgroundTweener.AddOnFinished(callback);
            m_backgroundTweener.ResetToAbsoluteEnd();
            m_backgroundTweener.PlayReverse();
        }
    }

    public DodoBoosterTutorialPopUp m_jumpPopUp;
    public DodoBoosterTutorialPopUp m_livesPopUp;

    bool m_showPopup;
    bool m_showJumpPopup;
    bool m_showLivesPopup;
    /// <summary>
    /// Each key is prefixed with the account's gamerID, so every account on the device keeps its
    /// own flags.
    /// </summary>
    ObscuredString m_playerPrefKey = "DodoInGameHelp";
    ObscuredString m_playerPrefKeyFirstJumpBooster = "DodoFirstJumpBooster";
    ObscuredString m_playerPrefKeyFirstLifeBooster = "DodoFirstLifeBooster";

    void Start()
    {
        m_jumpPopUp.Init();
        m_livesPopUp.Init();
        // General help needs both the stored flag (true when never saved) and the global display
        // setting.
        m_showPopup = ObscuredPrefs.GetBool(Singleton<AccountManager>.Instance.userAccount.gamerID + m_playerPrefKey, true) && Singleton<GlobalGameSettingsManager>.Instance.m_displayBoosterDescription;
        m_showJumpPopup = Singleton<BoosterManager>.Instance.IsSelected("Jump") && ObscuredPrefs.GetBool(Singleton<AccountManager>.Instance.userAccount.gamerID + m_playerPrefKeyFirstJumpBooster, true);
        m_showLivesPopup = Singleton<BoosterManager>.Instance.IsSelected("Life") && ObscuredPrefs.GetBool(Singleton<AccountManager>.Instance.userAccount.gamerID + m_playerPrefKeyFirstLifeBooster, true);

        // When no pop-up can show, the label texts are left as they are, since neither Show method
        // will pass its check.
        if (!m_showPopup && !m_showJumpPopup && !m_showLivesPopup)
            return;

        if (Singleton<BoosterManager>.Instance.IsSelected("Jump"))
            m_jumpPopUp.m_label.text = LocalizationManager.Get(localizationKeys.DodoInGameHelpJumpsUnlimited);
        else
            m_jumpPopUp.m_label.text = LocalizationManager.Get(localizationKeys.DodoInGameHelpJumps);

        if (Singleton<BoosterManager>.Instance.IsSelected("Life"))
            m_livesPopUp.m_label.text = LocalizationManager.Get(localizationKeys.DodoInGameHelpLivesBooster);
        else
            m_livesPopUp.m_label.text = LocalizationManager.Get(localizationKeys.DodoInGameHelpLives);
    }

    public void ShowJumpsHelp()
    {
        // Either the general help flag or this booster's first-use flag is enough to show the
        // pop-up.
        if (!m_showJumpPopup && !m_showPopup)
            return;

        m_jumpPopUp.Show();
        // Invoke finds the method by its name string, so renaming HideJumpsHelp without changing
        // this string stops the automatic hide.
        Invoke("HideJumpsHelp", 5.0f);
    }

    public void HideJumpsHelp()
    {
        m_jumpPopUp.Hide();
    }

    public void ShowLifesHelp()
    {
        if (!m_showLivesPopup && !m_showPopup)
            return;

        m_livesPopUp.Show();
        Invoke("HideLifesHelp", 5.0f);
    }

    public void HideLifesHelp()
    {
        m_livesPopUp.Hide();
    }

    /// <summary>
    /// First-use flags are cleared only for boosters selected right now, and the general flag is
    /// always cleared. Save writes the values to storage.
    /// </summary>
    public void DisableHelp()
    {
        if (Singleton<BoosterManager>.Instance.IsSelected("Jump"))
            ObscuredPrefs.SetBool(Singleton<AccountManager>.Instance.userAccount.gamerID + m_playerPrefKeyFirstJumpBooster, false);

        if (Singleton<BoosterManager>.Instance.IsSelected("Life"))
            ObscuredPrefs.SetBool(Singleton<AccountManager>.Instance.userAccount.gamerID + m_playerPrefKeyFirstLifeBooster, false);

        ObscuredPrefs.SetBool(Singleton<AccountManager>.Instance.userAccount.gamerID + m_playerPrefKey, false);
        ObscuredPrefs.Save();
    }
}
