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
    public class LoginBySmsViewModel : BindableBase
    {
        private string _verifyCode; //短信验证码
        private string _phone; //手机号码
        private SlnService _slnService;
        private IEventAggregator _ea;
        private IContainerProvider _containerProvider;
        private bool _sending = false; //是否发送中
        /// <summary>
        /// Counts down once a second and is set back to 60 each time a send succeeds.
        /// </summary>
        private int _reSendTime = 60; //60秒重新发送
        private string _reSendTimeText = " | 60s后重新发送";
        private DispatcherTimer dispatcherTimer; //定时器
        private bool _showReSendTime = false;

        /// <summary>
        /// Subscribes before any command can publish, so replies to this view's own requests are
        /// seen; the timer is set up here but not started until SendSmsSucessed arrives.
        /// </summary>
        public LoginBySmsViewModel(IContainerProvider containerProvider) {
            _containerProvider = containerProvider;
            _slnService = containerProvider.Resolve<SlnService>();
            _ea = containerProvider.Resolve<IEventAggregator>();
            _ea.GetEvent<OauthEvent>().Subscribe(OauthEventReceived);
            dispatcherTimer = new DispatcherTimer();
            dispatcherTimer.Interval = TimeSpan.FromSeconds(1);
            dispatcherTimer.Tick += DispatcherTimer_Tick;
        }

        /// <summary>
        /// Runs once a second: 60 becomes 59 with the text " | 59s后重新发送", and so on down to 0; the
        /// tick after reaching 0 stops the timer and hides the text, so the hint shows for about 61
        /// seconds.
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
        ~LoginBySmsViewModel() {
            _ea.GetEvent<OauthEvent>().Unsubscribe(OauthEventReceived);
        }
        /// <summary>
        /// The two checks are independent, so one message matching both routes would restart the
        /// countdown and close the dialog. A restart resets ReSendTime to 60 even while a countdown
        /// is running.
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
            // Each read builds a new RelayCommand, so raising a change for a command property
            // makes bindings pick up a fresh instance.
            get { return new RelayCommand(CloseHandler); }
        }

        private void ConfirmHandler(Object sender)
        {
            // Only the overlay closes here; the dialog itself stays open until a LoginSucessed
            // reply arrives.
            _slnService.CloseFullWindow();  //关闭遮罩
            
            // Phone and VerifyCode are escaped so that an & or = inside them cannot split the query.
            _ea.GetEvent<OauthEvent>().Publish($"oauth://LoginBySms?Phone={Uri.EscapeDataString(Phone ?? "")}&VerifyCode={Uri.EscapeDataString(VerifyCode ?? "")}");
        }

        public RelayCommand SendSmsCommand
        {
            get {
                return new RelayCommand(this.SendSmHandler);
            }
        }

        private void SendSmHandler(Object sender)
        {
            // The countdown is not started here; it waits for the SendSmsSucessed reply.
            _ea.GetEvent<OauthEvent>().Publish($"oauth://SendSms?Phone={Uri.EscapeDataString(Phone ?? "")}");
        }

        public RelayCommand ConfirmCommond
        {
            get { return new RelayCommand(this.ConfirmHandler); }
        }

        /// <summary>
        /// Ordinal equality skips redundant notifications; a change also re-raises ConfirmCommond,
        /// the command that sends the code.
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
        /// Phone feeds both the send and confirm requests, so both command properties are re-raised
        /// before Phone itself.
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set {
                if (string.Equals(_phone, value, StringComparison.Ordinal))
                    return;
                _phone = value;
                this.OnPropertyChanged(()=> this.SendSmsCommand);
                this.OnPropertyChanged(()=> this.ConfirmCommond);
                this.OnPropertyChanged(()=> this.Phone);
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
