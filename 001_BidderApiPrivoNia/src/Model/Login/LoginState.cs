using BidderApi.PrivoNia.Client;
using Core.Events;
using Core.Services;
using PropertyChanged;
using Prism.Mvvm;
using Prism.Commands;
using Prism.Events;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;

namespace BidderApi.PrivoNia.Model.Login
{
    /// <summary>
    /// 登录状态
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class LoginState : BindableBase
    {
        private BidApiClient _apiClient;
        private SlnService _slnService;
        private IEventAggregator _ea;
        /// <summary>
        /// 手机号码
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 验证码
        /// </summary>
        public string VerifyCode { get; set; }
        /// <summary>
        /// 正在发送
        /// </summary>
        public bool Sending { get; set; }

        /// <summary>
        /// 确定命令
        /// </summary>
        public ICommand ConfirmCommond { get; set; }
        /// <summary>
        /// 发送短信命令
        /// </summary>
        public ICommand SendSmsCommand { get; set; }

        /// <summary>
        /// 短信重发时间
        /// </summary>
        public int ReSendTime { get; set; }
        /// <summary>
        /// 短信重发提示
        /// </summary>
        public string ReSendTimeText { get; set; }
        /// <summary>
        /// 显示发送提示
        /// </summary>
        public bool ShowReSendTime { get; set; }

        public LoginState(BidApiClient apiClient, SlnService slnService, IEventAggregator ea)
        {
            _apiClient = apiClient;
            _slnService = slnService;
            _ea = ea;
            ConfirmCommond = new DelegateCommand(() =>
            {
                if (!string.IsNullOrWhiteSpace(Phone))
                {
                    //验证手机号码格式
                    var regPhone = new Regex(@"^1(3|4|5|6|7|8|9)\d{9}$");
                    if (!regPhone.IsMatch(Phone))
                    {
                        _slnService.Warning(() => { }, "请输入11位有效的中国移动/联通/电信手机号码", "格式错误", "知道了", () => { });
                        return;
                    }
                }

                if (isValidate())
                {
                    Login();
                }

            }, isValidate).ObservesProperty(() => Phone).ObservesProperty(() => VerifyCode);


            SendSmsCommand = new DelegateCommand(async () =>
            {
                if (!string.IsNullOrWhiteSpace(Phone))
                {
                    //验证手机号码格式
                    var reg = new Regex(@"^1(3|4|5|6|7|8|9)\d{9}$");
                    if (!reg.IsMatch(Phone))
                    {
                        _slnService.Warning(() => { }, "请输入11位有效的中国移动/联通/电信手机号码", "格式错误", "知道了", () => { });
                        return;
                    }
                    //发送短信验证码
                    Sending = true;
                    var sended = await apiClient.SendSms(Phone);
                    this.Sending = false;
                    if (sended)
                    {
                        _slnService.Success(() => { }, "发送短信成功");

                        //显示倒计时
                        this.ReSendTime = 60;
                        System.Timers.Timer timer = new System.Timers.Timer();
                        timer.Interval = 1000;
                        timer.Enabled = true;
                        timer.Elapsed += (s, o) =>
                        {
                            Application.Current.Dispatcher.Invoke(() =>
                            {
                                ReSendTime -= 1;
                                this.ReSendTimeText = ReSendTime.ToString() + "s 后可重新发送";
                                if (ReSendTime <= 0)
                                {
                                    ShowReSendTime = false;
                                    timer.Enabled = false;
                                }
                            });
                        };
                        this.ShowReSendTime = true;
                    }
                    else
                    {
                        _slnService.Warning(() => { }, "短信发送失败请稍候重试");
                    }
                }
                else
                {
                    _slnService.Warning(() => { }, "请输入手机号码", "提示信息", "知道了", () => { });
                }

            }, () => !Sending && !ShowReSendTime)
                .ObservesProperty(() => Sending)
                .ObservesProperty(() => Phone).ObservesProperty(() => ShowReSendTime);

            _ea.GetEvent<LoginStateEvent>().Subscribe(async p =>
            {
                if (p.IsLogined)
                {
                    //用户登录成功后请求标段信息
                    Sending = true;
                    await _apiClient.GetSectionList();
                    Sending = false;
                }
            });
        }

        /// <summary>
        /// 验证登录信息
        /// </summary>
        /// <returns></returns>
        private bool isValidate()
        {
#if DEBUG
            return !string.IsNullOrWhiteSpace(Phone) && !string.IsNullOrWhiteSpace(VerifyCode);
#endif
            return !string.IsNullOrWhiteSpace(Phone) && _apiClient.isValidVerifyCode(VerifyCode).Result;
        }

        /// <summary>
        /// 登录
        /// </summary>
        private async void Login()
        {
            this.Sending = true;

            Core.Utils.Log.Info($"尝试登录手机号 ==>{Phone}");
            await _apiClient.LoginBySms(Phone, VerifyCode);

            this.Sending = false;
        }
    }
}
