/*
 * Exercises three services: a Crypting round trip that must only decrypt with the key it was built
 * with, FileDownloader against a local HttpListener, and the value and number parsers with a
 * one-unit dictionary.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using VeldeVo;
using Xunit;

namespace VeldeVo.Tests
{
    public class ServiceTests
    {
        [Fact]
        public void CryptingRoundTripNeedsTheSameKey()
        {
            string sSecret = new Crypting("00-11-22-33-44-55").Encrypt("00-11-22-33-44-55|user@example.com");
            Assert.Equal("00-11-22-33-44-55|user@example.com", new Crypting("00-11-22-33-44-55").Decrypt(sSecret));
            Assert.NotEqual("00-11-22-33-44-55|user@example.com", new Crypting("another machine").Decrypt(sSecret));
        }

        [Fact]
        public void DownloadFileSavesTheBodyAndSendsVersionAndEmail()
        {
            // HttpListener prefixes must end in a slash, and the random port in 20000 to 39999
            // lowers the chance of clashing with another listener.
            int nPort = new Random().Next(20000, 40000);
            string sQuery = null;
            using (HttpListener oListener = new HttpListener())
            {
                oListener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
                oListener.Start();
                Task oServer = Task.Run(() =>
                {
                    // The server answers exactly two requests, one for each DownloadFile call
                    // below, and sQuery holds the query of the latest one.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext oContext = oListener.GetContext();
                        sQuery = oContext.Request.Url.Query;
                        byte[] abBody = Encoding.UTF8.GetBytes("library data");
                        // Only /file gets a Content-Disposition header, so the second request, to
                        // /other, shows how DownloadFile behaves without one.
                        if (oContext.Request.Url.AbsolutePath == "/file") oContext.Response.AddHeader("Content-Disposition", "attachment; filename=\"data.xml\"");
                        oContext.Response.OutputStream.Write(abBody, 0, abBody.Length);
                        oContext.Response.Close();
                    }
                });
                string sTarget = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "data.xml");

                // The version, the storeversion flag and the email are expected after the existing
                // supplierguid parameter, with @ encoded as %40.
                Assert.True(new FileDownloader("4.1").DownloadFile("http://127.0.0.1:" + nPort + "/file?supplierguid=a", sTarget, true, "u@example.com"));
                Assert.Equal("library data", File.ReadAllText(sTarget));
                Assert.Equal("?supplierguid=a&version=4.1&storeversion=true&email=u%40example.com", sQuery);

                // Without a Content-Disposition header the download fails.
                Assert.False(new FileDownloader("").DownloadFile("http://127.0.0.1:" + nPort + "/other?", sTarget + "2", false, ""));
                oServer.Wait(5000);
            }
        }

        [Fact]
        public void ParsesValuesWithUnitsAndNumbers()
        {
            // clsUnit.Units is static, so this one-entry table is what the parses below see, and
            // mm with factor 0.001 turns 1500 mm into base value 1.5.
            clsUnit.Units = new clsUnitDictionary { { "mm", new clsUnit("mm", 0.001, 0, clsUnit.UnitTypes.Length) } };

            clsValueField oValue = clsValueField.ParseValue("1500 mm", null);
            Assert.Equal(1.5, oValue.BaseValue, 9);
            Assert.Equal("mm", oValue.Unit.Name);
            Assert.Equal(2500, clsValueField.ParseValue("2.5e3", null).Value);
            Assert.False(clsValueField.ParseValue("1.2.3", null).IsNumeric);

            Assert.Equal(1.5, clsStringNumberParser.StringToDouble("1,5"));
            Assert.True(double.IsNaN(clsStringNumberParser.StringToDouble("1,000.5")));
            Assert.Equal("1.5", clsStringNumberParser.TrimTrailingZeros("1.500"));
        }
    }
}
