/*
 * Wraps a RestSharp client for a bidding server whose base URL comes from an ini file next to the
 * executing assembly, and exposes update-info, SMS, login and section queries. Every call builds a
 * RestRequest and goes through Execute, which logs, sets TLS options and returns the deserialized
 * body, or default(T) on any exception. A successful login stores the token, enterprise name,
 * credit code and phone on the instance. The maker section calls send that Token and copy their
 * results into the GEditorModel resolved from the Prism container. Most failing calls show a
 * SlnService warning dialog.
 */
using BidderApi.PrivoNia.Model.Req;
using BidderApi.PrivoNia.Model.Resp;
using BidderApi.PrivoNia.Utils;
using Core.Api;
using Core.Model;
using Core.Services;
using Core.Utils;
using Prism.Ioc;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;

namespace BidderApi.PrivoNia.Client
{
    public class BidApiClient : BaseBidApi
    {
        /// <summary>
        /// Built once in the constructor and shared by every request, so its default headers and
        /// timeout apply to all calls.
        /// </summary>
        private readonly RestClient _client;
        /// <summary>
        /// The assembly path with its extension replaced, e.g. "BidderApi.PrivoNia.dll" becomes
        /// "BidderApi.PrivoNia.ini". It must stay declared above _baseUrl, because static field
        /// initializers run in textual order and _baseUrl reads it.
        /// </summary>
        private static string Ini = Path.ChangeExtension(Assembly.GetExecutingAssembly().Location, "ini");

        /// <summary>
        /// Falls back to an empty string when the key is absent, which gives the client no usable
        /// base address.
        /// </summary>
        public static string _baseUrl = IniUtil.Get(Ini, "JALLEBEXTenderServer", "");

        /// <summary>
        /// token令牌：用作请求标示
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 企业名称
        /// </summary>
        public string EnterpriseName { get; set; }

        /// <summary>
        /// 信用代码
        /// </summary>
        public string CreditCode { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Phone { get; set; }
       

        #region 标段3个步骤

        /// <summary>
        /// Holds the last section list; it is reset to an empty list when the list request returns
        /// nothing at all.
        /// </summary>
        private List<SectionDetail> sectionDetails { get; set; }
        private SectionDetail currSection { get; set; }

        #endregion


        /// <summary>
        /// The 5000 ms MaxTimeout and ThrowOnAnyError make RestSharp raise timeouts and HTTP errors
        /// as exceptions, which Execute catches.
        /// </summary>
        public BidApiClient()
        {
            // 创建API请求客户端
            var options = new RestClientOptions(_baseUrl)
            {
                AllowMultipleDefaultParametersWithSameName = true,
                MaxTimeout = 5000,
                ThrowOnAnyError = true
            };
            // Every request is sent with JSON Content-Type and Accept headers.
            _client = new RestClient(options)
            .AddDefaultHeader("Content-Type", "application/json")
            .AddDefaultHeader("Accept", "application/json");

        }

        /// <summary>
        /// 执行请求
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<T> Execute<T>(RestRequest request) where T : new()
        {
            // Both the exception built below and any exception thrown by RestSharp end in the
            // catch, so callers never see an exception and must treat a null result as failure.
            try
            {
                Log.Info($"Api开始请求：{request.Resource}");
                // These are process-wide ServicePointManager settings, re-applied before each
                // request; here they allow TLS 1.0, 1.1 and 1.2.
                System.Net.ServicePointManager.Expect100Continue = true; //服务器（如果服务器支持）将发送 HTTP 100-Continue 响应
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;

                var response = await _client.ExecuteAsync<T>(request);

                // ErrorException is set for transport failures and for bodies that could not be
                // deserialized into T.
                if (response.ErrorException != null)
                {
                    var ex = new Exception("连接请求服务失败，请检查网络！", response.ErrorException);
                    Log.Error($"Api请求错误：", ex);
                    throw ex;
                }
                Log.Info($"Api请求完成：{request.Resource}");
                // Data can still be null if the body was empty.
                return response.Data;
            }
            catch (Exception ex)
            {
                Log.Error($"Api请求错误：", ex);
                return default(T);
            }
        }

        /// <summary>
        /// The login state is only whether Token is set, and only the two login methods assign it.
        /// </summary>
        public override async Task<bool> isLogined()
        {
            return Token == null ? false : true;
        }

        public async Task<UpdateInfoResp> GetUpdateInfo(string appid)
        {
            // Any appid other than "bidreader" gets the bidmarker version file.
            string url = "/file/api/upgrade/bidmarker_version.json";
            //返回程序版本信息
            if (appid == "bidreader") url = "/file/api/upgrade/bidreader_version.json"; //阅读器
            var request = new RestRequest(url, Method.Get);
            var response = await Execute<ApiBaseResp<UpdateInfoResp>>(request);
            // A null response means Execute failed and already logged it, so no extra error is
            // written here; a response whose Status is false falls through to the error log below.
            if (response == null)
            {
                return null;
            }
            if (response != null)
            {
                if (response.Status)
                {
                    return response.Data;
                }
            }
            Log.Error("获取程序版本失败");
            return null;
        }
        /// <summary>
        /// 多标段获取详情
        /// </summary>
        /// <param name="sectionId"></param>
        /// <returns></returns>
        public override async Task<bool> GetSectionDetail(string sectionId)
        {
            // Resolved before the request so the response can be copied straight into the shared
            // editor model.
            var gmode = ContainerLocator.Container.Resolve<GEditorModel>();
            var request = new RestRequest("/ServerApi/BidderMaker/ProjectDetail", Method.Post)
                .AddJsonBody(new SectionDetailReq
                {
                    Token = Token,
                    SectionId = sectionId.ToSafeInt()
                }, "application/json");
            var response = await Execute<ApiBaseResp<SectionDetail>>(request);
            if (response != null && response.Status)
            {
                // After the section data is synced, the bidder unit fields are overwritten with
                // the identity stored at login, so a login must have happened before this call.
                ApiDataUtil.SyncSectionData(response.Data, gmode);

                gmode.投标单位信息.用户类型 = "企业";
                gmode.投标单位信息.单位名称 = this.EnterpriseName;
                gmode.投标单位信息.信用代码 = this.CreditCode;
            }
            else
            {
              
                // response is null when Execute failed, hence the fallback network message.
                ContainerLocator.Container.Resolve<SlnService>().Warning(() => { }, response?.Message ?? "连接请求服务失败，请检查网络！", "系统提示", "知道了", () => { });
                
            }
            // Returns true whether or not the request succeeded; failure is reported only through
            // the warning dialog.
            return true;
        }
        /// <summary>
        /// 多标段获取可用任意账号登录的标段列表
        /// </summary>
        /// <returns></returns>
        public override async Task<bool> GetSectionList()
        {
            var request = new RestRequest("/ServerApi/BidderMaker/ProjectList", Method.Post)
                .AddJsonBody(new SectionListReq
                {
                    Token = Token
                });
            var response = await Execute<ApiBaseResp<List<SectionDetail>>>(request);

            if (response == null)
            {
                // With no response at all, no warning is shown and the model's section list is
                // left as it was.
                sectionDetails = new List<SectionDetail>();
            }
            else
            {
                if (response != null && response.Status)
                {
                    //标段信息要在多个模块引用 不能保存在全局变量 => 在Shell右上角同步标段中需要显示
                    sectionDetails = response.Data;
                    var gmode = ContainerLocator.Container.Resolve<GEditorModel>();
                    // Cleared before refilling, so a successful response with an empty or null
                    // list leaves the model with no sections.
                    gmode.标段列表.Clear();
                    if (sectionDetails != null && sectionDetails.Count > 0)
                    {
                        for (var i = 0; i < sectionDetails.Count; i++)
                        {
                            var sec = sectionDetails[i];
                            // Each SectionDetail is mapped to one 标段信息, with ProjectId converted
                            // to a string ID.
                            gmode.标段列表.Add(new Core.Model.标段信息()
                            {
                                标段名称 = sec.SectionName,
                                标段编号 = sec.SectionCode,
                                开标时间 = sec.BidOpeningTime,
                                ID = sec.ProjectId.ToString()
                            });
                        }
                    }
                }
                else
                {
                    ContainerLocator.Container.Resolve<SlnService>().Warning(() => { }, response.Message, "系统提示", "知道了", () => { });
                    Log.Error("查询可用标段失败：" + response?.Message);
                }
            }
            return true;
        }

        /// <summary>
        ///  发送短信
        /// </summary>
        /// <param name="phone">登录手机号</param>
        /// <returns></returns>
        public override async Task<bool> SendSms(string phone)
        {
            var request = new RestRequest("/ServerApi/BidderMaker/RegSMSCode", Method.Post)
                .AddJsonBody(new SendSmsReq
                {
                    phone = phone
                });
            // The response body is typed as string; only Status and Message are read.
            var response = await Execute<ApiBaseResp<string>>(request);
            if (response != null && response.Status)
            {
                return true;
            }
            ContainerLocator.Container.Resolve<SlnService>().Warning(() => { }, response?.Message ?? "连接请求服务失败，请检查网络！", "系统提示", "知道了", () => { });
            return false;
        }
        /// <summary>
        /// 短信登录
        /// </summary>
        /// <param name="phone">注册号码</param>
        /// <param name="verifycode">验证码</param>
        /// <returns></returns>
        public override async Task<bool> LoginBySms(string phone, string verifycode)
        {
            var request = new RestRequest("/ServerApi/BidderMaker/Login", Method.Post)
                .AddJsonBody(new LoginReq
                {
                    Phone = phone,
                    Code = verifycode
                });
            // On success the phone passed in is kept, unlike LoginByName, which takes it from the
            // response.
            var response = await Execute<ApiBaseResp<LoginResp>>(request);
            if (response != null && response.Status)
            {

                EnterpriseName = response.Data.Name;
                CreditCode = response.Data.OrgCode;
                Token = response.Data.Token;
                Phone = phone;
                return true;
            }
            ContainerLocator.Container.Resolve<SlnService>().Warning(() => { }, response?.Message ?? "连接请求服务失败，请检查网络！", "系统提示", "知道了", () => { });
            return false;
        }


      
        /// <summary>
        /// 用户名+密码登录
        /// </summary>
        /// <returns></returns>
        public async Task<bool> LoginByName(string Name, string Password, string verifycode)
        {
            // Posts to the same Login endpoint as the SMS login, with Name and Password filled
            // instead of Phone.
            var request = new RestRequest("/ServerApi/BidderMaker/Login", Method.Post)
                .AddJsonBody(new LoginReq
                {
                    Name = Name,
                    Password = Password,
                    Code = verifycode
                });
            var response = await Execute<ApiBaseResp<LoginResp>>(request);
            if (response != null && response.Status)
            {

                EnterpriseName = response.Data.Name;
                CreditCode = response.Data.OrgCode;
                Token = response.Data.Token;
                // The phone number comes from the server's Mobile field because this login has no
                // phone input.
                Phone = response.Data.Mobile;
                return true;
            }
            ContainerLocator.Container.Resolve<SlnService>().Warning(() => { }, response?.Message ?? "连接请求服务失败，请检查网络！", "系统提示", "知道了", () => { });
            return false;
        }

        /// <summary>
        /// Calls the reader endpoint and, unlike GetSectionDetail, sends no Token.
        /// </summary>
        public async Task<BidderFileInfoList> GetSectionBidderDetail(string sectionId)
        {
            var gmode = ContainerLocator.Container.Resolve<GEditorModel>();
            var request = new RestRequest("/ServerApi/BidderReader/ProjectDetail", Method.Post)
                .AddJsonBody(new BidderInfoReq
                {
                    SectionId = sectionId.ToSafeInt()
                }, "application/json");
            var response = await Execute<ApiBaseResp<BidderFileInfoList>>(request);

            if (response != null && response.Status)
            {
                return response.Data;
            }
            ContainerLocator.Container.Resolve<SlnService>().Warning(() => { }, response?.Message ?? "连接请求服务失败，请检查网络！", "系统提示", "知道了", () => { });

            // Null after the warning tells the caller the details could not be fetched.
            return null;
        }
    }
}
