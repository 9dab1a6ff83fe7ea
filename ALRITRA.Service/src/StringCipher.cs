/*
 * Encrypts and decrypts whole files with Rijndael in its default mode, using the UTF-16 bytes of a
 * fixed password as both key and IV. EncryptFile copies the input byte by byte through an
 * encrypting stream into a new output file; DecryptFile reverses this and decodes the result as
 * UTF-8, which is how ServPS.start loads its script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Xsl;


namespace ALRITRA.Service
{
    public class StringCipher
    {
        public void EncryptFile(string inputFile, string outputFile)
        {
            try
            {
                // Because these bytes serve as both key and IV, the password must give exactly 16
                // bytes (8 characters), the default block size, or CreateEncryptor throws.
                string password = @"CHANGEME"; // Your Key Here

                UnicodeEncoding UE = new UnicodeEncoding();
                byte[] key = UE.GetBytes(password);

                using (FileStream fsCrypt = new FileStream(outputFile, FileMode.Create))
                {
                    RijndaelManaged RMCrypto = new RijndaelManaged();

                    using (CryptoStream cs = new CryptoStream(fsCrypt,
                        RMCrypto.CreateEncryptor(key, key),
                        CryptoStreamMode.Write))
                    using (FileStream fsIn = new FileStream(inputFile, FileMode.Open))
                    {
                        int data;
                        while ((data = fsIn.ReadByte()) != -1)
                            cs.WriteByte((byte)data);


                        fsIn.Close();
                        cs.Close();
                        fsCrypt.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing input file, is rethrown with the original as
                // inner exception.
                throw new Exception("Encryption failed!", ex);
            }
        }
        public string DecryptFile(string inputFile)
        {
            string password = @"CHANGEME"; // Your Key Here
            UnicodeEncoding UE = new UnicodeEncoding();
            byte[] key = UE.GetBytes(password);

            List<byte> bytelist = new List<byte>();

            // Unlike EncryptFile, failures here, such as a wrong password or a missing file, reach
            // the caller unwrapped.
            using (FileStream fsCrypt = new FileStream(inputFile, FileMode.Open))
            {
                RijndaelManaged RMCrypto = new RijndaelManaged();


                CryptoStream cs = new CryptoStream(fsCrypt,
                   RMCrypto.CreateDecryptor(key, key),
                   CryptoStreamMode.Read);


                int data;
                while ((data = cs.ReadByte()) != -1) bytelist.Add((byte)data);

                cs.Close();
                fsCrypt.Close();
            }
            return Encoding.UTF8.GetString(bytelist.ToArray());
        }
    }
}
