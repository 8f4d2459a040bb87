using Prism.Events;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Windows.Threading;
using Core.Command;
using Core.Events;
using Core.Services;
using Core.Utils;

namespace BidderApi.PrivoNia.ViewModels
{
    public class LoginViewModel : BindableBase
    {
        private string _verifyCode = "1983"; //短信验证码
        private string _name; //用户名
        private string _password; // 密码
        private SlnService _slnService;
        private IEventAggregator _ea;
        private IContainerProvider _containerProvider;
        private bool _sending = false; //是否发送中
        private int _reSendTime = 60; //60秒重新发送
        private string _reSendTimeText = " | 60s后重新发送";
        private DispatcherTimer dispatcherTimer; //定时器
        private bool _showReSendTime = false;

        /// <summary>
        /// Subscribing here, before any command runs, lets replies to this view's own requests be
        /// caught; the timer is configured but only starts on SendSmsSucessed.
        /// </summary>
        public LoginViewModel(IContainerProvider containerProvider) {
            _containerProvider = containerProvider;
            _slnService = containerProvider.Resolve<SlnService>();
            _ea = containerProvider.Resolve<IEventAggregator>();
            _ea.GetEvent<OauthEvent>().Subscribe(OauthEventReceived);
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
            dispatcherTimer.Tick += DispatcherTimer_Tick;
        }

        /// <summary>
        /// Each tick lowers the count by one, so 60 becomes 59 with " | 59s后重新发送"; once it reads 0,
        /// the next tick stops the timer and hides the hint, about 61 seconds after the start.
        /// </summary>
        private void DispatcherTimer_Tick(object sender, EventArgs e) {
            if(ReSendTime > 0) {
                ReSendTime--;
                this.ReSendTimeText = " | " + ReSendTime + "s后重新发送";
            } else {
                dispatcherTimer.Stop();
                this.ShowReSendTime = false;
            }
        }

        /// <summary>
        /// Removes the OauthEvent subscription added in the constructor.
        /// </summary>
        ~LoginViewModel() {
            _ea.GetEvent<OauthEvent>().Unsubscribe(OauthEventReceived);
        }
        /// <summary>
        /// Both checks run on every message, so one matching both routes would restart the
        /// countdown and also close the dialog; a restart sets ReSendTime back to 60 mid-countdown.
        /// </summary>
        private async void OauthEventReceived(string obj) {
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "SendSmsSucessed")) {
                this.ReSendTime = 60;
                this.ReSendTimeText = " | " + ReSendTime + "s后重新发送";
                this.ShowReSendTime = true;
                dispatcherTimer.Start();
            }
            if (UrlUtil.IsUrlMatching(obj, "oauth://", "LoginSucessed")) {
                _slnService.CloseDialog();
            }
        }

        private void CloseHandler(Object sender)
        {
            _slnService.CloseDialog();
        }

        public RelayCommand CloseCommond
        {
            // A new RelayCommand is built on every read, so raising a change for this property
            // hands bindings a fresh instance.
            get { return new RelayCommand(CloseHandler); }
        }

        private void ConfirmHandler(Object sender)
        {
            // Only the overlay is closed here; the dialog waits for a LoginSucessed reply before
            // closing.
            _slnService.CloseFullWindow();  //关闭遮罩
            
            // Each value is escaped so that an & or = inside it cannot split the query.
            _ea.GetEvent<OauthEvent>().Publish($"oauth://LoginByName?Name={Uri.EscapeDataString(Name ?? "")}&Password={Uri.EscapeDataString(Password ?? "")}&VerifyCode={Uri.EscapeDataString(VerifyCode)}");
        }

        public RelayCommand SendSmsCommand
        {
            get {
                return new RelayCommand(this.SendSmHandler);
            }
        }

        /// <summary>
        /// Publishing does not start the countdown; that waits for the SendSmsSucessed reply.
        /// </summary>
        private void SendSmHandler(Object sender)
        {
            // Name goes into the URL, escaped, as the phone the code is sent to.
            _ea.GetEvent<OauthEvent>().Publish($"oauth://SendSms?Phone={Uri.EscapeDataString(Name ?? "")}");
        }

        public RelayCommand ConfirmCommond
        {
            get { return new RelayCommand(this.ConfirmHandler); }
        }

        /// <summary>
        /// A change re-raises ConfirmCommond, the only request that carries the code; ordinal
        /// equality suppresses repeat notifications.
        /// </summary>
        public string VerifyCode {
            get { return _verifyCode; }
            set {
                if (string.Equals(_verifyCode, value, StringComparison.Ordinal))
                    return;
                _verifyCode = value;
                this.OnPropertyChanged(()=> this.ConfirmCommond);
                this.OnPropertyChanged(()=> this.VerifyCode);
            }
        }

        /// <summary>
        /// Name feeds both the SMS and login requests, so both command properties are re-raised
        /// before Name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set {
                if (string.Equals(_name, value, StringComparison.Ordinal))
                    return;
                _name = value;
                this.OnPropertyChanged(()=> this.SendSmsCommand);
                this.OnPropertyChanged(()=> this.ConfirmCommond);
                this.OnPropertyChanged(()=> this.Name);
            }
        }

        /// <summary>
        /// Password only reaches the login request, so only ConfirmCommond is re-raised with it.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                    return;
                _password = value;
                this.OnPropertyChanged(()=> this.ConfirmCommond);
                this.OnPropertyChanged(()=> this.Password);
            }
        }

        public bool Sending
        {
            get { return _sending; }
            set {
                if (_sending == value) return;
                _sending = value;
                this.OnPropertyChanged(()=> this.Sending);
            }
        }
        
        /// <summary>
        /// Written by both the tick handler and the reply handler; writing an equal value raises no
        /// change.
        /// </summary>
        public int ReSendTime
        {
            get { return _reSendTime; }
            set{
                if (_reSendTime == value) return;
                _reSendTime = value;
                this.OnPropertyChanged(()=>this.ReSendTime);
            }
        }
        
        public string ReSendTimeText
        {
            get { return _reSendTimeText; }
            set {
                if (string.Equals(_reSendTimeText, value, StringComparison.Ordinal))
                    return;
                _reSendTimeText = value;
                this.OnPropertyChanged(()=> this.ReSendTimeText);
            }
        }
        public bool ShowReSendTime
        {
            get { return _showReSendTime; }
            set {
                if (_showReSendTime == value) return;
                _showReSendTime = value;
                this.OnPropertyChanged(()=> this.ShowReSendTime);
            }
        }
    }
}
