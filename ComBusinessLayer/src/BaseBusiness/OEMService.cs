using Models.DBModels;
using SeviceLayer;
using SeviceLayer.DbService;
using System;
using System.Xml;

namespace ComBusinessLayer.BaseBusiness
{
    public static class OEMService
    {
        /// <summary>
        /// Zero means no OEM branding; it stays zero when the file is missing or has no OEMID node.
        /// </summary>
        public static int OEMID = 0;
        public static string CopyRight = null;
        public static string TicketTitle = "";
        public static string LogoPic = "";
        public static string LoadingPic = "";

        public static t_oem_Model OemModel = null;
        /// <summary>
        /// Only direct children of the root Config element are read, and other names are skipped. A
        /// parse error is caught and logged, keeping any values already set from earlier nodes.
        /// </summary>
        public static void LoadConfig()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                string path = GetOEMXMLPath();
                if (System.IO.File.Exists(path))
                {
                    doc.Load(path);
                    XmlNodeList nodeList = doc.SelectSingleNode("Config").ChildNodes;
                    foreach (XmlNode n in nodeList)
                    {
                        switch (n.Name)
                        {
                            case "OEMID":
                                // int.Parse throws on non-numeric text, and the catch below
                                // absorbs it, so later nodes are not read.
                                OEMID = int.Parse(n.InnerText.Trim());
                                break;         
                            case "CopyRight":
                                CopyRight = n.InnerText.Trim();
                                break;
                            case "TicketTitle":
                                TicketTitle = n.InnerText.Trim();
                                break;
                        }
                    }
                }

                // Without an OEM id, LogoPic and LoadingPic stay empty strings.
                if (OEMID == 0)
                {
                    return;
                }

                LogoPic = AppDomain.CurrentDomain.BaseDirectory + "Resource\\Img\\ZMmainImg\\logo.png";
                LoadingPic = AppDomain.CurrentDomain.BaseDirectory + "Resource\\Img\\ZMmainImg\\loadinglogo.png";

            }
            catch (Exception e)
            {
                Log4NetService.NotesToFile("LoadConfig异常：" + e.Message);
            }
        }
        public static string GetOEMXMLPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory + "OEMConfig.xml";
        }
        /// <summary>
        /// A null model is ignored. "replace into" deletes any existing row that conflicts on a
        /// unique key and inserts the new one, so it both adds and overwrites.
        /// </summary>
        public static void UpdateOEM(t_oem_Model model)
        {
            if (model == null)
                return;
            string sql = "replace into t_oem ( id,oem_name,prefix,content,create_date,edit_date,del ) values ( @id,@oem_name,@prefix,@content,@create_date,@edit_date,@del )";
            System.Data.SQLite.SQLiteParameter[] pars = {
                    new System.Data.SQLite.SQLiteParameter("@id",model.id),
                    new System.Data.SQLite.SQLiteParameter("@oem_name",model.oem_name),
                    new System.Data.SQLite.SQLiteParameter("@prefix",model.prefix),
                    new System.Data.SQLite.SQLiteParameter("@content",model.content),
                    new System.Data.SQLite.SQLiteParameter("@create_date",model.create_date),
                    new System.Data.SQLite.SQLiteParameter("@edit_date",model.edit_date),
                    new System.Data.SQLite.SQLiteParameter("@del",model.del)
            };
            DbHelper.ExecuteSql(sql, pars);
        }


        public static void LoadOEM()
        {


            // Skips the database read when no OEM id was configured, leaving OemModel as it was.
            if (OEMID <= 0)
            {
                return;
            }
             
          
            string sql2 = string.Format("select * From t_oem where id={0} ",OEMID.ToString());
            OemModel = DbHelper.ExecuteObject<t_oem_Model>(sql2);
        }
    }
}
