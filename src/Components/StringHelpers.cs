// String helpers of the module: input checks, video ids and sizes from embed codes, and the symmetric
// encryption of download paths (imagedown.axd turns them back).
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Filled by GetVideoCode. Each field stays "" rather than null when its pattern finds nothing,
    /// so callers test for empty.
    /// </summary>
    public class VideoIDSize
    {
        public string videoID = "";
        public string videoWidth = "";
        public string videoHeight = "";
    }

    public static class StringHelpers
    {
        /// <summary>
        /// True when the text holds &lt;, &gt;, a double or single quote, "javascript:", or the
        /// URL-encoded %3c or %3e, with case ignored. Null counts as no match. A plain name such as
        /// O'Brien is flagged too, because of the quote.
        /// </summary>
        public static bool IsXSSAttack(string text)
        {
            return text != null && Regex.IsMatch(text, @"[<>""']|javascript:|%3c|%3e", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Matches by substring, so the caller must pass the URL already lower-cased. The checks
        /// run in order and the first hit wins: a URL holding both youtube.com and vimeo.com gives
        /// "youtube". Any other host gives "".
        /// </summary>
        public static string GetEmbedVideoSource(string lowerCaseUrl)
        {
            if (lowerCaseUrl.Contains("youtube.com") || lowerCaseUrl.Contains("youtu.be")) return "youtube";
            if (lowerCaseUrl.Contains("vimeo.com")) return "vimeo";
            if (lowerCaseUrl.Contains("wistia")) return "wistia";
            return "";
        }

        public static string VideoIdFromUrl(string source, string customSettings)
        {
            string pattern;
            switch (source)
            {
                case "youtube": pattern = @"(?:[?&]v=|/embed/|youtu\.be/)([\w-]+)"; break;
                case "vimeo": pattern = @"vimeo\.com/(?:video/)?(\d+)"; break;
                case "wistia": pattern = @"/(?:medias|iframe)/(\w+)"; break;
                default: return "";
            }
            // No RegexOptions are given, so this match is case-sensitive: "/EMBED/" in an
            // upper-case embed code is not found.
            Match m = Regex.Match(customSettings, pattern);
            return m.Success ? m.Groups[1].Value : "";
        }

        public static VideoIDSize GetYouTubeCode(string embed)
        {
            return GetVideoCode("youtube", embed);
        }

        public static VideoIDSize GetVimeoCode(string embed)
        {
            return GetVideoCode("vimeo", embed);
        }

        public static VideoIDSize GetWistiaCode(string embed)
        {
            return GetVideoCode("wistia", embed);
        }

        private static VideoIDSize GetVideoCode(string source, string embed)
        {
            VideoIDSize size = new VideoIDSize();
            size.videoID = VideoIdFromUrl(source, embed);
            // Width and height come from the first width= and height= anywhere in the embed, with
            // the quote optional. For example, width="640" height=360 gives "640" and "360". A
            // failed Match has an empty Groups[1].Value, so a missing size gives "".
            size.videoWidth = Regex.Match(embed, @"width=""?(\d+)").Groups[1].Value;
            size.videoHeight = Regex.Match(embed, @"height=""?(\d+)").Groups[1].Value;
            return size;
        }

        /// <summary>
        /// Escapes quotes, backslashes and control characters for use inside a JavaScript string
        /// literal. This overload adds no surrounding quotes.
        /// </summary>
        public static string escapeJavaScriptString(string text)
        {
            return HttpUtility.JavaScriptStringEncode(text);
        }

        /// <summary>
        /// AES in the library's default mode and padding (CBC, PKCS7), with the key and IV both
        /// taken from the key string by CreateAes. The same text and key therefore always give the
        /// same bytes. Decryption must get the same key; with another key, TransformFinalBlock
        /// usually throws CryptographicException on bad padding.
        /// </summary>
        public static byte[] Encryption(string text, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                return aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static string Decryption(byte[] data, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        /// <summary>
        /// SHA-256 of the key's UTF-8 bytes gives a 32-byte key (AES-256), and MD5 of the same
        /// bytes gives the 16-byte IV that the AES block size needs. Both sides thus derive
        /// identical parameters from the string alone. The caller disposes the returned Aes.
        /// </summary>
        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(keyBytes);
            }
            using (MD5 md5 = MD5.Create())
            {
                aes.IV = md5.ComputeHash(keyBytes);
            }
            return aes;
        }
    }
}
