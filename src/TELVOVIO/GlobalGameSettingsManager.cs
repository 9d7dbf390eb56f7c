namespace TELVOVIO.Engine
{
    // Player settings shared by every game: sound effects, music and booster descriptions.
    public class GlobalGameSettingsManager : Singleton<GlobalGameSettingsManager>
    {
        public bool m_enableSoundEffects = true;
        public bool m_enableMusic = true;
        public bool m_displayBoosterDescription = true;
    }
}
