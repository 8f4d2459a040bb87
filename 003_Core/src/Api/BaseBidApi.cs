using System.Linq;
using System.Threading.Tasks;

namespace Core.Api
{
    /// <summary>
    /// The trading-platform client as the program sees it; each platform module supplies one.
    /// </summary>
    public abstract class BaseBidApi
    {
        public abstract Task<bool> isLogined();

        public abstract Task<bool> GetSectionDetail(string sectionId);

        public abstract Task<bool> GetSectionList();

        public abstract Task<bool> SendSms(string phone);

        public abstract Task<bool> LoginBySms(string phone, string verifycode);

        /// <summary>
        /// A verify code is one or more digits.
        /// </summary>
        public virtual Task<bool> isValidVerifyCode(string verifyCode)
        {
            return Task.FromResult(!string.IsNullOrEmpty(verifyCode) && verifyCode.All(char.IsDigit));
        }
    }
}
