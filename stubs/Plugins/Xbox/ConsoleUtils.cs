// Stand-in for the Xbox One plugin's ConsoleUtils: no service configuration, title or sandbox is set
// for this program, so each id is empty.
namespace ConsoleUtils
{
    public static class ConsoleUtilsManager
    {
        public static string PrimaryServiceConfigId()
        {
            return "";
        }

        public static string TitleIdHex()
        {
            return "";
        }

        public static string SandboxId()
        {
            return "";
        }
    }
}
