/*
 * Numbers the display states from Dark at 0 up to Change at 4, as uint codes.
 */
using System.Drawing.Text;
using System.IO.Ports;
using System.Xml.Serialization;
using System.Windows.Controls;
using Models;

namespace ComBusinessLayer.BaseBusiness
{
    public enum DisplayInfoType : uint
    {
        Dark = 0, //待机信息
        Price,  //小计                
        Total, //总计
        Payment, //实收
        Change, //找零
        // 收银界面的叫法
        小票单价 = Price,
        CurrProd = Price,
        应收金额 = Total,
        应收 = Total,
        小票金额 = Total,
        TotalAmt = Total,
        Amount = Total,
        找零 = Change,
    }
}
