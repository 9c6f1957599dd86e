namespace Player
{
    /// <summary>Registers every scene's builder with the engine's SceneManager.</summary>
    public static class Scenes
    {
        public static void RegisterAll()
        {
            StartScenes.Register();
            MenuScenes.Register();
            ReplayScenes.Register();
            VkScenes.Register();
            LevelScenes.Register();
        }
    }
}
