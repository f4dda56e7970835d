/*
 * Encrypts and decrypts text and files with AES in CBC mode, taking either a key and IV as strings
 * or a password from which both are derived. The password methods call GenerateAlgotihmInputs,
 * turn its two 16-byte arrays into strings and pass them to EncryptString or DecrypteString. Those
 * methods turn the strings back into UTF-8 bytes, so each string must encode to a valid AES key
 * length and a 16-byte IV. String results travel as Base64, while the file methods stream raw
 * bytes from one path to another.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace JaldeMex.Omega.Modules.AESEncrypteDecrypte
{
    public class AESEncrypteDecrypte
    {
        public static String EncrypteStringWithPassword(String str, String password)
        {
         
            //Génération des critères de sécurité depuis le mot de passe
            List<byte[]> cryptiConstantList = GenerateAlgotihmInputs(password);
            ASCIIEncoding ascii = new ASCIIEncoding();
           
            // ASCII decoding gives one character per byte, and UTF-8 re-encoding then gives one
            // byte per character, so the 16-byte arrays reach EncryptString as a 16-byte key and
            // IV.
            string strKey= ascii.GetString(cryptiConstantList[0]);
            string strIv= ascii.GetString(cryptiConstantList[1]);
            String resultat;
            // Création résultat
            resultat = EncryptString(str, strKey, strIv);
            return resultat;
        }

        public static String DecrypteStringWithPassword(String str, String password)
        {
            //Génération des critères de sécurité depuis le mot de passe
            List<byte[]> cryptiConstantList = GenerateAlgotihmInputs(password);
            ASCIIEncoding ascii = new ASCIIEncoding();

            // Derivation is deterministic, so the same password rebuilds exactly the key and IV
            // that EncrypteStringWithPassword used.
            string strKey = ascii.GetString(cryptiConstantList[0]);
            string strIv = ascii.GetString(cryptiConstantList[1]);
            String resultat;
            // Création résultat
            resultat = DecrypteString(str, strKey, strIv);
            return resultat;
        }


        public static string EncryptString(string clearText, string strKey, string strIv)
        {
            byte[] key = Encoding.UTF8.GetBytes(strKey);
            byte[] IV = Encoding.UTF8.GetBytes(strIv);
            byte[] encrypted;
            byte[] inputBuffer = Encoding.UTF8.GetBytes(clearText);
            // The default block size is 128 bits and the default padding is PKCS7, so a 5-byte
            // input becomes one 16-byte block and 24 Base64 characters.
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            ICryptoTransform transform = rijndaelManaged.CreateEncryptor(key, IV);
            using (MemoryStream memoryStream  = new MemoryStream())
            {
                using(CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(inputBuffer, 0, inputBuffer.Length);
                    // This pads and writes the last block. Without it, ToArray would miss the
                    // final block.
                    cryptoStream.FlushFinalBlock();
                    encrypted = memoryStream.ToArray();
                    memoryStream.Close();
                    cryptoStream.Close();
                }
            }
            return Convert.ToBase64String(encrypted);
        }

        public static string DecrypteString(string cipherText, string strKey, string strIv)
        {
            byte[] inputBuffer = Convert.FromBase64String(cipherText);
            byte[] key = Encoding.UTF8.GetBytes(strKey);
            byte[] IV = Encoding.UTF8.GetBytes(strIv);
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
 
            ICryptoTransform transform = rijndaelManaged.CreateDecryptor(key, IV);
            MemoryStream memoryStream = new MemoryStream(inputBuffer);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read);
            // With PKCS7, plaintext is never longer than the ciphertext, so this buffer holds the
            // result. Only decryptedCount bytes are decoded.
            byte[] output = new byte[inputBuffer.Length];
            int decryptedCount = cryptoStream.Read(output, 0, output.Length);
            memoryStream.Close();
            cryptoStream.Close();
            return Encoding.UTF8.GetString(output, 0, decryptedCount);
        }

        public static void EncryptFile(string strKey, string strIv, string pathPlainTextFile, string pathCypheredTextFile)
        {
           
            byte[] key = Encoding.UTF8.GetBytes(strKey);
            byte[] IV = Encoding.UTF8.GetBytes(strIv);

            // FileMode.Create truncates any existing file at this path.
            FileStream fsCrypted = new FileStream(pathCypheredTextFile, FileMode.Create);
            
            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Key = key;
            rijndaelManaged.IV = IV;
            ICryptoTransform transform = rijndaelManaged.CreateEncryptor();

            CryptoStream cs = new CryptoStream(fsCrypted, transform, CryptoStreamMode.Write);
            // OpenOrCreate creates a missing input file as an empty file, which still encrypts to
            // one 16-byte padding block.
            FileStream fsIn = new FileStream(pathPlainTextFile, FileMode.OpenOrCreate);

            int data;
            while ((data = fsIn.ReadByte()) != -1)
                cs.WriteByte((byte)data);

            fsIn.Close();
            // Closing the CryptoStream writes the padded final block, so it must happen before the
            // underlying file is closed.
            cs.Close();
            fsCrypted.Close();
        }

        public static void DecryptFile(string strKey, string strIv, string pathCypheredTextFile, string pathPlainTextFile)
        {
            byte[] key = Encoding.UTF8.GetBytes(strKey);
            byte[] IV = Encoding.UTF8.GetBytes(strIv);


            FileStream fsPlainText = new FileStream(pathPlainTextFile, FileMode.Create);

            RijndaelManaged rijndaelManaged = new RijndaelManaged();
            rijndaelManaged.Mode = CipherMode.CBC;
            rijndaelManaged.Key = key;
            rijndaelManaged.IV = IV;
            ICryptoTransform transform = rijndaelManaged.CreateDecryptor();

            // The decryptor writes into the plaintext file. Padding is removed when the stream is
            // closed, and a wrong key or corrupt data raises a CryptographicException at that
            // point.
            CryptoStream cs = new CryptoStream(fsPlainText, transform, CryptoStreamMode.Write);
            FileStream fsCrypted = new FileStream(pathCypheredTextFile, FileMode.OpenOrCreate);

            int data;
            while ((data = fsCrypted.ReadByte()) != -1)
                cs.WriteByte((byte)data);

            cs.Close();
            fsCrypted.Close();
            fsPlainText.Close();
        }

        public static List<byte[]> GenerateAlgotihmInputs(String password)
        {
            List<byte[]> returnedList = new List<byte[]>();
            // The salt is the password's own UTF-8 bytes. Rfc2898DeriveBytes rejects salts shorter
            // than 8 bytes, so passwords under 8 UTF-8 bytes throw here.
            var deriveBytes = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(password));
            byte[] key = deriveBytes.GetBytes(128 / 8);
            // The second call continues the derived byte stream, so the IV is the 16 bytes that
            // follow the key. Callers expect the key at index 0 and the IV at index 1.
            byte[] iv = deriveBytes.GetBytes(128 / 8);
            returnedList.Add(key);
            returnedList.Add(iv);
            return returnedList;
        }
    }
}
