using System;
using UnityEngine;


namespace wordox.utils
{
    public abstract class PictureUtils
    {
        private static String[] VALID_FMTS = { ".jpg", ".png" };

        public enum FailCode { EMPTY_URL, FORMAT_NOT_VALID, OTHER };

        /// <summary>
        /// An empty or badly formatted url calls onFail once, synchronously, before any download.
        /// Only NullReferenceException from a callback is swallowed; other exceptions propagate to
        /// the caller.
        /// </summary>
        public static void DownloadFromUrlToTex(String url, Action<Texture2D> onDone, Action<FailCode, String> onFail)
        {
            if (string.IsNullOrEmpty(url))
            {
                // onFail is probably a MonoBehaviour that may be destroyed, and we don't have the information
                if (onFail != null) try { onFail(FailCode.EMPTY_URL, "url not valid"); } catch (NullReferenceException) { }

                return;
            }

            if (!isValid(url))
            {
                // onFail is probably a MonoBehaviour that may be destroyed, and we don't have the information
                if (onFail != null) try { onFail(FailCode.FORMAT_NOT_VALID, "format not valid"); } catch (NullReferenceException) { }

                return;
            }

            global::Svc<global::network.SvcTextureLoader>.Instance.LoadTexture(url,
                t =>
                {
                    // onDone is probably a MonoBehaviour that may be destroyed, and we don't have the information
                    if (onDone != null) try { onDone(t); } catch (NullReferenceException) { }
                },
                reason =>
                {
                    // onFail is probably a MonoBehaviour that may be destroyed, and we don't have the information
                    if (onFail != null) try { onFail(FailCode.OTHER, reason); } catch (NullReferenceException) { }
                }
            );
        }

        /// <summary>
        /// Case-insensitive substring test anywhere in the url. "a.PNG?s=1" passes, while "a.jpeg"
        /// fails because ".jpg" is not a substring of it.
        /// </summary>
        private static bool isValid(String url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            String urlLower = url.ToLower();

            foreach (String fmt in VALID_FMTS)
            {
                if (urlLower.Contains(fmt)) return true;
            }
            return false;
        }
    }
}
