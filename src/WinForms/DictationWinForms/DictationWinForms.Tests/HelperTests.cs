using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DictationWinForms;
using DictationWinForms.Properties;
using Xunit;

namespace DictationWinForms.Tests
{
    public class TextJobTests
    {
        [Fact]
        public void CapitalizeGenericsAppliesBothListsToWholeWordsOnly()
        {
            Assert.Equal("on Advair and Spironolactone, Violease",
                Helper.capitalizeGenerics("on advair and spironolactone, violet"));
            // Listed names inside longer words stay unchanged, so only whole words match.
            Assert.Equal("ultraviolet and nonspironolactone",
                Helper.capitalizeGenerics("ultraviolet and nonspironolactone"));
        }

        [Fact]
        public void ExtractPhoneNumberFindsDigitsInTextOrNull()
        {
            // Dots between the groups are dropped, and only the ten digits come back.
            Assert.Equal("5551234567", Helper.extractPhoneNumber("call 555.123.4567 today"));
            // Text with no number gives null, not an empty string.
            Assert.Null(Helper.extractPhoneNumber("no number here"));
        }

        [Fact]
        public void RegKeyKeepsAWrittenValue()
        {
            Helper.RegKey.SetValue("TestValue", "kept");
            try
            {
                Assert.Equal("kept", Helper.RegKey.GetValue("TestValue"));
            }
            finally
            {
                // This sits in finally so the test value is removed even when the assert fails.
                Helper.RegKey.DeleteValue("TestValue");
            }
        }
    }

    // Settings.Default is shared: these don't run beside one another
    [Collection("Settings")]
    public class SettingsJobTests
    {
        [Fact]
        public void GetAccountGUIDSavesThePhoneAndKeepsItForTextWithout()
        {
            Assert.Equal("5551234567", Helper.getAccountGUID("Dr. Ames (555) 123-4567"));
            // Reload rereads the stored settings, so the next assert proves the number was saved
            // and not only held in memory.
            Settings.Default.Reload();
            Assert.Equal("5551234567", Settings.Default.AccountPhoneNumber);
            Assert.Equal("5551234567", Helper.getAccountGUID("Dr. Ames"));
        }

        [Fact]
        public void GetTextTransferMethodParsesTheSettingOrGivesNone()
        {
            Settings.Default.TextTransferMethod = "SendKeys";
            Assert.Equal(TextTransferMethod.SendKeys, Helper.getTextTransferMethod());
            Settings.Default.TextTransferMethod = "Fax";
            // A name outside the enum gives None rather than an exception.
            Assert.Equal(TextTransferMethod.None, Helper.getTextTransferMethod());
        }
    }

    public class VerifyIdServerFixture : IDisposable
    {
        private readonly string accountsFile = Path.GetTempFileName();
        private readonly HttpListener listener;

        public VerifyIdServerFixture()
        {
            // Port 0 lets the system pick a free port, and the probe is stopped so HttpListener
            // can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            File.WriteAllText(accountsFile, "5551234567 ames-dictation\n");
            listener = VerifyIdServer.Program.Start(port, accountsFile);
            Settings.Default["VerifyIdEndpoint"] = $"http://127.0.0.1:{port}/api/verify-id";
        }

        public void Dispose()
        {
            listener.Close();
            File.Delete(accountsFile);
        }
    }

    [Collection("Settings")]
    public class VerifyIdTests : IClassFixture<VerifyIdServerFixture>
    {
        [Fact]
        public async System.Threading.Tasks.Task QueueNameComesBackForKnownAccountOnly()
        {
            Assert.Equal("ames-dictation", await Helper.getQueueNameFromAccountIdAsync("5551234567"));
            // An unknown id, which the server answers with 404, gives null.
            Assert.Null(await Helper.getQueueNameFromAccountIdAsync("5550000000"));
        }
    }
}
