/*
 * Holds a static flag, false until set, that makes the data classes choose client-server handling
 * over single-user handling.
 */
namespace GallaRen.Data
{
    public class FmClientServerMode
    {
        private static bool isActive;
        public static bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                isActive = value;
            }
        }
    }
}
