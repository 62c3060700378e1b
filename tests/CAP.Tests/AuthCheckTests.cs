/*
 * Tests authcheck.aspx over HTTP through Browser. With no licence file in the site's bin folder,
 * the page asks for a licence. Posting back the lnkOpen link shows a lock code equal to the
 * machine's processor id run through General.EncryptFromBase64String with the key "LOCKEY02". A
 * wrong or empty key brings an alert and still writes no licence file. OpenLink and LockCode are
 * shared by the tests, and every test assumes the licence file is absent when it starts.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace CAP.Tests
{
    public class AuthCheckTests
    {
        /// <summary>
        /// Each test asserts this file is absent, so these tests fail on a site where it already
        /// exists.
        /// </summary>
        private static readonly string LicenceFile = Path.Combine(InProcess.SiteRoot, "bin", "App_web_userlkey_aspx_fca020d.dll");

        private static Browser OpenLink()
        {
            // The GET comes first so that Post can copy the page's hidden fields into the
            // postback.
            var browser = new Browser();
            browser.Get("authcheck.aspx");
            // __EVENTTARGET names the link control, so ASP.NET raises that link's click as if it
            // had been pressed.
            browser.Post("authcheck.aspx", new Dictionary<string, string> { { "__EVENTTARGET", "lnkOpen" } });
            return browser;
        }

        private static string LockCode(Browser browser)
        {
            // The pattern needs the value attribute before id inside the txtLock tag. With no
            // match, Groups[1].Value is empty. HtmlDecode turns entity escapes back into
            // characters, for example &amp; into &.
            return WebUtility.HtmlDecode(Regex.Match(browser.Html, "<input[^>]*value=\"([^\"]*)\"[^>]*id=\"txtLock\"").Groups[1].Value);
        }

        [Fact]
        public void WithoutLicenceFileAsksToGetLicence()
        {
            Assert.False(File.Exists(LicenceFile));
            var browser = new Browser();
            browser.Get("authcheck.aspx");
            Assert.Equal("You have no license...to get license click", browser.Element("lblMessage"));
        }

        [Fact]
        public void LinkShowsEncryptedProcessorIdAsLockCode()
        {
            ManagementObject processor = new ManagementObjectSearcher("select * from Win32_Processor").Get().First();
            string processorId = processor.Properties.First(p => p.Name == "ProcessorId").Value.ToString();
            // The expected code is computed with the same helper and key, from the first processor
            // that WMI reports.
            Assert.Equal(General.EncryptFromBase64String(processorId, "LOCKEY02"), LockCode(OpenLink()));
        }

        [Fact]
        public void WrongKeyIsRefusedAndWritesNoLicence()
        {
            Browser browser = OpenLink();
            // The lock code is taken from the page itself, so only the key is wrong. The btnOK
            // field marks which button was pressed.
            browser.Post("authcheck.aspx", new Dictionary<string, string> { { "txtLock", LockCode(browser) }, { "txtKey", "WRONGKEY" }, { "btnOK", "OK" } });
            Assert.Contains("alert('Invalid key...retry');", browser.Html);
            Assert.False(File.Exists(LicenceFile));

            // An empty lock code with an empty key is no key either.
            browser.Post("authcheck.aspx", new Dictionary<string, string> { { "txtLock", "" }, { "txtKey", "" }, { "btnOK", "OK" } });
            // This second post takes its hidden fields from the alert page returned by the first
            // post.
            Assert.Contains("alert('Invalid key...retry');", browser.Html);
            Assert.False(File.Exists(LicenceFile));
        }
    }
}
