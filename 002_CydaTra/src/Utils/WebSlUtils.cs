/*
 * Provides one shared IUtils object through a factory. It offers case-insensitive enum parsing and
 * timestamp parsing that tries three string forms in turn and returns UTC.
 */
using System;
using System.Globalization;

namespace CydaTra.Utils
{
    internal class WebSlUtilsFactory : IUtilsFactory
    {
        /// <summary>
        /// Created once with the factory, so every GetUtils call returns the same object.
        /// </summary>
        private readonly IUtils _utils = new WebSlUtils();

        public IUtils GetUtils()
        {
            return _utils;
        }
    }

    internal class WebSlUtils : IUtils
    {
        public const string TimestampFormat = "dd.MM.yyyy H:mm:ss.fff";

        public bool TryParseEnum<TEnum>(string value, out TEnum result) where TEnum : struct
        {
            // ignoreCase is true, so "Red" and "red" both parse; on failure result is left at its
            // default.
            return Enum.TryParse(value, true, out result);
        }

        /// <summary>
        /// Время кадра (UTC): из двоичного вида DateTime.ToBinary, иначе из времени с поясом, иначе из времени формата TimestampFormat (UTC)
        /// </summary>
        public DateTime ParseTimestamp(string binaryTimestamp, string zonedTimeStamp, string timestamp)
        {
            long binary;
            if (long.TryParse(binaryTimestamp, NumberStyles.Integer, CultureInfo.InvariantCulture, out binary))
            {
                // ToBinary keeps the Kind, so FromBinary restores a local or UTC value;
                // ToUniversalTime then converts a local one using this machine's time zone.
                return DateTime.FromBinary(binary).ToUniversalTime();
            }
            DateTimeOffset zoned;
            if (DateTimeOffset.TryParse(zonedTimeStamp, CultureInfo.InvariantCulture, DateTimeStyles.None, out zoned))
            {
                return zoned.UtcDateTime;
            }
            DateTime plain;
            // H accepts a one-digit hour such as 7:08:09.010, and fff needs exactly three digits.
            // AssumeUniversal reads the text as UTC, and AdjustToUniversal keeps Kind Utc instead
            // of converting to local.
            if (DateTime.TryParseExact(timestamp, TimestampFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out plain))
            {
                return plain;
            }
            // When all three forms fail, including null inputs, MinValue marks the missing
            // timestamp.
            return DateTime.MinValue;
        }
    }
}
