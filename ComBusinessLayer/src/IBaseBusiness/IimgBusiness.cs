using Models.DBModels;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;

namespace ComBusinessLayer.IBaseBusiness
{
    /// <summary>
    /// What callers use of ImgBusiness.
    /// </summary>
    public interface IimgBusiness
    {
        void DownProductImage(List<t_bi_product_Model> list);
        string DownSelfProductOrgImage(string source);
        void DownDeputyProductImage(List<t_bi_product_Model> list);
        void DeleteAllAdvertImage();
        void DownAdvertImage(List<t_bi_advert_material_Model> list);
        Bitmap CreateQRCode(string enCodeString);
        string SaveImg(Bitmap bitmap, string directoryPath, string fileName, bool delHistoryFiles = false);
    }
}
