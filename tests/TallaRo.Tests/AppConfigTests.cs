/*
 * Checks how AppConfig.ReadInfo maps Config.xml: it takes attribute values by their position
 * rather than their names, it treats GaldevioInfo's fourth attribute as optional, and it lets an
 * element with too few attributes throw.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace TallaRo.Tests
{
    public class AppConfigTests
    {
        /// <summary>
        /// Writes the body inside &lt;Config&gt; to the startup folder, the same place ReadInfo
        /// reads from.
        /// </summary>
        static AppConfig Read(string body)
        {
            Files.WriteConfig(body);
            AppConfig config = new AppConfig();
            config.ReadInfo(Application.StartupPath);
            return config;
        }

        [Fact]
        public void AttributesAreTakenByPositionNotByName()
        {
            // By position, ApiInfo's attributes are sale, total, tank and token, and
            // TimeOutInfor's are post timeout then time per send.
            AppConfig config = Read("<ApiInfo token='t' tank='k' total='o' sale='s' /><TimeOutInfor b='200' a='100' />");
            Assert.Equal(new[] { "t", "k", "o", "s" }, new[] { config.strApiPumpSaleLog, config.strApiPumpTotalLog, config.strApiTankLog, config.strApiToken });
            Assert.Equal("200", config.strPostTimeOut);
            Assert.Equal("100", config.strTimePerSend);
        }

        [Fact]
        public void GaldevioFourthAttributeIsOptional()
        {
            AppConfig config = Read("<GaldevioInfo ip='h' port='1' key='k' type='x' />");
            Assert.Equal("x", config.strTypeLoadConfig);
            Assert.Equal("k", config.strAuthKey);
            // Reads again into the same instance without the fourth attribute. strTypeLoadConfig
            // keeps "x" because it is not overwritten.
            Files.WriteConfig("<GaldevioInfo ip='h' port='2' key='k' />");
            config.ReadInfo(Application.StartupPath);
            Assert.Equal("2", config.strGaldevioPort);
            Assert.Equal("x", config.strTypeLoadConfig);
        }

        [Fact]
        public void ShortElementThrowsToTheCaller()
        {
            // The exception reaches the caller of ReadInfo, so StartSvc fails rather than running
            // with partial settings.
            Assert.Throws<ArgumentOutOfRangeException>(() => Read("<ServerInfo uri='first' /><HaveLogPermit tcp='1' /><SecretKeyInfo key='never' />"));
        }
    }
}
