/*
 * Lists the frame sizes a video stream can be configured with, and each member's Description
 * attribute holds its width-by-height text. Members are identified by their explicit numbers, not
 * by their position. Entries can therefore be listed out of numeric order without effect, but
 * changing a number changes what every stored value maps to. The last three members have no size
 * text and sit apart, starting at 10001.
 */
using System;

namespace Gardalor.Config
{
    /// <summary>Список поддерживаемых разрешений видеопотока</summary>
    [Serializable]
    public enum VideoResolutions
    { 
        /// <summary>
        /// Listed first although it is numbered 31; lookups by value do not depend on where a
        /// member is declared.
        /// </summary>
        [System.ComponentModel.Description("480x320")]
        Res480x320 = 31,
        
        [System.ComponentModel.Description("512x342")]
        Res512x342 = 32,

        [System.ComponentModel.Description("720x480")]
        Res720x480 = 59,
        /// <summary>
        /// From 128x96 through 2592x1944 every size keeps a 4:3 ratio, for example 2592/1944 = 4/3.
        /// </summary>
        [System.ComponentModel.Description("128x96")]
        Res128x96 = 33,
        [System.ComponentModel.Description("160x120")]
        Res160x120 = 1,
        [System.ComponentModel.Description("192x144")]
        Res192x144 = 4,
        [System.ComponentModel.Description("240x180")]
        Res240x180 = 5,
        [System.ComponentModel.Description("320x240")]
        Res320x240 = 6,
        [System.ComponentModel.Description("384x288")]
        Res384x288 = 9,
        [System.ComponentModel.Description("480x360")]
        Res480x360 = 10,
        [System.ComponentModel.Description("512x384")]
        Res512x384 = 34,
        [System.ComponentModel.Description("640x480")]
        Res640x480 = 14,
        [System.ComponentModel.Description("768x576")]
        Res768x576 = 17,
        [System.ComponentModel.Description("800x600")]
        Res800x600 = 35,
        [System.ComponentModel.Description("1024x768")]
        Res1024x768 = 36,
        [System.ComponentModel.Description("1152x864")]
        Res1152x864 = 37,
        [System.ComponentModel.Description("1280x960")]
        Res1280x960 = 19,
        [System.ComponentModel.Description("1400x1050")]
        Res1400x1050 = 38,
        [System.ComponentModel.Description("1600x1200")]
        Res1600x1200 = 21,
        [System.ComponentModel.Description("2048x1536")]
        Res2048x1536 = 24,
        [System.ComponentModel.Description("2592x1944")]
        Res2592x1944 = 39,
        /// <summary>
        /// 3648x2752 (40) and 3648x2652 (67) share a width but are separate members with different
        /// heights.
        /// </summary>
        [System.ComponentModel.Description("3648x2752")]
        Res3648x2752 = 40,
        [System.ComponentModel.Description("3648x2652")]
        Res3648x2652 = 67,
        [System.ComponentModel.Description("160x96")]
        Res160x96 = 68,
        /// <summary>
        /// These four sizes are exactly 5:4, and each doubles the previous one: 320x256, 640x512,
        /// 1280x1024, 2560x2048.
        /// </summary>
        [System.ComponentModel.Description("320x256")]
        Res320x256 = 41,
        [System.ComponentModel.Description("640x512")]
        Res640x512 = 42,
        [System.ComponentModel.Description("1280x1024")]
        Res1280x1024 = 20,
        [System.ComponentModel.Description("2560x2048")]
        Res2560x2048 = 43,
        [System.ComponentModel.Description("768x288")]
        Res768x288 = 66,
        [System.ComponentModel.Description("160x112")]
        Res160x112 = 60,
        [System.ComponentModel.Description("160x144")]
        Res160x144 = 61,
        [System.ComponentModel.Description("176x144")]
        Res176x144 = 3,
        [System.ComponentModel.Description("352x288")]
        Res352x288 = 8,
        /// <summary>
        /// 704x570 (44) and 704x576 (16) differ only by six pixels of height and are distinct
        /// members.
        /// </summary>
        [System.ComponentModel.Description("704x570")]
        Res704x570 = 44,
        [System.ComponentModel.Description("704x576")]
        Res704x576 = 16,
        [System.ComponentModel.Description("1408x1152")]
        Res1408x1152 = 63,
        /// <summary>
        /// From 160x90 to 2560x1440 the sizes are close to 16:9; 854x480 and 1366x768 match only
        /// approximately (854/480 ≈ 1.779).
        /// </summary>
        [System.ComponentModel.Description("160х90")]
        Res160x90 = 25,
        [System.ComponentModel.Description("320х180")]
        Res320x180 = 26,
        [System.ComponentModel.Description("480х270")]
        Res480x270 = 27,
        [System.ComponentModel.Description("640x360")]
        Res640x360 = 13,
        [System.ComponentModel.Description("800x450")]
        Res800x450 = 28,
        [System.ComponentModel.Description("854x480")]
        Res854x480 = 29,
        [System.ComponentModel.Description("1280x720")]
        Res1280x720 = 18,
        [System.ComponentModel.Description("1366x768")]
        Res1366x768 = 30,
        [System.ComponentModel.Description("1920x1080")]
        Res1920x1080 = 22,
        [System.ComponentModel.Description("2048x1152")]
        Res2048x1152 = 45,
        [System.ComponentModel.Description("2560x1440")]
        Res2560x1440 = 46,
        /// <summary>
        /// In this group most sizes have a ratio of 1.6 (for example 1280/800), while 400x240 and
        /// 800x480 are 5:3.
        /// </summary>
        [System.ComponentModel.Description("320x200")]
        Res320x200 = 47,
        [System.ComponentModel.Description("400x240")]
        Res400x240 = 48,
        [System.ComponentModel.Description("640x400")]
        Res640x400 = 49,
        [System.ComponentModel.Description("800x480")]
        Res800x480 = 50,
        [System.ComponentModel.Description("1280x800")]
        Res1280x800 = 51,
        [System.ComponentModel.Description("1440x900")]
        Res1440x900 = 52,
        [System.ComponentModel.Description("1680x1050")]
        Res1680x1050 = 53,
        [System.ComponentModel.Description("1920x1200")]
        Res1920x1200 = 23,
        [System.ComponentModel.Description("2560x1600")]
        Res2560x1600 = 54,
        /// <summary>
        /// 320x176 holds 69, the highest size number, so a new size needs a number that is not
        /// already taken.
        /// </summary>
        [System.ComponentModel.Description("320x176")]
        Res320x176 = 69,
        [System.ComponentModel.Description("704x288")]
        Res704x288 = 12,
        /// <summary>
        /// 176x120, 352x240 and 704x480 each double the previous width and height.
        /// </summary>
        [System.ComponentModel.Description("176x120")]
        Res176x120 = 2,
        [System.ComponentModel.Description("352x240")]
        Res352x240 = 7,
        [System.ComponentModel.Description("704x480")]
        Res704x480 = 15,
        [System.ComponentModel.Description("1600x1024")]
        Res1600x1024 = 55,
        [System.ComponentModel.Description("1152x900")]
        Res1152x900 = 56,
        [System.ComponentModel.Description("1120x832")]
        Res1120x832 = 57,
        [System.ComponentModel.Description("640x368")]
        Res640x368 = 65,
        [System.ComponentModel.Description("704x240")]
        Res704x240 = 11,
        [System.ComponentModel.Description("704x528")]
        Res704x528 = 64,
        [System.ComponentModel.Description("720x576")]
        Res720x576 = 58,
        [System.ComponentModel.Description("800x592")]
        Res800x592 = 62,

        /// <summary>
        /// ResLow, ResMedium and ResHi get 10001, 10002 and 10003 by implicit increment. They carry
        /// no Description attribute, unlike every member above, and stay well clear of the size
        /// numbers.
        /// </summary>
        ResLow = 10001,
        ResMedium,
        ResHi,
    };
}
