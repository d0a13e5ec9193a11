// Stand-in for UnityEngine (textures and screen capture): a texture keeps its pixels; the screen draws nothing, so a capture is a blank image of the screen's size, which encodes to a real JPEG.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }

        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private readonly Color[] _pixels;

        /// <summary>
        /// Internal in this stub, unlike Unity, where new Texture2D(width, height) is a public
        /// constructor.
        /// </summary>
        internal Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        // Baseline JPEG, YCbCr without subsampling, one uniform quantiser scaled by quality and
        // simple Huffman codes: 2 bits for the commonest symbol (DC category 0, AC end of block),
        // then 4 bits for the other DC categories and 8 bits for the other AC run/size symbols.
        public byte[] EncodeToJPG(int quality = 75)
        {
            // An instance method here; in Unity, EncodeToJPG is an extension method on
            // ImageConversion, and its own encoder writes different bytes.
            quality = Mathf.Clamp(quality, 1, 100);
            int scale = quality < 50 ? 5000 / quality : 200 - 2 * quality;
            int q = Mathf.Clamp((16 * scale + 50) / 100, 1, 255);
            var acSymbols = new List<byte> { 0x00, 0xF0 };
            for (int run = 0; run < 16; run++)
            {
                for (int size = 1; size <= 10; size++)
                {
                    acSymbols.Add((byte)(run << 4 | size));
                }
            }

            var output = new MemoryStream();
            void Segment(int marker, params byte[][] parts)
            {
                int length = 2;
                foreach (byte[] part in parts) length += part.Length;
                output.Write(new byte[] { 0xFF, (byte)marker, (byte)(length >> 8), (byte)length }, 0, 4);
                foreach (byte[] part in parts) output.Write(part, 0, part.Length);
            }
            byte[] Table(int classAndId, int codeLength, byte[] symbols)
            {
                var table = new byte[17 + symbols.Length];
                table[0] = (byte)classAndId;
                table[2] = 1;
                table[codeLength] = (byte)(symbols.Length - 1);
                symbols.CopyTo(table, 17);
                return table;
            }
            void Code(int index, int codeLength)
            {
                if (index == 0) Bits(0, 2);
                else Bits((1 << codeLength - 2) + index - 1, codeLength);
            }

            output.Write(new byte[] { 0xFF, 0xD8 }, 0, 2);
            var quantiser = new byte[65];
            for (int i = 1; i < 65; i++) quantiser[i] = (byte)q;
            Segment(0xDB, quantiser);
            Segment(0xC0, new byte[] { 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
            Segment(0xC4, Table(0x00, 4, new byte[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 }), Table(0x10, 8, acSymbols.ToArray()));
            Segment(0xDA, new byte[] { 3, 1, 0, 2, 0, 3, 0, 0, 63, 0 });

            int bitBuffer = 0, bitCount = 0;
            void Bits(int value, int count)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    bitBuffer = bitBuffer << 1 | (value >> i & 1);
                    if (++bitCount == 8)
                    {
                        output.WriteByte((byte)bitBuffer);
                        if (bitBuffer == 0xFF) output.WriteByte(0);
                        bitBuffer = bitCount = 0;
                    }
                }
            }
            int Category(int value)
            {
                int size = 0;
                for (int magnitude = Math.Abs(value); magnitude > 0; magnitude >>= 1) size++;
                return size;
            }
            void Value(int value, int size)
            {
                Bits(value < 0 ? value - 1 : value, size);
            }

            int[] zigzag = new int[64];
            for (int i = 0, d = 0; d < 15; d++)
            {
                for (int k = 0; k <= d; k++)
                {
                    int row = d % 2 == 0 ? d - k : k, column = d - row;
                    if (row < 8 && column < 8) zigzag[i++] = row * 8 + column;
                }
            }
            var cos = new double[64];
            for (int u = 0; u < 8; u++)
            {
                for (int x = 0; x < 8; x++)
                {
                    cos[u * 8 + x] = (u == 0 ? Math.Sqrt(0.125) : 0.5) * Math.Cos((2 * x + 1) * u * Math.PI / 16);
                }
            }

            var previousDC = new int[3];
            var samples = new double[3, 64];
            var rows = new double[64];
            var coefficients = new int[64];
            for (int blockY = 0; blockY < height; blockY += 8)
            {
                for (int blockX = 0; blockX < width; blockX += 8)
                {
                    for (int i = 0; i < 64; i++)
                    {
                        // Rows run top to bottom in the file; texture rows run bottom to top.
                        int x = Math.Min(blockX + i % 8, width - 1), y = Math.Min(blockY + i / 8, height - 1);
                        Color pixel = _pixels[(height - 1 - y) * width + x];
                        double r = 255.0 * Mathf.Clamp01(pixel.r), g = 255.0 * Mathf.Clamp01(pixel.g), b = 255.0 * Mathf.Clamp01(pixel.b);
                        samples[0, i] = 0.299 * r + 0.587 * g + 0.114 * b - 128;
                        samples[1, i] = -0.168736 * r - 0.331264 * g + 0.5 * b;
                        samples[2, i] = 0.5 * r - 0.418688 * g - 0.081312 * b;
                    }
                    for (int c = 0; c < 3; c++)
                    {
                        for (int y = 0; y < 8; y++)
                        {
                            for (int u = 0; u < 8; u++)
                            {
                                double sum = 0;
                                for (int x = 0; x < 8; x++) sum += cos[u * 8 + x] * samples[c, y * 8 + x];
                                rows[y * 8 + u] = sum;
                            }
                        }
                        for (int v = 0; v < 8; v++)
                        {
                            for (int u = 0; u < 8; u++)
                            {
                                double sum = 0;
                                for (int y = 0; y < 8; y++) sum += cos[v * 8 + y] * rows[y * 8 + u];
                                coefficients[v * 8 + u] = (int)Math.Round(sum / q);
                            }
                        }

                        int dc = coefficients[0] - previousDC[c];
                        previousDC[c] = coefficients[0];
                        Code(Category(dc), 4);
                        Value(dc, Category(dc));
                        int zeros = 0;
                        for (int i = 1; i < 64; i++)
                        {
                            int ac = Mathf.Clamp(coefficients[zigzag[i]], -1023, 1023);
                            if (ac == 0)
                            {
                                zeros++;
                                continue;
                            }
                            for (; zeros > 15; zeros -= 16) Code(1, 8);
                            Code(acSymbols.IndexOf((byte)(zeros << 4 | Category(ac))), 8);
                            Value(ac, Category(ac));
                            zeros = 0;
                        }
                        if (zeros > 0) Code(0, 8);
                    }
                }
            }
            if (bitCount > 0) Bits(0x7F, 8 - bitCount);
            output.Write(new byte[] { 0xFF, 0xD9 }, 0, 2);
            return output.ToArray();
        }
    }

    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture()
        {
            return new Texture2D(Screen.width, Screen.height);
        }
    }
}
