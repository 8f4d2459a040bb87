/*
 * Resolves a named ISignBrowser registration from the Prism container. The name is read once from
 * the ini file beside the executable, under SignBrowser, and every GetBrowser or Current call
 * resolves again.
 */
using Core.Utils;
using Prism.Ioc;
using System.Diagnostics;
using System.IO;

namespace Core.UI.Pdf
{

    public class SignBrowerLocator
    {

        static string AppName = Process.GetCurrentProcess().MainModule.FileName;
        static string Ini = Path.ChangeExtension(AppName, ".ini");

        public static string signBrowser = IniUtil.Get(Ini, "SignBrowser", "");

        public static ISignBrowser GetBrowser()
        {
            return Prism.Ioc.ContainerLocator.Container.Resolve<ISignBrowser>(signBrowser);
        }

        public static ISignBrowser Current { get => GetBrowser(); }

    }

}
