using System;

using System.Security.Cryptography;
using System.Text;

public class Md5
{
    /// <summary>
    /// Returns 32 uppercase hex digits of the MD5 of the UTF-8 bytes. Any failure is rethrown as a
    /// plain Exception carrying only the message.
    /// </summary>
    public static string GetMD5HashFromString(string str)
    {
        try
        {
            //创建MD5类的默认实例：MD5CryptoServiceProvider
            MD5 md5 = new MD5CryptoServiceProvider();

            //获得字节数组
            byte[] bytes = Encoding.UTF8.GetBytes(str);

            //获得加密后的二进制数组
            byte[] encryptedBytes = md5.ComputeHash(bytes);

            //释放资源
            md5.Clear();

            //将加密后的字节数组转换为加密字符串
            string encryptedString = "";

            // PadLeft turns a byte such as 0x0A into "0a", so every byte gives exactly two digits.
            for (int i = 0; i < encryptedBytes.Length; i++)
            {
                //按照16进制将字节数组转换为字符串，接着进行连接
                encryptedString += encryptedBytes[i].ToString("x").PadLeft(2, '0');
            }

            //返回加密后的字符串
            return encryptedString.ToUpper();
        }
        catch (System.Exception ex)
        {
            throw new System.Exception("GetMD5HashFromString()  MD5加密出错：" + ex.Message);
        }
    }

    /// <summary>
    /// FileMode.Open makes a missing file throw; the file is opened for reading only. The result
    /// has the same uppercase format as the string version.
    /// </summary>
    public static string GetMD5HashFromFile(string filePath)
    {
        try
        {
            //创建文件流
            System.IO.FileStream file = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);

            //创建实例，MD5加密服务提供者
            MD5 md5 = new MD5CryptoServiceProvider();

            //计算file的哈希值，返回字节数组
            byte[] retVal = md5.ComputeHash(file);

            //将文件流关闭
            file.Close();

            //内置字符串缓冲区
            StringBuilder sb = new StringBuilder();

            //将MD5加密后的文件转换为字符串，16进制
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }

            //返回加密字符串
            return sb.ToString().ToUpper();
        }
        catch (System.Exception ex)
        {
            throw new System.Exception("GetMD5HashFromFile()：MD5加密出错：" + ex.Message);
        }
    }
}
