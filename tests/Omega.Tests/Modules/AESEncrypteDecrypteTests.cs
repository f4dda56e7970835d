using System.IO;
using JaldeMex.Omega.Modules.AESEncrypteDecrypte;
using Xunit;

namespace Omega.Tests.Modules
{
    public class AESEncrypteDecrypteTests
    {
        [Fact]
        public void StringWithPasswordComesBack()
        {
            string cipher = AESEncrypteDecrypte.EncrypteStringWithPassword("{\"Url\":\"http://127.0.0.1\"}", "tracking-password");
            Assert.NotEqual("{\"Url\":\"http://127.0.0.1\"}", cipher);
            Assert.Equal("{\"Url\":\"http://127.0.0.1\"}", AESEncrypteDecrypte.DecrypteStringWithPassword(cipher, "tracking-password"));
        }

        [Fact]
        public void StringWithKeyAndIvComesBack()
        {
            string text = new string('é', 100);
            string cipher = AESEncrypteDecrypte.EncryptString(text, "0123456789abcdef", "fedcba9876543210");
            Assert.Equal(text, AESEncrypteDecrypte.DecrypteString(cipher, "0123456789abcdef", "fedcba9876543210"));
        }

        [Fact]
        public void FileComesBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string plain = Path.Combine(dir, "plain.txt"), crypted = Path.Combine(dir, "crypted.bin"), back = Path.Combine(dir, "back.txt");
            File.WriteAllText(plain, "controller backup");
            AESEncrypteDecrypte.EncryptFile("0123456789abcdef", "fedcba9876543210", plain, crypted);
            AESEncrypteDecrypte.DecryptFile("0123456789abcdef", "fedcba9876543210", crypted, back);
            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(crypted));
            Assert.Equal("controller backup", File.ReadAllText(back));
            Directory.Delete(dir, true);
        }
    }
}
