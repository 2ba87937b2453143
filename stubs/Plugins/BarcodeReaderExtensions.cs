// Stand-in for ZXing's engine build: BarcodeReader.Decode(Color32[], int, int) over ZXing.Net's reader.
using UnityEngine;

namespace ZXing
{
    public static class BarcodeReaderExtensions
    {
        public static Result Decode(this BarcodeReader reader, Color32[] pixels, int width, int height)
        {
            var bytes = new byte[pixels.Length * 4];
            for (var i = 0; i < pixels.Length; i++)
            {
                bytes[i * 4] = pixels[i].r;
                bytes[i * 4 + 1] = pixels[i].g;
                bytes[i * 4 + 2] = pixels[i].b;
                bytes[i * 4 + 3] = pixels[i].a;
            }
            return reader.Decode(new RGBLuminanceSource(bytes, width, height, RGBLuminanceSource.BitmapFormat.RGBA32));
        }
    }
}
