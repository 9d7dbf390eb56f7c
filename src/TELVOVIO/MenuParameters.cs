/*
 * Lazily creates one shared instance; its public menuSceneName field can be changed for every
 * caller.
 */
namespace TELVOVIO.Engine
{
    // Settings of the game's menu.
    public class MenuParameters
    {
        private static MenuParameters s_instance;

        public string menuSceneName = "DodoMenu";

        public static MenuParameters Get()
        {
            if (s_instance == null)
            {
                s_instance = new MenuParameters();
            }
            return s_instance;
        }
    }
}
