// Stand-in for the SolbeTecFace face SDK's FaceHelper (outside code, a cloud face-recognition
// client, not to be had here). It finds no face in any picture: detect, search, add user and
// verify answer error 222202 "pic not has face", and deleting a user answers 223103 "user is not
// exist", in the JSON form the callers read (error_code, error_msg).
using Newtonsoft.Json.Linq;

namespace SolbeTecFace
{
    public class FaceHelper
    {
        public FaceHelper(string appId, string apiKey, string secretKey)
        {
        }

        public object Detect(byte[] image)
        {
            return Error(222202, "pic not has face");
        }

        public object Search(byte[] image, string groupId, string userId, int maxUserNum)
        {
            return Error(222202, "pic not has face");
        }

        public object UserAdd(byte[] image, string groupId, string userId, string userInfo)
        {
            return Error(222202, "pic not has face");
        }

        public object UserDelete(string groupId, string userId)
        {
            return Error(223103, "user is not exist");
        }

        public object Faceverify(string[] imagesBase64)
        {
            return Error(222202, "pic not has face");
        }

        private static JObject Error(int code, string msg)
        {
            return new JObject { { "error_code", code }, { "error_msg", msg } };
        }
    }
}
