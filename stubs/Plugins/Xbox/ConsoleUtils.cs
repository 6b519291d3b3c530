// Stand-in for the Xbox One plugin's ConsoleUtils: the title's service configuration id, title id
// and sandbox, as the program that runs the game configures them (empty until it does).
namespace ConsoleUtils
{
    public static class ConsoleUtilsManager
    {
        // The host's part: the ids of the title and of the sandbox it runs in
        public static string ServiceConfigId = "";
        public static string TitleId = "";
        public static string Sandbox = "";

        public static string PrimaryServiceConfigId()
        {
            return ServiceConfigId;
        }

        public static string TitleIdHex()
        {
            return TitleId;
        }

        public static string SandboxId()
        {
            return Sandbox;
        }
    }
}
