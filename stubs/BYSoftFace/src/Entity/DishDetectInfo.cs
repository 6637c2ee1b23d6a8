// Stand-in for the BYSoftFace SDK's dish-recognition entities (outside code, not to be had here):
// the search answer, the product brief kept with a dish picture, and the add/delete answers.
using System.Collections.Generic;

namespace BYSoftFace.Entity
{
    public class DishDetectInfo
    {
        public int result_num { get; set; }
        public List<DishDetectInfoResult> result { get; set; } = new List<DishDetectInfoResult>();
    }

    public class DishDetectInfoResult
    {
        public List<DishInfo> dishes { get; set; } = new List<DishInfo>();
    }

    public class DishInfo
    {
        public string brief { get; set; }
    }

    public class dishBriefInfo
    {
        public string productid { get; set; }
        public string code { get; set; }
        public string barcode { get; set; }
        public string name { get; set; }
    }

    public class dishAddResult
    {
        public int error_code { get; set; }
        public string error_msg { get; set; }
        public string cont_sign { get; set; }
    }

    public class dishDeleteResult
    {
        public int error_code { get; set; }
        public string error_msg { get; set; }
    }
}
