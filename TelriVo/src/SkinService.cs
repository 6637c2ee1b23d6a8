/*
 * Changes the application's theme by loading a numbered Skin resource dictionary into the first
 * merged-dictionary slot. On first run it also picks a default skin from the cloud version and
 * stores it. InitSkinByVersion acts only when no SYSTEM_STYLE parameter exists, so it never
 * overwrites a saved choice.
 */
using ComBusinessLayer.BaseBusiness;
using Models.DBModels;
using System.Windows;
using System;

namespace TelriVo
{
    public static class SkinService
    {
        /// <summary>
        /// 改变皮肤的方法
        /// </summary>
        /// <param name="skin"></param>
        public static void ChangeSkin(int skin)
        {
            // For example, skin 3 gives "Skin3.xaml", loaded from the Commstyle folder.
            var mySkin = "Skin" + skin + ".xaml";
            ResourceDictionary res = null;
            try
            {
                res = Application.LoadComponent(new Uri(@"\Commstyle\" + mySkin, UriKind.Relative)) as ResourceDictionary;
                // Program.SystemStyle is set only when loading succeeds; a failure is swallowed by
                // the empty catch and the current skin stays.
                Program.SystemStyle = skin.ToString();
            }
            catch
            {

            }
            // Index 0 is replaced rather than added to, so the skin dictionary must sit first and
            // the collection must not be empty.
            if (res != null)
                Application.Current.Resources.MergedDictionaries[0] = res;
        }

        //皮肤按程序版本自动默认转换
        public static void InitSkinByVersion()
        {
            var SkinID = 1;
            t_bi_parameter_Model paraskin = DBBusiness.GetParameter(0, Constants.SYSTEM_STYLE);
            if (paraskin == null)
            {
                // Versions 2 and 4 share skin 3, versions 5 and 6 share skin 6, and no version
                // maps to skin 5.
                switch (CommBusiness.GetCloudVersion())
                {
                    case 0:
                        SkinID = 1; break;
                    case 1:
                        SkinID = 2; break;
                    case 2:
                        SkinID = 3; break;
                    case 3:
                        SkinID = 4; break;
                    case 4:
                        SkinID = 3; break;
                    case 5:
                        SkinID = 6; break;
                    case 6:
                        SkinID = 6; break;
                    default:
                        SkinID = 1; break;
                }
                // Skin 1 is not loaded here, but the chosen id is saved in every case.
                if (SkinID != 1)
                {
                    ChangeSkin(SkinID);
                }
                DBBusiness.ParamBusiness.UpdateParameterByLogin(new t_bi_parameter_Model(0, 0, Constants.SYSTEM_STYLE, SkinID.ToString(), "1"));
            }
        }
    }
}
