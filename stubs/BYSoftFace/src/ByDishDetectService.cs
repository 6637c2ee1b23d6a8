// Stand-in for the BYSoftFace SDK's dish-recognition service (outside code, a cloud dish library
// client, not to be had here). It finds no dish: it gets no token, a search finds nothing, adding a
// picture fails because no dish is found in it, and deleting from the empty library succeeds.
using BYSoftFace.Entity;

namespace BYSoftFace
{
    public static class ByDishDetectService
    {
        public static void init(string appId, string apiKey, string secretKey)
        {
        }

        public static void setToken(string token)
        {
        }

        public static string refreshToken()
        {
            return "";
        }

        public static DishDetectInfo dishSearch(byte[] image)
        {
            return new DishDetectInfo();
        }

        public static dishAddResult dishAdd(dishBriefInfo brief, string imageFile)
        {
            return new dishAddResult { error_code = -1, error_msg = "图片中没有找到菜品" };
        }

        public static dishDeleteResult dishDelete(string image, string contSign)
        {
            return new dishDeleteResult();
        }
    }
}
