using System.Collections.Generic;
using Xunit;

namespace CAP.Tests
{
    public class SignInTests
    {
        private static Browser SignIn(string box, string id, string password, string button)
        {
            var browser = new Browser();
            browser.Get("Default.aspx");
            browser.Post("Default.aspx", new Dictionary<string, string> { { "txtId" + box, id }, { "txtPwd" + box, password } }, button);
            return browser;
        }

        [Fact]
        public void StudentSignsInToStudentMaster()
        {
            Browser browser = SignIn("2", "10A01", "student1", "imgBtn2");
            Assert.EndsWith("/StudentMaster.aspx", browser.Location.AbsolutePath);
            Assert.Contains("Hi...", browser.Element("lblUser"));
        }
    }
}
