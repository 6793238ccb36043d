// Replacement for the WebP for Unity plug-in (namespace WebP): decodes a WebP image through SkiaSharp into a
// texture of the image's size. The stand-in texture keeps no pixels; lMipmaps and lLinear change nothing here.
using SkiaSharp;
using UnityEngine;

namespace WebP
{
    public enum Error { Success, InvalidHeader, DecodingError }

    public static class Texture2DExt
    {
        /// <summary>The decoded image as a texture, or null with the error when the data is not a readable WebP image.</summary>
        public static Texture2D CreateTexture2DFromWebP(byte[] lData, bool lMipmaps, bool lLinear, out Error lError)
        {
            using (SKCodec codec = lData == null || lData.Length == 0 ? null : SKCodec.Create(new SKMemoryStream(lData)))
            {
                if (codec == null || codec.EncodedFormat != SKEncodedImageFormat.Webp) { lError = Error.InvalidHeader; return null; }
                using (SKBitmap bitmap = SKBitmap.Decode(codec))
                {
                    if (bitmap == null) { lError = Error.DecodingError; return null; }
                    lError = Error.Success;
                    return new Texture2D(bitmap.Width, bitmap.Height);
                }
            }
        }
    }
}
