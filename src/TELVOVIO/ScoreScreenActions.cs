namespace TELVOVIO.Engine
{
    public static class ScoreScreenActions
    {
        // Keeps the run's score as the player's best when higher, then goes back to the menu.
        public static void EndGame(long p_score)
        {
            AccountManager.UserAccount account = Singleton<AccountManager>.Instance.userAccount;
            if (p_score > account.bestScore)
            {
                account.bestScore = p_score;
            }
            SceneLoader.LoadSceneAsync(MenuParameters.Get().menuSceneName, null);
        }
    }
}
