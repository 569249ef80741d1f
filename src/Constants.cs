/*
 * Names the launcher and game executables and the argument the game is started with.
 */
namespace Updater
{
    public static class Constants
    {
        public const string LAUNCHER_NAME = "BlockStarPlanet_Launcher.exe";
        public const string GAME_NAME = "BlockStarPlanet.exe";
		
		public const string GAME_ARGUMENT = "SecretThingOmgSoHardToGuess";
    }
}
