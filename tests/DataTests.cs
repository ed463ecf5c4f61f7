using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WedgeShots.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            TestSettings.Reset();
        }

        [Fact]
        public void EncryptedPictureDecryptsToSameBytes()
        {
            string plain = Path.Combine(TestSettings.SettingPath, "plain.jpg");
            string encrypted = Path.Combine(TestSettings.SettingPath, "enc.jpg");
            string decrypted = Path.Combine(TestSettings.SettingPath, "dec.jpg");
            byte[] bytes = new byte[5000];
            new Random(1).NextBytes(bytes);
            File.WriteAllBytes(plain, bytes);

            EncryptionUtil.Encrypt(plain, encrypted, "<ENCRYPTION_PASSWORD>");
            EncryptionUtil.Decrypt(encrypted, decrypted, "<ENCRYPTION_PASSWORD>");

            Assert.NotEqual(bytes, File.ReadAllBytes(encrypted));
            Assert.Equal(bytes, File.ReadAllBytes(decrypted));
        }

        [Fact]
        public void IniValueKeepsLeadingSpaceAndReadsBack()
        {
            IniFile.Instance.iniWrite(IniFile.DATA_CONFIG, "specifiedTime1", " 09:30");
            IniFile.Instance.iniWrite(IniFile.DATA_CONFIG, "pictureRotation", "90°回転");
            IniFile.Instance.iniWrite(IniFile.DATA_CONFIG, "specifiedTime1", " 10:45");

            Assert.Equal(" 10:45", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "specifiedTime1", ""));
            Assert.Equal("90°回転", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "pictureRotation", ""));
            Assert.Equal("7日", IniFile.Instance.iniRead(IniFile.DATA_CONFIG, "savePeriod", "7日"));
        }
    }
}
