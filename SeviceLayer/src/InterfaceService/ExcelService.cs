using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using Microsoft.Win32;

namespace SeviceLayer.InterfaceService
{
    /// <summary>
    /// Excel 模板保存对话框, 导出与上传
    /// </summary>
    public static class ExcelService
    {
        /// <summary>
        /// 保存对话框, 建议文件名为 title; 取消时返回 ""
        /// </summary>
        public static string OpenExportFileDialog(string title)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Title = title;
            dialog.FileName = title + ".xls";
            dialog.Filter = "Excel文件(*.xls)|*.xls";
            return dialog.ShowDialog() == true ? dialog.FileName : "";
        }

        /// <summary>
        /// .xls 保存对话框; 取消时返回 ""
        /// </summary>
        public static string SaveExcelFileDialog()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel文件(*.xls)|*.xls";
            return dialog.ShowDialog() == true ? dialog.FileName : "";
        }

        /// <summary>
        /// 以 multipart 表单上传文件, 返回服务端应答
        /// </summary>
        public static string UploadExcelFile(string url, string file, string sid, string spid, string userid, string stamp)
        {
            string boundary = "----" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            using (Stream stream = request.GetRequestStream())
            {
                StringBuilder sb = new StringBuilder();
                foreach (var field in new[] { new[] { "sid", sid }, new[] { "spid", spid }, new[] { "userid", userid }, new[] { "importflag", stamp } })
                    sb.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + field[0] + "\"\r\n\r\n" + field[1] + "\r\n");
                sb.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"file\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: application/vnd.ms-excel\r\n\r\n");
                byte[] head = Encoding.UTF8.GetBytes(sb.ToString());
                stream.Write(head, 0, head.Length);
                byte[] content = File.ReadAllBytes(file);
                stream.Write(content, 0, content.Length);
                byte[] tail = Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
                stream.Write(tail, 0, tail.Length);
            }
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 表写成 .xls
        /// </summary>
        public static void ExportExcel(DataTable dt, string path)
        {
            ExcelRender.RenderToExcel(dt, path);
        }
    }
}
