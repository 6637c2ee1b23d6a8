// Stand-in for the change-notification updater TelriVo.Update.UpdateProgram (outside code that
// listens to the head office's message broker, not to be had here). It connects to no broker, so
// the Rabbit* flags it would write to t_bi_parameter keep their defaults.
namespace TelriVo.Update
{
    public static class UpdateProgram
    {
        public static void Start(int appType, string account, string storeCode, string machNo, int logMode = 0)
        {
        }

        public static void Exit()
        {
        }
    }
}
