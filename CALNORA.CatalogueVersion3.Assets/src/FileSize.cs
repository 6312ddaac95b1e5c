using System;
using System.Globalization;

namespace CALNORA.CatalogueVersion3.Assets
{
    /// <summary>
    /// A size of a file or of a set of files in byte.
    /// </summary>
    public class FileSize
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        private long _sizeInByte;

        public long SizeInByte
        {
            get { return _sizeInByte; }
            private set { _sizeInByte = value; }
        }

        public FileSize(long sizeInByte)
        {
            SizeInByte = sizeInByte;
        }

        public static FileSize operator +(FileSize first, FileSize second)
        {
            return new FileSize(first.SizeInByte + second.SizeInByte);
        }

        public static FileSize operator +(FileSize first, long second)
        {
            return new FileSize(first.SizeInByte + second);
        }

        public static FileSize operator -(FileSize first, FileSize second)
        {
            return new FileSize(first.SizeInByte - second.SizeInByte);
        }

        /// <summary>
        /// The size in the largest unit that keeps the value at or above one, e.g. "1.5 MB".
        /// </summary>
        public override string ToString()
        {
            double size = SizeInByte;
            int unit = 0;
            while (Math.Abs(size) >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0:0.##} {1}", size, Units[unit]);
        }
    }
}
