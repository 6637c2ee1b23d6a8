/*
 * Plain [Serializable] holder of release information in public fields, with no change notification
 * and no logic.
 */
using System;
namespace Models.DBModels
{
    [Serializable]
    public class versioninfo
    {
        public int vcode;       //安卓版本号
        public string vname;    //安卓版本名称
        public string remark;   //安卓版本备注
        public string downaddress;  //更新本地文件地址
        public string updateaddress;//更新线上文件地址
        public int forceupdate;  //强制更新
        public string updateinfo;
    }
}
