using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Common;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one at a time, never in parallel with each other.
    /// </summary>
    [Collection("Library")]
    public class CommonTypesTests
    {
        [Fact]
        public void JsonGivesDictionariesArrayListsAndXml()
        {
            var json = "{\"code\":0,\"data\":{\"durl\":[{\"url\":\"a\"},{\"url\":\"b\"}]}}";
            var reply = JsonToDictionary.JsonToObject<Dictionary<string, object>>(json);
            var list = (ArrayList)((Dictionary<string, object>)reply["data"])["durl"];
            Assert.Equal("b", ((Dictionary<string, object>)list[1])["url"]);
            // Assert.Equal compares against a boxed int, so this also pins that whole numbers come
            // back as int, not long or double.
            Assert.Equal(0, reply["code"]);
            // The round trip must give the exact input text: key order kept and no whitespace
            // added.
            Assert.Equal(json, JsonToDictionary.ObjectToJson(reply));
            // Each array item becomes an element named after the array's key, and everything sits
            // under one root element.
            Assert.Equal("<root><code>0</code><data><durl><url>a</url></durl><durl><url>b</url></durl></data></root>", JsonToDictionary.Json2Xml(json));
        }

        [Fact]
        public void DirectorySpaceCountsEveryFileBelow()
        {
            var dir = Host.Scratch("space");
            File.WriteAllText(Path.Combine(dir, "a"), "1234");
            Directory.CreateDirectory(Path.Combine(dir, "x", "y"));
            File.WriteAllText(Path.Combine(dir, "x", "y", "b"), "12");
            // Four bytes in the top folder plus two bytes two levels down give 6, so nested
            // folders must be counted.
            Assert.Equal(6, GetFileSize.GetDirectorySpace(dir));
        }

        private const string PublicKey = @"-----BEGIN PUBLIC KEY-----
MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDi/ibVOamDsE2mkPSVuwkRhjkr
qEV+ZZZkb4c2JVAKGH1ag1Aaevf7Hug+vOrYljqQEJZ93hDLQg7fuh5fVevIVdYs
wd2u7Eark4jG/dZE+Lc8iQDKKGV+F/C4KM4b1irEPU4vtX5XXk9W8jB+53+Xc1Tl
cO4RR08S+WxMaR24IQIDAQAB
-----END PUBLIC KEY-----";

        /// <summary>
        /// This must be the private half of PublicKey, or the decrypts below fail.
        /// </summary>
        private const string PrivateKey = "<RSAKeyValue><Modulus>4v4m1Tmpg7BNppD0lbsJEYY5K6hFfmWWZG+HNiVQChh9WoNQGnr3+x7oPrzq2JY6kBCWfd4Qy0IO37oeX1XryFXWLMHdruxGq5OIxv3WRPi3PIkAyihlfhfwuCjOG9YqxD1OL7V+V15PVvIwfud/l3NU5XDuEUdPEvlsTGkduCE=</Modulus><Exponent>AQAB</Exponent><P>/LjN5xEkp6MAaN5J2rCSCeMFecpp1ZZst7Qk7M/FpxUBc0/8Y7L92EAdFhyXBQ8uzSoGJPlIF+iBdn9IknD32Q==</P><Q>5e/pGWyLH4oP6AtBzU+QLy6BAQpWcmhLkSETzmRe1OL8xnc1PId2mUuuNHfMFKZOfGqSxHkQOcLqZL9zr1GdiQ==</Q><DP>3E2VYHp3Q5M6hjBQnU0S4X9/hH3I6KIqv7FQBwfQOyh6jTUKxTaBRoQNVvsxQv3LRJn/pTeRexX51Xx7nPzRcQ==</DP><DQ>Jc3e/j4ZVZMmcFlBdVcKdqdnsFsZwW+iVPciQYHBEbFMK/k3eH8xIZ0OxDOaCx8Ysl33SXQ6FbUVQoEzrPR3OQ==</DQ><InverseQ>i2FaBnkde4WxOVIvwcxXHeoxFCEKfxQQL6D2XE8H/2CknbNacdTz3vcsBkRBImTe8EOxyJwhTZyiDzqni+JkQQ==</InverseQ><D>LgjTAU03ZqCbrtsY70DGPwqUj5kJtu+NR4MizcVVbSa4TWHyHdywa/pBqW+QxSn6aHskuhQOHdqgv5i0TitTrKRxJL9543m3rrgdKOBolBV/2uMW5U3gKd+tuPMWVYayY1wVxXO0l9HienEchLsAcLvk5uBXJBSVAvBo1yJUJkE=</D></RSAKeyValue>";

        [Fact]
        public void RsaEncryptsForThePrivateKey()
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(PrivateKey);
                var sealedText = RSAFromPkcs8.EncryptData("hash密码", PublicKey, "utf-8");
                // Decrypt with false uses PKCS#1 v1.5 padding, so EncryptData has to pad the same
                // way for this to pass.
                Assert.Equal("hash密码", Encoding.UTF8.GetString(rsa.Decrypt(System.Convert.FromBase64String(sealedText), false)));
                // The key body alone, without its BEGIN and END lines, works too.
                var body = PublicKey.Replace("-----BEGIN PUBLIC KEY-----", "").Replace("-----END PUBLIC KEY-----", "");
                // The charset name picks the text encoding, so ASCII decoding must give back the
                // same text.
                Assert.Equal("abc", Encoding.ASCII.GetString(rsa.Decrypt(System.Convert.FromBase64String(RSAFromPkcs8.EncryptData("abc", body, "us-ascii")), false)));
            }
            // Base64 that is not a valid key throws CryptographicException instead of returning a
            // value.
            Assert.Throws<CryptographicException>(() => RSAFromPkcs8.EncryptData("x", System.Convert.ToBase64String(new byte[] { 2, 1, 0 }), "utf-8"));
        }
    }
}
