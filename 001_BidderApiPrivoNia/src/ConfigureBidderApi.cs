/*
 * Registers BidApiClient with Prism as a singleton under its own type and as BaseBidApi under the
 * name "BidApiClient", and registers LoginState as a singleton.
 */
using BidderApi.PrivoNia.Client;
using BidderApi.PrivoNia.Model.Login;
using Core.Api;
using Core.Config;
using Prism.Ioc;

namespace BidderApi.PrivoNia
{
    /// <summary>
    /// 配置Bidder相关API
    /// </summary>
    public class ConfigureBidderApi : IConfigureBidder
    {
        public void Configure(IContainerRegistry containerRegistry)
        {
            //注册Bidder Api
            containerRegistry.RegisterSingleton<BidApiClient>();
            containerRegistry.RegisterSingleton<BaseBidApi, BidApiClient>("BidApiClient");
            containerRegistry.RegisterSingleton<LoginState>();
        }
    }
}
