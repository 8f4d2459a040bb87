using Prism.Events;

namespace Core.Events
{
    /// <summary>
    /// Data requests and answers, as URLs such as data://GetSectionList.
    /// </summary>
    public class DataEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Login requests and answers, as URLs such as oauth://Login.
    /// </summary>
    public class OauthEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// Update requests and answers, as URLs such as update://getUpdateInfo?appId=bidreader.
    /// </summary>
    public class UpgradeEvent : PubSubEvent<string>
    {
    }

    public class LoginStateEvent : PubSubEvent<LoginStatePayload>
    {
    }

    public class LoginStatePayload
    {
        public bool IsLogined { get; set; }
    }
}
