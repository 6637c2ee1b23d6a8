/*
 * Decides whether member face recognition is available for the store, then opens the face-scan
 * dialog or checks whether two snapshots show a live face. Init must run first: it creates the
 * shared static FaceHelper only when the store info, an enabled flag and all three credentials are
 * present. Otherwise FaceHelper stays null, and Check reports that to the user. MemberFaceDetect
 * calls Check, then opens the scan dialog for the store's member group. FaceVerify sends two
 * images through FaceHelper and reads scores from the JSON it returns.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeviceLayer;
using System;
using System.Windows;
using ComBusinessLayer.BaseBusiness;
using Models;
using TelriVo.CommControls.CMessageBox;
using TelriVo.UI;
using Models.DBModels;
using System.Drawing;
using SolbeTecFace;
using System.Drawing.Imaging;
using System.Linq;
using System.Collections.Generic;
namespace TelriVo
{
    /// <summary>
    /// 人脸识别服务类
    /// </summary>
    public static class FaceService
    {
        public static FaceHelper FaceHelper;
        public static string MemberFaceGroupID;
        /// <summary>
        /// Returns quietly on any missing setting, leaving FaceHelper unchanged. The feature counts
        /// as enabled when either the business flag is "1" or MemberFace is 1; it is skipped only
        /// when both are off.
        /// </summary>
        public static void Init()
        {
            if (Program.systemParam == null || Program.systemParam.StoreInfo == null)
            {
                return;
            }
            if (CommBusiness.GetMemberFaceFlag() != "1" && Program.systemParam.MemberFace != 1)
            {
                return;
            }
            string appID = Program.systemParam.StoreInfo.faceappid;
            string apiKey = Program.systemParam.StoreInfo.faceapikey;
            string secretKey = Program.systemParam.StoreInfo.facesecretkey;
            if (string.IsNullOrWhiteSpace(appID) || string.IsNullOrWhiteSpace(apiKey) || string.IsNullOrWhiteSpace(secretKey))
            {
                return;
            }
            FaceHelper = new FaceHelper(appID,apiKey,secretKey);
            
            Log4NetService.NotesToFile("初始化会员刷脸");
        }
        /// <summary>
        /// 开启刷脸前检查
        /// </summary>
        /// <returns></returns>
  
        public static int Check()
        {

            if (Program.systemParam.IsOnline == false)
            {
                CMessageBox.Show(Constants.OfflineExecutionWaning);
                return -1;
            }
            if (FaceHelper == null)
            {
                CMessageBox.Show(Constants.FaceFuncOpenWarning);
                return -1;
            }
            if (Program.systemParam.MemberFace != 1)
            {
                CMessageBox.Show(Constants.OpenSettingMemberFaceWarning);
                return -1;
            }
            DateTime endDate = Program.systemParam.StoreInfo.faceenddate;
            // The end date is enforced only for the one app ID in Constants.SolbeTecFaceAppID, and
            // a default DateTime means no end date. The comparison is against today's date, so an
            // end date equal to today still passes.
            if (Program.systemParam.StoreInfo.faceappid == Constants.SolbeTecFaceAppID)
            {
                if (endDate != default(DateTime))
                {
                    if (endDate < DateTime.Now.Date)
                    {
                        CMessageBox.Show(Constants.FaceIsInvalid);
                        return -1;
                    }
                }
            }
            
            return 1;
        }
        /// <summary>
        /// 获取会员刷脸GROUPID
        /// </summary>
        /// <returns></returns>
        public static string GetMemberFaceGroupID()
        {
            if (Program.systemParam.StoreInfo != null)
            {
                // Builds the group ID from the store id, e.g. store id 12 gives "VIP12". The empty
                // string returned without store info is what MemberFaceDetect treats as a missing
                // group.
                return "VIP" + Program.systemParam.StoreInfo.id;
            }
            return "";
        }

        /// <summary>
        /// 会员刷脸
        /// </summary>
        /// <returns></returns>
        public static MemberInfoModel MemberFaceDetect()
        {
            // Returns null if any check fails, the group ID is blank, or the dialog does not
            // return true. Otherwise it returns the member the dialog found.
            if (Check() < 0)
            {               
                return null;
            }
            string groupID = GetMemberFaceGroupID();
            if (string.IsNullOrWhiteSpace(groupID))
            {
                CMessageBox.Show(Constants.FaceGroupIDEmptyRestart);
               
                return null;
            }
            MemberFaceDetect memberFaceDetect = new MemberFaceDetect(groupID);
            if (memberFaceDetect.ShowDialog() == true)
            {
                return memberFaceDetect.Member;
             }
            return null;
        }
        /// <summary>
        /// 人脸验证
        /// </summary>
        /// <param name="images">间隔1秒的两张抓拍图片</param>
        /// <returns></returns>
        public static bool FaceVerify(List<Bitmap> images)
        {
            // When verification is switched off, every call passes without looking at the images.
            if (CommBusiness.systemParam.MemberFaceVerify != 1)
            {
                return true;
            }
            if (images.Count < 2)
            {
                return false;
            }
            string[] iamgesBase64 = new string[2];
            int index = 0;
            // Only the first two images are encoded; any further images are ignored.
            for (index = 0; index < 2; index++)
            {
                iamgesBase64[index] = Convert.ToBase64String( CommBusiness.Bitmap2Bytes(images[index]));
            }
            object s = FaceHelper.Faceverify(iamgesBase64);
          
            if (s != null)
            {
                JObject result = (JObject)s;
                if ("0" == result["error_code"].ToString())//成功
                {
                    // Stays 0 when face_list or its probability is absent, which makes the final
                    // test fail.
                    float probability = 0;
                    if (result["result"]["face_list"] != null)
                    {
                        JArray face_list = (JArray)result["result"]["face_list"];
                        if (face_list != null && face_list.Count > 0 && face_list[0]["face_probability"] != null &&!string.IsNullOrWhiteSpace(face_list[0]["face_probability"].ToString()))
                        {
                            probability =Convert.ToSingle(face_list[0]["face_probability"].ToString());
                        }
                    }
                    float thresholds_1e_3 = Convert.ToSingle( result["result"]["thresholds"]["frr_1e-3"].ToString());

                    float thresholds_1e_4 = Convert.ToSingle(result["result"]["thresholds"]["frr_1e-4"].ToString());
                    if (result["result"]["face_liveness"] != null && !string.IsNullOrWhiteSpace(result["result"]["face_liveness"].ToString()))
                    {
                        var faceLiveness = Convert.ToSingle(result["result"]["face_liveness"].ToString());
                     
                        // Both conditions must hold: liveness must reach the frr_1e-4 threshold,
                        // and probability must be strictly above 0.8. For example, liveness 0.95
                        // with threshold 0.9 and probability 0.99 passes, while probability
                        // exactly 0.8 fails. Every other path returns false.
                        if (faceLiveness >= thresholds_1e_4 && probability > 0.8)
                        {
                           
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
