/*
 * Backs the decrypt view. Two file dialogs fill InputFile and OutputFile, and Key and IV are typed
 * text. DecryptHandler checks all four, turns the hex strings into bytes with HexToBytes and
 * passes them to SM4FileUtil.DecryptCBC. It reports success or failure through SlnService, and
 * CloseCommond closes the full window again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Core.Command;
using Core.Services;
using Core.Utils.Crypto;
using Microsoft.Win32;
using Prism.Mvvm;

namespace BidReader.ViewModels
{
    /// <summary>
    /// Decrypts a chosen file into a chosen output with SM4 in CBC mode; the key and the IV are typed as
    /// 32 hex digits each.
    /// </summary>
    public class BidderDecryptViewModel : BindableBase
    {
        /// <summary>
        /// The pattern is anchored, so only exactly 32 hex digits in either case pass. A "0x"
        /// prefix, spaces or 31 digits fail.
        /// </summary>
        private static readonly Regex Hex128 = new Regex("^[0-9a-fA-F]{32}$");

        private readonly SlnService _slnService;
        private string _inputFile;
        private string _outputFile;
        private string _key;
        private string _iv;

        private BidderDecryptViewModel(SlnService slnService)
        {
            _slnService = slnService;
        }

        public string InputFile
        {
            get { return _inputFile; }
            set { SetProperty(ref _inputFile, value); }
        }

        public string OutputFile
        {
            get { return _outputFile; }
            set { SetProperty(ref _outputFile, value); }
        }

        public string Key
        {
            get { return _key; }
            set { SetProperty(ref _key, value); }
        }

        public string IV
        {
            get { return _iv; }
            set { SetProperty(ref _iv, value); }
        }

        private void SelectInputHandler(object sender)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // ShowDialog returns a nullable bool, and cancelling leaves the old path in place.
            if (openFileDialog.ShowDialog() == true)
            {
                InputFile = openFileDialog.FileName;
            }
        }

        public RelayCommand SelectInputCommand => new RelayCommand(SelectInputHandler);

        private void SelectOutputHandler(object sender)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            if (saveFileDialog.ShowDialog() == true)
            {
                OutputFile = saveFileDialog.FileName;
            }
        }

        public RelayCommand SelectOutputCommand => new RelayCommand(SelectOutputHandler);

        private void DecryptHandler(object sender)
        {
            // Key and IV are tested for null before IsMatch because Regex.IsMatch throws on a null
            // input. An output path is only required to be non-empty.
            if (!File.Exists(InputFile) || string.IsNullOrEmpty(OutputFile) || Key == null || !Hex128.IsMatch(Key) || IV == null || !Hex128.IsMatch(IV))
            {
                _slnService.Warning(() => { }, "请选择加密文件和保存位置，并输入32位十六进制的密钥和向量");
                return;
            }
            try
            {
                // Any exception thrown while decrypting, such as one caused by a wrong key, is
                // caught below and shown as a warning with its message.
                SM4FileUtil.DecryptCBC(InputFile, OutputFile, HexToBytes(Key), HexToBytes(IV));
                _slnService.Success(() => { }, "解密完成：" + OutputFile);
            }
            catch (Exception ex)
            {
                _slnService.Warning(() => { }, "解密失败：" + ex.Message);
            }
        }

        public RelayCommand DecryptCommand => new RelayCommand(DecryptHandler);

        public RelayCommand CloseCommond => new RelayCommand(obj => _slnService.CloseFullWindow());

        private static byte[] HexToBytes(string hex)
        {
            // Each pair of hex digits becomes one byte, so "0A1B" gives {0x0A, 0x1B} and 32 digits
            // give 16 bytes. The earlier regex check guarantees an even length here.
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
