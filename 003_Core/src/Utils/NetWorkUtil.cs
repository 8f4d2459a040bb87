/*
 * Returns what wininet's InternetGetConnectedState reports; a true result reflects the local
 * connection state and does not prove that any remote host answers.
 */
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Core.Utils
{
    public class NetWorkUtil
    {
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(int Description, int ReservedValue);
        public static bool IsConnectionInternet()
        {
            if (InternetGetConnectedState(0, 0) == true)//true说明计算机已经通过调制解调器，局域网或其他方式连接网络          
            {
                return true;//有网  
            }
            else
            {
                return false;//无网  
            }
        }
    }
}
