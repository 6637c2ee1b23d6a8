/*
 * Lists the ways a money amount can be rounded or trimmed, as int codes 0 through 7.
 */
namespace ComBusinessLayer.BaseBusiness
{   

    public enum EnumAmountHandle : int
    {
        NoHandle = 0,//0不处理
        RoundToJiao = 1,//1抹零取角(四舍五入到角)
        RoundToYun = 2,//2抹零取整(四舍五入到元)
        MoFen = 3,//3抹分
        MoJiao = 4,//4抹角
        RoundToFiveJiao = 5,//5抹零取五角
        JinJiao = 6,//6进角
        JinYuan = 7,//7进元        
    }
}
